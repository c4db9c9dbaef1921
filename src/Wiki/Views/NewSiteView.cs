/*
 * Builds the page shown for a wiki site that does not exist yet, and turns a click on its Create
 * Site button into a CreateButtonClick event. BuildControlTree assembles a heading, explanatory
 * text and a table holding the site name, folder, creator, a security checkbox and the button. It
 * then swaps this content in for whatever the target collection held. Building creates the
 * checkbox and creator controls that the click handler reads, so BuildControlTree must run before
 * the click is processed. The creator comes from the signed-in user when authenticated, and
 * otherwise from a required text box.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using QuaviTix.Data;

namespace QuaviTix.Wiki.Views
{
    internal class NewSiteView : DataViewBase, IViewFiresTitleSetEvent
    {
        /// <summary>
        /// Fixed IDs let ASP.NET match posted form values back to controls that are recreated on
        /// each build. The validator also finds the text box by CREATOR_TEXT_CONTROL_ID.
        /// </summary>
        private const string SECURITY_ENABLED_CONTROL_ID = "chkSecurityEnabled";
        private const string CREATOR_TEXT_CONTROL_ID = "txtCreator";
        private const string CREATOR_HIDDEN_CONTROL_ID = "hdnCreator";
        /// <summary>
        /// Shared by the creator validator and the Create button, so this validator must pass
        /// before the click is handled.
        /// </summary>
        private const string CREATE_VALIDATION_GROUP = "vgCreate";

        private CheckBox chkSecurityEnabled;
        private TextBox txtCreator;
        private HiddenField hdnCreator;

        private IWikiSecurityManager securityManager;

        private string siteName;
        private string baseFolder;

        /// <summary>
        /// Backing delegate for CreateButtonClick. The explicit accessors keep it private, so only
        /// createButton_Click raises it.
        /// </summary>
        private event EventHandler<CreateNewSiteEventArgs> createButtonClick;

        public event EventHandler<CreateNewSiteEventArgs> CreateButtonClick
        {
            add { createButtonClick += value; }
            remove { createButtonClick -= value; }
        }

        /// <summary>
        /// The base receives WikiController.IMPOSSIBLE_PAGE_ID rather than a real page ID. The
        /// security manager is checked first, then siteName, then baseFolder. An empty name or
        /// folder also throws ArgumentNullException.
        /// </summary>
        public NewSiteView(string siteName, string baseFolder, WikiControlSettings wikiControlSettings,
            IWikiDataProvider wikiDataProvider,
            IWikiSecurityManager wikiSecurityManager)
            : base(WikiController.IMPOSSIBLE_PAGE_ID, wikiControlSettings, wikiDataProvider)
        {
            if (wikiSecurityManager == null)
            {
                throw new ArgumentNullException("wikiSecurityManager");
            }

            if (string.IsNullOrEmpty(siteName))
            {
                throw new ArgumentNullException("siteName");
            }

            if (string.IsNullOrEmpty(baseFolder))
            {
                throw new ArgumentNullException("baseFolder");
            }

            this.securityManager = wikiSecurityManager;
            this.siteName = siteName;
            this.baseFolder = baseFolder;
        }

        #region IView Methods
        public override void BuildControlTree(ControlCollection controls, bool raiseEvents)
        {
            Control wikiContent = new Control();

            HtmlGenericControl header = new HtmlGenericControl("h1");
            header.InnerText = "New Wiki Site";
            wikiContent.Controls.Add(header);

            HtmlGenericControl body = new HtmlGenericControl("p");
            body.InnerText = @"
It appears that you are trying to access a site that does yet exist. If you believe this to
be an error, confirm the settings on the ASP.Net control. If you would like to create a new
site, choose whether you would like the site to apply security policies to the content and
then click create. A new site will be created with default pages and privileges that you
can then edit through the web interface.
";
            wikiContent.Controls.Add(body);
            wikiContent.Controls.Add(new HtmlGenericControl("hr"));
            wikiContent.Controls.Add(GenerateInformationTable());

            // The title is set only when the caller asks for events, so a rebuild with raiseEvents
            // false leaves the host's title alone.
            if (raiseEvents)
            {
                controlSettings.OnTitleSet(this, new TitleSetEventArgs("New Wiki Site"));
            }

            // Clearing first makes this content the only child of the target collection and
            // replaces any earlier controls.
            controls.Clear();
            controls.Add(wikiContent);
        }
        #endregion

        #region Private Methods
        private Table GenerateInformationTable()
        {
            // Row order is display order. Building GetCreatorRow and GetSecurityEnabledRow here
            // assigns the fields that createButton_Click later reads.
            return new Table
            {
                Rows =
                {
                    GetSiteNameRow(),
                    GetBaseFolderRow(),
                    GetCreatorRow(),
                    GetSecurityEnabledRow(),
                    GetCreateButtonRow()
                }
            };
        }

        private TableRow GetSiteNameRow()
        {
            return new TableRow
            {
                Cells =
                {
                    new TableCell
                    {
                        Text = "Site Name:"
                    },
                    new TableCell
                    {
                        Text = siteName
                    }
                }
            };
        }

        private TableRow GetBaseFolderRow()
        {
            return new TableRow
            {
                Cells =
                {
                    new TableCell
                    {
                        Text = "Folder Path:"
                    },
                    new TableCell
                    {
                        Text = baseFolder
                    }
                }
            };
        }

        private TableRow GetCreatorRow()
        {
            TableRow creatorRow = new TableRow();
            creatorRow.Cells.Add(new TableCell
            {
                Text = "Site Creator:"
            });

            TableCell creatorCell = new TableCell();
            // Authenticated users see their name, which is also carried in a hidden field.
            // Anonymous users must type a name, enforced by a required validator in the create
            // group.
            if (securityManager.IsUserAuthenticated)
            {
                hdnCreator = new HiddenField();
                hdnCreator.ID = CREATOR_HIDDEN_CONTROL_ID;
                hdnCreator.Value = securityManager.CurrentUsername;
                creatorCell.Controls.Add(hdnCreator);
                creatorCell.Controls.Add(new Literal
                {
                    Text = securityManager.CurrentUsername
                });
            }
            else
            {
                txtCreator = new TextBox();
                txtCreator.ID = CREATOR_TEXT_CONTROL_ID;
                RequiredFieldValidator validator = new RequiredFieldValidator();
                validator.ControlToValidate = CREATOR_TEXT_CONTROL_ID;
                validator.ValidationGroup = CREATE_VALIDATION_GROUP;
                creatorCell.Controls.Add(txtCreator);
                creatorCell.Controls.Add(validator);
            }

            creatorRow.Cells.Add(creatorCell);
            return creatorRow;
        }

        private TableRow GetSecurityEnabledRow()
        {
            TableRow securityEnabledRow = new TableRow();
            TableCell securityEnabledCell = new TableCell();
            // Spanning both columns centres the checkbox under the two-column label and value
            // rows.
            securityEnabledCell.ColumnSpan = 2;
            securityEnabledCell.Style.Add(HtmlTextWriterStyle.TextAlign, "center");

            chkSecurityEnabled = new CheckBox();
            chkSecurityEnabled.ID = SECURITY_ENABLED_CONTROL_ID;
            chkSecurityEnabled.Text = "Enable security on the new site";
            securityEnabledCell.Controls.Add(chkSecurityEnabled);

            securityEnabledRow.Cells.Add(securityEnabledCell);
            return securityEnabledRow;
        }

        private TableRow GetCreateButtonRow()
        {
            TableRow buttonRow = new TableRow();
            TableCell buttonCell = new TableCell();
            buttonCell.ColumnSpan = 2;
            buttonCell.Style.Add(HtmlTextWriterStyle.TextAlign, "center");

            Button createButton = new Button();
            createButton.Text = "Create Site";
            createButton.ValidationGroup = CREATE_VALIDATION_GROUP;
            createButton.Click += createButton_Click;
            buttonCell.Controls.Add(createButton);

            buttonRow.Cells.Add(buttonCell);
            return buttonRow;
        }
        #endregion

        #region Event Handlers
        private void createButton_Click(object sender, EventArgs e)
        {
            // Nothing happens when no handler is subscribed.
            if (createButtonClick != null)
            {
                // txtCreator is non-null only after the anonymous branch of GetCreatorRow. A
                // signed-in creator is therefore read from the security manager at click time
                // rather than from hdnCreator.
                string creator = (txtCreator != null) ? txtCreator.Text : securityManager.CurrentUsername;
                createButtonClick(this, new CreateNewSiteEventArgs(chkSecurityEnabled.Checked,
                        creator));
            }
        }
        #endregion
    }
}
