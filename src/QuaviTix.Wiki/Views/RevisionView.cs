/*
 * Shows one stored revision of a page. BuildControlTree fetches that revision's content by page ID
 * and the revision number given at construction, lays it out with a notice naming the number, and
 * replaces the control collection with it. Both buttons, Revisions and Restore, are offered with
 * no privilege check here, and Restore raises CloneToHeadButtonClick. It raises the title set
 * event itself, and only when raiseEvents is true.
 */
using System;
using System.Web.UI;

using QuaviTix.Common;
using QuaviTix.Data;
using QuaviTix.Data.Wiki;
using QuaviTix.Wiki.Templates;

namespace QuaviTix.Wiki.Views
{
    /// <summary>
    /// Shows the content of one revision of a page, with buttons to return to the
    /// revision list or to make the revision the current one.
    /// </summary>
    internal class RevisionView
        : ContentViewBase,
          IViewFiresTitleSetEvent
    {
        int revisionNumber;

        public event EventHandler ViewRevisionsButtonClick;
        public event EventHandler CloneToHeadButtonClick;


        public RevisionView(int pageID, int wikiRevisionNumber,
                    WikiControlSettings wikiControlSettings, IWikiDataProvider wikiDataProvider, IWikiUrlManager wikiUrlManager) : base(pageID, wikiControlSettings, wikiDataProvider, wikiUrlManager)
        {
            TraceManager.BeginMethod(TraceComponent.RevisionView, "Ctor");
            revisionNumber = wikiRevisionNumber;
            TraceManager.EndMethod(TraceComponent.RevisionView, "Ctor");
        }

        public override void BuildControlTree(ControlCollection controls, bool raiseEvents)
        {
            TraceManager.BeginMethod(TraceComponent.RevisionView, "BuildControlTree");

            PageContent content = this.dataProvider.GetPageContentForRevision(this.pageID, revisionNumber);

            // The event delegates are read here, so handlers must be attached before the tree is
            // built.
            Control layoutControl = GetLayoutControls(content,
                string.Format("You are viewing revision {0} of this page.", revisionNumber),
                new WikiControlButton[]
                {
                    GetButton("Revisions", ViewRevisionsButtonClick),
                    GetButton("Restore", CloneToHeadButtonClick)
                });

            controls.Clear();
            controls.Add(layoutControl);

            if (raiseEvents)
                this.controlSettings.OnTitleSet(this, new TitleSetEventArgs(content.Title));

            TraceManager.EndMethod(TraceComponent.RevisionView, "BuildControlTree");
        }
    }
}
