/*
 * Shows a page's pending revision. BuildControlTree loads the pending content, lays it out with a
 * notice naming the pending revision's author and a row of buttons, and replaces the given control
 * collection with that layout. GetAvailableOptions picks the buttons from the security manager's
 * answers and binds each one to one of the four click events. The title is raised through the
 * control settings only when raiseEvents is true, which is why the class implements
 * IViewFiresTitleSetEvent.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;

using QuaviTix.Common;
using QuaviTix.Data;
using QuaviTix.Data.Wiki;
using QuaviTix.Wiki.Templates;

namespace QuaviTix.Wiki.Views
{
    /// <summary>
    /// Shows the pending revision of a publishable page and who wrote it, with the
    /// buttons the user's privileges allow.
    /// </summary>
    internal class PendingView
        : ContentViewBase,
          IViewFiresTitleSetEvent
    {
        IWikiSecurityManager securityManager;
        PageDetails pageDetails;

        public event EventHandler ViewCurrentButtonClick;
        public event EventHandler EditButtonClick;
        public event EventHandler PublishButtonClick;
        public event EventHandler DeleteButtonClick;


        public PendingView(int pageID, PageDetails wikiPageDetails,
                    WikiControlSettings wikiControlSettings, IWikiDataProvider wikiDataProvider, IWikiUrlManager wikiUrlManager, IWikiSecurityManager wikiSecurityManager) : base(pageID, wikiControlSettings, wikiDataProvider, wikiUrlManager)
        {
            TraceManager.BeginMethod(TraceComponent.NormalView, "PendingView Ctor");
            // Every button choice asks the security manager, so a null one is refused at
            // construction instead of during a later rebuild.
            if (wikiSecurityManager == null)
                throw new ArgumentNullException("wikiSecurityManager");
            pageDetails = wikiPageDetails;
            securityManager = wikiSecurityManager;
            TraceManager.EndMethod(TraceComponent.NormalView, "PendingView Ctor");
        }

        public override void BuildControlTree(ControlCollection controls, bool raiseEvents)
        {
            TraceManager.BeginMethod(TraceComponent.NormalView, "PendingView BuildControlTree");

            PageContent content = this.dataProvider.GetPageContentForPending(this.pageID);

            Control layoutControl = GetLayoutControls(content,
                string.Format("You are viewing the pending revision of this page, written by {0}.", pageDetails.PendingRevisionAuthor),
                GetAvailableOptions());

            controls.Clear();
            controls.Add(layoutControl);

            if (raiseEvents)
                this.controlSettings.OnTitleSet(this, new TitleSetEventArgs(content.Title));

            TraceManager.EndMethod(TraceComponent.NormalView, "PendingView BuildControlTree");
        }

        /// <summary>
        /// Each event's delegate is read when this runs, so handlers attached after
        /// BuildControlTree are not bound to the buttons already built.
        /// </summary>
        private List<WikiControlButton> GetAvailableOptions()
        {
            var options = new List<WikiControlButton>(4);

            options.Add(GetButton("View Current", ViewCurrentButtonClick));

            if (securityManager.CanEditPage)
                options.Add(GetButton("Edit", EditButtonClick));

            if (securityManager.CanManagePublishing)
                options.Add(GetButton("Publish", PublishButtonClick));

            // Delete goes to publishing managers and also to the pending revision's own author,
            // who can discard the draft without publishing rights.
            if (securityManager.CanManagePublishing ||
                securityManager.IsSameUser(pageDetails.PendingRevisionAuthor))
                options.Add(GetButton("Delete", DeleteButtonClick));

            return options;
        }
    }
}
