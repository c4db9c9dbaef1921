namespace QuaviTix.Data.Wiki
{
    /// <summary>
    /// Describes an internal page link for a generic {lookup} type.
    /// </summary>
    public class InternalPageLink
    {
        /// <summary>
        /// Gets the internal page ID of the page to which the link points.
        /// </summary>
        public int LinkPageID
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the primary or foreign key for the row to which the link points.
        /// </summary>
        public int PageLinkKey
        {
            // This key is separate from LinkPageID: LinkPageID names the lookup page, and this key
            // names the row within it that the link points to.
            get;
            private set;
        }

        /// <summary>
        /// Gets the path associated with the link.
        /// </summary>
        public string FullPath
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the display text associated with the link.
        /// </summary>
        public string DisplayText
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the target associated with the link.
        /// </summary>
        public string Target
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the InternalPageLink class.
        /// </summary>
        /// <param name="linkPageID">The page ID of the lookup for the link.</param>
        /// <param name="pageLinkKey">The key of the row to which the link points.</param>
        /// <param name="fullPath">The path associated with the link.</param>
        /// <param name="displayText">The display text associated with the link.</param>
        /// <param name="target">The target associated with the link.</param>
        public InternalPageLink(int linkPageID, int pageLinkKey, string fullPath, string displayText, string target)
        {
            // All five values are set only here and none is validated, so null path, display text
            // or target are kept as given.
            this.LinkPageID = linkPageID;
            this.PageLinkKey = pageLinkKey;
            this.FullPath = fullPath;
            this.DisplayText = displayText;
            this.Target = target;
        }
    }
}
