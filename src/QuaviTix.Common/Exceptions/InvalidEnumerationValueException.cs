/*
 * Exception whose message names a value that the given enum type does not know.
 */
using System;

namespace QuaviTix.Common.Exceptions
{
    public class InvalidEnumerationValueException : Exception
    {
        public InvalidEnumerationValueException(Type enumType, object value)
            : base(string.Format("'{0}' is not a known value of {1}.", value, enumType))
        {
        }
    }
}
