using System;

namespace QuaviTix.Data.Wiki
{
    /// <summary>
    /// Describes one level of a permissions hierarchy: a folder or page and the permission set it holds.
    /// </summary>
    [Serializable()]
    public class ObjectPermissionSet
    {
        /// <summary>
        /// Gets the name of the folder or page.
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the ID of the permission set held at this level, or 0 if it holds none.
        /// </summary>
        public int PermissionSetID
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this level's permission set is the one in force.
        /// </summary>
        public bool IsActive
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the ObjectPermissionSet class.
        /// </summary>
        /// <param name="name">The name of the folder or page.</param>
        /// <param name="permissionSetID">The ID of the permission set held at this level.</param>
        public ObjectPermissionSet(string name, int permissionSetID)
        {
            this.Name = name;
            this.PermissionSetID = permissionSetID;
        }
    }
}
