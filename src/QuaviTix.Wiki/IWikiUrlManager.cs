namespace QuaviTix.Wiki
{
    /// <summary>
    /// Provides the ability to apply behavior to urls used in the QuaviTix.Wiki framework
    /// </summary>
    interface IWikiUrlManager
    {
        /// <summary>
        /// Gets the virtual url based upon the provided information
        /// </summary>
        /// <param name="fullPath">The full path to a page</param>
        /// <returns>The virtual path to the page</returns>
        /// <remarks>
        /// In this case the virtual page is understood as the result of a page request in WebPage/WebPageNH.
        /// </remarks>
        string GetVirtualUrl(string fullPath);
    }
}
