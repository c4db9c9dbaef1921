using System;
using QuaviTix.Common;
using QuaviTix.Common.Exceptions;
using QuaviTix.Data;
using QuaviTix.Data.Wiki;

namespace QuaviTix.Wiki
{
	/// <summary>
	/// Represents an role-based security manager for wiki.
	/// </summary>
	internal class WikiSecurityManager : IWikiSecurityManager
	{
		//---------------------------------------------------------------------
		// Properties
		//---------------------------------------------------------------------
		/// <summary>
		/// Gets whether the user is authenticated (not an anonymous user).
		/// </summary>
		public bool IsUserAuthenticated
		{
			get { return roleManager.IsUserAuthenticated; }
		}

		/// <summary>
		/// Gets the username for the current user who viewing
		/// the page in the control.
		/// </summary>
		public string CurrentUsername
		{
			get { return username; }
		}

        /// <summary>
        /// Any granted permission implies viewing. For example, a user holding only EditPermissions
        /// can still view the page.
        /// </summary>
        public bool CanViewPage
        {
            get
            {
                return
                    this.effectivePermissions.ViewPage ||
                    this.effectivePermissions.EditPage ||
                    this.effectivePermissions.CreatePage ||
                    this.effectivePermissions.CreateFolder ||
                    this.effectivePermissions.ManageRevisions ||
                    this.effectivePermissions.ManagePublishing ||
                    this.effectivePermissions.EditPermissions;
            }
        }

        /// <summary>
        /// This forms a chain: CreateFolder grants CreatePage, which grants EditPage, which grants
        /// ViewPage. ManagePublishing also grants EditPage.
        /// </summary>
        public bool CanEditPage
        {
            get
            {
                return
                    this.effectivePermissions.EditPage ||
                    this.CanManagePublishing ||
                    this.CanCreatePage;
            }
        }

        public bool CanCreatePage
        {
            get
            {
                return
                    this.effectivePermissions.CreatePage ||
                    this.CanCreateFolder;
            }
        }

        public bool CanCreateFolder
        {
            get
            {
                return
                    this.effectivePermissions.CreateFolder;
            }
        }

        public bool CanEditPermissions
        {
            get
            {
                return
                    this.effectivePermissions.EditPermissions;
            }
        }

        public bool CanManageRevisions
        {
            get
            {
                return
                    this.effectivePermissions.ManageRevisions;
            }
        }

        public bool CanManagePublishing
        {
            get
            {
                return
                    this.effectivePermissions.ManagePublishing;
            }
        }

        /// <summary>
        /// Settings are open only to revision or publishing managers. EditPermissions, CreatePage
        /// or EditPage alone do not open them.
        /// </summary>
        public bool CanEditSettings
        {
            get
            {
                return
                    this.CanManageRevisions ||
                    this.CanManagePublishing;
            }
        }

		//---------------------------------------------------------------------
		// Declarations
		//---------------------------------------------------------------------
		string username;
		IWikiRoleManager roleManager;
		IWikiDataProvider dataProvider;
        /// <summary>
        /// Until DeterminePagePermissions or DetermineFolderPermissions runs, every Can* property
        /// reads the EffectivePermissions created in the constructor.
        /// </summary>
        EffectivePermissions effectivePermissions;

		//---------------------------------------------------------------------
		// Constructors
		//---------------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of WikiSecurityManager.
		/// </summary>
		/// <param name="username">Username to authorize.</param>
		/// <param name="dataProvider">IWikiDataProvider object used to retrieve
		/// permissions for each page.</param>
		/// <param name="roleManager">IWikiRoleManager object used to retrieve
		/// roles for each user.</param>
		public WikiSecurityManager(string username, IWikiDataProvider dataProvider,
			IWikiRoleManager roleManager)
		{
            TraceManager.BeginMethod(TraceComponent.SecurityManager, "Ctor");
            // Only null is rejected. An empty username is accepted and then checked against the
            // role store like any other name.
            if (username == null)
            {
                throw new ArgumentNullException("username");
            }
            if (dataProvider == null)
            {
		        throw new ArgumentNullException("dataProvider");
            }
            if (roleManager == null)
            {
		        throw new ArgumentNullException("roleManager");
            }

			this.username = username;
			this.roleManager = roleManager;
			this.dataProvider = dataProvider;
			this.effectivePermissions = new EffectivePermissions();
            TraceManager.EndMethod(TraceComponent.SecurityManager, "Ctor");
        }

