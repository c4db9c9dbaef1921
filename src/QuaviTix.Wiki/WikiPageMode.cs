namespace QuaviTix.Wiki
{
    /// <summary>
    /// Represents the mode under which a wiki page is being displayed for presentation
    /// </summary>
    enum WikiPageMode
    {
        /// <summary>
        /// The display mode is unknown
        /// </summary>
        Unknown,
        /// <summary>
        /// Standard content view
        /// </summary>
        ViewPage,
        /// <summary>
        /// Edit content view
        /// </summary>
        EditPage,
        /// <summary>
        /// To be used when a non-existent page mode is being viewed
        /// </summary>
        CreatePage,
        /// <summary>
        /// Editing permissions for the page
        /// </summary>
        EditPermissions,
        /// <summary>
        /// View page history
        /// </summary>
        ViewRevisionList,
        /// <summary>
        /// View full revision
        /// </summary>
        ViewPageRevision,
        /// <summary>
        /// Preview Pending version and revision details
        /// </summary>
        ViewPagePending,
        /// <summary>
        /// Manage page settings
        /// </summary>
        PageSettings
    }
}
