/*
 * Flags describing a page's security, versioning, publishing and pending-revision state, plus the
 * pending revision's author.
 */
using System;

namespace QuaviTix.Data.Wiki
{
    public class PageDetails
    {
        /// <summary>
        /// Empty is one shared instance with every flag false and an empty author. Its public
        /// setters still work, so changing Versioned, Publishable, PendingRevision or the author on
        /// it affects every caller of Empty.
        /// </summary>
        private static readonly PageDetails empty;

        /// <summary>
        /// Can only be set through the constructor.
        /// </summary>
        public bool Secured { get; private set; }

        public bool Versioned { get; set; }

        public bool Publishable { get; set; }

        public bool PendingRevision { get; set; }

        public String PendingRevisionAuthor { get; set; }

        public static PageDetails Empty
        {
            get { return empty; }
        }

        static PageDetails()
        {
            empty = new PageDetails(false, false, false, false, String.Empty);
        }

        public PageDetails(bool secured, bool versioned, bool publishable, bool pendingRevision, String pendingRevisionAuthor)
        {
            Secured = secured;
            Versioned = versioned;
            Publishable = publishable;
            PendingRevision = pendingRevision;
            PendingRevisionAuthor = pendingRevisionAuthor;
        }
    }
}
