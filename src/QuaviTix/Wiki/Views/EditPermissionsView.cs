using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QuaviTix.Data.Wiki;
using QuaviTix.Wiki.Templates;
using QuaviTix.Common;

namespace QuaviTix.Wiki.Views
{
    /// <summary>
    /// Represents a wiki control view to edit page permissions.
    /// </summary>
    internal class EditPermissionsView : ViewBase
    {
        //---------------------------------------------------------------------
        // Declarations
        //---------------------------------------------------------------------
        private EditPermissions editPermissionsData;
        /// <summary>
        /// Event handlers read controlsRef[0] to find the new-role inputs. BuildControlTree clears
        /// the collection and then adds exactly one control, so index 0 is always the page content.
        /// </summary>
        private ControlCollection controlsRef;
        
        /// <summary>
        /// addPermission_Click looks up the textbox by this ID.
        /// </summary>
        private const string NEW_ROLE_NAME_TEXTBOX_ID = "txtNewRole";

        // Defines the columns that are dynamically added to the screen
        private static readonly PrivilegeColumn[] columns = new PrivilegeColumn[]
        {
            new PrivilegeColumn("View Page", "chkViewPage_", "chkNewViewPage",
                delegate(RolePrivileges rp) { return rp.Privileges.ViewPage; },
                delegate(RolePrivileges rp, bool v) { rp.Privileges.ViewPage = v; }),
            
            new PrivilegeColumn("Edit Page", "chkEditPage_", "chkNewEditPage",
                delegate(RolePrivileges rp) { return rp.Privileges.EditPage; },
                delegate(RolePrivileges rp, bool v) { rp.Privileges.EditPage = v; }),
            
            new PrivilegeColumn("Create Page", "chkCreatePage_", "chkNewCreatePage",
                delegate(RolePrivileges rp) { return rp.Privileges.CreatePage; },
                delegate(RolePrivileges rp, bool v) { rp.Privileges.CreatePage = v; }),
            
            new PrivilegeColumn("Create Folder", "chkCreateFolder_", "chkNewCreateFolder",
                delegate(RolePrivileges rp) { return rp.Privileges.CreateFolder; },
                delegate(RolePrivileges rp, bool v) { rp.Privileges.CreateFolder = v; }),

            new PrivilegeColumn("Edit Permissions", "chkEditPermissions_", "chkNewEditPermissions",
                delegate(RolePrivileges rp) { return rp.Privileges.EditPermissions; },
                delegate(RolePrivileges rp, bool v) { rp.Privileges.EditPermissions = v; }),
            
            new PrivilegeColumn("Manage Revisions", "chkManageRevisions_", "chkNewManageRevisions",
                delegate(RolePrivileges rp) { return rp.Privileges.ManageRevisions; },
                delegate(RolePrivileges rp, bool v) { rp.Privileges.ManageRevisions = v; }),
            
            new PrivilegeColumn("Manage Publishing", "chkManagePublishing_", "chkNewManagePublishing",
                delegate(RolePrivileges rp) { return rp.Privileges.ManagePublishing; },
                delegate(RolePrivileges rp, bool v) { rp.Privileges.ManagePublishing = v; })

        };

        /// <summary>
        /// Defines a column that can appear on the permissions screen.
        /// </summary>
        private class PrivilegeColumn
        {
            /// <summary>
            /// Gets the header text for the column.
            /// Left un-intialized is null.
            /// </summary>
            public string HeaderText { get; private set; }

            /// <summary>
            /// Gets the prefix of the checkbox ID.
            /// Left un-intialized is null.
            /// </summary>
            public string CheckboxPrefix { get; private set; }

            /// <summary>
            /// Gets the ID of the "new role" checkbox.
            /// Left un-intialized is null.
            /// </summary>
            public string NewCheckboxID { get; private set; }

            /// <summary>
            /// Gets a delegate to retrieve the value of the column for a
            /// specific role.  Left un-intialized is null.
            /// </summary>
            public Func<RolePrivileges, bool> GetValue { get; private set; }

            /// <summary>
            /// Gets a delegate to set the value of the column for a
            /// specific role.  Left un-intialized is null.
            /// </summary>
            public Action<RolePrivileges, bool> SetValue { get; private set; }

