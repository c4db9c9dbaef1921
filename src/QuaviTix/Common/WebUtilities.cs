/*
 * Depth-first search of a control tree by ID, used as an extension method on Control. It checks
 * the node itself before its children, returns the first match in tree order, and returns null
 * when nothing matches or the starting control is null.
 */
using System;
using System.Web.UI;

namespace QuaviTix.Common
{
    internal static class WebUtilities
    {
        public static Control FindControlRecursive(this Control baseControl, string controlID)
        {
            // An empty ID is rejected as well, with the same ArgumentNullException.
            if (String.IsNullOrEmpty(controlID))
                throw new ArgumentNullException("controlID");

            Control result = null;

            if (baseControl != null)
            {
                // IDs are compared exactly and ordinally, ignoring naming containers, so the first
                // control with that ID anywhere below wins.
                if (baseControl.ID == controlID)
                {
                    result = baseControl;
                }
                else
                {
                    foreach (Control control in baseControl.Controls)
                    {
                        result = FindControlRecursive(control, controlID);

                        if (result != null)
                            break;
                    }
                }
            }

            return result;
        }
    }
}
