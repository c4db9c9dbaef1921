using System;
using QuaviTix.Wiki;

namespace QuaviTix.Data.Wiki
{
    /// <summary>
    /// Describes the privileges that a permission set gives to one role.
    /// </summary>
    [Serializable]
    public class RolePrivileges
    {
        /// <summary>
        /// Gets the name of the role.
        /// </summary>
        public string RoleName { get; private set; }

        /// <summary>
        /// Gets the privileges given to the role.
        /// </summary>
        public EffectivePermissions Privileges { get; private set; }

        /// <summary>
        /// Initialises a new instance of the <see cref="RolePrivileges"/> class with no privileges.
        /// </summary>
        /// <param name="roleName">The name of the role.</param>
        public RolePrivileges(string roleName)
        {
            // Stored as given; a null or empty role name is not rejected here.
            this.RoleName = roleName;
            // Each instance gets its own EffectivePermissions object, so changing one role's
            // privileges never touches another role's.
            this.Privileges = new EffectivePermissions();
        }
    }
}
