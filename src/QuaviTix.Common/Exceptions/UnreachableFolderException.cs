/*
 * Exception whose message reports that an attempted path cannot be reached from a given base
 * folder.
 */
using System;

namespace QuaviTix.Common.Exceptions
{
    public class UnreachableFolderException : Exception
    {
        public UnreachableFolderException(string baseFolder, string attemptedPath)
            : base(string.Format("Unreachable folder detected: cannot get from {0} to {1}.", baseFolder, attemptedPath))
        {
        }
    }
}
