/*
 * Builds the edit screen for an existing wiki page. It instantiates the edit layout template and
 * fills its content slot with a heading, labelled text boxes and a CKEditor loaded with the page's
 * current HTML. It fills the controls slot with Cancel, Save and, when allowed, Save and Publish
 * buttons. BuildControlTree must run before any click is handled, because it creates the title box
 * and the editor that GetSavePageEventArgs later reads back. Virtual hooks for page data, title,
 * editor text, page links and text boxes let a subclass reuse the whole build with different
 * inputs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using CKEditor.NET;

using QuaviTix.Common;
using QuaviTix.Common.Exceptions;
using QuaviTix.Data;
using QuaviTix.Data.Wiki;
using QuaviTix.Wiki.Templates;
using System.IO;

namespace QuaviTix.Wiki.Views
{
    internal class EditView
        : ContentViewBase,
          IViewFiresTitleSetEvent
    {
        internal const string EDITOR_CONTROL_ID = "editorControl";
        internal const string PAGE_TITLE_CONTROL_ID = "txtPageTitle";

        /// <summary>
        /// Folder passed to the data provider when listing the pages that the editor's links can
        /// point to.
        /// </summary>
        protected string baseFolder;
        PageDetails pageDetails;
        IWikiSecurityManager securityManager;


        #region "controls"
        /// <summary>
        /// Both controls stay null until BuildControlTree creates them, so the save paths depend on
        /// a build having happened first.
        /// </summary>
        protected CKEditorControl editor;
        protected TextBox txtPageTitle;
        #endregion

        /// <summary>
        /// Pairs a label with its text box and an optional function that gives the box's starting
        /// text from the loaded content; a null BoxValue leaves the box as it was created.
        /// </summary>
        protected class TextBoxContainer
        {
            public string Label { get; private set; }
            public TextBox Box { get; private set; }
            public Func<PageContent, string> BoxValue { get; private set; }

            public TextBoxContainer(string label, TextBox box, Func<PageContent, string> boxValue)
            {
                this.Label = label;
                this.Box = box;
                this.BoxValue = boxValue;
            }
        }


        public event EventHandler CancelButtonClick;
        public event EventHandler<SavePageEventArgs> SaveButtonClick;
        public event EventHandler<SavePageEventArgs> SavePublishButtonClick;


        /// <summary>
        /// Set to "Edit Page" here; a subclass overwrites it in its own constructor, which runs
        /// after this one and before BuildControlTree writes it into the h1.
        /// </summary>
        protected string headerText;


        public EditView(int wikiPageID, string requestBaseFolder, PageDetails wikiPageDetails,
                WikiControlSettings wikiControlSettings, IWikiDataProvider wikiDataProvider, IWikiUrlManager wikiUrlManager, IWikiSecurityManager wikiSecurityManager) : base(wikiPageID, wikiControlSettings, wikiDataProvider, wikiUrlManager)
        {
            this.baseFolder = requestBaseFolder;
            pageDetails = wikiPageDetails;
            securityManager = wikiSecurityManager;
            headerText = "Edit Page";
        }

        public override void BuildControlTree(ControlCollection controls, bool raiseEvents)
        {
            TraceManager.BeginMethod(TraceComponent.EditView, "BuildControlTree");

            Control layoutControl = new Control();

            // Falls back to the built-in default when no edit template is configured; whichever
            // template is used must contain both placeholders below, or the build throws.
            ITemplate layout = this.controlSettings.EditLayoutTemplate ?? new WikiDefaultEditLayoutTemplate();
            layout.InstantiateIn(layoutControl);

            Control contentPlaceHolder = WebUtilities.FindControlRecursive(layoutControl, WikiController.CONTENT_CONTROL_ID);
            if (contentPlaceHolder == null)
            {
                throw new MissingControlException(WikiController.CONTENT_CONTROL_ID, null, "edit template");
            }

            Control controlsPlaceHolder = WebUtilities.FindControlRecursive(layoutControl, WikiController.CONTROLS_CONTROL_ID);
            if (controlsPlaceHolder == null)
            {
                throw new MissingControlException(WikiController.CONTROLS_CONTROL_ID, null, "edit template");
            }

            // Loaded once and reused for the text boxes, the editor's text and the title event, so
            // every part shows the same revision.
            var content = GetPageData();

            contentPlaceHolder.Controls.Add(new HtmlGenericControl("h1") { InnerText = headerText });

            //title and other textboxes
            foreach (var container in GetTextBoxContainers())
            {
                // Each box renders as its label followed by an inner div, indented 20px, that
                // holds the box itself.
                var outerDiv = new HtmlGenericControl("div");

                outerDiv.Controls.Add(new Literal() { Text = container.Label });
                var innerDiv = new HtmlGenericControl("div");
                innerDiv.Style.Add(HtmlTextWriterStyle.PaddingLeft, "20px");

                if (container.BoxValue != null)
                    container.Box.Text = container.BoxValue(content);

                innerDiv.Controls.Add(container.Box);
                outerDiv.Controls.Add(innerDiv);
                contentPlaceHolder.Controls.Add(outerDiv);
            }

            editor = new CKEditorControl();
            
            editor.ID = EDITOR_CONTROL_ID;
            editor.BasePath = GetEditorBasePath(this.controlSettings);
            editor.Height = 600;
            // The extra plugin is loaded so that the "ManagedLink" entry in the toolbar below has
            // a button to show.
            editor.config.extraPlugins = "managedlink";
            // In CKEditor toolbar config a "/" entry starts a new row, so these groups lay out as
            // three rows, and "-" separates items within a group.
            editor.config.toolbar =
                new object[]
                {
                    new object[] { "Source", "-", "Templates" },
                    new object[] { "Cut", "Copy", "Paste", "PasteText", "PasteFromWord", "-", "Undo", "Redo" },
                    new object[] { "Find", "Replace", "-", "SelectAll", "-", "SpellChecker", "Scayt" },
                    "/",
                    new object[] { "Bold", "Italic", "Underline", "Strike", "Subscript", "Superscript", "-", "RemoveFormat" },
                    new object[]
                    {
                        "NumberedList", "BulletedList", "-", "Outdent", "Indent", "-", "Blockquote", "CreateDiv", "-",
                        "JustifyLeft", "JustifyCenter", "JustifyRight", "JustifyBlock"
                    },
                    new object[] { "Link", "ManagedLink", "Unlink", "Anchor" },
                    new object[] { "Image", "Table", "HorizontalRule", "SpecialChar", "PageBreak" },
                    "/",
                    new object[] { "Styles", "Format", "Font", "FontSize" },
                    new object[] { "TextColor", "BGColor" },
                    new object[] { "Maximize", "ShowBlocks", "-", "About" }
                };

            // The editor starts with the page's content rendered to an HTML string rather than
            // with stored raw text.
            editor.Text = GetEditableText(content);

            contentPlaceHolder.Controls.Add(editor);


            var options = GetAvailableOptions();

            // A spacer goes before every button except the first, so three buttons render as
            // button, spacer, button, spacer, button.
            for (int i = 0; i < options.Count; i++)
            {
                if (i != 0)
                    controlsPlaceHolder.Controls.Add(new Literal() { Text = WikiController.BUTTON_SPACER });

                controlsPlaceHolder.Controls.Add(options[i].RootControl);
            }

            // Clearing first means a repeated call replaces the previous tree instead of adding a
            // second layout beside it.
            controls.Clear();
            controls.Add(layoutControl);


            // The title and resource notifications are skipped when raiseEvents is false, so a
            // rebuild can produce controls without announcing them again.
            if (raiseEvents)
            {
                this.controlSettings.OnTitleSet(this, new TitleSetEventArgs(GetPageTitle(content)));

                this.controlSettings.OnIncludeResource(this, new IncludeResourceEventArgs(IncludeType.Stylesheet, WikiController.MANAGED_LINK_CSS_FILE));
                this.controlSettings.OnIncludeResource(this, new IncludeResourceEventArgs(IncludeType.ScriptFile, WikiController.CKEDITOR_URL_REDIRECT_FILE));
                // Supplies the pageLinkKeys array built from the available page links, defining it
                // as a client-side variable on the page.
                this.controlSettings.OnIncludeResource(this, new IncludeResourceEventArgs(IncludeType.ScriptBlock, GetAvailablePageLinksJSVariable()));
            }


            TraceManager.EndMethod(TraceComponent.EditView, "BuildControlTree");
        }

        /// <summary>
        /// Creates a fresh title box on every call and stores it in txtPageTitle, so an override
        /// must call this base method for the save path to find the title.
        /// </summary>
        protected virtual List<TextBoxContainer> GetTextBoxContainers()
        {
            var containers = new List<TextBoxContainer>();

            txtPageTitle = new TextBox();
            txtPageTitle.ID = PAGE_TITLE_CONTROL_ID;

            containers.Add(new TextBoxContainer("Page Title", txtPageTitle, (p) => GetPageTitle(p)));

            return containers;
        }


        /// <summary>
        /// Edits the pending revision only when the page is publishable and has one; otherwise it
        /// edits the current content.
        /// </summary>
        protected virtual PageContent GetPageData()
        {
            if (pageDetails.Publishable &&
                pageDetails.PendingRevision)
                return this.dataProvider.GetPageContentForPending(this.pageID);
            else
                return this.dataProvider.GetPageContent(this.pageID);
        }


        protected virtual string GetPageTitle(PageContent content)
        {
            return content.Title;
        }

        /// <summary>
        /// Builds the content controls into a throwaway container and renders them through an
        /// HtmlTextWriter into a StringBuilder, so the editor receives plain HTML;
        /// GetContentControls gets true here, while NormalView passes false.
        /// </summary>
        protected virtual string GetEditableText(PageContent content)
        {
            Control container = new Control();
            GetContentControls(content, container, true);

            StringBuilder html = new StringBuilder();
            container.RenderControl(new HtmlTextWriter(new StringWriter(html)));

            return html.ToString();
        }

        protected virtual IEnumerable<AvailablePageLink> GetAvailablePageLinks()
        {
            // Passes true, which NewPageView overrides to false.
            return this.dataProvider.GetAvailablePageLinks(this.baseFolder, this.pageID, true);
        }

        #region Button Handling
        /// <summary>
        /// Reads what the user typed back from the controls created during the build.
        /// </summary>
        protected virtual SavePageEventArgs GetSavePageEventArgs()
        {
            var pageTitle = this.txtPageTitle.Text;
            var html = this.editor.Text;

            return new SavePageEventArgs(pageTitle, html);
        }

        /// <summary>
        /// The view's event is read at click time, so subscribers added after the build still run;
        /// with no subscribers the click does nothing.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            if (this.SaveButtonClick != null)
                this.SaveButtonClick(this, GetSavePageEventArgs());
        }

        private void SavePublishButton_Click(object sender, EventArgs e)
        {
            if (this.SavePublishButtonClick != null)
                this.SavePublishButtonClick(this, GetSavePageEventArgs());
        }

        /// <summary>
        /// Buttons appear in the order Cancel, Save, then Save and Publish; the capacity of 3
        /// matches the most that can be added.
        /// </summary>
        private List<WikiControlButton> GetAvailableOptions()
        {
            //Save/Cancel
            var options = new List<WikiControlButton>(3);

            var cancelButton = WikiControlButton.GetFromTemplate(this.controlSettings.ButtonTemplate);
            cancelButton.ButtonControl.Text = "Cancel";
            // Unlike Save, this attaches the event's delegate as it stands right now, so Cancel
            // handlers must be subscribed to the view before BuildControlTree runs.
            cancelButton.ButtonControl.Click += CancelButtonClick;
            options.Add(cancelButton);

            var saveButton = WikiControlButton.GetFromTemplate(this.controlSettings.ButtonTemplate);
            saveButton.ButtonControl.Text = "Save";
            saveButton.ButtonControl.Click += this.SaveButton_Click;
            options.Add(saveButton);

            // Save and Publish is offered only on publishable pages and only to users who can
            // manage publishing.
            if (pageDetails.Publishable &&
                securityManager.CanManagePublishing)
            {
                var savePublishButton = WikiControlButton.GetFromTemplate(this.controlSettings.ButtonTemplate);
                savePublishButton.ButtonControl.Text = "Save and Publish";
                savePublishButton.ButtonControl.Click += this.SavePublishButton_Click;
                options.Add(savePublishButton);
            }

            return options;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Emits a JavaScript array of [title, id] pairs. For example, pages "Home" with id 1 and
        /// "Help" with id 2 give "var pageLinkKeys =\n[\n\t['Home', '1'],\n\t['Help', '2']\n];\n",
        /// and no pages give an empty array. Titles are JavaScript-string-encoded so that quotes in
        /// them cannot end the literal.
        /// </summary>
        private string GetAvailablePageLinksJSVariable()
        {
            var availablePageLinks = new StringBuilder("var pageLinkKeys =\n[");

            var any = false;

            foreach (var link in GetAvailablePageLinks())
            {
                any = true;
                availablePageLinks.Append("\n\t['");
                availablePageLinks.Append(HttpUtility.JavaScriptStringEncode(link.PageTitle));
                availablePageLinks.Append("', '");
                availablePageLinks.Append(link.PageID);
                availablePageLinks.Append("'],");
            }

            // Drops the comma left after the last pair; the flag keeps an empty list from losing
            // its opening bracket.
            if (any)
                availablePageLinks.Remove(availablePageLinks.Length - 1, 1);

            availablePageLinks.Append("\n];\n");

            return availablePageLinks.ToString();
        }

        /// <summary>
        /// Settings on the control take precedence over the application-wide setting; if neither is
        /// set, the base path is empty.
        /// </summary>
        private static string GetEditorBasePath(WikiControlSettings settings)
        {
            string basePath;

            if (!string.IsNullOrEmpty(settings.CKEditorBasePath))
                basePath = settings.CKEditorBasePath;
            else if (!string.IsNullOrEmpty(QuaviTixSettings.CKEditorBasePath))
                basePath = QuaviTixSettings.CKEditorBasePath;
            else
                basePath = string.Empty;

            return basePath;
        }

        #endregion
    }
}
