using System.Web;
using System.Web.Security;
using QuaviTix.Common;

namespace QuaviTix.Wiki
{
    /// <summary>
    /// Represents a role manager that answers from the current request and
    /// ASP.NET's role store.
    /// </summary>
    internal class WikiRoleManager : IWikiRoleManager
    {
        /// <summary>
        /// Gets whether the user of the current request is authenticated.
        /// </summary>
        public bool IsUserAuthenticated
        {
            get
            {
                HttpContext context = HttpContext.Current;

                // Outside a request, such as on a background thread, there is no HttpContext, so
                // the user counts as anonymous rather than causing a throw.
                return context != null && context.Request.IsAuthenticated;
            }
        }

        /// <summary>
        /// Determines whether the specified user holds the specified role
        /// in ASP.NET's role store.
        /// </summary>
        /// <param name="username">Username to check.</param>
        /// <param name="role">Role to check.</param>
        /// <returns>True if the user holds the role; otherwise, false.</returns>
        public bool IsUserInRole(string username, string role)
        {
            TraceManager.BeginMethod(TraceComponent.RoleManager, "IsUserInRole");

            // Goes to the configured ASP.NET role provider on every call, and throws if the role
            // manager feature is not enabled.
            bool result = Roles.IsUserInRole(username, role);

            TraceManager.VariableValue(TraceComponent.RoleManager, role, result);
            TraceManager.EndMethod(TraceComponent.RoleManager, "IsUserInRole");

            return result;
        }
    }
}
