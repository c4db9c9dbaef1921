using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;

namespace QuaviTix.Data.Wiki
{
    [Serializable]
    public class PermissionSet
    {
        private const int IMPOSSIBLE_ID = 0;  //The 0 ID is reserved for new sets.

        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public int ID { get; private set; }

        private List<RolePrivileges> rolePrivileges;

        /// <summary>
        /// Gets the role privileges collection.
        /// </summary>
        /// <value>The role privileges collection.</value>
        public IEnumerable<RolePrivileges> RolePrivileges
        {
            // The read-only wrapper stops callers bypassing AddRole's duplicate check. It still
            // reflects later additions and removals.
            get { return rolePrivileges.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the privileges for the specified role name.
        /// </summary>
        public RolePrivileges this[string roleName]
        {
            get
            {
                // Role names match by exact, case-sensitive comparison.
                RolePrivileges p = rolePrivileges.FirstOrDefault(q => q.RoleName == roleName);
                // An unknown role throws instead of returning null.
                if (p == null) throw new ArgumentOutOfRangeException("roleName");
                return p;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is an existing set.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is an existing set; otherwise, <c>false</c>.
        /// </value>
        public bool IsExistingSet
        {
            // Any non-zero ID counts as existing, including negative values.
            get { return ID != IMPOSSIBLE_ID; }
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="PermissionSet"/> class.
        /// </summary>
        public PermissionSet() : this(IMPOSSIBLE_ID)
        {
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="PermissionSet"/> class.
        /// </summary>
        /// <param name="id">The ID.</param>
        public PermissionSet(int id)
        {
            // Passing 0 here gives a set that IsExistingSet reports as new.
            this.ID = id;
            this.rolePrivileges = new List<RolePrivileges>();
        }

        /// <summary>
        /// Adds a role to the set with no privileges.
        /// </summary>
        /// <param name="role">The role.</param>
        public RolePrivileges AddRole(string role)
        {
            // Duplicates are rejected so that a role name identifies at most one entry for the
            // indexer and RemoveRole.
            if (rolePrivileges.Where(r => r.RoleName == role).Count() > 0) throw new ArgumentException(string.Format("'{0}' role already exists in the collection.", role), "role");

            RolePrivileges p = new RolePrivileges(role);

            this.rolePrivileges.Add(p);

            return p;
        }

        /// <summary>
        /// Removes the privileges for the specified role.
        /// </summary>
        /// <param name="role">The role.</param>
        public void RemoveRole(string role)
        {
            RolePrivileges p = rolePrivileges.FirstOrDefault(r => r.RoleName == role);

            // Removing an absent role throws instead of silently doing nothing.
            if (p == null) throw new ArgumentException(string.Format("'{0}' role does not exist in the collection.", role), "role");

            rolePrivileges.Remove(p);
        }
    }
}
