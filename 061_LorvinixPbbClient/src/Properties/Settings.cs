using System;
using System.Configuration;

namespace Lorvinix.Pbb.Client.Properties
{
	/// <summary>
	/// The application settings of this assembly, in the form the settings designer generates (the part
	/// ships no Settings.settings); the application's .config file can override each default.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		public static Settings Default { get; } = (Settings) Synchronized(new Settings());

		/// <summary>
		/// The base address of the PBB service (by default the local service stand-in host); it ends with '/'.
		/// </summary>
		[ApplicationScopedSetting]
		[DefaultSettingValue("http://localhost:5000/pbb/")]
		public Uri BaseUri => (Uri) this[nameof(BaseUri)];

		/// <summary>
		/// The base address of the PBB upload service (by default the local service stand-in host); it ends with '/'.
		/// </summary>
		[ApplicationScopedSetting]
		[DefaultSettingValue("http://localhost:5000/pbb/")]
		public Uri PbbUploadBaseUri => (Uri) this[nameof(PbbUploadBaseUri)];
	}
}