            /// <summary>
            /// Table layout and event handling follow the order of the columns array. The header,
            /// value rows and new-role row all iterate it the same way, so the cells line up.
            /// </summary>
            public PrivilegeColumn(string headerText, string checkboxPrefix,
                string newCheckboxID, Func<RolePrivileges, bool> getValue, Action<RolePrivileges, bool> setValue)
            {
                HeaderText = headerText;
                CheckboxPrefix = checkboxPrefix;
                NewCheckboxID = newCheckboxID;
                GetValue = getValue;
                SetValue = setValue;
            }
        }

        //---------------------------------------------------------------------
        // Events
        //---------------------------------------------------------------------
        private event EventHandler cancelButtonClick;
        /// <summary>
        /// Occurs when the user clicks the Cancel button.
        /// </summary>
        public event EventHandler CancelButtonClick
        {
            // The public events only forward to private delegates. BuildControlTree copies those
            // delegates onto the buttons, so subscribe before it runs.
            add { this.cancelButtonClick += value; }
            remove { this.cancelButtonClick -= value; }
        }

        private event EventHandler saveButtonClick;
        /// <summary>
        /// Occurs when the user clicks the Save button.
        /// </summary>
        public event EventHandler SaveButtonClick
        {
            add { this.saveButtonClick += value; }
            remove { this.saveButtonClick -= value; }
        }

        private event EventHandler removeSpecificButtonClick;
        /// <summary>
        /// Occurs when Remove Page-Specific Permissions button click
        /// </summary>
        public event EventHandler RemoveSpecificButtonClick
        {
            add { this.removeSpecificButtonClick += value; }
            remove { this.removeSpecificButtonClick -= value; }
        }
        
        //---------------------------------------------------------------------
        // Constructors
        //---------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of EditPermissionsView.
        /// </summary>
        /// <param name="wikiControlSettings">Settings of the wiki control.</param>
        /// <param name="wikiPermissionsData">Permissions data to edit.</param>
        public EditPermissionsView(WikiControlSettings wikiControlSettings,
            EditPermissions wikiPermissionsData) :
            base(wikiControlSettings)
        {
            this.editPermissionsData = wikiPermissionsData;
        }

        //---------------------------------------------------------------------
        // Methods
        //---------------------------------------------------------------------
        /// <summary>
        /// Build view control tree.
        /// </summary>
        /// <param name="controls">A System.Web.UI.ControlCollection object that contains
        /// definitions of server controls.</param>
        /// <param name="raiseEvents">Whether or not the view should raise its events.</param>
        public override void BuildControlTree(ControlCollection controls, bool raiseEvents)
        {
            // Clearing first means a rebuild replaces the whole tree and pageContent ends up at
            // index 0.
            controls.Clear();
            this.controlsRef = controls;

            // A plain Control adds no markup of its own around the page content.
            Control pageContent = new Control();
            pageContent.Controls.Add(GeneratePermissionsHierarchy(editPermissionsData.Hierarchy));

            if(editPermissionsData.PermissionsAreInherited)
            {
                // This literal opens a <p> that the literal after the checkbox closes.
                pageContent.Controls.Add(new Literal() { Text =
                    "<p>\r\n" +
                    "These permissions are inherited from a folder and may be associated with\r\n" +
                    "other pages. By checking the checkbox below, the original permissions will\r\n" +
                    "be modified. If the checkbox is not checked, the modified permissions will\r\n" +
                    "only apply to this page.\r\n" +
                    "</p>\r\n" +
                    "<p>" });

                // This checkbox has no ID, so its generated ID depends on its position. The tree
                // must be rebuilt in the same order on postback for CheckedChanged to be detected.
                CheckBox permissionsCheckbox = new CheckBox();
                permissionsCheckbox.Checked = editPermissionsData.ModifyOriginalPermissions;
                permissionsCheckbox.Text = "Modify the original permissions";
                permissionsCheckbox.CheckedChanged += modifyOriginalPermissions_CheckedChanged;
                pageContent.Controls.Add(permissionsCheckbox);
                pageContent.Controls.Add(new Literal() { Text = "</p>" });
            }
            else
            {
                // This literal opens a <p> that the literal after the button closes.
                pageContent.Controls.Add(new Literal() { Text =
                    "<p>\r\n" +
                    "These permissions are specific to this page. To remove these permissions\r\n" +
                    "and use the permissions from a folder, click the button below.\r\n" +
                    "</p>\r\n" +
                    "<p>" });

                Button resetPermissionsButton = new Button();
                resetPermissionsButton.Text = "Remove Page-Specific Permissions";
                // Adds the delegate as it stands now. Handlers subscribed after this call never
                // reach the button, and with no subscribers nothing is attached.
                resetPermissionsButton.Click += this.removeSpecificButtonClick;
                pageContent.Controls.Add(resetPermissionsButton);
                pageContent.Controls.Add(new Literal() { Text = "</p>" });
            }

            //
            // Create permissions table
            //
            Table permissionsTable = new Table();

            permissionsTable.Rows.Add(GenerateHeaderRow());

            // Existing roles go between the header and the new-role row.
            foreach (RolePrivileges permission in editPermissionsData.PermissionSet.RolePrivileges)
            {
                permissionsTable.Rows.Add(GenerateValueRow(permission));
            }

            permissionsTable.Rows.Add(GenerateNewRoleRow());

            pageContent.Controls.Add(permissionsTable);

            //
            // Add "save" button
            //
            WikiControlButton saveButton = WikiControlButton.GetFromTemplate(controlSettings.ButtonTemplate);
            saveButton.ButtonControl.Text = "Save Changes";
            // Like the remove button, this takes the Save subscribers present at build time.
            saveButton.ButtonControl.Click += this.saveButtonClick;
            pageContent.Controls.Add(saveButton.RootControl);

            // a literal as a placeholder (so I can add a space)
            pageContent.Controls.Add(new Literal() { Text = "&nbsp;" });

            //
            // Add "cancel" button
            //
            WikiControlButton cancelButton = WikiControlButton.GetFromTemplate(controlSettings.ButtonTemplate);
            cancelButton.ButtonControl.Text = "Cancel Changes";
            // Takes the Cancel subscribers present at build time.
            cancelButton.ButtonControl.Click += this.cancelButtonClick;
            pageContent.Controls.Add(cancelButton.RootControl);

            controls.Add(pageContent);
        }

