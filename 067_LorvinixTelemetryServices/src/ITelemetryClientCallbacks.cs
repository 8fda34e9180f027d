/*
 * Lets the host application supply the device registration id, online state, feedback consent
 * level and web request settings to telemetry.
 */
using Sytato.Utility.Net;

namespace Lorvinix.TelemetryServices
{
	public interface ITelemetryClientCallbacks
	{
		string GetDeviceRegistrationId();

		bool IsOnline();

		TelemetryFeedbackLevel GetFeedbackLevel();

		WebServiceRequestSettings GetWebServiceRequestSettings();
	}

	public enum TelemetryFeedbackLevel
	{
		All,
		AllAnonymous,
		None,
	}
}
