/*
 * Fills the container with a fixed "Not Authorized" message: a red heading and a paragraph
 * pointing to the administrator.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace QuaviTix.Wiki {
    
    internal class WikiDefaultNotAuthorizedTemplate : ITemplate {
        
        public void InstantiateIn(Control container) {
            // Literal's default mode writes this text out as HTML rather than encoding it.
            container.Controls.Add(new Literal() { Text = "\r\n<h1 style=\"color: Red;\">Not Authorized</h1>\r\n<p>You do not have permission to view this page. If you believe this to be in error, please\r\ncontact the website administrator.</p>" });
        }
    }
}
