using System;
using System.Configuration;
using Lorvinix.TouchPoints.Proxy;

namespace Lorvinix.TouchPoints.Properties
{
	/// <summary>
	/// The event service's base URIs (production and internal). They default to the hosts the
	/// proxy names; an app.config entry, or a test, points them at another host.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		public static Settings Default { get; } = (Settings) Synchronized(new Settings());

		[ApplicationScopedSetting]
		[DefaultSettingValue(TouchPointsProxy.c_productionTouchPointsUri)]
		public Uri TouchPointsUri
		{
			get { return (Uri) this["TouchPointsUri"]; }
			set { this["TouchPointsUri"] = value; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue(TouchPointsProxy.c_internalTouchPointsUri)]
		public Uri InternalTouchPointsUri
		{
			get { return (Uri) this["InternalTouchPointsUri"]; }
			set { this["InternalTouchPointsUri"] = value; }
		}
	}
}
