/*
 * Reuses the edit screen to create a page. It passes empty page details and overrides the data
 * hooks so that no content is loaded: the title shows "New Page" and the editor starts empty. This
 * lets the base build run with null content, because every base step that reads the content goes
 * through an override here. It adds a Page Name box ahead of the title box, and its save arguments
 * carry the name, title and HTML.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
using QuaviTix.Data;
using QuaviTix.Data.Wiki;

namespace QuaviTix.Wiki.Views
{
    internal class NewPageView
        : EditView
    {
        private const string PAGE_NAME_CONTROL_ID = "txtPageName";

        /// <summary>
        /// Created in GetTextBoxContainers during the build and read back when the page is saved.
        /// </summary>
        private TextBox txtPageName;


        public NewPageView(int wikiPageID, string requestBaseFolder, WikiControlSettings wikiControlSettings,
                IWikiDataProvider wikiDataProvider, IWikiUrlManager wikiUrlManager,
                IWikiSecurityManager wikiSecurityManager) : base(wikiPageID, requestBaseFolder, PageDetails.Empty, wikiControlSettings, wikiDataProvider, wikiUrlManager, wikiSecurityManager)
        {
            headerText = "New Page";
        }

        protected override PageContent GetPageData()
        {
            return null;
        }

        protected override string GetPageTitle(PageContent data)
        {
            return "New Page";
        }

        protected override string GetEditableText(PageContent content)
        {
            return string.Empty;
        }

        /// <summary>
        /// Passes false where the edit view passes true.
        /// </summary>
        protected override IEnumerable<AvailablePageLink> GetAvailablePageLinks()
        {
            //set not to exclude the current page
            return this.dataProvider.GetAvailablePageLinks(this.baseFolder, this.pageID, false);
        }

        protected override SavePageEventArgs GetSavePageEventArgs()
        {
            var pageName = this.txtPageName.Text;
            var pageTitle = this.txtPageTitle.Text;
            var html = this.editor.Text;

            return new SavePageEventArgs(pageName, pageTitle, html);
        }

        /// <summary>
        /// The Page Name box comes first and has no starting value; the base call then adds the
        /// title box and assigns txtPageTitle, so the name renders above the title.
        /// </summary>
        protected override List<TextBoxContainer> GetTextBoxContainers()
        {
            var containers = new List<TextBoxContainer>();

            txtPageName = new TextBox();
            txtPageName.ID = PAGE_NAME_CONTROL_ID;

            containers.Add(new TextBoxContainer("Page Name", txtPageName, null));
            containers.AddRange(base.GetTextBoxContainers());

            return containers;
        }
    }
}
