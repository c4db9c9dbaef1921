/*
 * Fills a container with one panel holding a right-floated panel with ID controlsPlaceHolder,
 * followed by a PlaceHolder with ID contentPlaceHolder.
 */
using System.Web.UI.WebControls;
using System.Web.UI;


namespace QuaviTix.Wiki
{
    class WikiDefaultDisplayTemplate : ITemplate
    {
        #region ITemplate Members

        public void InstantiateIn(Control container)
        {
            Panel controlArea = new Panel();
            Panel controlsPlaceHolder = new Panel() { ID = "controlsPlaceHolder" };
            controlsPlaceHolder.Style.Add("float", "right");
            controlArea.Controls.Add(controlsPlaceHolder);
            controlArea.Controls.Add(new PlaceHolder() { ID = "contentPlaceHolder" });
            container.Controls.Add(controlArea);
        }

        #endregion
    }
}