        /// <summary>
        /// Generates the HTML for the full permissions hierarchy.
        /// </summary>
        /// <param name="hierarchy">Hierarchy object to display.</param>
        /// <returns>Control that displays the hierarchy.</returns>
        private HtmlGenericControl GeneratePermissionsHierarchy(PermissionsHierarchy hierarchy)
        {
            HtmlGenericControl div = new HtmlGenericControl("div");

            bool isFirstItem = true;
            Label label;
            foreach (ObjectPermissionSet permissionSet in hierarchy)
            {
                // separator between components
                if (isFirstItem)
                {
                    isFirstItem = false;
                }
                else
                {
                    // The separator goes only between components: A, B, C become "A/B/C".
                    div.Controls.Add(new Literal() { Text = "/" });
                }

                // create a label for each component
                label = new Label();
                // Label.Text is rendered as raw HTML, so names are encoded first.
                label.Text = HttpUtility.HtmlEncode(permissionSet.Name);

                // underline current permission set
                if (permissionSet.IsActive)
                {
                    label.Style.Add(HtmlTextWriterStyle.TextDecoration, "underline");
                }

                div.Controls.Add(label);
            }

            return div;
        }

        /// <summary>
        /// Generates a table row containing the column headers for the permissions table.
        /// </summary>
        /// <returns>TableRow object containing the column headers.</returns>
        private static TableRow GenerateHeaderRow()
        {
            TableRow headerRow = new TableRow();

            // This empty cell sits above the Delete and Add link column.
            headerRow.Cells.Add(new TableCell());
            headerRow.Cells.Add(new TableCell() { Text = "Role" });

            foreach (PrivilegeColumn column in columns)
            {
                headerRow.Cells.Add(new TableCell() { Text = column.HeaderText });
            }

            return headerRow;
        }

