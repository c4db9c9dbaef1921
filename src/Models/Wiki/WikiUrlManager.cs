using System;
using System.Web.Routing;
using QuaviTix.Common.Exceptions;

namespace QuaviTix.Models.Wiki
{
    /// <summary>
    /// Maps server file paths under a base folder to virtual URLs through a single route.
    /// </summary>
    internal class WikiUrlManager : IWikiUrlManager
    {
        private RouteCollection routes;
        private string baseFolder;

        public WikiUrlManager(string baseFolder, RouteBase route)
        {
            if (string.IsNullOrEmpty(baseFolder))
            {
                throw new ArgumentNullException("baseFolder");
            }

            if (route == null)
            {
                throw new ArgumentNullException("route");
            }

            // The collection holds only this route, so GetVirtualPath resolves against it alone.
            this.routes = new RouteCollection();
            routes.Add(route);
            this.baseFolder = baseFolder;
        }

        /// <summary>
        /// Returns the virtual URL for a given file that exists on the server.
        /// </summary>
        /// <param name="fullPath">The full path of the file on server.</param>
        /// <returns>A <c>string</c> containing the virtual URL that represents the file path.</returns>
        public string GetVirtualUrl(string fullPath)
        {
            // A path shorter than the base folder cannot lie inside it.
            if (fullPath.Length < baseFolder.Length)
            {
                throw new UnreachableFolderException(this.baseFolder, fullPath);
            }

            string path = fullPath.Substring(0, this.baseFolder.Length);
            // The comparison ignores case. For example, base "/Wiki/" and path "/wiki/docs/a"
            // leave the remainder "docs/a".
            if (this.baseFolder.ToUpper() == path.ToUpper())
            {
                path = fullPath.Substring(this.baseFolder.Length);
            }
            else
            {
                throw new ArgumentException("The full path must be within the same folder hierarchy as the base folder.", "fullPath");
            }

            // The remainder after the base folder is passed to the route as its "path" value.
            return this.routes.GetVirtualPath(null, new RouteValueDictionary { { "path", path } }).VirtualPath;
        }
    }
}
