/*
 * Lays out the edit screen as one panel holding an empty, right-floated panel with ID
 * controlsPlaceHolder, then a panel that wraps an empty PlaceHolder with ID contentPlaceHolder.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace QuaviTix.Wiki.Templates
{
    /// <summary>
    /// Defines the default layout for editing wiki pages.
    /// </summary>
    internal class WikiDefaultEditLayoutTemplate : ITemplate
    {
        public void InstantiateIn(Control container)
        {
            Panel controlArea = new Panel();

            //
            // Controls
            //
            Panel controlsPlaceHolder = new Panel();
            controlsPlaceHolder.ID = "controlsPlaceHolder";

            controlsPlaceHolder.Style.Add("float", "right");

            controlArea.Controls.Add(controlsPlaceHolder);

            //
            // Content
            //
            Panel contentPlaceHolder = new Panel();
            // The clear: both style starts the content below the floated controls panel instead of
            // letting it wrap beside it.
            contentPlaceHolder.Style.Add("clear", "both");
            contentPlaceHolder.Controls.Add(new PlaceHolder() { ID = "contentPlaceHolder" });
            controlArea.Controls.Add(contentPlaceHolder);

            //
            // Add control area
            //
            container.Controls.Add(controlArea);
        }
    }
}
