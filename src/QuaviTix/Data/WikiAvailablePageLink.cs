namespace QuaviTix.Data {
    /// <summary>
    /// Pairs a page ID with its title. Both values are stored as given, unchecked, and cannot
    /// change after construction.
    /// </summary>
    public class WikiAvailablePageLink {
        #region Properties

        public int PageID { get; private set; }

        public string PageTitle { get; private set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="WikiAvailablePageLink"/> class.
        /// </summary>
        /// <param name="pageID">The page ID.</param>
        /// <param name="pageTitle">The page title.</param>
        public WikiAvailablePageLink(int pageID, string pageTitle) {
            this.PageID = pageID;
            this.PageTitle = pageTitle;
        }
    }
}
