/*
 * Exercises the wiki data provider end to end: site and page lookup, plain and publishable saves,
 * restoring revisions, retention limits and the permission-set hierarchy. The last test checks
 * WikiSecurityManager reading those sets through a role manager that the test controls. Each test
 * reads state back through the same provider after every write, so the assertions describe what
 * the database behind it must return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaviTix.Data;
using QuaviTix.Data.Wiki;
using QuaviTix.Wiki;
using Xunit;

namespace QuaviTix.Tests
{
    // Through OracleWikiDataProvider as WikiDataProviderFactory creates it from App.config, against the
    // PostgreSQL database that scripts/setup-database.sh loads. Each test makes a site of its own.
    public class DataProviderTests
    {
        /// <summary>
        /// xUnit creates a new instance of this class for each test, so every test gets its own
        /// provider from the factory.
        /// </summary>
        private readonly IWikiDataProvider provider = WikiDataProviderFactory.GetInstance();

        private int CreateSite(bool secured, out string siteName)
        {
            // The N format gives 32 hex digits without hyphens, so site names never clash across
            // tests or runs.
            siteName = "Site" + Guid.NewGuid().ToString("N");
            provider.CreateNewSite(siteName, secured, "/", "creator");
            // The tests rely on site creation making a page named Default in the root folder, and
            // they use its ID.
            return provider.LookupPage(siteName, "/", "Default").PageID;
        }

        private static PageContent Content(string title, params InternalPageLink[] links)
        {
            return new PageContent(title, "<p>" + title + "</p>", links);
        }

        private string[] Statuses(int pageID)
        {
            // Joins number and status, so a current revision 2 reads as 2Current; the tests expect
            // the list newest first.
            return provider.GetPageRevisionList(pageID).Select(r => r.RevisionNumber + r.RevisionStatus).ToArray();
        }

        [Fact]
        public void LookupTellsAMissingSiteFromAMissingPage()
        {
            // SiteFound tells a missing site apart from a missing page in an existing site,
            // matching PageLookup's two shared not-found results.
            Assert.False(provider.LookupPage("NoSuchSite" + Guid.NewGuid(), "/", "Default").SiteFound);

            string site;
            int pageID = CreateSite(true, out site);

            PageLookup missing = provider.LookupPage(site, "/", "Missing");
            Assert.True(missing.SiteFound);
            Assert.False(missing.PageFound);

            PageLookup found = provider.LookupPage(site, "/", "Default");
            Assert.True(found.PageFound);
            Assert.True(found.Details.Secured);
            Assert.True(found.Details.Versioned);
            Assert.False(found.Details.Publishable);
            Assert.Equal(site, provider.GetPageContent(pageID).Title);
        }

        [Fact]
        public void SavingAPlainPageMakesTheRevisionCurrentWithItsLinks()
        {
            string site;
            int pageID = CreateSite(false, out site);
            provider.CreateNewPage(site, "/Folder/", "Other", "writer", Content("Other"));
            int otherID = provider.LookupPage(site, "/Folder/", "Other").PageID;

            // The page is not publishable, so saving without the publish flag still makes the new
            // revision current.
            provider.UpdatePage(pageID, "writer", Content("Linked", new InternalPageLink(otherID, 1, "", "the other", "")), false);

            PageContent content = provider.GetPageContent(pageID);
            Assert.Equal("Linked", content.Title);
            InternalPageLink link = Assert.Single(content.Links);
            // The link was saved by page ID only; reading it back resolves the target's folder and
            // name into the path.
            Assert.Equal("/Folder/Other", link.FullPath);
            Assert.Equal("the other", link.DisplayText);
            Assert.Equal(new[] { "2Current", "1Past" }, Statuses(pageID));
            Assert.False(provider.GetPageDetails(pageID).PendingRevision);
        }

        [Fact]
        public void SavingAPublishablePageWritesAPendingRevisionToPublishOrDelete()
        {
            string site;
            int pageID = CreateSite(false, out site);
            provider.SavePublicationSettings(pageID, new PublicationSettings(true));

            // With publishing on, an unpublished save leaves the current content alone and goes to
            // the pending revision.
            provider.UpdatePage(pageID, "writer", Content("Draft"), false);
            Assert.Equal(site, provider.GetPageContent(pageID).Title);
            Assert.Equal("Draft", provider.GetPageContentForPending(pageID).Title);
            PageDetails details = provider.GetPageDetails(pageID);
            Assert.True(details.PendingRevision);
            Assert.Equal("writer", details.PendingRevisionAuthor);

            provider.PublishPage(pageID);
            Assert.Equal("Draft", provider.GetPageContent(pageID).Title);
            Assert.False(provider.GetPageDetails(pageID).PendingRevision);

            provider.UpdatePage(pageID, "writer", Content("Second draft"), false);
            provider.UpdatePage(pageID, "writer", Content("Third draft"), false);
            // The pending content reads as the later save; deleting it leaves the published Draft
            // current and no pending revision.
            Assert.Equal("Third draft", provider.GetPageContentForPending(pageID).Title);
            provider.DeletePendingRevision(pageID);
            Assert.Equal("Draft", provider.GetPageContent(pageID).Title);
            Assert.False(provider.GetPageDetails(pageID).PendingRevision);

            provider.UpdatePage(pageID, "publisher", Content("Published at once"), true);
            Assert.Equal("Published at once", provider.GetPageContent(pageID).Title);
        }

        [Fact]
        public void CloneToHeadWritesACopyOfTheRevisionAsTheCurrentOne()
        {
            string site;
            int pageID = CreateSite(false, out site);
            provider.UpdatePage(pageID, "writer", Content("Changed", new InternalPageLink(pageID, 1, "", "self", "")), false);
            provider.UpdatePage(pageID, "writer", Content("Changed again"), false);

            // Revisions 1 to 3 exist here; cloning 2 writes a new revision 4 with 2's title and
            // links, authored by the caller, and keeps the rest as past.
            provider.CloneRevisionToHead(pageID, 2, "restorer");

            Assert.Equal("Changed", provider.GetPageContent(pageID).Title);
            Assert.Equal("self", Assert.Single(provider.GetPageContent(pageID).Links).DisplayText);
            Assert.Equal(new[] { "4Current", "3Past", "2Past", "1Past" }, Statuses(pageID));
            Assert.Equal("restorer", provider.GetPageRevisionList(pageID).First().RevisionAuthor);
        }

        [Fact]
        public void RetentionKeepsTheNewestVersionsOrNone()
        {
            string site;
            int pageID = CreateSite(false, out site);
            provider.SaveRetentionSettings(new RetentionSettings(pageID, RetentionUnit.Versions, 2));
            for (int i = 0; i < 3; i++)
                provider.UpdatePage(pageID, "writer", Content("Version " + i), false);

            // Creation made revision 1 and the loop made 2 to 4; a measure of 2 versions keeps the
            // current one and the two newest past ones, so 1 is gone.
            Assert.Equal(new[] { "4Current", "3Past", "2Past" }, Statuses(pageID));
            RetentionSettings saved = provider.GetRetentionSettings(pageID);
            Assert.Equal(RetentionUnit.Versions, saved.Unit);
            Assert.Equal(2, saved.Measure);

            provider.SaveRetentionSettings(new RetentionSettings(pageID, RetentionUnit.None, 0));
            provider.UpdatePage(pageID, "writer", Content("Unversioned"), false);

            // With no retention, the next save leaves only the new current revision, and the page
            // reports itself unversioned.
            Assert.Equal(new[] { "5Current" }, Statuses(pageID));
            Assert.False(provider.GetPageDetails(pageID).Versioned);
        }

        private string[] Roles(PermissionSet set)
        {
            return set.RolePrivileges.Select(r => r.RoleName).ToArray();
        }

        [Fact]
        public void PagePermissionsAreInheritedUntilThePageGetsASetOfItsOwn()
        {
            string site;
            int pageID = CreateSite(true, out site);
            bool pageSpecific;
            // A new page in a secured site uses its folder's set, so this ID is what removal
            // should return to.
            int folderSetID = provider.GetPagePermissions(pageID, out pageSpecific).ID;
            Assert.False(pageSpecific);

            EditPermissions edit = provider.GetEditPermissions(pageID);
            Assert.True(edit.PermissionsAreInherited);
            // The hierarchy runs from a level named after the site down to the page, and the first
            // level is active while the page inherits.
            Assert.Equal(new[] { site, "Default" }, edit.Hierarchy.Select(h => h.Name).ToArray());
            Assert.True(edit.Hierarchy.First().IsActive);
            edit.PermissionSet.AddRole("Editors").Privileges.EditPage = true;
            provider.SavePagePermissions(pageID, edit);

            PermissionSet pageSet = provider.GetPagePermissions(pageID, out pageSpecific);
            Assert.True(pageSpecific);
            // The page's own set starts from the inherited roles plus the added one, while the
            // folder set keeps only Administrators.
            Assert.Equal(new[] { "Administrators", "Editors" }, Roles(pageSet));
            Assert.True(pageSet["Editors"].Privileges.EditPage);
            Assert.False(pageSet["Editors"].Privileges.ViewPage);
            Assert.Equal(new[] { "Administrators" }, Roles(provider.GetFolderPermissionsForPage(pageID)));
            Assert.True(provider.GetEditPermissions(pageID).Hierarchy.Last().IsActive);

            edit = provider.GetEditPermissions(pageID);
            // Once the page has its own set, editing reports ModifyOriginalPermissions true and
            // the save below changes that set.
            Assert.True(edit.ModifyOriginalPermissions);
            edit.PermissionSet.RemoveRole("Editors");
            provider.SavePagePermissions(pageID, edit);
            Assert.Equal(new[] { "Administrators" }, Roles(provider.GetPagePermissions(pageID, out pageSpecific)));

            // Removing the page's set puts the folder set back in force with the same ID as
            // before.
            provider.RemovePageSpecificPermissions(pageID);
            Assert.Equal(folderSetID, provider.GetPagePermissions(pageID, out pageSpecific).ID);
            Assert.False(pageSpecific);
        }

        [Fact]
        public void ModifyingTheOriginalPermissionsChangesTheFolderSet()
        {
            string site;
            int pageID = CreateSite(true, out site);
            provider.CreateNewPage(site, "/Sub/", "Below", "writer", Content("Below"));
            int belowID = provider.LookupPage(site, "/Sub/", "Below").PageID;

            EditPermissions edit = provider.GetEditPermissions(belowID);
            // While Below still inherits, modifying the original changes the inherited set itself;
            // the root page Default sees the new role without becoming page-specific.
            edit.ModifyOriginalPermissions = true;
            edit.PermissionSet.AddRole("Readers").Privileges.ViewPage = true;
            provider.SavePagePermissions(belowID, edit);

            bool pageSpecific;
            Assert.Equal(new[] { "Administrators", "Readers" }, Roles(provider.GetPagePermissions(pageID, out pageSpecific)));
            Assert.False(pageSpecific);
            Assert.Equal(new[] { "Administrators", "Readers" }, Roles(provider.GetFolderPermissions(provider.GetPageFolder(belowID))));
        }

        /// <summary>
        /// Answers role checks from an in-memory list whatever the username and always reports an
        /// authenticated user, so a test sets the user's roles directly.
        /// </summary>
        private class ListRoleManager : IWikiRoleManager
        {
            public List<string> Roles = new List<string>();
            public bool IsUserAuthenticated { get { return true; } }
            public bool IsUserInRole(string username, string role) { return Roles.Contains(role); }
        }

        /// <summary>
        /// With modifyOriginal true the role goes into the set the page inherits; with false it
        /// goes into a set of the page's own. An existing entry for the role is removed before the
        /// role is added again.
        /// </summary>
        private void SetRole(int pageID, bool modifyOriginal, string role, Action<EffectivePermissions> grant)
        {
            EditPermissions edit = provider.GetEditPermissions(pageID);
            edit.ModifyOriginalPermissions = modifyOriginal;
            if (edit.PermissionSet.RolePrivileges.Any(r => r.RoleName == role))
                edit.PermissionSet.RemoveRole(role);
            grant(edit.PermissionSet.AddRole(role).Privileges);
            provider.SavePagePermissions(pageID, edit);
        }

        [Fact]
        public void SecurityManagerTakesOnlyPageLevelPrivilegesFromAPageSetAndCreatingFromTheFolder()
        {
            string site;
            int pageID = CreateSite(true, out site);
            var roles = new ListRoleManager();
            roles.Roles.Add("Writers");
            var security = new WikiSecurityManager("writer", provider, roles);

            // Writers gain ManagePublishing and CreatePage in the folder set, and the page still
            // inherits, so both take effect.
            SetRole(pageID, true, "Writers", p => { p.ManagePublishing = true; p.CreatePage = true; });
            security.DeterminePagePermissions(true, pageID);
            Assert.True(security.CanManagePublishing);
            Assert.True(security.CanCreatePage);
            Assert.False(security.CanCreateFolder);
            Assert.False(security.CanEditPermissions);

            // Now the page has its own set: its Writers entry gives ViewPage but not CreateFolder,
            // page creation still comes from the folder set, and publishing is lost because the
            // page set's Writers lacks it.
            SetRole(pageID, false, "Writers", p => { p.ViewPage = true; p.CreateFolder = true; });
            security.DeterminePagePermissions(true, pageID);
            Assert.True(security.CanViewPage);
            Assert.True(security.CanCreatePage);
            Assert.False(security.CanCreateFolder);
            Assert.False(security.CanManagePublishing);

            roles.Roles.Clear();
            security.DeterminePagePermissions(true, pageID);
            Assert.False(security.IsWikiPageModeAuthorized(WikiPageMode.ViewPage));

            // With false as the first argument, edit and revision management are granted even with
            // no roles, while publishing and permission editing stay refused.
            security.DeterminePagePermissions(false, pageID);
            Assert.True(security.CanEditPage);
            Assert.True(security.CanManageRevisions);
            Assert.False(security.CanManagePublishing);
            Assert.False(security.CanEditPermissions);
        }
    }
}
