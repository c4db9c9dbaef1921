/*
 * Builds the ASP.NET controls for one wiki request. It asks the data provider for the page stored
 * under the request's site name, full folder path and page name, then has a WikiPage turn that
 * data, or its absence, into components. Finally it appends each component's control to the
 * supplied collection. The constructor requires all four collaborators and keeps them for the
 * object's lifetime.
 */
using System;
using System.Web.UI;
using QuaviTix.Data;
using QuaviTix.Models.Wiki;

namespace QuaviTix.Controllers
{
    internal class WikiController
    {
        private IWikiPageRequest pageRequest;
        private IWikiDataProvider dataProvider;
        private ControlCollection controls;
        private IWikiUrlManager urlManager;

        public WikiController(IWikiPageRequest wikiPageRequest, IWikiDataProvider wikiDataProvider, ControlCollection controlCollection, IWikiUrlManager wikiUrlManager)
        {
            if (wikiPageRequest == null)
            {
                throw new ArgumentNullException("wikiPageRequest");
            }

            if (wikiDataProvider == null)
            {
                throw new ArgumentNullException("wikiDataProvider");
            }

            if (controlCollection == null)
            {
                throw new ArgumentNullException("controlCollection");
            }

            if (wikiUrlManager == null)
            {
                throw new ArgumentNullException("wikiUrlManager");
            }

            pageRequest = wikiPageRequest;
            controls = controlCollection;
            dataProvider = wikiDataProvider;
            urlManager = wikiUrlManager;
        }

        public void GenerateControls()
        {
            WikiPage wikiPage = new WikiPage(urlManager);

            // A null result means no such page is stored, and it is rendered as a not-found
            // message instead of raising an error.
            WikiPageData pageData = dataProvider.GetWikiPageData(pageRequest.SiteName, pageRequest.GetFullPath(), pageRequest.RequestedPage);

            if (pageData != null)
            {
                wikiPage.GenerateWikiComponentsFromPageData(pageData);
            }
            else
            {
                wikiPage.GenerateWikiComponentsForNonExistentPage();
            }

            // Controls are appended in the order WikiPage produced them, so text and links keep
            // their positions from the page content; controls already in the collection are left
            // in place.
            foreach (IWikiPageComponent curComponent in wikiPage.GetWikiComponents())
            {
                controls.Add(curComponent.GetControl());
            }
        }
    }
}
