using System;

namespace QuaviTix.Wiki
{
    /// <summary>
    /// Represents data security values for the layout engine
    /// </summary>
    [Flags]
    public enum WikiPermissions
    {
        /// <summary>
        /// No privileges
        /// </summary>
        None = 0,
        /// <summary>
        /// Privileges to view the page
        /// </summary>
        ViewPage = 1,
        /// <summary>
        /// Privileges to edit the page
        /// </summary>
        EditPage = 2,
        /// <summary>
        /// Privileges to create a page
        /// </summary>
        CreatePage = 4,
        /// <summary>
        /// Privileges to create a folder
        /// </summary>
        CreateFolder = 8,
        /// <summary>
        /// Privilege to edit permissions
        /// </summary>
        EditPermissions = 16,
        /// <summary>
        /// Privilege to manage revisions
        /// </summary>
        ManageRevisions = 32,
        /// <summary>
        /// Privilege to manage publishing
        /// </summary>
        ManagePublishing = 64,
        /// <summary>
        /// All folder-level options
        /// </summary>
        FolderLevelPrivileges = CreatePage | CreateFolder,
        /// <summary>
        /// All page-level options
        /// </summary>
        PageLevelPrivileges = ViewPage | EditPage | EditPermissions | ManageRevisions | ManagePublishing,
        /// <summary>
        /// All options are granted
        /// </summary>
        AllPrivileges = 255
    }
}
