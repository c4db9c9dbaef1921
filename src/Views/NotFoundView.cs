using System.Net;
using System.Web;
using System.Web.UI;

using QuaviTix.Wiki.Templates;

namespace QuaviTix.Wiki.Views
{
    /// <summary>
    /// Generates a generic Page Not Found view for use by the control.
    /// </summary>
    internal class NotFoundView : ViewBase, IViewFiresTitleSetEvent
    {
        /// <summary>
        /// Contains the view title.
        /// </summary>
        public const string PAGE_NOT_FOUND_TITLE = "Page Not Found";

        /// <summary>
        /// Initializes a new instance of the NotFoundView class.
        /// </summary>
        /// <param name="wikiControlSettings">The wiki control settings for the current wiki.</param>
        public NotFoundView(WikiControlSettings wikiControlSettings)
            : base(wikiControlSettings)
        { }

        /// <summary>
        /// Builds the control tree into the given control collection.
        /// </summary>
        /// <param name="controls">The control collection.</param>
        public override void BuildControlTree(ControlCollection controls, bool raiseEvents)
        {
            // create a generic control to hold the contents of the template
            Control rootControl = new Control();

            // instantiate the not found template into a generic
            // root control using the control settings or the default
            ITemplate template = controlSettings.PageNotFoundTemplate ?? new WikiDefaultPageNotFoundTemplate();
            // A configured template takes precedence, and the default is created only when none is
            // set. With raiseEvents false, no title or 404 status is reported.
            template.InstantiateIn(rootControl);

            // raise events, if requested
            if (raiseEvents)
            {
                // raise a title setting event
                controlSettings.OnTitleSet(this, new TitleSetEventArgs(PAGE_NOT_FOUND_TITLE));

                // raise a page status change event
                controlSettings.OnStatusChange(this, new WikiPageStatusEventArgs(HttpStatusCode.NotFound));
            }

            // add the baked root control to the control collection
            controls.Clear();
            // The events fire before this point, so handlers run before the new tree is attached.
            // Clear makes the view replace rather than append.
            controls.Add(rootControl);
        }
    }
}