		//---------------------------------------------------------------------
		// Methods
		//---------------------------------------------------------------------
		/// <summary>
		/// Calculates the effective page permissions of the current user for
		/// the specified page.
		/// </summary>
		/// <param name="securityIsEnabled">Whether security is enabled.</param>
		/// <param name="pageID">ID of the page for which to calculate
		/// the effective permissions of the current user.</param>
		public void DeterminePagePermissions(bool securityIsEnabled, int pageID)
		{
            TraceManager.BeginMethod(TraceComponent.SecurityManager, "DeterminePagePermissions");
			// The result replaces any earlier permissions rather than merging with them, so the
			// last Determine* call wins. With security off, neither the data provider nor the role
			// manager is consulted.
			if (securityIsEnabled)
			{
				bool isPageInherited;
				PermissionSet pagePermissions = this.dataProvider.GetPagePermissions(pageID, out isPageInherited);
				// A page that inherits is judged on its own set and its folder's set together. A
				// page that does not inherit is judged on its own set alone, through the overload
				// that allows every privilege.
				if (isPageInherited == true)
				{
					this.effectivePermissions = this.GetEffectivePermissions(
						pagePermissions,
						this.dataProvider.GetFolderPermissionsForPage(pageID));
				}
				else
				{
					this.effectivePermissions = this.GetEffectivePermissions(pagePermissions);
				}
			}
			else
			{
				this.effectivePermissions = EffectivePermissions.NonSecurityEnabledPermissions;
			}
            TraceManager.VariableValue(TraceComponent.SecurityManager, "EffectivePermissions", this.effectivePermissions);
            TraceManager.EndMethod(TraceComponent.SecurityManager, "DeterminePagePermissions");
		}

		/// <summary>
		/// Calculates the effective page permissions of the current user for
		/// the specified folder.
		/// </summary>
		/// <param name="securityIsEnabled">Whether security is enabled.</param>
		/// <param name="folderID">ID of the folder path for which to calculate
		/// the effective page permissions of the current user.</param>
		public void DetermineFolderPermissions(bool securityIsEnabled, int folderID)
		{
            TraceManager.BeginMethod(TraceComponent.SecurityManager, "DetermineFolderPermissions");
			// Also replaces the earlier permissions. Folder permissions never involve page-level
			// sets.
			if (securityIsEnabled)
			{
                this.effectivePermissions = this.GetEffectivePermissions(
					this.dataProvider.GetFolderPermissions(folderID));
            }
            else
            {
				this.effectivePermissions = EffectivePermissions.NonSecurityEnabledPermissions;
            }
            TraceManager.VariableValue(TraceComponent.SecurityManager, "EffectivePermissions", this.effectivePermissions);
            TraceManager.EndMethod(TraceComponent.SecurityManager, "DetermineFolderPermissions");
        }

		/// <summary>
		/// Determines whether the specified wiki page mode can be
		/// accessed by the current user.
		/// </summary>
		/// <param name="pageMode">The wiki page mode to authorize.</param>
		/// <returns>True if the the user can perform the task
		/// associated with the specified page mode; otherwise, false.</returns>
        /// <exception cref="InvalidEnumerationValueException">The page mode is not a known value.</exception>
		public bool IsWikiPageModeAuthorized(WikiPageMode pageMode)
		{
            TraceManager.BeginMethod(TraceComponent.SecurityManager, "IsWikiPageModeAuthorized");
			bool result = false;

			switch (pageMode)
			{
				// An unknown mode is authorised as a plain view.
				case WikiPageMode.Unknown:
				case WikiPageMode.ViewPage:
                    result = this.CanViewPage;
					break;

				case WikiPageMode.EditPage:
                    result = this.CanEditPage;
					break;

                case WikiPageMode.CreatePage:
                    result = this.CanCreatePage;
                    break;

                case WikiPageMode.EditPermissions:
                    result = this.CanEditPermissions;
                    break;

                // Both the revision list and an old revision need ManageRevisions. Being able to
                // view or edit the page is not enough.
                case WikiPageMode.ViewRevisionList:
                case WikiPageMode.ViewPageRevision:
                    result = this.CanManageRevisions;
                    break;

                case WikiPageMode.ViewPagePending:
                    result = this.CanViewPage || this.CanManagePublishing;
                    break;

				case WikiPageMode.PageSettings:
                    result = this.CanEditSettings;
					break;

				// Any value outside the cases above throws, so adding a WikiPageMode member needs
				// a case here. The EndMethod trace is skipped when this throws.
				default:
					throw new InvalidEnumerationValueException(typeof(WikiPageMode), pageMode);
			}
            TraceManager.EndMethod(TraceComponent.SecurityManager, "IsWikiPageModeAuthorized");
            return result;
		}

