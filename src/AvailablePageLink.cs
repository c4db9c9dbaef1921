namespace QuaviTix.Data.Wiki
{
    /// <summary>
    /// Contains basic information about a page that can be linked to.
    /// </summary>
    public class AvailablePageLink
    {
        /// <summary>
        /// Gets the ID that can be used to link to this page.
        /// </summary>
        public int PageID
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the title of the page that can be linked to.
        /// </summary>
        public string PageTitle
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the AvailablePageLink class.
        /// </summary>
        /// <param name="pageID">The ID of the page.</param>
        /// <param name="pageTitle">The title of the page.</param>
        public AvailablePageLink(int pageID, string pageTitle)
        {
            // Both values are set only here. The private setters keep the link fixed once built,
            // and neither value is checked, so a null title passes through.
            this.PageID = pageID;
            this.PageTitle = pageTitle;
        }
    }
}
