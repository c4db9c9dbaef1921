/*
 * Adds one Button with the fixed ID "buttonControl" to whatever container instantiates this
 * template.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace QuaviTix.Wiki {
    
    internal class WikiDefaultButtonTemplate : ITemplate {
        
        public void InstantiateIn(Control container) {
            container.Controls.Add(new Button() { ID = "buttonControl" });
        }
    }
}
