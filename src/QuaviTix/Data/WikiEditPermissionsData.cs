/*
 * Holds one wiki page's per-role permission entries and its selectable permission levels, along
 * with whether the page inherits its permissions. A caller builds it with the constructor, then
 * adjusts roles through AddPermissions and RemovePermissions, and adds levels through
 * AddPermissionLevel. Both lists are exposed only through read-only wrappers.
 */
namespace QuaviTix.Data {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    [Serializable]
    public class WikiEditPermissionsData {
        #region Properties

        public int PageID { get; private set; }

        public int PermissionSetID { get; private set; }

        public bool PermissionsAreInherited { get; private set; }

        public bool ModifyOriginalPermissions { get; set; }

        public IEnumerable<WikiPermissionsData> WikiPermissions {
            // AsReadOnly wraps the live list, so later additions show through, but callers cannot
            // add or remove through this property.
            get { return this.wikiPermissions.AsReadOnly(); }
        }

        public IEnumerable<WikiPermissionsLevelData> WikiPermissionLevels {
            get { return this.permissionLevels.AsReadOnly(); }
        }

        #endregion

        private List<WikiPermissionsData> wikiPermissions;
        private List<WikiPermissionsLevelData> permissionLevels;

        public WikiEditPermissionsData(int pageID, int permissionSetID, bool permissionsAreInherited) {
            this.PageID = pageID;
            this.PermissionSetID = permissionSetID;
            this.PermissionsAreInherited = permissionsAreInherited;
            // Starts as the inverse of inheritance: an inherited page starts with false, a page
            // with its own permissions starts with true.
            this.ModifyOriginalPermissions = !permissionsAreInherited;

            this.wikiPermissions = new List<WikiPermissionsData>();
            this.permissionLevels = new List<WikiPermissionsLevelData>();
        }

        public void AddPermissions(string role, bool viewPage, bool editPage, bool editPermissions, bool manageRevisions) {
            this.wikiPermissions.Add(new WikiPermissionsData(role, viewPage, editPage, editPermissions, manageRevisions));
        }

        public void RemovePermissions(string role) {
            // Matches on string equality and removes only the first match. AddPermissions allows
            // duplicate roles, so later copies of a role stay. A role that is not present is
            // ignored.
            WikiPermissionsData currentData = this.wikiPermissions.FirstOrDefault(p => p.Role == role);

            if (currentData != null) {
                this.wikiPermissions.Remove(currentData);
            }
        }

        public void AddPermissionLevel(string name, int permissionSetID) {
            this.permissionLevels.Add(new WikiPermissionsLevelData(name, permissionSetID));

            WikiPermissionsLevelData levelData = null;

            // Each call rescans every level: levels whose ID differs from this page's
            // PermissionSetID are cleared, and the last match is set true. For example, with page
            // set 3 and levels 1, 3 and 5 added, only level 3 ends up active.
            foreach (WikiPermissionsLevelData currentLevel in this.permissionLevels) {
                if (currentLevel.PermissionSetID == this.PermissionSetID) {
                    levelData = currentLevel;
                } else {
                    currentLevel.IsActivePermissionSet = false;
                }
            }

            if (levelData != null) {
                levelData.IsActivePermissionSet = true;
            }
        }
    }
}
