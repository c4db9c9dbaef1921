namespace QuaviTix.Data {
    using System;
    using System.Collections.Generic;

    public class WikiPageData {
        #region Properties

        public int PageID { get; private set; }

        public int FolderID { get; private set; }

        public string PageName { get; private set; }

        public string PageTitle { get; private set; }

        public string PageContent { get; private set; }

        public IEnumerable<WikiPageLinkData> PageLinks {
            // Returns the live list rather than a copy, so later AddPageLinkData calls show up
            // through this property.
            get { return this.pageLinks; }
        }

        #endregion

        private List<WikiPageLinkData> pageLinks;

        /// <summary>
        /// Initializes a new instance of the <see cref="WikiPageData"/> class.
        /// </summary>
        /// <param name="pageID">The page ID.</param>
        /// <param name="folderID">The folder ID associated with this wiki page.</param>
        /// <param name="pageName">The name of the wiki page.</param>
        /// <param name="pageTitle">The title of the wiki page.</param>
        /// <param name="pageContent">The current page content.</param>
        public WikiPageData(int pageID, int folderID, string pageName, string pageTitle, string pageContent) {
            this.PageID = pageID;
            this.FolderID = folderID;
            this.PageName = pageName;
            this.PageTitle = pageTitle;
            this.PageContent = pageContent;

            this.pageLinks = new List<WikiPageLinkData>();
        }

        /// <summary>
        /// Gives FolderID 0 and empty name and title, for cases where only the ID and content are
        /// known.
        /// </summary>
        public WikiPageData(int pageID, string pageContent)
            : this(pageID, 0, String.Empty, String.Empty, pageContent) {
        }

        /// <summary>
        /// Adds the page link data.
        /// </summary>
        /// <param name="pageLinkData">The page link data.</param>
        public void AddPageLinkData(WikiPageLinkData pageLinkData) {
            // Links keep insertion order. Neither nulls nor duplicates are rejected.
            this.pageLinks.Add(pageLinkData);
        }
    }
}
