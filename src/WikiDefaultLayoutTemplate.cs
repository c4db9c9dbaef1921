/*
 * Builds the default layout in the container: an outer Panel holding a right-floated Panel
 * "controlsPlaceHolder" followed by a PlaceHolder "contentPlaceHolder".
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace QuaviTix.Wiki {
    
    internal class WikiDefaultLayoutTemplate : ITemplate {
        
        public void InstantiateIn(Control container) {
            Panel layout = new Panel();
            Panel panel = new Panel();
            panel.ID = "controlsPlaceHolder";
            panel.Style.Add("float", "right");
            // Adding the controls panel first puts it before the content in rendered order.
            layout.Controls.Add(panel);
            layout.Controls.Add(new PlaceHolder() { ID = "contentPlaceHolder" });
            container.Controls.Add(layout);
        }
    }
}
