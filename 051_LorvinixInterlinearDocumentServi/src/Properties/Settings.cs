using System;
using System.Configuration;

namespace Lorvinix.InterlinearDocumentServices.Client.Properties
{
	/// <summary>
	/// The application settings of this assembly, in the form the settings designer generates; the
	/// application's .config file can override each default.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		public static Settings Default { get; } = (Settings) Synchronized(new Settings());

		/// <summary>
		/// The base address of the interlinear-document service (by default the local service stand-in host).
		/// </summary>
		[ApplicationScopedSetting]
		[DefaultSettingValue("http://127.0.0.1:5000/interlinear/")]
		public Uri BaseUri => (Uri) this[nameof(BaseUri)];
	}
}
