using System.Collections.Generic;
using QuaviTix.Data.Wiki;

namespace QuaviTix.Data
{
    /// <summary>
    /// Provides point of access to backend store for the QuaviTix.Wiki framework.
    /// </summary>
    /// <remarks>
    /// The provider model is loosely-based on ASP.NET provider model implementation.  This is necessary because there
    /// is no way define an interface with abstract methods (i.e. methods without provider implementation members).,
    /// and we needed a way to expose providers that would work for ASP.NET applications that would be deployed through the bin
    /// directory - that is we wanted to avoid a separate assembly for each provider, which means avoiding a deployment to the 
    /// GAC.
    /// 
    /// All methods that alter state are meant to be idempotent (i.e. have no effect on the next execution after the initial execution).
    /// 
    /// With most methods involving page/file-related operations, two keys are important to understand:
    /// 
    /// PageID: Uniquely identifies a page once it has been created.  PageID is determined by examining the site, folder, and name.
    /// HeadID: Represents the startup point for the revision history of a page (final version on the page will be Head -1).
    /// 
    /// PageID refers to the latest version of a document at a revision or pending (i.e. revision for publishing).  HeadID is used
    /// as a point of reference to a specific version of a page, and under certain circumstances may itself be the same as the PageID.
    /// The provider should always resolve the PageID into a HeadID.  This will allow you to perform revision comparison and rollback
    /// operations.  On rollback, a clone of the existing HEAD record is made with the new version of the page now stored as the HEAD record.
    /// </remarks>
    public interface IWikiDataProvider
    {
        /// <summary>
        /// Clones a specific revision to the top of the stack
        /// </summary>
        /// <param name="pageID">The base page identifier</param>
        /// <param name="revisionNumber">The revision number to clone</param>
        void CloneRevisionToHead(int pageID, int revisionNumber, string author);
        /// <summary>
        /// Returns all pages in the current folder, but removes the current Content &amp; Tags if a pageID is supplied
        /// </summary>
        /// <param name="pageID"></param>
        /// <param name="removeSuppliedPage"></param>
        /// <returns></returns>
        IEnumerable<AvailablePageLink> GetAvailablePageLinks(string folder, int pageID, bool removeSuppliedPage);
        /// <summary>
        /// Creates a new page with the specified information
        /// </summary>
        /// <param name="pageName">The page name, not including path</param>
        /// <param name="author">The user responsible for creating the page</param>
        /// <param name="content">The content and tags of the new page</param>
        void CreateNewPage(string siteName, string fullPath, string pageName, string author, PageContent content);
        /// <summary>
        /// Creates a site with the specified name
        /// </summary>
        /// <param name="siteName">The proposed title for the site</param>
        /// <param name="securityEnabled">Whether or not security will be enabled for the site</param>
        void CreateNewSite(string siteName, bool securityEnabled, string initialPath, string creator);
        /// <summary>
        /// Deletes a page that is awaiting publication
        /// </summary>
        /// <param name="pageID">The page identifier</param>
        void DeletePendingRevision(int pageID);
        /// <summary>
        /// Gets the page content for a pending revision
        /// </summary>
        /// <param name="pageID">The revision identifier</param>
        /// <returns></returns>
        PageContent GetPageContentForPending(int pageID);
        /// <summary>
        /// Gets the content for a specific page and revision number
        /// </summary>
        /// <param name="pageID">The page's permanent ID</param>
        /// <param name="revisionNumber">The revision number</param>
        /// <returns></returns>
        PageContent GetPageContentForRevision(int pageID, int revisionNumber);
        /// <summary>
        /// Gets the current content for a page
        /// </summary>
        /// <param name="pageID">The one for which content is needed</param>
        /// <returns></returns>
        PageContent GetPageContent(int pageID);
        /// <summary>
        /// Gets the edit permissions for a specified page
        /// </summary>
        /// <param name="pageID">The permanent identifier for a page</param>
        /// <returns></returns>
        EditPermissions GetEditPermissions(int pageID);
        /// <summary>
        /// Gets the folder permissions for a page
        /// </summary>
        /// <param name="pageID">Permanent identifier for a page</param>
        /// <returns></returns>
        /// <remarks>Used to retrieve security information for new pages</remarks>
        PermissionSet GetFolderPermissionsForPage(int pageID);
        /// <summary>
        /// Gets the folder permissions associated with the current folder
        /// </summary>
        /// <param name="folderID">Permanent identifier for a folder</param>
        /// <returns></returns>
        PermissionSet GetFolderPermissions(int folderID);
        /// <summary>
        /// Gets the details for displaying the page
        /// </summary>
        /// <param name="pageID">The page identifier to retrieve</param>
        /// <returns></returns>
        PageDetails GetPageDetails(int pageID);
        /// <summary>
        /// Gets the ID of the folder that contains the requested page
        /// </summary>
        /// <param name="pageID">The page identifier</param>
        /// <returns></returns>
        int GetPageFolder(int pageID);
        /// <summary>
        /// Gets the current permissions associated with a wiki page
        /// </summary>
        /// <param name="pageID">The page identifier to retrieve</param>
        /// <returns>The page permissions for the specified page</returns>
        PermissionSet GetPagePermissions(int pageID, out bool pageSpecificPermissions);
        /// <summary>
        /// Retrieves information about the current version of the pages within a folder
        /// </summary>
        /// <param name="folderID">The folder for which pages are to be retrieved</param>
        /// <returns></returns>
        IEnumerable<PageInformation> GetPagesInFolder(int folderID);
        /// <summary>
        /// Gets all revisions of a page
        /// </summary>
        /// <param name="pageID">The permanent identifier for the page</param>
        /// <returns></returns>
        IEnumerable<PageInformation> GetPageRevisionList(int pageID);
        /// <summary>
        /// Gets the current value of the title tag for a page
        /// </summary>
        /// <param name="pageID">The page to for which the title should be retrieved</param>
        /// <returns></returns>
        string GetPageTitle(int pageID);
        /// <summary>
        /// Gets the Publish Settings for the requested page
        /// </summary>
        /// <param name="pageID">The permanent page identifier</param>
        /// <returns>A PublicationSettings instance populated with the settings</returns>
        PublicationSettings GetPublicationSettings(int pageID);
        /// <summary>
        /// Determines the wiki page that is being presented based upon site name, folder, and page name
        /// </summary>
        /// <param name="siteName"></param>
        /// <param name="folder"></param>
        /// <param name="pageName"></param>
        /// <returns>A PageLookup instance populated as far down as the match level initially allowed</returns>
        /// <remarks>
        /// Requests to the page will start with this method.  Many things need to occur - the page must be found (or the caller must be
        /// given the ability to determine what happens when no page found), and depending on the page found and that page's security settings,
        /// the specific page will be what is presented.
        /// </remarks>
        PageLookup LookupPage(string siteName, string folder, string pageName);
        /// <summary>
        /// Publishes a page with pending revisions to the latest revision
        /// </summary>
        /// <param name="pageID">The page to publish - requirement that there is a pending revision</param>
        /// <remarks>Only moves pending content to latest content, and removes the Pending flag</remarks>
        void PublishPage(int pageID);
        /// <summary>
        /// Removes page-specific permissions from a wiki page
        /// </summary>
        /// <param name="pageID">The page identifier</param>
        void RemovePageSpecificPermissions(int pageID);
        /// <summary>
        /// Saves the permissions associated with a wiki page
        /// </summary>
        /// <param name="pageID">The page identifier</param>
        /// <param name="editPermissionsData">The edit permissions to save</param>
        void SavePagePermissions(int pageID, EditPermissions editPermissionsData);
        /// <summary>
        /// Saves the publication settings for a wiki page
        /// </summary>
        /// <param name="pageID">The page identifier</param>
        /// <param name="publicationSettings">The publication settings to save</param>
        void SavePublicationSettings(int pageID, PublicationSettings publicationSettings);
        /// <summary>
        /// Saves the retention settings for a wiki site
        /// </summary>
        /// <param name="retentionSettings">The retention settings to save</param>
        void SaveRetentionSettings(RetentionSettings retentionSettings);
        /// <summary>
        /// Supplies the database connection string
        /// </summary>
        /// <param name="connectionString"></param>
        void SetConnectionString(string connectionString);
        /// <summary>
        /// Updates the page - new content, and optionally a new pending flag
        /// </summary>
        /// <param name="pageID">The content page's permanent identifier</param>
        /// <param name="author">The username of the person making the update</param>
        /// <param name="content">The content and tag details to be saved</param>
        /// <param name="publish">A value indicating whether or not the page should be instantly published or write content to pending</param>
        void UpdatePage(int pageID, string author, PageContent content, bool publish);
        /// <summary>
        /// Gets the retention settings for a wiki site
        /// </summary>
        /// <param name="pageID">The page for which retention settings should be retrieved</param>
        /// <returns></returns>
        RetentionSettings GetRetentionSettings(int pageID);
    }