        /// <summary>
        /// Generates a table row for a specific set of permissions.
        /// </summary>
        /// <param name="rolePrivileges">Permissions to display in
        /// the table row.</param>
        /// <returns>TableRow object containing the role and
        /// appropriate checkboxes.</returns>
        private TableRow GenerateValueRow(RolePrivileges rolePrivileges)
        {
            TableRow row = new TableRow();

            // Delete button
            LinkButton deleteButton = new LinkButton();
            deleteButton.Text = "Delete";
            // The delete handler receives the raw role name through CommandArgument.
            deleteButton.CommandArgument = rolePrivileges.RoleName;
            deleteButton.Click += deletePermission_Click;

            TableCell cell = new TableCell();
            cell.Controls.Add(deleteButton);
            row.Cells.Add(cell);

            // role name label
            row.Cells.Add(new TableCell() { Text = HttpUtility.HtmlEncode(rolePrivileges.RoleName) });

            // one cell per checkbox
            CheckBox checkbox;
            foreach (PrivilegeColumn column in columns)
            {
                checkbox = new CheckBox();
                // The ID is the prefix plus the role name, for example "chkViewPage_" + "Editors"
                // gives "chkViewPage_Editors". permission_CheckedChanged splits it back apart. Two
                // roles with the same name would produce duplicate IDs.
                checkbox.ID = column.CheckboxPrefix + rolePrivileges.RoleName;
                // The initial state comes from the data. CheckedChanged fires only when the posted
                // value differs from it.
                checkbox.Checked = column.GetValue(rolePrivileges);
                checkbox.CheckedChanged += permission_CheckedChanged;

                cell = new TableCell();
                cell.Controls.Add(checkbox);
                row.Cells.Add(cell);
            }

            return row;
        }

        /// <summary>
        /// Generates a table row for adding a new role.
        /// </summary>
        /// <returns>TableRow object containing textbox for the role
        /// name and various privileges.</returns>
        private TableRow GenerateNewRoleRow()
        {
            TableRow row = new TableRow();

            // "Add" button
            LinkButton addButton = new LinkButton();
            addButton.Text = "Add";
            addButton.Click += addPermission_Click;

            TableCell cell = new TableCell();
            cell.Controls.Add(addButton);
            row.Cells.Add(cell);

            // new role name textbox
            TextBox newRole = new TextBox();
            newRole.ID = NEW_ROLE_NAME_TEXTBOX_ID;
            cell = new TableCell();
            cell.Controls.Add(newRole);
            row.Cells.Add(cell);

            // a checkbox for every privilege
            CheckBox checkbox;
            foreach (PrivilegeColumn column in columns)
            {
                checkbox = new CheckBox();
                // Fixed IDs with no role suffix. addPermission_Click reads them back by these IDs.
                // They match no CheckboxPrefix and have no CheckedChanged handler.
                checkbox.ID = column.NewCheckboxID;

                cell = new TableCell();
                cell.Controls.Add(checkbox);
                row.Cells.Add(cell);
            }

            return row;
        }

        /// <summary>
        /// Removes a role from the permission set.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        private void deletePermission_Click(object sender, EventArgs e)
        {
            editPermissionsData.PermissionSet.RemoveRole(((LinkButton)sender).CommandArgument);
        }

        /// <summary>
        /// Updates corresponding data when the user modifies
        /// whether permissions should be modified.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        private void modifyOriginalPermissions_CheckedChanged(object sender, EventArgs e)
        {
            editPermissionsData.ModifyOriginalPermissions = ((CheckBox)sender).Checked;
        }

        /// <summary>
        /// Updates corresponding data when the user checks or
        /// unchecks a privilege.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        private void permission_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkbox = (CheckBox)sender;

            // find the column based on checkbox prefix
            foreach (PrivilegeColumn column in columns)
            {
                // once we find the right one, perform the update
                if(checkbox.ID.StartsWith(column.CheckboxPrefix))
                {
                    // For "chkEditPage_Editors" and the prefix "chkEditPage_" (12 characters), the
                    // role is "Editors".
                    string role = checkbox.ID.Substring(column.CheckboxPrefix.Length);
                    column.SetValue(editPermissionsData.PermissionSet[role], checkbox.Checked);
                    break;
                }
            }
        }

        /// <summary>
        /// Adds a new role to the permission set.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        private void addPermission_Click(object sender, EventArgs e)
        {
            // The new-role name is read as typed, including when empty, and passed directly to
            // AddRole.
            string roleName = ((TextBox)controlsRef[0].FindControlRecursive(NEW_ROLE_NAME_TEXTBOX_ID)).Text;
            RolePrivileges newPermissions = editPermissionsData.PermissionSet.AddRole(roleName);

            foreach (PrivilegeColumn column in columns)
            {
                // The new role gets each privilege from the matching new-row checkbox.
                column.SetValue(newPermissions,
                    ((CheckBox)controlsRef[0].FindControlRecursive(column.NewCheckboxID)).Checked);
            }
        }
    }
}
