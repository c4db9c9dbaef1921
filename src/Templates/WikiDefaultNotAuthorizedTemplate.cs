using System.Web.UI;
using System.Web.UI.WebControls;

namespace QuaviTix.Wiki.Templates
{
    /// <summary>
    /// A default ITemplate for the wiki 401 page.
    /// </summary>
    internal class WikiDefaultNotAuthorizedTemplate : ITemplate
    {
        /// <summary>
        /// Instantiates the template and adds it to the container.
        /// </summary>
        /// <param name="container">The container to which the template should be added.</param>
        public void InstantiateIn(Control container)
        {
            // Fixed markup with no page data, rendered as is by the Literal. It is used only when
            // the control settings give no PageNotAuthorizedTemplate.
            container.Controls.Add(
                new Literal
                {
                    Text = 
                        @"
<h1 style=""color: Red;"">Not Authorized</h1>
<p>You do not have permission to view this page. If you believe this to be in error, please
contact the website administrator.</p>"
                });
        }
    }
}