    /// <summary>
    /// Represents the types of units that are possible for the retention logic
    /// </summary>
    public enum RetentionUnit
    {
        /// <summary>
        /// None is the first member, so it has the value zero. It is also what
        /// default(RetentionUnit) and any unassigned RetentionUnit field or array element read as.
        /// Code reading retention settings should therefore treat None as no unit chosen rather
        /// than as a real policy.
        /// </summary>
        None,
        /// <summary>
        /// Members take implicit values zero through five in declaration order: None 0, Versions 1,
        /// Years 2, Months 3, Days 4, Forever 5. Inserting or reordering a member shifts every
        /// later value, so anything that saves, casts or compares these as integers would read old
        /// numbers as different units. New members are best appended after Forever, or given
        /// explicit values.
        /// </summary>
        Versions,
        /// <summary>
        /// Years, Months and Days are listed from the longest span to the shortest, but the enum
        /// holds no conversion between them. Relating one to another, for example 1 year to 12
        /// months or 3 months to roughly 90 days, is left to whatever applies the setting. Because
        /// month and year lengths vary, such conversions are not exact.
        /// </summary>
        Years,
        Months,
        Days,
        /// <summary>
        /// Forever is last, with the value 5, and None is first, with 0. A range check such as unit
        /// &gt; RetentionUnit.None &amp;&amp; unit &lt; RetentionUnit.Forever picks out exactly the
        /// four measured units, Versions through Days. Adding a member between them widens that
        /// range. Adding one after Forever falls outside it.
        /// </summary>
        Forever
    }
}
