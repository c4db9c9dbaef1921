/*
 * Immutable mapping from a URL prefix to a wiki target, which also builds the route pattern for
 * that prefix.
 */
using System;

namespace QuaviTix.Common
{
    public sealed class WikiMapping
    {
        public string Name { get; private set; }

        public string UrlPrefix { get; private set; }

        public string MapTo { get; private set; }

        public WikiMapping(string name, string urlPrefix, string mapTo)
        {
            this.Name = name;
            this.UrlPrefix = urlPrefix;
            this.MapTo = mapTo;
        }

        /// <summary>
        /// Doubled braces emit literal braces, so prefix "docs" yields "docs/{*", then the
        /// Application.PATH_DATA_KEY name, then "}"; this is a catch-all segment that captures the
        /// rest of the path.
        /// </summary>
        public String GetRouteUrl()
        {
            return String.Format("{0}/{{*{1}}}", UrlPrefix, Application.PATH_DATA_KEY);
        }
    }
}
