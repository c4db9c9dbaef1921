using System;

namespace QuaviTix.Data.Wiki
{
    /// <summary>
    /// Describes a revision of a wiki page.
    /// </summary>
    public class PageInformation
    {
        /// <summary>
        /// Gets the unique identifier for the wiki page.
        /// </summary>
        public int PageID
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the name of the wiki page.
        /// </summary>
        public string PageName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the title of the wiki page.
        /// </summary>
        public string PageTitle
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the revision number of the wiki page, or -1 if
        /// the page is not versioned.
        /// </summary>
        public int RevisionNumber
        {
            // -1 marks an unversioned page. RevisionListView writes this number into the revision
            // column and, for non-current rows, into the View button's argument.
            get;
            private set;
        }

        /// <summary>
        /// Gets the revision date of the wiki page.
        /// </summary>
        public DateTime RevisionDate
        {
            // RevisionListView shows this value with the "f" format, so its display follows the
            // current culture.
            get;
            private set;
        }

        /// <summary>
        /// Gets the revision author of the wiki page.
        /// </summary>
        public string RevisionAuthor
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether the page is versioned.
        /// </summary>
        public bool Versioned
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the revision status of the wiki page.
        /// </summary>
        public string RevisionStatus
        {
            // RevisionListView compares this string with "Current", case-sensitively, to choose
            // between returning to the normal view and opening a past revision.
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the PageInformation class.
        /// </summary>
        /// <param name="pageID">The unique identifier for the wiki page.</param>
        /// <param name="pageName">The name of the wiki page.</param>
        /// <param name="pageTitle">The title of the wiki page.</param>
        /// <param name="revisionNumber">The revision number, or -1 if the page is not revisioned.</param>
        /// <param name="revisionDate">The revision date.</param>
        /// <param name="revisionAuthor">The name of the revision's author.</param>
        /// <param name="versioned">True if the wiki page is versioned.</param>
        /// <param name="revisionStatus">The revision status.</param>
        public PageInformation(
            int pageID, string pageName, string pageTitle, int revisionNumber, DateTime revisionDate,
            string revisionAuthor, bool versioned, string revisionStatus)
        {
            PageID = pageID;
            PageName = pageName;
            PageTitle = pageTitle;
            RevisionNumber = revisionNumber;
            RevisionDate = revisionDate;
            RevisionAuthor = revisionAuthor;

            // Versioned and RevisionNumber are set independently. Nothing here enforces that an
            // unversioned page carries -1.
            Versioned = versioned;
            RevisionStatus = revisionStatus;
        }
    }
}
