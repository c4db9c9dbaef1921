/*
 * Exposes the quaviTix configuration values through static properties. Each property forwards to
 * one shared IAppSettings instance, and callers such as TraceManager read these values on every
 * access.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace QuaviTix.Common
{
    /// <summary>
    /// Gives the values of the quaviTix configuration section.
    /// </summary>
    internal static class QuaviTixSettings
    {
        /// <summary>
        /// Created once by the static initializer, and all properties read from this same instance.
        /// If its construction throws, the first access to any property raises a
        /// TypeInitializationException.
        /// </summary>
        private static readonly IAppSettings settings = new AppConfigurationSettings();

        public static string WikiConnectionStringName
        {
            get { return settings.WikiConnectionStringName; }
        }

        public static string WikiDataProviderTypeName
        {
            get { return settings.WikiDataProviderTypeName; }
        }

        public static string WikiDataProviderAssembly
        {
            get { return settings.WikiDataProviderAssembly; }
        }

        public static string CKEditorBasePath
        {
            get { return settings.CKEditorBasePath; }
        }

        public static TraceComponent EnabledComponents
        {
            get { return settings.EnabledComponents; }
        }

        public static TraceLevel EnabledLevel
        {
            get { return settings.EnabledLevel; }
        }

        public static IEnumerable<WikiMapping> WikiMappings
        {
            get { return settings.WikiMappings; }
        }
    }
}
