/*
 * Lays out a wiki page as one panel holding an empty, right-floated panel with ID
 * controlsPlaceHolder, followed directly by an empty PlaceHolder with ID contentPlaceHolder.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace QuaviTix.Wiki.Templates
{
    /// <summary>
    /// Defines the default layout for wiki pages.
    /// </summary>
    internal class WikiDefaultLayoutTemplate : ITemplate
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
            // No clearing wrapper follows, unlike the edit layout, so content may flow beside this
            // panel.
            controlsPlaceHolder.Style.Add(HtmlTextWriterStyle.TextAlign, "right");

            controlArea.Controls.Add(controlsPlaceHolder);

            //
            // Content
            //
			controlArea.Controls.Add(new PlaceHolder() { ID = "contentPlaceHolder" });

			//
			// Add control area
			//
			container.Controls.Add(controlArea);
        }
    }
}
