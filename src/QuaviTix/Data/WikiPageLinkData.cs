namespace QuaviTix.Data {
    /// <summary>
    /// Stores the values exactly as given. No null, range or URL check happens here, and nothing
    /// can change after construction.
    /// </summary>
    public class WikiPageLinkData {
        #region Properties

        public int LinkPageID { get; private set; }

        public int PageLinkKey { get; private set; }

        public string DisplayText { get; private set; }

        public string LinkUrl { get; private set; }

        public string Target { get; private set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="WikiPageLinkData"/> class.
        /// </summary>
        /// <param name="linkPageID">The page ID this link is associated with.</param>
        /// <param name="pageLinkKey">The key of this link.</param>
        /// <param name="displayText">The text that should be displayed for the link.</param>
        /// <param name="linkUrl">The URL that should be navigated to.</param>
        /// <param name="target">The link target.</param>
        public WikiPageLinkData(int linkPageID, int pageLinkKey, string displayText, string linkUrl, string target) {
            this.LinkPageID = linkPageID;
            this.PageLinkKey = pageLinkKey;
            this.DisplayText = displayText;
            this.LinkUrl = linkUrl;
            this.Target = target;
        }
    }
}
