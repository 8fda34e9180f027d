using System;
using Sytato.Utility.Platform;

namespace Sytato.Utility
{
	/// <summary>
	/// Reads the program's configuration settings (appSettings) through the platform services.
	/// </summary>
	public static class ConfigurationUtility
	{
		/// <summary>
		/// The absolute URI of the setting, or null if the setting is missing or empty.
		/// </summary>
		public static Uri GetUri(string key)
		{
			string value = s_platformServices.Value.GetConfigurationString(key);
			return string.IsNullOrEmpty(value) ? null : new Uri(value, UriKind.Absolute);
		}

		static readonly Lazy<PlatformServices> s_platformServices = new Lazy<PlatformServices>(PlatformServicesFactory.Create);
	}
}
