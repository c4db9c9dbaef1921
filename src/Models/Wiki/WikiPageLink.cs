using System;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace QuaviTix.Models.Wiki
{
    /// <summary>
    /// A hyperlink component that appears in page content as a "{[link:N]}" marker, where N is its
    /// key.
    /// </summary>
    internal class WikiPageLink : IWikiPageComponent, IEquatable<IWikiPageComponent>
    {
        /// <summary>
        /// Group 1 captures only the digits. WikiPage reads the key from that group.
        /// </summary>
        public static readonly Regex MatchComparison = new Regex(@"\{\[link:(\d+)\]\}", RegexOptions.Compiled);

        public int PageLinkKey { get; private set; }
        public string DisplayText { get; private set; }
        public string LinkUrl { get; private set; }
        public string Target { get; private set; }

        /// <summary>
        /// Creates a new WikiPageLink object.
        /// </summary>
        /// <param name="displayText">Displayed text of the link.</param>
        /// <param name="linkUrl">URL destination of the link.</param>
        public WikiPageLink(int pageLinkKey, string displayText, string linkUrl, string target)
        {
            // An empty string is rejected here as well as null.
            if (string.IsNullOrEmpty(displayText))
            {
                throw new ArgumentNullException("displayText");

            }
            if (string.IsNullOrEmpty(linkUrl))
            {
                throw new ArgumentNullException("linkUrl");
            }

            PageLinkKey = pageLinkKey;
            DisplayText = displayText;
            LinkUrl = linkUrl;
            // A null target is stored as empty, so Equals can call Target.Equals without a null
            // check.
            Target = target != null ? target : string.Empty;
        }

        /// <summary>
        /// Generates a <see cref="System.Web.UI.WebControls.HyperLink"/> control based on the properties of 
        /// the WikiPageLink object.
        /// </summary>
        /// <returns> A System.Web.UI.Control that represents the HyperLink.</returns>
        public Control GetControl()
        {
            HyperLink link = new HyperLink();
            link.Text = this.DisplayText;
            // When the URL fails the check, NavigateUrl is left unset and the link renders without
            // a destination.
            if (IsNavigableUrl(this.LinkUrl))
            {
                link.NavigateUrl = this.LinkUrl;
            }
            link.Target = this.Target;

            return link;
        }

        /// <summary>
        /// An absolute URI counts only for the http, https, ftp and mailto schemes. Any other
        /// string counts only if it has no colon, or if a '/', '?' or '#' comes before the first
        /// colon. For example, in "docs/a:b" the slash is at 4 and the colon at 6, so it passes.
        /// </summary>
        private static bool IsNavigableUrl(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps
                    || uri.Scheme == Uri.UriSchemeFtp || uri.Scheme == Uri.UriSchemeMailto;
            }

            int colon = url.IndexOf(':');
            int separator = url.IndexOfAny(new char[] { '/', '?', '#' });
            return colon < 0 || (separator >= 0 && separator < colon);
        }

        /// <summary>
        /// Generates a <c>string</c> that represents the URL markup specific to a WikiPageLink.
        /// </summary>
        public string GetMarkup()
        {
            // The doubled braces are format escapes. Key 7 gives "{[link:7]}", which is the marker
            // that MatchComparison parses back to 7.
            return string.Format("{{[link:{0}]}}", this.PageLinkKey);
        }

        /// <summary>
        /// Compares a WikiPageLink instance to another object.
        /// </summary>
        /// <param name="other">The comparison object.</param>
        /// <returns>
        /// <c>true</c> if <paramref name="other"/> is deemed to be equal to a WikiPageLink instance, otherwise <c>false</c>.
        /// </returns>
        public override bool Equals(object other)
        {
            return (other is IWikiPageComponent) && this.Equals((IWikiPageComponent)other);
        }

        /// <summary>
        /// Compares a WikiPageLink instance to a WikiPageComponent.
        /// </summary>
        /// <param name="other">The WikiPageComponent being compared.</param>
        /// <returns>
        /// <c>true</c> if <paramref name="other"/> is deemed to be equal to a WikiPageLink instance, otherwise <c>false</c>.
        /// </returns>
        public bool Equals(IWikiPageComponent other)
        {
            // Only another WikiPageLink can be equal, so a text component never equals a link.
            return (other is WikiPageLink) && this.Equals((WikiPageLink)other);
        }

        /// <summary>
        /// Compares two WikiPageLink objects for equality by checking all properties.
        /// </summary>
        /// <param name="other">The WikiPageLink being compared to this one.</param>
        /// <returns>
        /// <c>true</c> if <paramref name="other"/> is deemed to be equal to a WikiPageLink instance, otherwise <c>false</c>.
        /// </returns>
        public bool Equals(WikiPageLink other)
        {
            if (other == null)
            {
                return false;
            }
            // All four fields are compared case-sensitively. The constructor guarantees that none
            // of them is null.
            return (
                this.PageLinkKey == other.PageLinkKey
                && this.DisplayText.Equals(other.DisplayText)
                && this.LinkUrl.Equals(other.LinkUrl)
                && this.Target.Equals(other.Target)
                );
        }
    }
}
