using System.Web.UI;
using System.Web.UI.WebControls;

namespace QuaviTix.Wiki.Templates
{
    /// <summary>
    /// A default ITemplate for the wiki save and cancel buttons.
    /// </summary>
    internal class WikiDefaultButtonTemplate : ITemplate
    {
        /// <summary>
        /// Instantiates the template and adds it to the container.
        /// </summary>
        /// <param name="container">The container to which the template should be added.</param>
        public void InstantiateIn(Control container)
        {
            // Creates only the button. Its text, validation and click handlers are left to the
            // views that use this template.
            container.Controls.Add(new Button { ID = "buttonControl" });
        }
    }
}
