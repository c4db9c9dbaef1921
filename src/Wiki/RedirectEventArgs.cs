/*
 * Event data carrying the URL that a view asks the host to redirect to.
 */
using System;

namespace QuaviTix.Wiki
{
    internal class RedirectEventArgs : EventArgs
    {
        public string RedirectUrl { get; private set; }

        public RedirectEventArgs(string redirectUrl)
        {
            this.RedirectUrl = redirectUrl;
        }
    }
}
