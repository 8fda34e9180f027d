using System;
using System.Configuration;

namespace Lorvinix.LbidServices.Client.Properties
{
	/// <summary>
	/// The application settings the client reads (the part ships no Settings.settings): an app.config
	/// entry overrides the default, which points at a service on this machine.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		public static Settings Default { get; } = (Settings) Synchronized(new Settings());

		[ApplicationScopedSetting]
		[DefaultSettingValue("http://localhost:8080/lbid/")]
		public Uri LbidServicesBaseUri
		{
			get { return (Uri) this["LbidServicesBaseUri"]; }
		}
	}
}
