/*
 * Exception whose message names the data provider method where an invalid data state was found.
 */
using System;

namespace QuaviTix.Data.Exceptions
{
    public class InvalidDataStateException : Exception
    {
        public InvalidDataStateException(string dataProviderMethod)
            : base(string.Format("Invalid data state detected in data provider. Method: {0}", dataProviderMethod)) { }
    }
}
