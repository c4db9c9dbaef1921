/*
 * Supplies application settings from the "quaviTix" configuration section: the wiki data
 * provider's connection string name, type name and assembly, the CKEditor base path, the trace
 * options and the wiki URL mappings. Every property fetches the section through
 * ConfigurationManager on each access rather than storing it. Only the two trace properties return
 * a default when the section is absent.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;

namespace QuaviTix.Common
{
    internal class AppConfigurationSettings
        : IAppSettings
    {
        #region IAppSettings Members

        public string WikiConnectionStringName
        {
            get { return GetConfigurationSection().WikiDataSettings.ConnectionStringName; }
        }

        public string WikiDataProviderTypeName
        {
            get { return GetConfigurationSection().WikiDataSettings.TypeName; }
        }

        public string WikiDataProviderAssembly
        {
            get { return GetConfigurationSection().WikiDataSettings.Assembly; }
        }

        public string CKEditorBasePath
        {
            get { return GetConfigurationSection().CKEditorBasePath; }
        }

        public TraceComponent EnabledComponents
        {
            get
            {
                var section = GetConfigurationSection();

                if (section != null)
                    return section.TraceSettings.EnabledComponents;

                // With no section, every trace component is off.
                return TraceComponent.None;
            }
        }

        public TraceLevel EnabledLevel
        {
            get
            {
                var section = GetConfigurationSection();

                if (section != null)
                    return section.TraceSettings.Level;

                return TraceLevel.Off;
            }
        }

        /// <summary>
        /// Copies each configured mapping element into a new WikiMapping, building a new list on
        /// every read.
        /// </summary>
        public IEnumerable<WikiMapping> WikiMappings
        {
            get
            {
                var mappings = new List<WikiMapping>();

                foreach (WikiMappingsElement mapping in GetConfigurationSection().WikiMappings)
                    mappings.Add(new WikiMapping(mapping.Name, mapping.UrlPrefix, mapping.MapTo));

                return mappings;
            }
        }

        #endregion

        /// <summary>
        /// A missing section comes back as null through the cast; a section registered under
        /// another type makes the cast throw InvalidCastException.
        /// </summary>
        private QuaviTixConfigurationSection GetConfigurationSection()
        {
            return (QuaviTixConfigurationSection)ConfigurationManager.GetSection("quaviTix");
        }
    }
}
