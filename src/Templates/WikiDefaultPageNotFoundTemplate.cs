using System.Web.UI;
using System.Web.UI.WebControls;

namespace QuaviTix.Wiki.Templates
{
    /// <summary>
    /// A default ITemplate for the wiki 404 page.
    /// </summary>
    internal class WikiDefaultPageNotFoundTemplate : ITemplate
    {
        /// <summary>
        /// Instantiates the template and adds it to the container.
        /// </summary>
        /// <param name="container">The container to which the template should be added.</param>
        public void InstantiateIn(Control container)
        {
            // Fixed markup with no page data, rendered as is by the Literal. It is used only when
            // the control settings give no PageNotFoundTemplate.
            container.Controls.Add(
                new Literal
                {
                    Text =
                        @"
<h1 style=""color: Red;"">Page Not Found</h1>
<p>The requested page was not found. Please check the URL for correctness or report
a bad link to the website administrator.</p>"
                });
        }
    }
}
