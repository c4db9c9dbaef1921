using System.Web.UI.WebControls;
using System.Web.UI;


namespace QuaviTix.Wiki
{
    class WikiDefaultDisplayTemplate : ITemplate
    {
        #region ITemplate Members

        public void InstantiateIn(Control container)
        {
            Panel p = new Panel();
            Panel cp = new Panel() { ID = "controlsPlaceHolder" };
            cp.Style.Add("float", "right");
            p.Controls.Add(cp);
            p.Controls.Add(new PlaceHolder() { ID = "contentPlaceHolder" });
            container.Controls.Add(p);
        }

        #endregion
    }
}
