using System;
using System.Web.Routing;
using QuaviTix.Common;
using QuaviTix.Common.Exceptions;

namespace QuaviTix.Wiki
{
    /// <summary>
	/// Represents a manager of URLs between .NET virtual paths
	/// and actual URLs.
	/// </summary>
	internal class WikiUrlManager : IWikiUrlManager
	{
		//---------------------------------------------------------------------
		// Declarations
		//---------------------------------------------------------------------
		private RouteCollection routes;
		private string baseFolder;

		//---------------------------------------------------------------------
		// Constructors
		//---------------------------------------------------------------------
		/// <summary>
		/// Initializes an instance of WikiUrlManager.
		/// </summary>
		/// <param name="baseFolder">Base folder of the wiki.</param>
		/// <param name="route">Route used to build virtual URLs.</param>
		public WikiUrlManager(string baseFolder, RouteBase route)
		{
            TraceManager.BeginMethod(TraceComponent.UrlManager, "ctor");
			// An empty base folder is rejected as well, with the same exception as null.
			if (String.IsNullOrEmpty(baseFolder))
			{
				throw new ArgumentNullException("baseFolder");
			}
			if (route == null)
			{
				throw new ArgumentNullException("route");
			}

            // A private collection holding only this route, so URLs are always built from it and
            // never from the application's global route table.
            this.routes = new RouteCollection();
            this.routes.Add(route);
			this.baseFolder = baseFolder;
            TraceManager.EndMethod(TraceComponent.UrlManager, "ctor");
		}

		//---------------------------------------------------------------------
		// Implemented Methods
		//---------------------------------------------------------------------
		/// <summary>
		/// Gets the virtual URL that corresponds to the break down virtual path
		/// of the specified full path in IIS.
		/// </summary>
		/// <param name="fullPath">Full path within the base folder.</param>
		/// <returns>The virtual URL for the path.</returns>
		public string GetVirtualUrl(string fullPath)
		{
            TraceManager.BeginMethod(TraceComponent.UrlManager, "GetVirtualUrl");
            //
			// Strip the base folder from the full path.
            //
            if(fullPath.Length < this.baseFolder.Length)
            {
                throw new UnreachableFolderException(this.baseFolder, fullPath);
            }
            string path = fullPath.Substring(0, this.baseFolder.Length);
            // The prefix match ignores case. For example, base "/Wiki" with full path
            // "/wiki/Docs/Page" leaves "/Docs/Page". The base folder is matched as a plain prefix,
            // not on folder boundaries.
            if(this.baseFolder.ToUpper() == path.ToUpper())
            {
                path = fullPath.Substring(this.baseFolder.Length);
            }
            else
            {
                throw new ArgumentException("The full path must be within the same folder hierarchy as the base folder.", "fullPath");
            }
            TraceManager.EndMethod(TraceComponent.UrlManager, "GetVirtualUrl");
            
            // GetVirtualPath returns null when the route cannot build a path from these values,
            // and reading VirtualPath on null then throws NullReferenceException.
            return this.routes.GetVirtualPath(null, new RouteValueDictionary { { Application.PATH_DATA_KEY, path } }).VirtualPath;
		}
	}
}
