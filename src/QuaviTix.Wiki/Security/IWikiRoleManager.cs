namespace QuaviTix.Wiki
{
    /// <summary>
    /// Provides the interface for interacting with the underlying role store
    /// </summary>
    interface IWikiRoleManager
    {
        /// <summary>
        /// Gets a value indicating whether or not the current user is authenticated
        /// </summary>
        bool IsUserAuthenticated { get; }
        /// <summary>
        /// Checks whether a specific user has the specified role
        /// </summary>
        /// <param name="username">The user to evaluate</param>
        /// <param name="role">The role to evaluate</param>
        /// <returns></returns>
        bool IsUserInRole(string username, string role);
    }
}