        /// <summary>
        /// Determines whether the specified username is the same
        /// as the current username.
        /// </summary>
        /// <param name="username">Username to compare with the
        /// current username.</param>
        /// <returns>True if the specified username matches the
        /// current username; otherwise, false.</returns>
        public bool IsSameUser(string username)
        {
            TraceManager.BeginMethod(TraceComponent.SecurityManager, "IsSameUser");
            bool result;

            try
            {
                // The comparison ignores case and surrounding whitespace, so " user1 " matches
                // "USER1". A null argument surfaces as the NullReferenceException caught below.
                result = this.CurrentUsername.Trim().ToUpper().Equals(username.Trim().ToUpper());
            }
            catch (NullReferenceException ex)
            {
                throw new ArgumentNullException("Username parameter was null", ex);
            }
            TraceManager.EndMethod(TraceComponent.SecurityManager, "IsSameUser");

            return result;
        }

		//---------------------------------------------------------------------
		// Helpers
		//---------------------------------------------------------------------
        /// <summary>
		/// Gets the effective permissions of the current user based on the
		/// privileges allowed for the specified permission sets.
        /// </summary>
		/// <param name="pagePermissions">Permissions that are specific
        /// to a page.</param>
		/// <param name="folderPermissions">Permissions that a specific to
		/// a path in the site hierarchy.</param>
		private EffectivePermissions GetEffectivePermissions(PermissionSet pagePermissions, PermissionSet folderPermissions)
		{
			// Starts from an empty set, so privileges come only from roles the user holds in
			// either set. Both sets must be non-null; an empty set adds nothing. Each entry costs
			// one role-store lookup.
			EffectivePermissions permissions = new EffectivePermissions();

            foreach (RolePrivileges rolePrivileges in pagePermissions.RolePrivileges)
			{
				//
				// Apply the permissions for each role that the user
				// belongs to. The trick here is that we can't assume that the
				// object from the data provider was created based
				// on the current user and the current site
				// configuration. For instance, removing a site
				// may leave permissions that use the role
				// of a user. Therefore, we can't assume that
                // every role in the object mates up with what
                // the user mapper considers to be a valid role.
				//
				if (this.roleManager.IsUserInRole(this.username,
					rolePrivileges.RoleName) == true)
				{
                    // Privileges from the page's own set are limited to PageLevelPrivileges,
                    // whatever the set contains.
                    permissions.Apply(rolePrivileges.Privileges, WikiPermissions.PageLevelPrivileges);
				}
			}

			//
			// Repeat the algorithm for the folder permissions.
			//
            foreach (RolePrivileges rolePrivileges in folderPermissions.RolePrivileges)
			{
				if (this.roleManager.IsUserInRole(this.username,
					rolePrivileges.RoleName) == true)
				{
                    // Privileges from the folder set are limited to FolderLevelPrivileges, so a
                    // folder cannot grant what the mask leaves out.
                    permissions.Apply(rolePrivileges.Privileges, WikiPermissions.FolderLevelPrivileges);
				}
			}

			return permissions;
        }

		/// <summary>
		/// Used both for folders and for pages that do not inherit. Every privilege the user's
		/// roles hold is applied, with no mask narrowing it.
		/// </summary>
		private EffectivePermissions GetEffectivePermissions(PermissionSet folderPermissions)
		{
			EffectivePermissions permissions = new EffectivePermissions();

			foreach (RolePrivileges rolePrivileges in folderPermissions.RolePrivileges)
			{
				if (this.roleManager.IsUserInRole(this.username, rolePrivileges.RoleName) == true)
				{
                    permissions.Apply(rolePrivileges.Privileges, WikiPermissions.AllPrivileges);
				}
			}

			return permissions;
		}
	}
}
