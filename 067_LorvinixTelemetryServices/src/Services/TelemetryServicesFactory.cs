namespace Lorvinix.TelemetryServices.Services
{
	/// <summary>
	/// Provides access to underlying telemetry services.
	/// </summary>
	internal sealed class TelemetryServicesFactory : ITelemetryServicesFactory
	{
		private readonly TelemetryServiceSettings m_serviceSettings;
		/// <summary>
		/// Both the configuration retriever and the reporter return this one instance, so they
		/// share a single proxy.
		/// </summary>
		private readonly TouchPointsService m_touchPointsService;

		/// <summary>
		/// Creates a new TelemetryServicesFactory.
		/// </summary>
		/// <param name="serviceSettings">Telemetry service settings.</param>
		public TelemetryServicesFactory(TelemetryServiceSettings serviceSettings)
		{
			m_serviceSettings = serviceSettings;

			m_touchPointsService = new TouchPointsService(serviceSettings.UseInternalServiceEndpoints);
		}

		/// <summary>
		/// Retrieves a LocalSqlCache instance.
		/// </summary>
		/// <returns>A valid LocalSqlCache.</returns>
		public LocalSqlCache GetLocalCache()
		{
			// Each call builds a new cache over the same database file, and the caller must
			// dispose it.
			return new LocalSqlCache(m_serviceSettings.ConnectorProviderFactory);
		}

		/// <summary>
		/// Retrieves a ITelemetryConfigurationRetriever instance.
		/// </summary>
		/// <returns>A valid ITelemetryConfigurationRetriever.</returns>
		public ITelemetryConfigurationRetriever GetConfigurationRetriever()
		{
			return m_touchPointsService;
		}

		/// <summary>
		/// Retrieves a ITelemetryDataPointsReporter instance.
		/// </summary>
		/// <returns>A valid ITelemetryDataPointsReporter.</returns>
		public ITelemetryDataPointsReporter GetDataPointsReporter()
		{
			return m_touchPointsService;
		}
	}
}
