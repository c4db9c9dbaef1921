using System.Web.Routing;

namespace QuaviTix.Common
{
    /// <summary>
    /// Describes application-wide settings.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// The key for a page admin route to a path page.
        /// </summary>
        public const string PATH_DATA_KEY = "path";

        /// <summary>
        /// Maps routes defined in the QuaviTixSection of the web.config to the internal routing table.
        /// </summary>
        /// <param name="routes">The route collection to which to add the configured routes.</param>
        public static void RegisterConfiguredRoutes(RouteCollection routes)
        {
            // register all routes defined in the WikiMappings configuration
            foreach (var mapping in QuaviTixSettings.WikiMappings)
            {
                // The path constraint lets each character be anything but a dot, or a dot not
                // followed by "axd". So "docs/page.html" matches, and a request for
                // "WebResource.axd" is left to its handler instead of the wiki page.
                routes.MapPageRoute(
                    mapping.Name,
                    mapping.GetRouteUrl(),
                    mapping.MapTo,
                    true,
                    null,
                    new RouteValueDictionary(new { path = @"([^\.]|\.(?!axd))*" }));
            }
        }
    }
}
