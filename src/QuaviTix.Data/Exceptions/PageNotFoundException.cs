/*
 * Exception for a missing page, or for a missing revision of a page; the two-argument message puts
 * the revision number before the page ID.
 */
using System;

namespace QuaviTix.Data.Exceptions
{
    public class PageNotFoundException : Exception
    {
        public PageNotFoundException(int pageID)
            : base(String.Format("Could not find a page with a page ID of '{0}'.", pageID)) { }

        public PageNotFoundException(int pageID, int revisionNumber)
            : base(String.Format("Could not find revision number '{0}' for page ID '{1}'.", revisionNumber, pageID)) { }
    }
}
