/*
 * Read-only view of the application settings: data provider and connection, editor path, trace
 * filters, and the URL-to-wiki mappings.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace QuaviTix.Common
{
    interface IAppSettings
    {
        string WikiConnectionStringName { get; }

        string WikiDataProviderTypeName { get; }

        string WikiDataProviderAssembly { get; }

        string CKEditorBasePath { get; }

        TraceComponent EnabledComponents { get; }

        TraceLevel EnabledLevel { get; }

        IEnumerable<WikiMapping> WikiMappings { get; }
    }
}
