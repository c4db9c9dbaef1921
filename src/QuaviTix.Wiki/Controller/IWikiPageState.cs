using QuaviTix.Wiki.ViewModels;

namespace QuaviTix.Wiki
{
    /// <summary>
    /// Represents the interface for managing the state of a wiki page request
    /// </summary>
    interface IWikiPageState
    {
        /// <summary>
        /// Gets a value indicating if the host WikiPage instance was initialized properly
        /// </summary>
        bool IsInitialized { get; }
        /// <summary>
        /// Gets a value indicating whether the wiki site was located
        /// </summary>
        bool SiteFound { get; }
        /// <summary>
        /// Gets a value indicting whether the wiki page trying to be viewed was found
        /// </summary>
        bool PageFound { get; }
        /// <summary>
        /// Gets the page identifier from the underlying data store for the requested page
        /// </summary>
        int PageID { get; }
        /// <summary>
        /// Gets or sets the wiki revision number of the requested wiki page
        /// </summary>
        int RevisionNumber { get; set; }
        /// <summary>
        /// Gets a value indicating the display mode for the current wiki page
        /// </summary>
        WikiPageMode PageMode { get; }
        /// <summary>
        /// Gets or sets the view model associated with the current request
        /// </summary>
        IWikiViewModel ViewModel { get; set; }
        /// <summary>
        /// Initializes the wiki page state object
        /// </summary>
        void Initialize(int pageID);
        /// <summary>
        /// Initializes the wiki page state to indicate that the site was not found
        /// </summary>
        void InitializeSiteNotFound();
        /// <summary>
        /// Initializes the wiki page state to indicate that the page was not found
        /// </summary>
        void InitializePageNotFound();
        /// <summary>
        /// Changes the active page mode for the page being viewed
        /// </summary>
        void ChangePageMode(WikiPageMode newMode);
        /// <summary>
        /// Removes the property flags for the state management
        /// </summary>
        /// <remarks>Called from WikiPage.LoadPermissions when the security is disabled</remarks>
        void Reset();
    }
}
