using System.Collections.Generic;

namespace QuaviTix.Data.Wiki
{
    /// <summary>
    /// Describes the content of a wiki page.
    /// </summary>
    public class PageContent
    {
        #region Private fields

        /// <summary>
        /// Private copy of the links passed to the constructor. Callers reach it only through the
        /// read-only wrapper in Links.
        /// </summary>
        private List<InternalPageLink> internalLinks;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the title of the page.
        /// </summary>
        public string Title
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the content of the page.
        /// </summary>
        public string Text
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the internal links contained in the page.
        /// </summary>
        public IEnumerable<InternalPageLink> Links
        {
            get
            {
                // AsReadOnly wraps the list rather than copying it, so callers cannot cast the
                // result back to a List and change the links.
                return internalLinks.AsReadOnly();
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PageContent class with the given title, content text, and links.
        /// </summary>
        /// <param name="title">The title of the page.</param>
        /// <param name="text">The text content of the page.</param>
        /// <param name="links">Optional. Internal links contained in the page.</param>
        public PageContent(string title, string text, IEnumerable<InternalPageLink> links)
        {
            this.Title = title;
            this.Text = text;
            // A null links argument gives an empty list, so Links never returns null. The items
            // are copied, so later changes to the caller's collection do not show here.
            internalLinks = new List<InternalPageLink>();
            if (links != null)
            {
                internalLinks.AddRange(links);
            }
        }

        #endregion
    }
}
