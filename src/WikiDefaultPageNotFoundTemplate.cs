/*
 * Fills the container with a fixed "Page Not Found" message: a red heading and a paragraph asking
 * the visitor to check the URL.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace QuaviTix.Wiki {
    
    internal class WikiDefaultPageNotFoundTemplate : ITemplate {
        
        public void InstantiateIn(Control container) {
            // Literal's default mode writes this text out as HTML rather than encoding it.
            container.Controls.Add(new Literal() { Text = "\r\n<h1 style=\"color: Red;\">Page Not Found</h1>\r\n<p>The requested page was not found. Please check the URL for correctness or report\r\na bad link to the website administrator.</p>" });
        }
    }
}
