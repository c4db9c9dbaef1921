/*
 * Event data asking the host to include a resource, pairing the resource string with an
 * IncludeType; the constructor takes the type first.
 */
using System;

namespace QuaviTix.Wiki
{
    internal class IncludeResourceEventArgs : EventArgs
    {
        public string Resource { get; private set; }

        public IncludeType IncludeType { get; private set; }

        public IncludeResourceEventArgs(IncludeType includeType, string resource)
        {
            this.Resource = resource;
            this.IncludeType = includeType;
        }
    }
}
