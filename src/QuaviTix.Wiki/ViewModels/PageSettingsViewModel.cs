/*
 * Read-only model for the page settings view, pairing the user's publishing and
 * revision-management rights with the matching settings objects.
 */
using System;
using QuaviTix.Data.Wiki;

namespace QuaviTix.Wiki.ViewModels
{
    [Serializable]
    internal class PageSettingsViewModel : IWikiViewModel
    {
        public bool CanManagePublishing { get; private set; }
        public bool CanManageRevisions { get; private set; }
        public PublicationSettings PublicationSettings { get; private set; }
        public RetentionSettings RetentionSettings { get; private set; }

        public PageSettingsViewModel(bool canManagePublishing, bool canManageRevisions, PublicationSettings publicationSettings, RetentionSettings retentionSettings)
        {
            // Each settings object is required only when its matching right is granted. Without
            // that right, a null settings object is accepted and stored as null.
            if (canManagePublishing && publicationSettings == null)
            {
                throw new ArgumentNullException("publicationSettings");
            }
            if (canManageRevisions && retentionSettings == null)
            {
                throw new ArgumentNullException("retentionSettings");
            }

            CanManagePublishing = canManagePublishing;
            CanManageRevisions = canManageRevisions;
            PublicationSettings = publicationSettings;
            RetentionSettings = retentionSettings;
        }
    }
}
