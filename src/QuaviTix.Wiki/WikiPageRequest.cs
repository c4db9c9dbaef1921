/*
 * Splits the route path data of a wiki request into a folder and a page name, and carries it
 * alongside the site, base folder, user and postback flag; GetFullPath joins BaseFolder with the
 * folder part.
 */
namespace QuaviTix.Wiki
{
    internal class WikiPageRequest : IWikiPageRequest
    {
        public string SiteName { get; private set; }
        public string BaseFolder { get; private set; }
        public string RequestedFolder { get; private set; }
        public string RequestedPage { get; private set; }
        public string CurrentUsername { get; private set; }
        public bool IsPostBack { get; private set; }

        /// <summary>
        /// Initialises a new instance of the <see cref="WikiPageRequest"/> class.
        /// </summary>
        /// <param name="pathData">The path data.</param>
        public WikiPageRequest(string siteName, string baseFolder, string username, string pathData, bool isPostBack)
        {
            SiteName = siteName;
            BaseFolder = baseFolder;
            CurrentUsername = username;
            IsPostBack = isPostBack;

            // Null or empty path data means the Default page of the root folder.
            if (string.IsNullOrEmpty(pathData))
            {
                RequestedFolder = "/";
                RequestedPage = "Default";
            }
            else if (pathData.EndsWith("/"))
            {
                // A trailing slash names only a folder: 'docs/' gives folder '/docs/' and page
                // Default.
                RequestedFolder = "/" + pathData;
                RequestedPage = "Default";
            }
            else
            {
                int finalSlash = pathData.LastIndexOf('/');
                // 'docs/intro' gives folder '/docs/' and page 'intro'. A path with no slash, or
                // whose only slash is at index 0 such as '/intro', falls to the else branch:
                // folder '/' and page '/intro'.
                if (finalSlash > 0)
                {
                    RequestedFolder = "/" + pathData.Substring(0, finalSlash + 1);
                    RequestedPage = pathData.Substring(finalSlash + 1);
                }
                else
                {
                    RequestedFolder = "/";
                    RequestedPage = pathData;
                }
            }
        }

        public string GetFullPath()
        {
            // Avoids a doubled slash. Base '/wiki/' with folder '/docs/' gives '/wiki/docs/', and
            // base '/wiki' gives the same result. The page name is never appended.
            string fullPath = BaseFolder;
            if (fullPath.EndsWith("/"))
                fullPath += RequestedFolder.TrimStart('/');
            else
                fullPath += RequestedFolder;

            return fullPath;
        }
    }
}
