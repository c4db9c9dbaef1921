namespace QuaviTix.Wiki
{
    /// <summary>
    /// Provides the selective permissions for display on the current page
    /// </summary>
    interface IWikiSecurityManager
    {
        /// <summary>
        /// Gets a value indicating whether or not the current user is authenticated
        /// </summary>
        bool IsUserAuthenticated { get; }
        /// <summary>
        /// Gets a value indicating the username associated with the current user
        /// </summary>
        /// <remarks>Will return an empty string if not signed in</remarks>
        string CurrentUsername { get; }
        /// <summary>
        /// Gets a value indicating whether or not the user can edit pages
        /// </summary>
        bool CanEditPage { get; }
        /// <summary>
        /// Gets a value indicating whether or not the user can create pages
        /// </summary>
        bool CanCreatePage { get; }
        /// <summary>
        /// Gets a value indicating whether or not the user can create folders
        /// </summary>
        bool CanCreateFolder { get; }
        /// <summary>
        /// Gets a value indicating whether or not the user can edit page permissions
        /// </summary>
        bool CanEditPermissions { get; }
        /// <summary>
        /// Gets a value indicating whether or not the user can manage page revisions
        /// </summary>
        bool CanManageRevisions { get; }
        /// <summary>
        /// Gets a value indicating whether or not the user can manage page publishing
        /// </summary>
        bool CanManagePublishing { get; }
        /// <summary>
        /// Gets a value indicating whether or not the user can view the page
        /// </summary>
        bool CanViewPage { get; }
        /// <summary>
        /// Gets a value indicating whether or not the user can edit page settings
        /// </summary>
        bool CanEditSettings { get; }
        /// <summary>
        /// Determines the current active permissions for the page being viewed
        /// </summary>
        /// <param name="securityIsEnabled">Whether or not security is enabled for the site</param>
        /// <param name="pageID">The page identifier to query</param>
        /// <remarks>Called from WikiPage.LoadViewModel when the current wiki page is found</remarks>
        void DeterminePagePermissions(bool securityIsEnabled, int pageID);
        /// <summary>
        /// Determines the current active permissions for a wiki folder
        /// </summary>
        /// <param name="securityIsEnabled">Whether or not security is enabled for the site</param>
        /// <param name="folderID">The folder identifier to query</param>
        /// <remarks>Called from WikiPage.LoadPermissions when a new page is being viewed</remarks>
        void DetermineFolderPermissions(bool securityIsEnabled, int folderID);
        /// <summary>
        /// Determines whether or not the current user is authorized to view the provided wiki page mode
        /// </summary>
        /// <param name="pageMode">The wiki page mode for which authorization should be checked</param>
        /// <returns></returns>
        bool IsWikiPageModeAuthorized(WikiPageMode pageMode);
        /// <summary>
        /// Determines whether or not the provided username is the same as the current username
        /// </summary>
        /// <param name="username">The username to check</param>
        /// <returns></returns>
        bool IsSameUser(string username);
    }
}
