/*
 * Carries the result of a wiki page lookup: either a found page with its ID and security and
 * versioning flags, or the single shared not-found instance.
 */
namespace QuaviTix.Data {
    using System;

    public class WikiPageLookupData {
        private static readonly WikiPageLookupData pageNotFoundLookupData;

        public bool PageFound { get; private set; }

        public int PageID { get; private set; }

        public bool SecurityIsEnabled { get; private set; }

        public bool PageIsVersioned { get; private set; }

        public static WikiPageLookupData PageNotFoundLookupData {
            get { return WikiPageLookupData.pageNotFoundLookupData; }
        }

        static WikiPageLookupData() {
            // Passes 1 so the range check succeeds, then the initializer overrides PageID to -1
            // and PageFound to false, a state the public constructor cannot produce.
            WikiPageLookupData.pageNotFoundLookupData = new WikiPageLookupData(1, false, false) { PageID = -1, PageFound = false };
        }

        public WikiPageLookupData(int pageID, bool securityIsEnabled, bool pageIsVersioned) {
            // Rejects zero and negative IDs, so every publicly built instance has PageFound true.
            if (pageID < 1) {
                throw new ArgumentOutOfRangeException("pageID", "The pageID must be greater than or equal to one");
            }

            this.PageID = pageID;
            this.SecurityIsEnabled = securityIsEnabled;
            this.PageIsVersioned = pageIsVersioned;
            this.PageFound = true;
        }
    }
}
