/*
 * Splits the path portion of a request into a folder and a page name, and joins that folder to a
 * base folder to form the full path used for the page lookup. Each derived folder starts and ends
 * with a slash. An empty path, or one ending in a slash, requests the page named "Default".
 */
using System;

namespace QuaviTix.Models.Wiki
{
    internal class WikiPageRequest : IWikiPageRequest
    {
        public string SiteName { get; private set; }
        public string BaseFolder { get; private set; }
        public string RequestedFolder { get; private set; }
        public string RequestedPage { get; private set; }
        public string CurrentUsername { get; private set; }

        public WikiPageRequest(string siteName, string baseFolder, string username, string pathData)
        {
            SiteName = siteName;
            BaseFolder = baseFolder;
            CurrentUsername = username;

            if (string.IsNullOrEmpty(pathData))
            {
                RequestedFolder = "/";
                RequestedPage = "Default";
            }
            else
            {
                if (pathData.EndsWith("/"))
                {
                    RequestedFolder = "/" + pathData;
                    RequestedPage = "Default";
                }
                else
                {
                    // For example, "docs/api/Intro" gives folder "/docs/api/" and page "Intro",
                    // while a plain "Intro" with no slash gives folder "/".
                    int lastSlash = pathData.LastIndexOf('/');
                    if (lastSlash > 0)
                    {
                        RequestedFolder = "/" + pathData.Substring(0, lastSlash + 1);
                        RequestedPage = pathData.Substring(lastSlash + 1);
                    }
                    else
                    {
                        RequestedFolder = "/";
                        RequestedPage = pathData;
                    }
                }
            }
        }

        public string GetFullPath()
        {
            // Exactly one slash separates base and folder in both branches: base "/wiki/" with
            // folder "/docs/" becomes "/wiki/" + "docs/", and base "/wiki" becomes "/wiki" +
            // "/docs/", both giving "/wiki/docs/".
            string fullPath = BaseFolder;
            if (fullPath.EndsWith("/"))
            {
                fullPath = fullPath + RequestedFolder.TrimStart(new char[] { '/' });
            }
            else
            {
                fullPath = fullPath + RequestedFolder;
            }

            return fullPath;
        }
    }
}
