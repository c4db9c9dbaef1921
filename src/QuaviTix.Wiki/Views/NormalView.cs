/*
 * Renders a wiki page for reading and offers the actions the current user may take.
 * BuildControlTree instantiates the layout template, puts the page's content into its content
 * slot, and puts buttons, separated by spacers, into its controls slot. The security manager and
 * the page's versioned, publishable and pending flags together decide which of six buttons appear.
 * Each button's click is wired to the matching public event, and that event then carries the
 * user's request.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

using QuaviTix.Common;
using QuaviTix.Data;
using QuaviTix.Data.Wiki;
using QuaviTix.Wiki.Templates;
using QuaviTix.Common.Exceptions;

namespace QuaviTix.Wiki.Views
{
    internal class NormalView
        : ContentViewBase,
          IViewFiresTitleSetEvent
    {
        /// <summary>
        /// Required by the constructor; pageDetails is stored as given without a check.
        /// </summary>
        IWikiSecurityManager securityManager;
        PageDetails pageDetails;

        public event EventHandler EditButtonClick;
        public event EventHandler SettingsButtonClick;
        public event EventHandler EditPermissionsButtonClick;
        public event EventHandler ViewRevisionsButtonClick;
        public event EventHandler ViewPendingButtonClick;
        public event EventHandler CreatePageButtonClick;


        public NormalView(int pageID, PageDetails wikiPageDetails,
                    WikiControlSettings wikiControlSettings, IWikiDataProvider wikiDataProvider, IWikiUrlManager wikiUrlManager, IWikiSecurityManager wikiSecurityManager) : base(pageID, wikiControlSettings, wikiDataProvider, wikiUrlManager)
        {
            TraceManager.BeginMethod(TraceComponent.NormalView, "Ctor");
            if (wikiSecurityManager == null)
                throw new ArgumentNullException("wikiSecurityManager");
            pageDetails = wikiPageDetails;
            securityManager = wikiSecurityManager;
            TraceManager.EndMethod(TraceComponent.NormalView, "Ctor");
        }

        /// <summary>
        /// Same build sequence as EditView, but it uses LayoutTemplate instead of
        /// EditLayoutTemplate and always shows the published content, never the pending revision.
        /// </summary>
        public override void BuildControlTree(ControlCollection controls, bool raiseEvents)
        {
            TraceManager.BeginMethod(TraceComponent.NormalView, "BuildControlTree");

            Control layoutControl = new Control();

            ITemplate layout = this.controlSettings.LayoutTemplate ?? new WikiDefaultLayoutTemplate();
            layout.InstantiateIn(layoutControl);

            Control contentPlaceHolder = WebUtilities.FindControlRecursive(layoutControl, WikiController.CONTENT_CONTROL_ID);
            if (contentPlaceHolder == null)
            {
                throw new MissingControlException(WikiController.CONTENT_CONTROL_ID, null, "layout template");
            }

            Control controlsPlaceHolder = WebUtilities.FindControlRecursive(layoutControl, WikiController.CONTROLS_CONTROL_ID);
            if (controlsPlaceHolder == null)
            {
                throw new MissingControlException(WikiController.CONTROLS_CONTROL_ID, null, "layout template");
            }

            var content = this.dataProvider.GetPageContent(this.pageID);
            // Content controls are added straight into the placeholder; the last argument is false
            // here, while EditView passes true when it builds its editable HTML.
            GetContentControls(content, contentPlaceHolder, false);

            var options = GetAvailableOptions();

            for (int i = 0; i < options.Count; i++)
            {
                if (i != 0)
                    controlsPlaceHolder.Controls.Add(new Literal() { Text = WikiController.BUTTON_SPACER });

                controlsPlaceHolder.Controls.Add(options[i].RootControl);
            }

            controls.Clear();
            controls.Add(layoutControl);

            // Only the title is announced here; this view includes no extra scripts or
            // stylesheets.
            if (raiseEvents)
                this.controlSettings.OnTitleSet(this, new TitleSetEventArgs(content.Title));

            TraceManager.EndMethod(TraceComponent.NormalView, "BuildControlTree");
        }

        /// <summary>
        /// Buttons appear in the order New Page, Permissions, Settings, Revisions, View Pending,
        /// Edit, with the capacity of 6 matching the most that can appear. Each click attaches the
        /// event's delegate as it stands when this runs, so the owner must subscribe to the view's
        /// events before BuildControlTree.
        /// </summary>
        private List<WikiControlButton> GetAvailableOptions()
        {
            var options = new List<WikiControlButton>(6);

            if (securityManager.CanCreatePage)
            {
                var newPageButton = WikiControlButton.GetFromTemplate(this.controlSettings.ButtonTemplate);
                newPageButton.ButtonControl.Text = "New Page";
                newPageButton.ButtonControl.Click += CreatePageButtonClick;
                options.Add(newPageButton);
            }

            if (securityManager.CanEditPermissions)
            {
                var editPermissionsButton = WikiControlButton.GetFromTemplate(this.controlSettings.ButtonTemplate);
                editPermissionsButton.ButtonControl.Text = "Permissions";
                editPermissionsButton.ButtonControl.Click += EditPermissionsButtonClick;
                options.Add(editPermissionsButton);
            }

            if (securityManager.CanEditSettings)
            {
                var settingsButton = WikiControlButton.GetFromTemplate(this.controlSettings.ButtonTemplate);
                settingsButton.ButtonControl.Text = "Settings";
                settingsButton.ButtonControl.Click += SettingsButtonClick;
                options.Add(settingsButton);
            }

            
            // Revisions require a versioned page as well as the right to manage revisions.
            if (pageDetails.Versioned && securityManager.CanManageRevisions)
            {
                var revisionsButton = WikiControlButton.GetFromTemplate(this.controlSettings.ButtonTemplate);
                revisionsButton.ButtonControl.Text = "Revisions";
                revisionsButton.ButtonControl.Click += ViewRevisionsButtonClick;
                options.Add(revisionsButton);
            }


            // A pending revision is visible to publishing managers and to its own author. For
            // example, the author without publishing rights who views a publishable page with a
            // pending revision sees View Pending, while any other user without those rights does
            // not.
            if (pageDetails.Publishable && pageDetails.PendingRevision)
            {
                if (securityManager.CanManagePublishing ||
                    securityManager.IsSameUser(pageDetails.PendingRevisionAuthor))
                {
                    var pendingButton = WikiControlButton.GetFromTemplate(this.controlSettings.ButtonTemplate);
                    pendingButton.ButtonControl.Text = "View Pending";
                    pendingButton.ButtonControl.Click += ViewPendingButtonClick;
                    options.Add(pendingButton);
                }
            }


            if (securityManager.CanEditPage)
            {
                // Edit is hidden while a publishable page has a pending revision. For example, a
                // user who can edit sees View Pending but no Edit in that state if they are the
                // author or a publishing manager, and sees neither otherwise.
                if (!pageDetails.Publishable ||
                    !pageDetails.PendingRevision)
                {
                    var editButton = WikiControlButton.GetFromTemplate(this.controlSettings.ButtonTemplate);
                    editButton.ButtonControl.Text = "Edit";
                    editButton.ButtonControl.Click += this.EditButtonClick;
                    options.Add(editButton);
                }
            }

            return options;
        }
    }
}
