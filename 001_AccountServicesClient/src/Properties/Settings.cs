using System;
using System.Configuration;

namespace AccountServices.Client.Properties
{
    /// <summary>
    /// The application settings of this assembly, in the form the settings designer generates (the part
    /// ships no Settings.settings); the application's .config file can override each default.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings) Synchronized(new Settings());

        /// <summary>
        /// The base address of the account services (by default the local service stand-in host); it
        /// must end with '/'.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("http://localhost:5000/accounts/")]
        public Uri BaseUri => (Uri) this[nameof(BaseUri)];

        /// <summary>
        /// The storefront sent with writes when the client settings name none.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string Storefront => (string) this[nameof(Storefront)];
    }
}
