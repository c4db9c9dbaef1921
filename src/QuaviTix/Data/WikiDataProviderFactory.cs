using System;
using System.Configuration;
using QuaviTix.Common;

namespace QuaviTix.Data
{
	/// <summary>
	/// Constructs instances of IWikiDataProvider objects.
    /// </summary>
    internal class WikiDataProviderFactory
	{
		/// <summary>
		/// Gets an instance of a wiki data provider object.
        /// </summary>
        public static IWikiDataProvider GetInstance()
		{
			TraceManager.BeginMethod(TraceComponent.DataProviderFactory, "GetInstance");
            IWikiDataProvider wikiDataProvider = null;

            // Get type name from configuration
            string dataProviderTypeName = QuaviTixSettings.WikiDataProviderTypeName;
            // Get assembly name from configuration
            string dataProviderAssembly = QuaviTixSettings.WikiDataProviderAssembly;

            // If the assembly name is empty, assume type is already in this assembly
            if (string.IsNullOrEmpty(dataProviderAssembly))
            {
                // A type name that is not assembly-qualified is searched only in the calling
                // assembly and mscorlib. If the type is not found, Type.GetType returns null and
                // CreateInstance throws.
                wikiDataProvider = (IWikiDataProvider)Activator.CreateInstance(
                    Type.GetType(dataProviderTypeName));
            }
            // Otherwise, load from assembly
            else
            {
                // This overload returns an ObjectHandle, so Unwrap is needed to get the instance.
                // The cast throws if the configured type does not implement IWikiDataProvider.
                wikiDataProvider = (IWikiDataProvider)Activator.CreateInstance(
                    dataProviderAssembly, dataProviderTypeName).Unwrap();
            }

            // If no connection string has the configured name, the indexer returns null and this
            // line throws NullReferenceException.
            string connectionString =
                ConfigurationManager.ConnectionStrings[QuaviTixSettings.WikiConnectionStringName].ConnectionString;
            TraceManager.VariableValue(TraceComponent.DataProviderFactory, "ConnectionStringName", QuaviTixSettings.WikiConnectionStringName);

			//
			// Set connection string and return provider instance
			//
            wikiDataProvider.SetConnectionString(connectionString);

			// EndMethod is reached only when every step above succeeds.
			TraceManager.EndMethod(TraceComponent.DataProviderFactory, "GetInstance");
            return wikiDataProvider;
        }
	}
}
