namespace QuaviTix.Wiki
{
    /// <summary>
    /// Provides the interface for building page-specific request information
    /// </summary>
    interface IWikiPageRequest
    {
        /// <summary>
        /// Gets a value indicating the site for which WikiPage is attempting to display a page
        /// </summary>
        string SiteName { get; }
        /// <summary>
        /// Gets a value indicating that starting folder for the current request
        /// </summary>
        /// <remarks>The starting folder is specified as part of the QuaviTix.Wiki.WikiPage Url property</remarks>
        string BaseFolder { get; }
        /// <summary>
        /// Gets a value indicating the folder to be used for the current request
        /// </summary>
        /// <remarks>The requested folder is supplied as the path for the file request</remarks>
        string RequestedFolder { get; }
        /// <summary>
        /// Gets a value indicating the page to be rendered for the current request
        /// </summary>
        /// <remarks>The page to be rendered and the folder where it is located is resolved by a data store request</remarks>
        string RequestedPage { get; }
        /// <summary>
        /// Gets the full path based upon the components of the request
        /// </summary>
        /// <returns></returns>
        string GetFullPath();
        /// <summary>
        /// Gets a value indicating if the current request is a post back
        /// </summary>
        bool IsPostBack { get; }
        /// <summary>
        /// Gets the username of the current user
        /// </summary>
        string CurrentUsername { get; }
    }
}
