using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace QuaviTix.Data.Wiki
{
    /// <summary>
    /// Describes a hierarchy of object permission sets, from most specific to least specific.
    /// </summary>
    [Serializable()]
    public class PermissionsHierarchy : IEnumerable<ObjectPermissionSet>
    {
        #region Private fields

        /// <summary>
        /// Kept in insertion order, and enumeration returns that order. Callers must therefore add
        /// sets from most to least specific.
        /// </summary>
        private List<ObjectPermissionSet> objectPermissionSets;
        private int activePermissionSetID;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PermissionsHierarchy class.
        /// </summary>
        /// <param name="activePermissionSetID">The page permission set ID that should be marked active.</param>
        public PermissionsHierarchy(int activePermissionSetID)
        {
            this.activePermissionSetID = activePermissionSetID;
            this.objectPermissionSets = new List<ObjectPermissionSet>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the given object permission set to the hierarchy.
        /// </summary>
        /// <param name="objectPermissionSet">The object permission set to add.</param>
        public void Add(ObjectPermissionSet objectPermissionSet)
        {
            // if we've been informed of which object permission set is active
            // and the one we're about to add is it, mark any set that is currently
            // active as inactive; then mark the set we're adding as active
            if (objectPermissionSet.PermissionSetID == activePermissionSetID)
            {
                // Only a set whose ID matches the active ID clears the others. A non-matching set
                // is added with its own IsActive flag left unchanged.
                foreach (var set in objectPermissionSets.Where(p => p.IsActive))
                {
                    set.IsActive = false;
                }
                objectPermissionSet.IsActive = true;
            }
            
            // add the set to the internal list
            objectPermissionSets.Add(objectPermissionSet);
        }

        /// <summary>
        /// Enumerates the live list, so calling Add during enumeration throws
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<ObjectPermissionSet> GetEnumerator()
        {
            return objectPermissionSets.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator walks the same list in the same order.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return objectPermissionSets.GetEnumerator();
        }

        #endregion
    }
}
