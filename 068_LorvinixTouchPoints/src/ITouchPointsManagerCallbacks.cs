/*
 * Lets the host supply the registration id, online state, reporting level and request settings
 * that each upload reads.
 */
using Sytato.Utility.Net;

namespace Lorvinix.TouchPoints
{
	public interface ITouchPointsManagerCallbacks
	{
		string GetDeviceRegistrationId();
		bool IsOnline();
		TouchPointsReportingLevel GetReportingLevel();
		WebServiceRequestSettings GetWebServiceRequestSettings();
	}
}
