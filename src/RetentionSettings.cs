using System;

namespace QuaviTix.Data.Wiki
{
    /// <summary>
    /// Describes the retention settings for a WikiPage.
    /// </summary>
    [Serializable()]
    public class RetentionSettings
    {
        /// <summary>
        /// Gets the page ID for the retention settings.
        /// </summary>
        public int PageID
        {
            // PageID is fixed at construction. Unit and Measure stay writable so the settings view
            // can update them.
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the unit of time for page retention.
        /// </summary>
        public RetentionUnit Unit
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of units of time for page retention.
        /// </summary>
        public int Measure
        {
            // The settings view stores 0 here whenever Unit is None or Forever, whatever the text
            // box held.
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the RetentionSettings class.
        /// </summary>
        /// <param name="pageID">The page ID.</param>
        /// <param name="unit">The unit of time for page retention.</param>
        /// <param name="measure">The number of units of time for page retention.</param>
        public RetentionSettings(int pageID, RetentionUnit unit, int measure)
        {
            this.PageID = pageID;
            this.Unit = unit;
            this.Measure = measure;
        }
    }
}
