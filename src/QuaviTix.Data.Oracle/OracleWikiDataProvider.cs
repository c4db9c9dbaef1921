/*
 * Reads and writes wiki sites, pages, revisions, links, permissions, retention and publication
 * settings in an Oracle database by calling named stored functions and procedures under two
 * synonyms, one for queries and one for changes. The interface methods open a fresh connection
 * built from the stored connection string, so SetConnectionString has to run before any of them.
 * Reads go through GetCursorFunctionReader, which returns a reader over a ref cursor returned by
 * the database function, and the static Load helpers map its rows into wiki objects. Writes call
 * ExecuteProcedure or ExecuteFunctionWithReturnID inside a transaction on that same connection,
 * committing after the last call and rolling back and rethrowing on any exception. Booleans cross
 * the database boundary as the strings "Y" and "N".
 */
using System;
using System.Collections.Generic;
using QuaviTix.Common;
using QuaviTix.Data.Exceptions;
using QuaviTix.Data.Wiki;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace QuaviTix.Data.Oracle
{
    /// <summary>
    /// Provides access to the Oracle database for the QuaviTix Wiki.
    /// </summary>
    internal class OracleWikiDataProvider : IWikiDataProvider
    {
        /// <summary>
        /// The query synonym used by the data provider
        /// </summary>
        private const string QUERY_SYNONYM = "QuaviTixWikiQuery";

        /// <summary>
        /// The API synonym used by the data provider
        /// </summary>
        private const string API_SYNONYM = "QuaviTixWikiApi";

        /// <summary>
        /// Holds whatever SetConnectionString last stored; GetConnection builds every new
        /// connection from it, and it is null until SetConnectionString has been called.
        /// </summary>
        private string connectionString;

        /// <summary>
        /// A simple class for holding a database query parameter name and value.
        /// </summary>
        private class QueryParameter
        {
            /// <summary>
            /// Gets the name of the query parameter.
            /// </summary>
            /// <value>The name.</value>
            public string Name { get; private set; }

            /// <summary>
            /// Gets the value of the query parameter.
            /// </summary>
            /// <value>The value.</value>
            public object Value { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="QueryParameter"/> class.
            /// </summary>
            /// <param name="name">The name for the query parameter.</param>
            /// <param name="value">The value for the query parameter.</param>
            public QueryParameter(string name, object value)
            {
                // Both properties have private setters, so a parameter cannot change once built;
                // this is what lets GetPageContentInternal put the same instance into two
                // parameter lists.
                this.Name = name;
                this.Value = value;
            }
        }

        #region IWikiDataProvider Members

        /// <summary>
        /// Creates a site through the CreateNewSite procedure in one transaction. The security flag
        /// is sent as "Y" or "N" and the other values are passed as given, so a failure inside the
        /// procedure rolls the whole creation back and the exception reaches the caller.
        /// </summary>
        public void CreateNewSite(string siteName, bool securityEnabled, string initialPath, string creator)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "CreateNewSite");

            using (OracleConnection connection = GetConnection())
            {
                // The connection is opened before BeginTransaction, because a transaction can only
                // be started on an open connection.
                connection.Open();
                using (OracleTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        //create the new site and it's pages
                        ExecuteProcedure(
                            connection,
                            API_SYNONYM + ".CreateNewSite",
                            new QueryParameter[] {
                            new QueryParameter("i_SiteName", siteName),
                            new QueryParameter("i_SecurityEnabled", securityEnabled ? "Y" : "N"),
                            new QueryParameter("i_InitialPath", initialPath),
                            new QueryParameter("i_Creator", creator) });

                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        // Rollback undoes any work done before the failure, and the bare throw
                        // rethrows the original exception with its stack trace, so callers see the
                        // database error itself rather than a wrapped one.
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "CreateNewSite");
        }

        /// <summary>
        /// Creates a page and then attaches its links in one transaction: the CreateNewPage
        /// function returns the new page's ID, and that ID is used for every link in content.Links.
        /// If any link insert fails, the page creation is rolled back as well, so no page is
        /// committed without its links.
        /// </summary>
        public void CreateNewPage(string siteName, string fullPath, string pageName, string author, PageContent content)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "CreateNewPage");
            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        // Here the Int32 return value read by ExecuteFunctionWithReturnID is the
                        // new page's ID.
                        int pageID = ExecuteFunctionWithReturnID(
                            connection,
                            API_SYNONYM + ".CreateNewPage",
                            new QueryParameter[] {
                            new QueryParameter("i_SiteName", siteName),
                            new QueryParameter("i_FullPath", fullPath),
                            new QueryParameter("i_PageName", pageName),
                            new QueryParameter("i_Author", author),
                            new QueryParameter("i_PageTitle", content.Title),
                            new QueryParameter("i_PageContent", content.Text) });

                        // An empty Links collection skips the loop and commits the page on its
                        // own.
                        foreach (InternalPageLink link in content.Links)
                        {
                            // Links of a new page are stored against the literal revision number
                            // 1, whereas UpdatePage uses the revision number its function returns.
                            ExecuteProcedure(
                                connection,
                                API_SYNONYM + ".AddPageLink",
                                new QueryParameter[] {
                                new QueryParameter("i_PageID", pageID),
                                new QueryParameter("i_RevisionNumber", 1),
                                new QueryParameter("i_PageLinkKey", link.PageLinkKey),
                                new QueryParameter("i_DisplayText", link.DisplayText),
                                new QueryParameter("i_LinkPageID", link.LinkPageID),
                                new QueryParameter("i_Target", link.Target) });
                        }
                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "CreateNewPage");
        }

        /// <summary>
        /// Passes page ID, author and revision number to the CloneRevisionToHead procedure in a
        /// single transaction that is committed on success; whatever copying happens is done on the
        /// server.
        /// </summary>
        public void CloneRevisionToHead(int pageID, int revisionNumber, string author)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "CloneRevisionToHead");
            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        ExecuteProcedure(
                            connection,
                            API_SYNONYM + ".CloneRevisionToHead",
                            new QueryParameter[] {
                            new QueryParameter("i_PageID", pageID),
                            new QueryParameter("i_Author", author),
                            new QueryParameter("i_RevisionNumber", revisionNumber) });

                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "CloneRevisionToHead");
        }

        /// <summary>
        /// Only stores the string; no connection is opened or checked here, so a bad value first
        /// shows up at connection.Open in a later call.
        /// </summary>
        public void SetConnectionString(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// Resolves a site, folder and page name from the first row of the FindWikiPage cursor,
        /// telling three outcomes apart. No row means the site was not found, a row whose pageID is
        /// -1 means the site exists but the page does not, and any other row yields a lookup
        /// holding the page ID and the details read from that same row. Rows after the first are
        /// ignored.
        /// </summary>
        public PageLookup LookupPage(string siteName, string folder, string pageName)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "LookupPage");

            PageLookup lookup;
            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleDataReader reader = GetCursorFunctionReader(
                    connection,
                    QUERY_SYNONYM + ".FindWikiPage",
                    new QueryParameter[] {
                    new QueryParameter("i_SiteName", siteName),
                    new QueryParameter("i_Folder", folder),
                    new QueryParameter("i_PageName", pageName) }))
                {
                    if (reader.Read())
                    {
                        // The -1 handed to As is the same sentinel tested on the next line.
                        int pageID = reader["pageID"].As<int>(-1);
                        if (pageID != -1)
                        {
                            // LoadPageDetails reads the secured, versioned, publishable and
                            // pending-revision columns, so the FindWikiPage cursor has to carry
                            // them beside pageID.
                            lookup = new PageLookup(pageID, LoadPageDetails(reader));
                        }
                        else
                        {
                            lookup = PageLookup.PageNotFoundLookup;
                        }
                    }
                    else
                    {
                        lookup = PageLookup.SiteNotFoundLookup;
                    }
                }
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "LookupPage");

            return lookup;
        }

        /// <summary>
        /// Returns the folder ID from the first row of the GetPageFolder cursor; an empty cursor is
        /// reported as PageNotFoundException for the page ID given.
        /// </summary>
        public int GetPageFolder(int pageID)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetPageFolder");
            int folderID;
            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleDataReader reader = GetCursorFunctionReader(
                    connection,
                QUERY_SYNONYM + ".GetPageFolder",
                    new QueryParameter[] { new QueryParameter("i_PageID", pageID) }))
                {
                    if (reader.Read())
                    {
                        folderID = reader["folderID"].As<int>();
                    }
                    else
                    {
                        throw new PageNotFoundException(pageID);
                    }
                }
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "GetPageFolder");

            return folderID;
        }

        /// <summary>
        /// Same single-row pattern as GetPageFolder, mapping the row through LoadPageDetails;
        /// because the mapper is shared, this cursor and FindWikiPage must expose the same column
        /// names.
        /// </summary>
        public PageDetails GetPageDetails(int pageID)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetPageDetails");

            PageDetails details;
            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleDataReader reader = GetCursorFunctionReader(
                    connection,
                    QUERY_SYNONYM + ".GetPageDetails",
                    new QueryParameter[] { new QueryParameter("i_PageID", pageID) }))
                {
                    if (reader.Read())
                    {
                        details = LoadPageDetails(reader);
                    }
                    else
                    {
                        throw new PageNotFoundException(pageID);
                    }
                }
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "GetPageDetails");

            return details;
        }

        /// <summary>
        /// Reads only the pageTitle column of the first row; an empty cursor throws
        /// PageNotFoundException.
        /// </summary>
        public string GetPageTitle(int pageID)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetPageTitle");

            string title;
            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleDataReader reader = GetCursorFunctionReader(
                    connection,
                    QUERY_SYNONYM + ".GetPageTitle",
                    new QueryParameter[] { new QueryParameter("i_PageID", pageID) }))
                {
                    if (reader.Read())
                    {
                        title = reader["pageTitle"].As<string>();
                    }
                    else
                    {
                        throw new PageNotFoundException(pageID);
                    }
                }
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "GetPageTitle");

            return title;
        }

        /// <summary>
        /// Opens a connection and delegates to GetPagePermissionsInternal, which also fills
        /// pageSpecificPermissions; the split lets GetEditPermissions reuse the same read on a
        /// connection it already holds.
        /// </summary>
        public PermissionSet GetPagePermissions(int pageID, out bool pageSpecificPermissions)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetPagePermissions");

            PermissionSet permissions;
            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                permissions = GetPagePermissionsInternal(connection, pageID, out pageSpecificPermissions);
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "GetPagePermissions");

            return permissions;
        }

        /// <summary>
        /// Builds a PermissionSet from the folder's cursor, in which every row describes one role
        /// of the same set. The set ID is taken from the first row only, and each row, the first
        /// included, adds a role and fills its seven privilege flags. An empty cursor raises
        /// InvalidDataStateException instead of a not-found exception.
        /// </summary>
        public PermissionSet GetFolderPermissions(int folderID)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetFolderPermissions");

            PermissionSet permissions;
            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleDataReader reader = GetCursorFunctionReader(
                    connection,
                    QUERY_SYNONYM + ".GetFolderPermissions",
                    new QueryParameter[] { new QueryParameter("i_FolderID", folderID) }))
                {
                    if (reader.HasRows)
                    {
                        // This Read positions the reader on the first row so permissionSetID can
                        // be read before the do-while loop, and the loop body then handles that
                        // same row before moving on, so no row is skipped or read twice. Example:
                        // three rows for roles A, B and C give one set holding three roles.
                        reader.Read();
                        permissions = new PermissionSet(reader["permissionSetID"].As<int>());

                        do
                        {
                            RolePrivileges rolePrivileges = permissions.AddRole(reader["roleName"].As<string>());

                            LoadRolePrivileges(reader, rolePrivileges);
                        } while (reader.Read());
                    }
                    else
                    {
                        throw new InvalidDataStateException("GetFolderPermissions");
                    }
                }
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "GetFolderPermissions");

            return permissions;
        }

        /// <summary>
        /// Works like GetFolderPermissions, but the cursor is selected by page ID, leaving it to
        /// the server to find the page's folder; an empty result raises InvalidDataStateException
        /// naming this query.
        /// </summary>
        public PermissionSet GetFolderPermissionsForPage(int pageID)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetFolderPermissionsForPage");

            PermissionSet permissions;
            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleDataReader reader = GetCursorFunctionReader(
                    connection,
                    QUERY_SYNONYM + ".GetFolderPermissionsForPage",
                    new QueryParameter[] { new QueryParameter("i_PageID", pageID) }))
                {
                    if (reader.HasRows)
                    {
                        reader.Read();
                        permissions = new PermissionSet(reader["permissionSetID"].As<int>());

                        do
                        {
                            RolePrivileges rolePrivileges = permissions.AddRole(reader["roleName"].As<string>());

                            LoadRolePrivileges(reader, rolePrivileges);
                        } while (reader.Read());
                    }
                    else
                    {
                        throw new InvalidDataStateException("GetFolderPermissionsForPage");
                    }
                }
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "GetFolderPermissionsForPage");

            return permissions;
        }

        /// <summary>
        /// Collects every row of the folder's cursor through LoadPageInformation; an empty folder
        /// gives an empty list, not an exception. The list is complete before the connection
        /// closes, so callers can enumerate it afterwards.
        /// </summary>
        public IEnumerable<PageInformation> GetPagesInFolder(int folderID)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetPagesInFolder");

            List<PageInformation> pages = new List<PageInformation>();

            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleDataReader reader = GetCursorFunctionReader(
                    connection,
                    QUERY_SYNONYM + ".GetPagesInFolder",
                    new QueryParameter[] { new QueryParameter("i_FolderID", folderID) }))
                {
                    while (reader.Read())
                    {
                        pages.Add(LoadPageInformation(reader));
                    }
                }
            }

            TraceManager.EndMethod(TraceComponent.DataProvider, "GetPagesInFolder");

            return pages;
        }

        /// <summary>
        /// Combines the page's current permission set with the permission tree of the page, both
        /// read on one connection. The second EditPermissions argument is the negation of
        /// pageSpecificPermissions, so a page whose pageSpecific column is not "Y" gets true and a
        /// page with its own set gets false.
        /// </summary>
        public EditPermissions GetEditPermissions(int pageID)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetEditPermissions");

            EditPermissions data = null;
            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                bool pageSpecificPermissions;
                PermissionSet permissions = this.GetPagePermissionsInternal(connection, pageID, out pageSpecificPermissions);

                data = new EditPermissions(
                    permissions,
                    !pageSpecificPermissions);

                // The tree cursor is opened after GetPagePermissionsInternal has disposed its
                // reader, so only one reader is open on the connection at this point.
                using (OracleDataReader reader = GetCursorFunctionReader(
                    connection,
                    QUERY_SYNONYM + ".GetPagePermissionTree",
                    new QueryParameter[] { new QueryParameter("i_PageID", pageID) }))
                {
                    while (reader.Read())
                    {
                        // Rows are added to Hierarchy in the order the cursor returns them, one
                        // entry per row.
                        data.Hierarchy.Add(new ObjectPermissionSet(
                            reader["name"].As<string>(),
                            reader["permissionSetID"].As<int>(0)));
                    }
                }
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "GetEditPermissions");

            return data;
        }

        /// <summary>
        /// Saves a permission set for a page in one transaction, choosing one of two ways to get
        /// the ID of the set to write into. When ModifyOriginalPermissions is false, the supplied
        /// set's ID is cloned onto the page and the clone's new ID is used; when true, the supplied
        /// ID is kept and RemovePermissions is called on it first. In both cases every role in the
        /// supplied set is then written with AddPermissions against the chosen ID.
        /// </summary>
        public void SavePagePermissions(int pageID, EditPermissions editPermissionsData)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "SavePagePermissions");

            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        int permissionSetID;

                        if (!editPermissionsData.ModifyOriginalPermissions)
                        {
                            //Create a new permission set with the same permissions as
                            //the selected permission set, and apply it to the given
                            //page
                            permissionSetID = ExecuteFunctionWithReturnID(
                                connection,
                                API_SYNONYM + ".ClonePermissionSetToPage",
                                new QueryParameter[] {
                                new QueryParameter("i_PageID", pageID),
                                new QueryParameter("i_PermissionSetID", editPermissionsData.PermissionSet.ID) });
                        }
                        else
                        {
                            //Remove all of the existing permissions from the identified
                            //permission set
                            permissionSetID = editPermissionsData.PermissionSet.ID;

                            // Removal and the AddPermissions calls below share the transaction, so
                            // a failure in any of them rolls back the removal too.
                            ExecuteProcedure(
                                connection,
                                API_SYNONYM + ".RemovePermissions",
                                new QueryParameter[] { new QueryParameter("i_PermissionSetID", permissionSetID) });
                        }

                        //Add all of the permissions set for the supplied permission set.
                        //NOTE: This is not the best performing query, since it requires
                        //a database call for each permission.  A better way to do this
                        //would be to implode the permissions for each role into a single
                        //string (comma delimited), then parse it on the server.  However,
                        //this approach presently uses an API which requires each permissions
                        //to be specified on a separate row => and this is intended to
                        //preserve that behavior.
                        foreach (RolePrivileges rolePrivileges in editPermissionsData.PermissionSet.RolePrivileges)
                        {
                            // One call per role, carrying the role name and each of its seven
                            // privileges as "Y" or "N"; a set with five roles therefore makes five
                            // AddPermissions calls after the clone or removal.
                            ExecuteProcedure(
                                connection,
                                API_SYNONYM + ".AddPermissions",
                                new QueryParameter[] {
                                new QueryParameter("i_PermissionSetID", permissionSetID),
                                new QueryParameter("i_RoleName", rolePrivileges.RoleName),
                                new QueryParameter("i_ViewPage", rolePrivileges.Privileges.ViewPage ? "Y" : "N"),
                                new QueryParameter("i_EditPage", rolePrivileges.Privileges.EditPage ? "Y" : "N"),
                                new QueryParameter("i_CreatePage", rolePrivileges.Privileges.CreatePage ? "Y" : "N"),
                                new QueryParameter("i_CreateFolder", rolePrivileges.Privileges.CreateFolder ? "Y" : "N"),
                                new QueryParameter("i_EditPermissions", rolePrivileges.Privileges.EditPermissions ? "Y" : "N"),
                                new QueryParameter("i_ManageRevisions", rolePrivileges.Privileges.ManageRevisions ? "Y" : "N"),
                                new QueryParameter("i_ManagePublishing", rolePrivileges.Privileges.ManagePublishing ? "Y" : "N") });
                        }

                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "SavePagePermissions");
        }

        /// <summary>
        /// Calls RemovePageSpecificPermissions with only the page ID in its own transaction; what
        /// the page ends up with afterwards is decided by the server.
        /// </summary>
        public void RemovePageSpecificPermissions(int pageID)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "RemovePageSpecificPermissions");

            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        ExecuteProcedure(
                            connection,
                            API_SYNONYM + ".RemovePageSpecificPermissions",
                            new QueryParameter[] { new QueryParameter("i_PageID", pageID) });

                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "RemovePageSpecificPermissions");
        }

        /// <summary>
        /// Asks GetPageContentInternal for revision -1, its code for the default content, and turns
        /// a null result into PageNotFoundException.
        /// </summary>
        public PageContent GetPageContent(int pageID)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetPageContent");

            PageContent content = GetPageContentInternal(pageID, -1);

            if (content == null)
            {
                throw new PageNotFoundException(pageID);
            }

            TraceManager.EndMethod(TraceComponent.DataProvider, "GetPageContent");

            return content;
        }

        /// <summary>
        /// Same as GetPageContent but with -2, which switches GetPageContentInternal to the
        /// ForPending queries.
        /// </summary>
        public PageContent GetPageContentForPending(int pageID)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetPageContentForPending");

            PageContent content = GetPageContentInternal(pageID, -2);

            if (content == null)
            {
                throw new PageNotFoundException(pageID);
            }

            TraceManager.EndMethod(TraceComponent.DataProvider, "GetPageContentForPending");
            return content;
        }

        /// <summary>
        /// The revision number is passed through unchanged, so -1 and -2 would be read by
        /// GetPageContentInternal as the default and pending requests; a missing revision raises
        /// PageNotFoundException with both page ID and revision number.
        /// </summary>
        public PageContent GetPageContentForRevision(int pageID, int revisionNumber)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetPageContentForRevision");

            PageContent content = GetPageContentInternal(pageID, revisionNumber);

            if (content == null)
            {
                throw new PageNotFoundException(pageID, revisionNumber);
            }

            TraceManager.EndMethod(TraceComponent.DataProvider, "GetPageContentForRevision");

            return content;
        }

        /// <summary>
        /// Lists linkable pages as ID and title pairs from the GetAvailablePageLinks cursor. The
        /// page ID is sent to the server, and when removeSuppliedPage is true, rows for that same
        /// page are also dropped here one by one. Example: rows for pages 4, 7 and 9 with pageID 7
        /// and removeSuppliedPage true give links to 4 and 9; with it false all three are returned.
        /// </summary>
        public IEnumerable<AvailablePageLink> GetAvailablePageLinks(string folder, int pageID, bool removeSuppliedPage)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetAvailablePageLinks");

            List<AvailablePageLink> availableLinks = new List<AvailablePageLink>();
            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleDataReader reader = GetCursorFunctionReader(
                    connection,
                    QUERY_SYNONYM + ".GetAvailablePageLinks",
                    new QueryParameter[] {
                    new QueryParameter("i_Folder", folder),
                    new QueryParameter("i_PageID", pageID) }))
                {
                    while (reader.Read())
                    {
                        int pageIDForLink = reader["pageID"].As<int>();

                        if (removeSuppliedPage && pageIDForLink == pageID)
                        {
                            continue;
                        }

                        availableLinks.Add(new AvailablePageLink(
                            pageIDForLink,
                            reader["pageTitle"].As<string>()));

                    }
                }
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "GetAvailablePageLinks");

            return availableLinks;
        }

        /// <summary>
        /// Calls the UpdatePage function and then stores the links of content.Links in one
        /// transaction. The function's return value is used as a revision number, and each link is
        /// stored against the given page ID and that revision. The publish flag is sent as "Y" or
        /// "N"; any failure rolls back both the page change and its links.
        /// </summary>
        public void UpdatePage(int pageID, string author, PageContent content, bool publish)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "UpdatePage");

            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        // ExecuteFunctionWithReturnID returns the function's Int32 result whatever
                        // it denotes; here it is the revision number the links are tied to.
                        int revisionNumber = ExecuteFunctionWithReturnID(
                            connection,
                            API_SYNONYM + ".UpdatePage",
                            new QueryParameter[] {
                            new QueryParameter("i_PageID", pageID),
                            new QueryParameter("i_Author", author),
                            new QueryParameter("i_PageTitle", content.Title),
                            new QueryParameter("i_PageContent", content.Text),
                            new QueryParameter("i_Publish", publish ? "Y" : "N") });

                        foreach (InternalPageLink link in content.Links)
                        {
                            ExecuteProcedure(
                                connection,
                                API_SYNONYM + ".AddPageLink",
                                new QueryParameter[] {
                                new QueryParameter("i_PageID", pageID),
                                new QueryParameter("i_RevisionNumber", revisionNumber),
                                new QueryParameter("i_PageLinkKey", link.PageLinkKey),
                                new QueryParameter("i_DisplayText", link.DisplayText),
                                new QueryParameter("i_LinkPageID", link.LinkPageID),
                                new QueryParameter("i_Target", link.Target) });
                        }

                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "UpdatePage");
        }

        /// <summary>
        /// Builds one PageInformation per row of the revision list cursor. Unlike
        /// LoadPageInformation, the page ID comes from the argument rather than a column and the
        /// versioned flag is fixed to true, so this cursor needs no pageID or versioned column. A
        /// page with no rows yields an empty list rather than an exception.
        /// </summary>
        public IEnumerable<PageInformation> GetPageRevisionList(int pageID)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetPageRevisionList");

            List<PageInformation> revisions = new List<PageInformation>();

            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleDataReader reader = GetCursorFunctionReader(
                    connection,
                    QUERY_SYNONYM + ".GetPageRevisionList",
                    new QueryParameter[] { new QueryParameter("i_PageID", pageID) }))
                {
                    while (reader.Read())
                    {
                        revisions.Add(new PageInformation(
                            pageID,
                            reader["pageName"].As<string>(),
                            reader["pageTitle"].As<string>(),
                            reader["revisionNumber"].As<int>(),
                            reader["revisionDate"].As<DateTime>(),
                            reader["revisionAuthor"].As<string>(),
                            true,
                            reader["revisionStatus"].As<string>()));
                    }
                }
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "GetPageRevisionList");

            return revisions;
        }

        /// <summary>
        /// Reads the retention unit and measure from the first row and throws PageNotFoundException
        /// when the cursor is empty.
        /// </summary>
        public RetentionSettings GetRetentionSettings(int pageID)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetRetentionSettings");

            RetentionSettings retentionSettings;
            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleDataReader reader = GetCursorFunctionReader(
                    connection,
                    QUERY_SYNONYM + ".GetRetentionSettings",
                    new QueryParameter[] { new QueryParameter("i_PageID", pageID) }))
                {
                    if (reader.Read())
                    {
                        // The unit column is parsed by name into RetentionUnit, with "None" handed
                        // to As for that column; Enum.Parse is case-sensitive here and throws
                        // ArgumentException for text that is not a member name.
                        // SaveRetentionSettings stores the unit with ToString, so names written by
                        // this class parse back to the same member.
                        retentionSettings = new RetentionSettings(
                            pageID,
                            (RetentionUnit)Enum.Parse(
                                typeof(RetentionUnit),
                                reader["retentionUnit"].As<string>("None")),
                            reader["retentionMeasure"].As<int>(0));
                    }
                    else
                    {
                        throw new PageNotFoundException(pageID);
                    }
                }
            }

            TraceManager.EndMethod(TraceComponent.DataProvider, "GetRetentionSettings");

            return retentionSettings;
        }

        /// <summary>
        /// Sends the page ID, the unit's enum name and the measure to the SaveRetentionSettings
        /// procedure in a transaction committed on success.
        /// </summary>
        public void SaveRetentionSettings(RetentionSettings retentionSettings)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "SaveRetentionSettings");

            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        ExecuteProcedure(
                            connection,
                            API_SYNONYM + ".SaveRetentionSettings",
                            new QueryParameter[] {
                            new QueryParameter("i_PageID", retentionSettings.PageID),
                            new QueryParameter("i_RetentionUnit", retentionSettings.Unit.ToString()),
                            new QueryParameter("i_RetentionMeasure", retentionSettings.Measure) });

                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }

            TraceManager.EndMethod(TraceComponent.DataProvider, "SaveRetentionSettings");
        }

        /// <summary>
        /// Reads the first row and throws PageNotFoundException when there is none.
        /// </summary>
        public PublicationSettings GetPublicationSettings(int pageID)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetPublicationSettings");

            PublicationSettings publicationSettings;
            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleDataReader reader = GetCursorFunctionReader(
                    connection,
                    QUERY_SYNONYM + ".GetPublicationSettings",
                    new QueryParameter[] { new QueryParameter("i_PageID", pageID) }))
                {
                    if (reader.Read())
                    {
                        // Publishable is true only when the column equals the string "Y"; "N",
                        // DBNull or any other value gives false.
                        publicationSettings = new PublicationSettings(
                            reader["publishable"].Equals("Y"));
                    }
                    else
                    {
                        throw new PageNotFoundException(pageID);
                    }
                }
            }

            TraceManager.EndMethod(TraceComponent.DataProvider, "GetPublicationSettings");

            return publicationSettings;
        }

        /// <summary>
        /// Sends the page's publishable flag as "Y" or "N" to the SavePublicationSettings procedure
        /// in its own transaction.
        /// </summary>
        public void SavePublicationSettings(int pageID, PublicationSettings publicationSettings)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "SavePublicationSettings");

            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        ExecuteProcedure(
                            connection,
                            API_SYNONYM + ".SavePublicationSettings",
                            new QueryParameter[] {
                            new QueryParameter("i_PageID", pageID),
                            new QueryParameter("i_Publishable", publicationSettings.Publishable ? "Y" : "N") });

                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }

            TraceManager.EndMethod(TraceComponent.DataProvider, "SavePublicationSettings");
        }

        /// <summary>
        /// Calls PublishPage with only the page ID, committing on success and rolling back and
        /// rethrowing on failure.
        /// </summary>
        public void PublishPage(int pageID)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "PublishPage");

            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        ExecuteProcedure(
                            connection,
                            API_SYNONYM + ".PublishPage",
                            new QueryParameter[] { new QueryParameter("i_PageID", pageID) });

                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }

            TraceManager.EndMethod(TraceComponent.DataProvider, "PublishPage");
        }

        /// <summary>
        /// Calls DeletePendingRevision with the page ID in the same commit-or-rollback pattern as
        /// the other writes.
        /// </summary>
        public void DeletePendingRevision(int pageID)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "DeletePendingRevision");

            using (OracleConnection connection = GetConnection())
            {
                connection.Open();
                using (OracleTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        ExecuteProcedure(
                            connection,
                            API_SYNONYM + ".DeletePendingRevision",
                            new QueryParameter[] { new QueryParameter("i_PageID", pageID) });

                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }

            TraceManager.EndMethod(TraceComponent.DataProvider, "DeletePendingRevision");
        }

        #endregion

        /// <summary>
        /// Loads a page's title, text and links for one of three requests encoded in
        /// revisionNumber: -1 for the default content, -2 for the pending revision, or any other
        /// value for that specific revision. It returns null when the content cursor has no rows,
        /// leaving each public caller to raise its own exception. Both queries run on one
        /// connection, and the links reader is opened while the content reader is still open.
        /// </summary>
        public PageContent GetPageContentInternal(int pageID, int revisionNumber)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetPageContentInternal");

            PageContent content = null;

            // Both names start from their base form and receive the same suffix below, so the
            // content and links queries ask for the same revision in every branch.
            string contentQueryName = QUERY_SYNONYM + ".GetPageContent";
            string linksQueryName = QUERY_SYNONYM + ".GetPageLinks";

            //build the request parameters list
            List<QueryParameter> contentParameters = new List<QueryParameter>(2);
            List<QueryParameter> linkParameters = new List<QueryParameter>(2);

            // One parameter object goes into both lists, which works because QueryParameter cannot
            // be changed after construction.
            QueryParameter requestedPage = new QueryParameter("i_PageID", pageID);
            contentParameters.Add(requestedPage);
            linkParameters.Add(requestedPage);

            //update the query name and parameter list to match the request
            if (revisionNumber == -2)
            {
                //-2 = indicates a pending review revision is requested
                contentQueryName += "ForPending";
                // The pending queries take only the page ID, so no revision parameter is added in
                // this branch.
                linksQueryName += "ForPending";
            }
            else if (revisionNumber != -1)
            {
                //-1 = indicates the default case: latest published (or head, if published not present)
                //Anything other than a -1 requests a specific revision number
                contentQueryName += "ForRevision";
                // Example: revisionNumber 3 selects QuaviTixWikiQuery.GetPageContentForRevision
                // and QuaviTixWikiQuery.GetPageLinksForRevision, each called with i_PageID and
                // i_RevisionNumber 3. Every value other than -1 and -2, including 0 and other
                // negatives, lands here.
                linksQueryName += "ForRevision";

                QueryParameter requestedRevisionNumber = new QueryParameter("i_RevisionNumber", revisionNumber);
                contentParameters.Add(requestedRevisionNumber);
                linkParameters.Add(requestedRevisionNumber);
            }

            using (OracleConnection connection = GetConnection())
            {
                connection.Open();

                using (OracleDataReader reader = GetCursorFunctionReader(
                    connection,
                    contentQueryName,
                    contentParameters))
                {
                    // Only the first row is used; when there is none, content stays null.
                    if (reader.HasRows)
                    {
                        reader.Read();

                        string pageTitle = reader["pageTitle"].As<string>();
                        string pageContent = reader["pageContent"].As<string>();

                        List<InternalPageLink> links = new List<InternalPageLink>();
                        // The links query runs only after content was found, so a missing page
                        // costs one database call instead of two.
                        using (OracleDataReader linksReader = GetCursorFunctionReader(connection, linksQueryName, linkParameters))
                        {
                            while (linksReader.Read())
                            {
                                // Links read here carry a linkUrl column, which CreateNewPage and
                                // UpdatePage do not send, and target is read with string.Empty
                                // handed to As.
                                links.Add(new InternalPageLink(
                                    linksReader["linkPageID"].As<int>(),
                                    linksReader["pageLinkKey"].As<int>(),
                                    linksReader["linkUrl"].As<string>(),
                                    linksReader["displayText"].As<string>(),
                                    linksReader["target"].As<string>(string.Empty)));
                            }
                        }

                        content = new PageContent(
                            pageTitle,
                            pageContent,
                            links);
                    }
                }
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "GetPageContentInternal");

            return content;
        }

        /// <summary>
        /// Reads the page's permission set on a connection the caller has opened and still owns;
        /// this method neither opens nor closes it. The pageSpecific flag comes from the first row
        /// only, and every row, the first included, adds one role. An empty cursor raises
        /// InvalidDataStateException, so every lookup has to find at least one role row.
        /// </summary>
        private PermissionSet GetPagePermissionsInternal(OracleConnection connection, int pageID, out bool pageSpecificPermissions)
        {
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetPagePermissionsInternal");

            PermissionSet permissions;
            using (OracleDataReader reader = GetCursorFunctionReader(
                    connection,
                    QUERY_SYNONYM + ".GetPagePermissions",
                    new QueryParameter[] { new QueryParameter("i_PageID", pageID) }))
            {
                if (reader.HasRows)
                {
                    reader.Read();
                    permissions = new PermissionSet(reader["permissionSetID"].As<int>());
                    // True only when the column equals "Y"; this feeds the out parameter and,
                    // through GetEditPermissions, the negated flag passed to EditPermissions.
                    pageSpecificPermissions = reader["pageSpecific"].Equals("Y");

                    do
                    {
                        RolePrivileges rolePrivileges = permissions.AddRole(reader["roleName"].As<string>());

                        LoadRolePrivileges(reader, rolePrivileges);
                    } while (reader.Read());
                }
                else
                {
                    throw new InvalidDataStateException("GetPagePermissions");
                }
            }

            TraceManager.EndMethod(TraceComponent.DataProvider, "GetPagePermissionsInternal");

            return permissions;
        }

        /// <summary>
        /// Returns a new, unopened connection on each call; callers open it and dispose it through
        /// their using blocks.
        /// </summary>
        private OracleConnection GetConnection()
        {
            return new OracleConnection(this.connectionString);
        }

        /// <summary>
        /// Gets an Oracle database data reader for a query which returns a cursor parameter.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="query">The query to execute.</param>
        /// <param name="parameters">The parameters for the query.</param>
        /// <returns>An Oracle database data reader pointed at the cursor parameter.</returns>
        private OracleDataReader GetCursorFunctionReader(OracleConnection connection, string query, IEnumerable<QueryParameter> parameters)
        {
            // The connection must already be open. Parameters bind by name, so their order in the
            // list does not matter, and a ref cursor return parameter named returnCursor is added
            // after them; ExecuteReader then gives a reader over the rows of that cursor, and the
            // caller disposes the reader.
            TraceManager.BeginMethod(TraceComponent.DataProvider, "GetCursorFunctionReader");

            using (OracleCommand command = connection.CreateCommand())
            {
                // With BindByName set, each parameter is matched to the database argument of the
                // same name, such as i_PageID; without it the provider would bind by position.
                command.BindByName = true;
                command.CommandText = query;
                TraceManager.WriteFormat(TraceComponent.DataProvider, System.Diagnostics.TraceLevel.Info, "CommandText: {0}", command.CommandText);

                command.CommandType = System.Data.CommandType.StoredProcedure;
                foreach (QueryParameter parameter in parameters)
                {
                    // Adding by name and value leaves the Oracle type to be inferred from the .NET
                    // value, for example an int or a string such as "Y".
                    command.Parameters.Add(parameter.Name, parameter.Value);
                    TraceManager.ParameterValue(TraceComponent.DataProvider, parameter.Name, parameter.Value);
                }
                command.Parameters.Add("returnCursor", OracleDbType.RefCursor, System.Data.ParameterDirection.ReturnValue);

                TraceManager.EndMethod(TraceComponent.DataProvider, "GetCursorFunctionReader");

                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// Executes an oracle function which returns and integer value which
        /// identifies the unique ID of a newly created object.
        /// </summary>
        /// <param name="connection">The connection to use when executing the function.</param>
        /// <param name="function">The name of the function to execute.</param>
        /// <param name="parameters">The input paramters for the stired procedure.</param>
        /// <returns>The unique ID of the newly created object.</returns>
        private int ExecuteFunctionWithReturnID(OracleConnection connection, string function, IEnumerable<QueryParameter> parameters)
        {
            // Sets up the command like GetCursorFunctionReader, but the return parameter is an
            // Int32 and the command runs with ExecuteNonQuery. The result is returned whatever it
            // stands for: a page ID in CreateNewPage, a permission set ID in SavePagePermissions
            // and a revision number in UpdatePage.
            TraceManager.BeginMethod(TraceComponent.DataProvider, "ExecuteFunctionWithReturnID");

            using (OracleCommand command = connection.CreateCommand())
            {
                command.BindByName = true;
                command.CommandText = function;
                TraceManager.WriteFormat(TraceComponent.DataProvider, System.Diagnostics.TraceLevel.Info, "CommandText: {0}", command.CommandText);

                command.CommandType = System.Data.CommandType.StoredProcedure;
                foreach (QueryParameter parameter in parameters)
                {
                    command.Parameters.Add(
                        parameter.Name, parameter.Value);

                    TraceManager.ParameterValue(TraceComponent.DataProvider, parameter.Name, parameter.Value);
                }

                OracleParameter returnValue = new OracleParameter(
                    "returnValue", OracleDbType.Int32, System.Data.ParameterDirection.ReturnValue);
                command.Parameters.Add(returnValue);

                command.ExecuteNonQuery();

                // The return value can only be read after ExecuteNonQuery, because the provider
                // fills return and output parameters while the command executes.
                int returnID = returnValue.Value.As<int>();
                TraceManager.VariableValue(TraceComponent.DataProvider, "returnID", returnID);
                TraceManager.EndMethod(TraceComponent.DataProvider, "ExecuteFunctionWithReturnID");
                return returnID;
            }
        }

        /// <summary>
        /// Executes an oracle procedure without any return value.
        /// </summary>
        /// <param name="connection">The connection to use when executing the procedure.</param>
        /// <param name="procedure">The name of the procedure to execute.</param>
        /// <param name="parameters">The parameters for the procedure.</param>
        private void ExecuteProcedure(OracleConnection connection, string procedure, IEnumerable<QueryParameter> parameters)
        {
            // Runs a stored procedure with input parameters only, binding by name and returning
            // nothing; callers wrap it in the transaction they began on the same connection.
            TraceManager.BeginMethod(TraceComponent.DataProvider, "ExecuteProcedure");

            using (OracleCommand command = connection.CreateCommand())
            {
                command.BindByName = true;
                command.CommandText = procedure;
                TraceManager.WriteFormat(TraceComponent.DataProvider, System.Diagnostics.TraceLevel.Info, "CommandText: {0}", command.CommandText);

                command.CommandType = System.Data.CommandType.StoredProcedure;
                foreach (QueryParameter parameter in parameters)
                {
                    command.Parameters.Add(parameter.Name, parameter.Value);
                    TraceManager.ParameterValue(TraceComponent.DataProvider, parameter.Name, parameter.Value);
                }

                command.ExecuteNonQuery();
            }
            TraceManager.EndMethod(TraceComponent.DataProvider, "ExecuteProcedure");
        }

        /// <summary>
        /// This provides a helpful utility function to convert an object type to a different type while allowing for
        /// the possibility of an Oracle NULL value.
        /// </summary>
        /// <param name="value">The value that may reprsent an Oracle NULL.</param>
        /// <param name="newType">The type to convert the value to.</param>
        /// <param name="nullReplacement">The value to return if an Oracle NULL is received.</param>
        /// <returns>The given value converted to the desired type.</returns>
        internal static object ConvertToType(object value, Type newType, object nullReplacement = null)
        {
            // The null checks run only when a replacement is supplied; with nullReplacement null,
            // a null value falls through to the conversion below. Example:
            // ConvertToType(DBNull.Value, typeof(int), 0) returns 0, while the same call without a
            // replacement hands DBNull to Convert.ChangeType.
            if (nullReplacement != null)
            {
                if (value == null || value is DBNull)
                {
                    //return for plain NULLs
                    return nullReplacement;
                }

                // Oracle provider types carry their own null state separate from C# null and
                // DBNull, so OracleDecimal and OracleString are also tested through IsNull.
                if ((value is OracleDecimal && ((OracleDecimal)value).IsNull) ||
                    (value is OracleString && ((OracleString)value).IsNull))
                {
                    //return for Oracle NULLs
                    return nullReplacement;
                }
            }

            object internalValue = value;
            // Oracle wrapper types are unwrapped before conversion: an OracleDecimal gives its
            // decimal value and an OracleString its string, with a null OracleString, reached only
            // when no replacement was given, becoming an empty string. Example: an OracleDecimal
            // of 42 converted to int goes through decimal 42 and comes back as int 42.
            if (internalValue is OracleDecimal)
            {
                internalValue = ((OracleDecimal)internalValue).Value;
            }
            else if (internalValue is OracleString)
            {
                OracleString os = (OracleString)internalValue;
                internalValue = os.IsNull ? string.Empty : os.Value;
            }

            // Convert.ChangeType does the final conversion, for example decimal to int, and uses
            // the current culture when it has to parse a string.
            return Convert.ChangeType(internalValue, newType);
        }

        /// <summary>
        /// Sets each of the seven privilege flags from its column, true only for the string "Y" and
        /// false for anything else, including DBNull. The reader must already sit on a row, which
        /// the permission loops ensure before calling.
        /// </summary>
        private static void LoadRolePrivileges(OracleDataReader reader, RolePrivileges privileges)
        {
            privileges.Privileges.ViewPage = reader["viewPage"].Equals("Y");
            privileges.Privileges.EditPage = reader["editPage"].Equals("Y");
            privileges.Privileges.CreatePage = reader["createPage"].Equals("Y");
            privileges.Privileges.CreateFolder = reader["createFolder"].Equals("Y");
            privileges.Privileges.EditPermissions = reader["editPermissions"].Equals("Y");
            privileges.Privileges.ManageRevisions = reader["manageRevisions"].Equals("Y");
            privileges.Privileges.ManagePublishing = reader["managePublishing"].Equals("Y");
        }

        /// <summary>
        /// Maps a page row with every PageInformation field taken from columns, including pageID
        /// and the versioned flag; GetPagesInFolder uses it, while GetPageRevisionList builds its
        /// items itself.
        /// </summary>
        private static PageInformation LoadPageInformation(OracleDataReader reader)
        {
            return new PageInformation(
                reader["pageID"].As<int>(),
                reader["pageName"].As<string>(),
                reader["pageTitle"].As<string>(),
                reader["revisionNumber"].As<int>(),
                reader["revisionDate"].As<DateTime>(),
                reader["revisionAuthor"].As<string>(),
                reader["versioned"].Equals("Y"),
                reader["revisionStatus"].As<string>());
        }

        /// <summary>
        /// Maps the four flag columns to booleans by comparing with "Y" and reads
        /// pendingRevisionAuthor with string.Empty handed to As; LookupPage and GetPageDetails both
        /// call it on their current row.
        /// </summary>
        private static PageDetails LoadPageDetails(OracleDataReader reader)
        {
            return new PageDetails(
                reader["secured"].Equals("Y"),
                reader["versioned"].Equals("Y"),
                reader["publishable"].Equals("Y"),
                reader["pendingRevision"].Equals("Y"),
                reader["pendingRevisionAuthor"].As<string>(string.Empty));
        }
    }
}
