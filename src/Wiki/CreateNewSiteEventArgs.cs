/*
 * Event data for a site-creation request: whether the new site applies security, and the name
 * recorded as its creator.
 */
using System;

namespace QuaviTix.Wiki
{
    internal class CreateNewSiteEventArgs : EventArgs
    {
        public bool SecurityEnabled { get; private set; }

        public string Creator { get; private set; }

        public CreateNewSiteEventArgs(bool securityEnabled, string creator)
        {
            this.SecurityEnabled = securityEnabled;
            this.Creator = creator;
        }
    }
}
