/*
 * Supplies the local cache, configuration retriever and data point reporter that TelemetryManager
 * takes at construction.
 */
namespace Lorvinix.TelemetryServices.Services
{
	internal interface ITelemetryServicesFactory
	{
		LocalSqlCache GetLocalCache();
		ITelemetryConfigurationRetriever GetConfigurationRetriever();
		ITelemetryDataPointsReporter GetDataPointsReporter();
	}
}
