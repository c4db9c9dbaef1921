/*
 * Typed reader for the application's configuration section. Each property reads its value through
 * the ConfigurationElement indexer, using the attribute or element name declared in its
 * ConfigurationProperty. The section holds the editor path, trace settings, the required wiki data
 * settings and a collection of wiki mappings. Every property is get-only, so values come only from
 * configuration. A missing required attribute or element makes the configuration system raise an
 * error when the section is loaded.
 */
using System.Configuration;
using System.Diagnostics;

namespace QuaviTix.Common
{
    internal class QuaviTixConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("ckeditorBasePath")]
        public string CKEditorBasePath
        {
            get { return (string)base["ckeditorBasePath"]; }
        }

        [ConfigurationProperty("traceSettings")]
        public TraceSettings TraceSettings
        {
            get { return (TraceSettings)base["traceSettings"]; }
        }

        [ConfigurationProperty("wikiDataSettings", IsRequired = true)]
        public WikiDataSettingsElement WikiDataSettings
        {
            get { return (WikiDataSettingsElement)base["wikiDataSettings"]; }
        }

        [ConfigurationProperty("wikiMappings", IsDefaultCollection = false)]
        public WikiMappingsCollectionElement WikiMappings
        {
            get { return (WikiMappingsCollectionElement) base["wikiMappings"]; }
        }
    }

    /// <summary>
    /// typeName and connectionString are required; assembly is optional. The connectionString
    /// attribute is exposed as a connection string name.
    /// </summary>
    internal class WikiDataSettingsElement : ConfigurationElement
    {
        [ConfigurationProperty("connectionString", IsRequired = true)]
        public string ConnectionStringName
        {
            get { return (string)base["connectionString"]; }
        }

        [ConfigurationProperty("typeName", IsRequired = true)]
        public string TypeName
        {
            get { return (string)base["typeName"]; }
        }

        [ConfigurationProperty("assembly")]
        public string Assembly
        {
            get { return (string)base["assembly"]; }
        }
    }

    internal class TraceSettings : ConfigurationElement
    {
        [ConfigurationProperty("enabledComponents")]
        public TraceComponent EnabledComponents
        {
            get { return (TraceComponent)base["enabledComponents"]; }
        }

        [ConfigurationProperty("level")]
        public TraceLevel Level
        {
            get { return (TraceLevel) base["level"]; }
        }
    }

    /// <summary>
    /// Uses add, remove and clear child elements keyed by each mapping's Name, so a remove element
    /// or a lower configuration level refers to a mapping by that name.
    /// </summary>
    internal class WikiMappingsCollectionElement : ConfigurationElementCollection
    {
        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.AddRemoveClearMap; }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new WikiMappingsElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((WikiMappingsElement)element).Name;
        }
    }

    /// <summary>
    /// One mapping entry. All three attributes are required, and name is the collection key.
    /// </summary>
    internal class WikiMappingsElement : ConfigurationElement
    {
        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name
        {
            get { return (string)base["name"]; }
        }

        [ConfigurationProperty("urlPrefix", IsRequired = true)]
        public string UrlPrefix
        {
            get { return (string)base["urlPrefix"]; }
        }

        [ConfigurationProperty("mapTo", IsRequired = true)]
        public string MapTo
        {
            get { return (string)base["mapTo"]; }
        }
    }
}
