/*
 * Event data for saving a page's title and raw content; the constructor chosen separates an edit
 * of an existing page from a new page.
 */
using System;

namespace QuaviTix.Wiki
{
    internal class SavePageEventArgs : EventArgs
    {
        public bool ExistingPage { get; private set; }

        public string PageName { get; private set; }

        public string PageTitle { get; private set; }

        public string RawContent { get; private set; }

        public SavePageEventArgs(string pageTitle, string rawContent)
        {
            this.ExistingPage = true;
            this.PageTitle = pageTitle;
            this.RawContent = rawContent;
        }

        /// <summary>
        /// The chained constructor runs first and sets ExistingPage to true, so this body must
        /// overwrite it with false. PageName stays null for existing pages.
        /// </summary>
        public SavePageEventArgs(string pageName, string pageTitle, string rawContent)
            : this(pageTitle, rawContent)
        {
            this.ExistingPage = false;
            this.PageName = pageName;
        }
    }
}
