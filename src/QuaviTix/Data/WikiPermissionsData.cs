namespace QuaviTix.Data {
    using System;

    /// <summary>
    /// Role is fixed at construction because RemovePermissions matches on it. The four flags are
    /// independent, and nothing here makes editing imply viewing.
    /// </summary>
    [Serializable]
    public class WikiPermissionsData {
        #region Properties

        public string Role { get; private set; }

        public bool ViewPage { get; set; }

        public bool EditPage { get; set; }

        public bool EditPermissions { get; set; }

        public bool ManageRevisions { get; set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="WikiPermissionsData"/> class.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <param name="viewPage">if set to <c>true</c> [view page].</param>
        /// <param name="editPage">if set to <c>true</c> [edit page].</param>
        /// <param name="editPermissions">if set to <c>true</c> [edit permissions].</param>
        /// <param name="manageRevisions">if set to <c>true</c> [manage revisions].</param>
        public WikiPermissionsData(string role, bool viewPage, bool editPage, bool editPermissions, bool manageRevisions) {
            this.Role = role;
            this.ViewPage = viewPage;
            this.EditPage = editPage;
            this.EditPermissions = editPermissions;
            this.ManageRevisions = manageRevisions;
        }
    }
}
