/*
 * Represents a link in a wiki page in two forms. GetMarkup writes a token such as {[link:5]} that
 * carries only the key, and MatchComparison finds such tokens in text. GetControl renders a
 * HyperLink from the stored text, URL and target. Two links are equal when all four values match.
 */
using System;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace QuaviTix.Wiki {
    
    internal class WikiPageLink : IWikiPageComponent, IEquatable<IWikiPageComponent> {
        
        /// <summary>
        /// Captures the digits of a link token, so "{[link:42]}" yields group 1 = "42", the same
        /// format that GetMarkup produces.
        /// </summary>
        public static readonly Regex MatchComparison = new Regex(@"\{\[link:(\d+)\]\}", RegexOptions.Compiled);
        
        public int PageLinkKey { get; private set; }
        
        public string DisplayText { get; private set; }
        
        public string LinkUrl { get; private set; }
        
        public string Target { get; private set; }
        
        /// <summary>
        /// Empty strings throw here as well as null. A null target becomes an empty string, so
        /// Equals can call Target.Equals without a null check.
        /// </summary>
        public WikiPageLink(int pageLinkKey, string displayText, string linkUrl, string target) {
            if (String.IsNullOrEmpty(displayText)) {
                throw new ArgumentNullException("displayText");
            }
            if (String.IsNullOrEmpty(linkUrl)) {
                throw new ArgumentNullException("linkUrl");
            }
            PageLinkKey = pageLinkKey;
            DisplayText = displayText;
            LinkUrl = linkUrl;
            Target = target != null ? target : String.Empty;
        }
        
        public Control GetControl() {
            return new HyperLink() { Text = DisplayText, NavigateUrl = LinkUrl, Target = Target };
        }
        
        public string GetMarkup() {
            // Doubled braces are literal in String.Format, so key 7 gives "{[link:7]}".
            return String.Format("{{[link:{0}]}}", PageLinkKey);
        }
        
        public override bool Equals(object other) {
            return other is IWikiPageComponent && Equals((IWikiPageComponent)other);
        }
        
        /// <summary>
        /// A component of any other type never equals a link.
        /// </summary>
        public bool Equals(IWikiPageComponent other) {
            return other is WikiPageLink && Equals((WikiPageLink)other);
        }
        
        public bool Equals(WikiPageLink other) {
            if (other == null) {
                return false;
            }
            // String comparisons are ordinal and case-sensitive. The constructor ensures none of
            // these strings is null.
            return PageLinkKey == other.PageLinkKey
                        && DisplayText.Equals(other.DisplayText)
                        && LinkUrl.Equals(other.LinkUrl) && Target.Equals(other.Target);
        }
    }
}
