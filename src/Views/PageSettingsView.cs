/*
 * Builds the page settings form. The publication fieldset appears only when the view model allows
 * managing publishing, and the revision retention fieldset only when it allows managing revisions;
 * Cancel and Save buttons follow, made from the control settings' button template. Cancel hands
 * clicks straight to CancelButtonClick subscribers. Save goes through SaveButton_Click, which
 * copies the form values into the view model before raising SaveButtonClick. The checkbox, textbox
 * and dropdown fields are filled only by BuildControlTree, so the build must run before a Save
 * click is handled.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using QuaviTix.Data;
using QuaviTix.Wiki.Templates;
using QuaviTix.Wiki.ViewModels;

namespace QuaviTix.Wiki.Views
{
    /// <summary>
    /// A view representing page settings administration.
    /// </summary>
    internal class PageSettingsView : ViewBase
    {
        #region Private Constants

        /// <summary>
        /// Fixed IDs for the generated controls; the textbox and dropdown client IDs derived from
        /// them are passed into the display script.
        /// </summary>
        private const string PUBLISHABLE_CHECKBOX_ID = "chkPublishable";
        private const string UNIT_CONTROL_ID = "ddlUnit";
        private const string MEASURE_CONTROL_ID = "txtMeasure";
        private const string SAVE_SETTINGS_VALIDATION_GROUP = "vgSaveSettings";
        /// <summary>
        /// Used both in the dropdown's onchange attribute and as the name of the generated script
        /// function, so the two always match.
        /// </summary>
        private const string JAVASCRIPT_UPDATE_FUNCTION_NAME = "updateDisplay";
        
        #endregion

        #region Events
        
        /// <summary>
        /// Its delegate is attached directly to the cancel button during the build, so handlers
        /// subscribed after BuildControlTree do not reach that button.
        /// </summary>
        public event System.EventHandler CancelButtonClick;
        /// <summary>
        /// Raised only from SaveButton_Click, after the view model has been updated from the form.
        /// </summary>
        public event EventHandler<SaveViewModelEventArgs> SaveButtonClick;
        
        #endregion

        #region Private Fields

        private PageSettingsViewModel viewModel;
        /// <summary>
        /// These stay null unless the matching permission flag was true during the build;
        /// SaveButton_Click tests the same flags before reading them.
        /// </summary>
        private CheckBox chkPublishable;
        private TextBox txtMeasure;
        private DropDownList ddlUnit;
        
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes an instance of the PageSettingsView class.
        /// </summary>
        /// <param name="wikiControlSettings">Wiki control settings for the current wiki.</param>
        /// <param name="viewModel">The page settings view model from which this view will be generated.</param>
        public PageSettingsView(WikiControlSettings wikiControlSettings, PageSettingsViewModel viewModel)
            : base(wikiControlSettings)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }
            this.viewModel = viewModel;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the view into the given controls collection.
        /// </summary>
        /// <param name="controls">The controls collection in which to build the view.</param>
        /// <param name="raiseEvents">True if the method may raise events, otherwise false.</param>
        public override void BuildControlTree(ControlCollection controls, bool raiseEvents)
        {
            // prepare the return value
            Control rootControl = new Control();
            rootControl.Controls.Add(new HtmlGenericControl("h1") { InnerText = "Page Settings" });
            if (viewModel.CanManagePublishing)
            {
                HtmlGenericControl publicationSettingsFieldset =
                    new HtmlGenericControl("fieldset");
                publicationSettingsFieldset.Controls.Add(
                    new HtmlGenericControl("legend") { InnerText = "Publication Settings" });
                chkPublishable = new CheckBox()
                {
                    ID = PUBLISHABLE_CHECKBOX_ID,
                    Text = "Enable publishing workflow for this page",
                    Checked = viewModel.PublicationSettings.Publishable
                };
                publicationSettingsFieldset.Controls.Add(chkPublishable);
                rootControl.Controls.Add(publicationSettingsFieldset);
            }
            if (viewModel.CanManageRevisions)
            {
                HtmlGenericControl revisionSettingsFieldset =
                    new HtmlGenericControl("fieldset");
                revisionSettingsFieldset.Controls.Add(
                    new HtmlGenericControl("legend") { InnerText = "Revision Settings" });

                HtmlGenericControl p = new HtmlGenericControl("p");
                p.Controls.Add(new Literal { Text = "Retain page versions for " });
                txtMeasure = GetRetentionMeasureTextBox(
                    viewModel.RetentionSettings.Measure, viewModel.RetentionSettings.Unit);
                p.Controls.Add(txtMeasure);
                ddlUnit = GetRetentionUnitDropDownList(viewModel.RetentionSettings.Unit);
                p.Controls.Add(ddlUnit);
                revisionSettingsFieldset.Controls.Add(p);
                rootControl.Controls.Add(revisionSettingsFieldset);
            }
            // generate controls
            WikiControlButton cancelButton = WikiControlButton.GetFromTemplate(controlSettings.ButtonTemplate);
            cancelButton.ButtonControl.Text = "Cancel";
            // Cancel skips page validation, so it posts back even when the settings fields are
            // invalid.
            cancelButton.ButtonControl.CausesValidation = false;
            cancelButton.ButtonControl.Click += CancelButtonClick;
            rootControl.Controls.Add(cancelButton.RootControl);
            rootControl.Controls.Add(new Literal() { Text = WikiController.BUTTON_SPACER });

            WikiControlButton saveButton = WikiControlButton.GetFromTemplate(controlSettings.ButtonTemplate);
            saveButton.ButtonControl.Text = "Save";
            // Only validators in this group run when Save is clicked.
            saveButton.ButtonControl.ValidationGroup = SAVE_SETTINGS_VALIDATION_GROUP;
                saveButton.ButtonControl.Click += SaveButton_Click;
            rootControl.Controls.Add(saveButton.RootControl);

            controls.Clear();
            controls.Add(rootControl);

            // txtMeasure and ddlUnit are non-null here exactly when CanManageRevisions is true,
            // because they are created under the same flag above.
            if (raiseEvents && viewModel.CanManageRevisions)
            {
                // include required JavaScript
                controlSettings.OnIncludeResource(this, 
                    new IncludeResourceEventArgs(IncludeType.ScriptBlock,
                        GetJavaScriptUpdateDisplayScript(txtMeasure.ClientID, ddlUnit.ClientID)));
            }
        } 
        #endregion

        #region Private Event Handlers
        private void SaveButton_Click(object sender, EventArgs e)
        {
            // With no subscriber the handler returns at once and the view model is left unchanged.
            if (SaveButtonClick != null)
            {
                // update the model
                if (viewModel.CanManagePublishing)
                {
                    viewModel.PublicationSettings.Publishable = chkPublishable.Checked;
                }
                if (viewModel.CanManageRevisions)
                {
                    // Dropdown item values are the enum names added in
                    // GetRetentionUnitDropDownList, so any listed item parses back to its
                    // RetentionUnit.
                    RetentionUnit unit = 
                        (RetentionUnit)Enum.Parse(typeof(RetentionUnit), ddlUnit.SelectedValue);
                    // For Forever and None the measure stays 0 whatever the textbox holds; for
                    // example, Forever with "30" typed saves Unit Forever and Measure 0.
                    int measure = 0;
                    switch (unit)
                    {
                        case RetentionUnit.Forever:
                        case RetentionUnit.None:
                            break;
                        // For any other unit the text must parse as an int; with "abc" the handler
                        // returns before the retention settings change, though the publishable
                        // flag has already been written to the model above.
                        default:
                            // not a number: nothing is saved and the settings stay shown
                            if (!int.TryParse(txtMeasure.Text, out measure))
                            {
                                return;
                            }
                            break;
                    }
                    // Unit and measure are written together, only after the measure has been
                    // accepted.
                    viewModel.RetentionSettings.Unit = unit;
                    viewModel.RetentionSettings.Measure = measure;
                }

                SaveButtonClick(this, new SaveViewModelEventArgs(viewModel));
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Each enum name becomes both the text and the value of an item, the current unit is
        /// preselected by name, and a change calls the client-side display function.
        /// </summary>
        private DropDownList GetRetentionUnitDropDownList(RetentionUnit selectedUnit)
        {
            DropDownList ddlUnit = new DropDownList();
            ddlUnit.ID = UNIT_CONTROL_ID;
            foreach (var name in Enum.GetNames(typeof(RetentionUnit)))
            {
                ddlUnit.Items.Add(name);
            }
            ddlUnit.SelectedValue = selectedUnit.ToString();
            ddlUnit.Attributes.Add("onchange", JAVASCRIPT_UPDATE_FUNCTION_NAME + "();");
            return ddlUnit;
        }

        /// <summary>
        /// Filled in with string.Format, where doubled braces become literal braces: {0} is the
        /// function name, {1} the dropdown client ID, {2} the textbox client ID, and {3} and {4}
        /// the two units that hide the textbox.
        /// </summary>
        private const string JSTEMPLATE_UPDATE_DISPLAY = @"
function {0}() {{
    var ddl = document.getElementById('{1}');
    var txt = document.getElementById('{2}');
    if (ddl.value == '{3}' || ddl.value == '{4}') {{
        txt.style.display = 'None';
    }} else {{
        txt.style.display = '';
    }}
}}
";

        private TextBox GetRetentionMeasureTextBox(int selectedMeasure, RetentionUnit selectedUnit)
        {
            TextBox txtMeasure = new TextBox();
            txtMeasure.ID = MEASURE_CONTROL_ID;
            txtMeasure.Text = selectedMeasure.ToString();
            txtMeasure.Columns = 3;
            // Input is limited to three characters, so the largest measure a user can enter is
            // 999.
            txtMeasure.MaxLength = 3;
            // Hides the textbox on the server for None and Forever, matching what the client
            // script does when the dropdown changes.
            if (selectedUnit == RetentionUnit.None || selectedUnit == RetentionUnit.Forever)
            {
                txtMeasure.Style.Add(HtmlTextWriterStyle.Display, "None");
            }
            return txtMeasure;
        }

        /// <summary>
        /// The dropdown ID goes into {1} and the textbox ID into {2}, the reverse of the parameter
        /// order; the enum values format as their names, matching the dropdown item values.
        /// </summary>
        private static string GetJavaScriptUpdateDisplayScript(string textboxClientID, string dropDownListClientID)
        {
            return string.Format(
                JSTEMPLATE_UPDATE_DISPLAY, 
                JAVASCRIPT_UPDATE_FUNCTION_NAME,
                dropDownListClientID,
                textboxClientID,
                RetentionUnit.None,
                RetentionUnit.Forever
                );
        }
        #endregion
    }
}
