/*
 * Extension methods that convert any object to T through OracleWikiDataProvider.ConvertToType and
 * then cast; the second overload forwards the caller's nullReplacement, while the first passes
 * null in its place.
 */
namespace QuaviTix.Data.Oracle
{
    internal static class ExtensionMethods
    {
        public static T As<T>(this object item)
        {
            return (T)OracleWikiDataProvider.ConvertToType(item, typeof(T), null);
        }

        public static T As<T>(this object item, object nullReplacement)
        {
            return (T)OracleWikiDataProvider.ConvertToType(item, typeof(T), nullReplacement);
        }
    }
}
