using System;
using System.Web.UI.WebControls;

namespace QuaviTix.Common.Exceptions
{
    /// <summary>
    /// Describes an exception that is raised when a required control is missing from the current page.
    /// </summary>
    public class MissingControlException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the MissingControlException class with the specified parameters.
        /// </summary>
        /// <param name="controlID">The ID of the missing control.</param>
        public MissingControlException(string controlID, Type controlType = null, string location = null)
            : base(string.Format("A control with ID '{0}'{1} was not found{2}",
                controlID,
                controlType != null ? " of type '" + controlType.ToString() + "'" : string.Empty,
                string.IsNullOrEmpty(location) ? string.Empty : " in the " + location
                ))
        {
            // deliberately empty
        }
    }
}
