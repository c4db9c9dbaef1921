namespace QuaviTix.Data {
    using System;

    /// <summary>
    /// A read-only snapshot of one revision. The number is not checked, the status is free text,
    /// and the date keeps whatever DateTimeKind the caller supplied.
    /// </summary>
    public class WikiPageRevisionData {
        #region Properties

        public string PageTitle { get; private set; }

        public int RevisionNumber { get; private set; }

        public DateTime RevisionDate { get; private set; }

        public string RevisionStatus { get; private set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="WikiPageRevisionData"/> class.
        /// </summary>
        /// <param name="pageTitle">The page title.</param>
        /// <param name="revisionNumber">The revision number.</param>
        /// <param name="revisionDate">The revision date.</param>
        /// <param name="revisionStatus">The revision status.</param>
        public WikiPageRevisionData(string pageTitle, int revisionNumber, DateTime revisionDate, string revisionStatus) {
            this.PageTitle = pageTitle;
            this.RevisionNumber = revisionNumber;
            this.RevisionDate = revisionDate;
            this.RevisionStatus = revisionStatus;
        }
    }
}
