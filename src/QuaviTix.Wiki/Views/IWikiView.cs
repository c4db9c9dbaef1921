using System.Web.UI;

namespace QuaviTix.Wiki.Views
{
    /// <summary>
    /// Provides the interface for using the underlying display for the wiki framework
    /// </summary>
    interface IWikiView
    {
        /// <summary>
        /// Constructs the control tree based upon the provided data model with in an existing hierarchy of controls
        /// </summary>
        /// <param name="controls">The control collection to which the wiki display controls should be added</param>
        /// <param name="raiseEvents">Indicates whether or not control events should be raised (CausesValidation getting set to True)</param>
        void BuildControlTree(ControlCollection controls, bool raiseEvents);
    }
}
