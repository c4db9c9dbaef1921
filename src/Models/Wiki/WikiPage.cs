/*
 * Turns stored page content into an ordered list of renderable components. Content is split around
 * link markers of the form {[link:N]}. Each marker whose number matches a PageLinkKey in the
 * page's link data becomes a WikiPageLink, and all other text, including unmatched markers,
 * becomes WikiPageText. One of the two Generate methods must run before GetWikiComponents, which
 * throws otherwise, and each call replaces the previous component list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI;
using QuaviTix.Data;

namespace QuaviTix.Models.Wiki
{
    internal class WikiPage
    {
        /// <summary>
        /// The capturing group makes Regex.Split keep each marker as its own element, so
        /// "a{[link:3]}b" splits into "a", "{[link:3]}" and "b"; adjacent markers or a marker at
        /// either end also yield empty strings, which the loop skips.
        /// </summary>
        private static readonly Regex splittingPattern = new Regex(@"(\{\[link:\d+\]\})", RegexOptions.Compiled);

        private int pageID;
        private int folderID;
        private string pageTitle;
        private List<IWikiPageComponent> pageComponents;

        private IWikiUrlManager urlManager;

        /// <summary>
        /// A null list means neither Generate method has run yet.
        /// </summary>
        private bool ComponentsGenerated
        {
            get { return pageComponents != null; }
        }

        public WikiPage(IWikiUrlManager urlManager)
        {
            if (urlManager == null)
            {
                throw new System.ArgumentNullException("urlManager");
            }

            this.urlManager = urlManager;
        }

        public void GenerateWikiComponentsFromPageData(WikiPageData pageData)
        {
            if (pageData == null)
            {
                throw new System.ArgumentNullException("pageData");
            }

            pageComponents = new List<IWikiPageComponent>();
            pageID = pageData.PageID;
            folderID = pageData.FolderID;
            pageTitle = pageData.PageTitle;

            string[] tokens = splittingPattern.Split(pageData.PageContent);

            foreach (string curToken in tokens)
            {
                if (!string.IsNullOrEmpty(curToken))
                {
                    // Split only isolates markers, so each token is tested again to tell a marker
                    // from plain text; group 1 holds the marker's digits.
                    Match m = WikiPageLink.MatchComparison.Match(curToken);
                    if (m.Success)
                    {
                        // Digits beyond the int range make Convert.ToInt32 throw an
                        // OverflowException.
                        int pageLinkKey = System.Convert.ToInt32(m.Groups[1].Value);
                        // When several link records share the key, the first one in PageLinks is
                        // used.
                        WikiPageLinkData link = (from pl in pageData.PageLinks
                                                 where pl.PageLinkKey == pageLinkKey
                                                 select pl).FirstOrDefault();
                        if (link == null)
                        {
                            // a marker without its link stays as text
                            pageComponents.Add(new WikiPageText(curToken));
                            continue;
                        }

                        // Managed links hold a server file path that is turned into a routed
                        // virtual URL, while other links are used exactly as stored.
                        string url = link.IsManagedLink ? urlManager.GetVirtualUrl(link.LinkUrl) : link.LinkUrl;
                        pageComponents.Add(new WikiPageLink(pageLinkKey, link.DisplayText, url, link.Target));
                    }
                    else
                    {
                        pageComponents.Add(new WikiPageText(curToken));
                    }
                }
            }
        }

        public void GenerateWikiComponentsForNonExistentPage()
        {
            pageComponents = new List<IWikiPageComponent>();
            const string content = "\r\n<h1 style=\"color: Red;\">Page Not Found</h1>\r\n<p>The requested page was not found. Please check the URL for correctness or report\r\na bad link to the website administrator.</p>\r\n";
            pageComponents.Add(new WikiPageText(content));
        }

        public IEnumerable<IWikiPageComponent> GetWikiComponents()
        {
            if (!ComponentsGenerated) 
            { 
                throw new System.InvalidOperationException("Wiki components have not been generated yet. Calls to GetWikiComponents must be preceded by a call to GenerateWikiComponentsFromPageData or GenerateWikiComponentsForNonExistentPage.");
            }

            // The read-only wrapper stops callers from adding or removing components through the
            // returned value.
            return pageComponents.AsReadOnly();
        }
    }
}
