using System;
using System.Web.UI;

namespace QuaviTix.Models.Wiki
{
    /// <summary>
    /// Defines a contract for a class that manages virtual URLs. 
    /// </summary>
    /// <remarks>
    /// A type implementing the interface typically uses a pre-configured route
    /// to determine the virtual URL based on the file location on the server.
    /// </remarks>
    internal interface IWikiUrlManager
    {
        /// <summary>
        /// The implementation here throws when the path does not begin with its base folder.
        /// </summary>
        string GetVirtualUrl(string fullPath);
    }

    /// <summary>
    /// Defines a contract for an object representing a request for an ASP.NET page.
    /// </summary>
    internal interface IWikiPageRequest
    {
        string SiteName { get; }
        string BaseFolder { get; }
        string RequestedFolder { get; }
        string RequestedPage { get; }
        string CurrentUsername { get; }
        /// <summary>
        /// Returns the base folder joined with the requested folder and leaves out the page name.
        /// For example, "/wiki/" and "/docs/" give "/wiki/docs/".
        /// </summary>
        string GetFullPath();
    }

    /// <summary>
    /// Defines a contract for an object representing a single element on a page
    /// either from database or user content (e.g. text, hyperlink).
    /// </summary>
    internal interface IWikiPageComponent : IEquatable<IWikiPageComponent>
    {
        /// <summary>
        /// Returns an object that derives from <see cref="System.Web.UI.Control"/> for this object.
        /// </summary>
        Control GetControl();

        /// <summary>
        /// Return a <c>string</c> that contains content markup for this object.
        /// </summary>
        string GetMarkup();
    }
}
