/*
 * View model that wraps a required PermissionSet together with a PermissionsHierarchy built from
 * that set's ID and a flag recording whether its permissions are inherited.
 */
using System;
using System.Web.UI;
using QuaviTix.Wiki.ViewModels;

namespace QuaviTix.Data.Wiki
{
    [Serializable]
    public class EditPermissions : IWikiViewModel
    {
        public PermissionSet PermissionSet { get; private set; }
        public PermissionsHierarchy Hierarchy { get; private set; }
        public bool PermissionsAreInherited { get; private set; }
        public bool ModifyOriginalPermissions { get; set; }

        public EditPermissions(PermissionSet permissionSet, bool inheritedPermissions)
        {
            if (permissionSet == null) throw new ArgumentNullException("permissionSet");

            this.PermissionSet = permissionSet;
            this.PermissionsAreInherited = inheritedPermissions;

            // Starts as the inverse of inheritedPermissions, so an inherited set starts as false.
            // Unlike the other properties, it stays publicly settable.
            ModifyOriginalPermissions = !inheritedPermissions;
            Hierarchy = new PermissionsHierarchy(permissionSet.ID);
        }
    }
}
