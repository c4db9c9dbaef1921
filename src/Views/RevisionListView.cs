using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using QuaviTix.Wiki.Templates;

namespace QuaviTix.Wiki.Views
{
    /// <summary>
    /// Represents a Wiki view that displays a page's revisions and allows a user to 
    /// select one for viewing.
    /// </summary>
    internal class RevisionListView : DataViewBase
    {
        #region Private Constants

        /// <summary>
        /// Compared with PageInformation.RevisionStatus. Only an exact, case-sensitive match treats
        /// a row as the current revision.
        /// </summary>
        private const string REVISION_STATUS_CURRENT = "Current";
        private const string REVISION_STATUS_PAST = "Past";
        
        #endregion

        #region Events

        /// <summary>
        /// NormalViewButtonClick is copied onto buttons while the tree is built, so it must be
        /// subscribed before BuildControlTree. ViewRevisionButtonClick is read at click time.
        /// </summary>
        public event System.EventHandler NormalViewButtonClick;
        public event EventHandler<ViewRevisionEventArgs> ViewRevisionButtonClick;
        
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the RevisionListView class.
        /// </summary>
        /// <param name="wikiPageID">The ID of the wiki page for the view.</param>
        /// <param name="wikiControlSettings">The wiki control settings for the current control.</param>
        /// <param name="wikiDataProvider">The data provider on which to perform
        /// data access operations.</param>
        public RevisionListView(int wikiPageID, WikiControlSettings wikiControlSettings, Data.IWikiDataProvider wikiDataProvider)
            : base(wikiPageID, wikiControlSettings, wikiDataProvider)
        { }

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
            rootControl.Controls.Add(new HtmlGenericControl("h1") { InnerText = "Page Revisions" });
            rootControl.Controls.Add(new HtmlGenericControl("p")
                {
                    InnerText = "Select a revision to view the page content from that version."
                });
            HtmlTable table = new HtmlTable();
            {
                // The header's empty first cell sits above the View buttons, so header and
                // revision rows both have six cells in the same order.
                table.Rows.Add(BuildHeaderRow());

                // build table of available revisions
                foreach (var revision in dataProvider.GetPageRevisionList(pageID))
                {
                    // Rows appear in the order GetPageRevisionList returns them; nothing is sorted
                    // here.
                    table.Rows.Add(BuildRevisionRow(revision));
                }
                rootControl.Controls.Add(table);
            }
            {

                // generate buttons
                WikiControlButton returnButton = WikiControlButton.GetFromTemplate(controlSettings.ButtonTemplate);
                returnButton.ButtonControl.Text = "Return";
                returnButton.ButtonControl.Click += NormalViewButtonClick;
                rootControl.Controls.Add(returnButton.RootControl);

                // Clear replaces prior content. raiseEvents is not used, and this view raises no
                // title or status event.
                controls.Clear();
                controls.Add(rootControl);
            }
        }

        #endregion

        #region Private Methods

        private HtmlTableRow BuildHeaderRow()
        {
            return new HtmlTableRow()
            {
                Cells =
                { 
                    new HtmlTableCell
                    { 
                    },
                    new HtmlTableCell
                    {
                        InnerText = "Revision Number"
                    },
                    new HtmlTableCell
                    {
                        InnerText = "Page Title"
                    },
                    new HtmlTableCell
                    {
                        InnerText = "Author"
                    },
                    new HtmlTableCell
                    {
                        InnerText = "Revision Date"
                    },
                    new HtmlTableCell
                    {
                        InnerText = "Status"
                    }
                }
            };
        }

        private HtmlTableRow BuildRevisionRow(Data.Wiki.PageInformation revisionData)
        {
            HtmlTableRow row = new HtmlTableRow();

            LinkButton viewButton = new LinkButton()
            {
                Text = "View",
            };
            // Only a row marked "Current" returns to the normal view. Every other row, including
            // any with an unexpected status, opens its revision number.
            if (revisionData.RevisionStatus == REVISION_STATUS_CURRENT)
            {
                // if the row is for the current revision, call the
                // event to return to the normal view
                viewButton.Click += NormalViewButtonClick;
            }
            else
            {
                // if the row is for a revision, store the revision number with
                // the control and run events with the revision number when clicked
                viewButton.CommandArgument = revisionData.RevisionNumber.ToString();
                // The number is kept as text in CommandArgument and parsed back on click. For
                // example, revision 7 is stored as "7".
                viewButton.Click += new EventHandler(ViewButton_Click);
            }
            HtmlTableCell first = new HtmlTableCell();
            first.Controls.Add(viewButton);
            row.Cells.Add(first);

            row.Cells.Add(new HtmlTableCell() { InnerText = revisionData.RevisionNumber.ToString() });
            row.Cells.Add(new HtmlTableCell() { InnerText = revisionData.PageTitle });
            row.Cells.Add(new HtmlTableCell() { InnerText = revisionData.RevisionAuthor });
            // The "f" format gives the long date with short time in the current culture.
            row.Cells.Add(new HtmlTableCell() { InnerText = revisionData.RevisionDate.ToString("f") });
            row.Cells.Add(new HtmlTableCell() { InnerText = revisionData.RevisionStatus });
            return row;
        }
        #endregion

        #region Private Event Handlers

        private void ViewButton_Click(object sender, EventArgs e)
        {
            // Without a subscriber the click is ignored and the argument is never parsed.
            if (ViewRevisionButtonClick != null)
            {
                // The cast holds because only the View LinkButtons attach this handler, and the
                // argument was written from an int.
                int revisionNumber = int.Parse(((LinkButton)sender).CommandArgument);
                ViewRevisionButtonClick(this, new ViewRevisionEventArgs(revisionNumber));
            }
        } 
        #endregion
    }
}
