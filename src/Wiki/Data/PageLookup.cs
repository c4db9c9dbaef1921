namespace QuaviTix.Data.Wiki
{
    /// <summary>
    /// Describes the result of looking up a wiki page by site, folder and page name.
    /// </summary>
    public class PageLookup
    {
        private static readonly PageLookup pageNotFound = new PageLookup(true);
        private static readonly PageLookup siteNotFound = new PageLookup(false);

        public bool SiteFound { get; private set; }

        public bool PageFound { get; private set; }

        public int PageID { get; private set; }

        public PageDetails Details { get; private set; }

        /// <summary>
        /// Gets the lookup of a page that does not exist in a site that does.
        /// </summary>
        public static PageLookup PageNotFoundLookup
        {
            get { return pageNotFound; }
        }

        /// <summary>
        /// Gets the lookup of a site that does not exist.
        /// </summary>
        public static PageLookup SiteNotFoundLookup
        {
            get { return siteNotFound; }
        }

        /// <summary>
        /// Initializes a new instance of the PageLookup class for a page that was found.
        /// </summary>
        /// <param name="pageID">The ID of the page.</param>
        /// <param name="details">The details of the page.</param>
        public PageLookup(int pageID, PageDetails details)
        {
            SiteFound = true;
            PageFound = true;
            PageID = pageID;
            Details = details;
        }

        private PageLookup(bool siteFound)
        {
            SiteFound = siteFound;
            PageFound = false;
            PageID = -1;
        }
    }
}
