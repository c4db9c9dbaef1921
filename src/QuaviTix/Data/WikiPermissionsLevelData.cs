/*
 * Names one selectable permission set by its ID.
 */
namespace QuaviTix.Data {
    using System;

    [Serializable]
    public class WikiPermissionsLevelData {
        #region Propeties

        public string Name { get; private set; }

        public int PermissionSetID { get; private set; }

        /// <summary>
        /// Starts false and is set by WikiEditPermissionsData.AddPermissionLevel.
        /// </summary>
        public bool IsActivePermissionSet { get; internal set; }

        #endregion

        public WikiPermissionsLevelData(string name, int permissionSetID) {
            this.Name = name;
            this.PermissionSetID = permissionSetID;
        }
    }
}
