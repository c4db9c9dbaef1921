using System.Net;

using System.Web;
using System.Web.UI;

using QuaviTix.Wiki.Templates;

namespace QuaviTix.Wiki.Views
{
    /// <summary>
    /// Generates a generic Not Authorized view for use by the control.
    /// </summary>
    internal class NotAuthorizedView : ViewBase, IViewFiresTitleSetEvent
    {
        #region Public Constants

        /// <summary>
        /// Contains the view title.
        /// </summary>
        public const string NOT_AUTHORIZED_TITLE = "Not Authorized";
        
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the NotAuthorizedView class.
        /// </summary>
        /// <param name="wikiControlSettings">The wiki control settings for the current wiki.</param>
        public NotAuthorizedView(WikiControlSettings wikiControlSettings)
            : base(wikiControlSettings)
        { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the control tree into the given control collection.
        /// </summary>
        /// <param name="controls">The control collection.</param>
        public override void BuildControlTree(ControlCollection controls, bool raiseEvents)
        {
            // create a generic control to hold the contents of the template
            Control rootControl = new Control();

            // instantiate the not authorized template into a generic
            // root control using the control settings or the default
            ITemplate template = controlSettings.PageNotAuthorizedTemplate ?? new WikiDefaultNotAuthorizedTemplate();
            // A configured template takes precedence, and the default is created only when none is
            // set. With raiseEvents false, no title or 401 status is reported and only the
            // controls are built.
            template.InstantiateIn(rootControl);

            // raise events, if requested
            if (raiseEvents)
            {
                // raise a title setting event
                controlSettings.OnTitleSet(this, new TitleSetEventArgs(NOT_AUTHORIZED_TITLE));

                // raise a page status change event
                controlSettings.OnStatusChange(this, new WikiPageStatusEventArgs(HttpStatusCode.Unauthorized));
            }

            // add the baked root control to the control collection
            controls.Clear();
            // The title and status events fire before this point, so handlers run before the new
            // tree replaces the collection's contents. Clear makes the view replace rather than
            // append.
            controls.Add(rootControl);
        }

        #endregion
    }
}
