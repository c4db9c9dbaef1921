/*
 * Event data naming the revision number to show; the value is stored without any range check.
 */
using System;

namespace QuaviTix.Wiki
{
    internal class ViewRevisionEventArgs : EventArgs
    {
        public int RevisionNumber { get; private set; }

        public ViewRevisionEventArgs(int revisionNumber)
        {
            this.RevisionNumber = revisionNumber;
        }
    }
}
