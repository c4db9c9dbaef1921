/*
 * Event data carrying the HTTP status code that a view reports for the current wiki page.
 */
using System;
using System.Net;

namespace QuaviTix.Wiki
{
    internal class WikiPageStatusEventArgs : EventArgs
    {
        public HttpStatusCode StatusCode { get; private set; }

        public WikiPageStatusEventArgs(HttpStatusCode statusCode)
        {
            this.StatusCode = statusCode;
        }
    }
}
