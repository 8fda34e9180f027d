/*
 * Holds the process-wide telemetry manager, which is a NullTelemetryManager until Initialize
 * creates a TelemetryManager.
 */
using Lorvinix.TelemetryServices.LocalManager;

namespace Lorvinix.TelemetryServices
{
	public static class Telemetry
	{
		public static ITelemetryManager Instance { get; private set; }
		static readonly object s_lock = new object();

		public static void Initialize(ITelemetryClientCallbacks clientCallbacks, TelemetryServiceSettings serviceSettings)
		{
			Initialize(clientCallbacks, new Services.TelemetryServicesFactory(serviceSettings));
		}

		/// <summary>
		/// Disposes the current manager and restores a null manager, so Initialize can run again.
		/// </summary>
		public static void Uninitialize()
		{
			lock (s_lock)
			{
				Instance.Dispose();
				Instance = new NullTelemetryManager();
			}
		}

		static Telemetry()
		{
			Instance = new NullTelemetryManager();
		}

		internal static void Initialize(ITelemetryClientCallbacks clientCallbacks, Services.ITelemetryServicesFactory services)
		{
			lock (s_lock)
			{
				// A second Initialize while a real manager exists is ignored, keeping the first
				// callbacks and services.
				if (Instance is NullTelemetryManager)
				{
					Instance = new TelemetryManager(clientCallbacks, services);
				}
			}
		}
	}
}
