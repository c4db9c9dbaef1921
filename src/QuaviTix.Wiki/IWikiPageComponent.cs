using System;
using System.Web.UI;

namespace QuaviTix.Wiki
{
    /// <summary>
    /// Provides the methods and properties needed to construct a component with the QuaviTix.Wiki framework
    /// </summary>
    interface IWikiPageComponent : IEquatable<IWikiPageComponent>
    {
        /// <summary>
        /// Gets the control that visually represents the component
        /// </summary>
        /// <returns></returns>
        Control GetControl();
        /// <summary>
        /// Gets the markup that represents the component
        /// </summary>
        /// <returns></returns>
        string GetMarkup();

    }
}
