/*
 * Supplies the Android side of the platform services. Configuration values come from an embedded
 * appSettings.ini resource in the assembly registered with ConfigurationLocator, which is parsed
 * on the first GetConfigurationString call and then cached. Normalization, sort keys, log streams,
 * native strings, user agents and fail-fast go straight to .NET or Android APIs.
 * RegisterConfigurationAssembly must run before the first configuration lookup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Globalization;
using Android.Runtime;
using System.Reflection;
using Android.OS;
using Sytato.Utility.Logging;
using Java.Util;

namespace Sytato.Utility.Platform
{
    /// <summary>
    /// Implements the Android-specific platform services of Sytato.Utility.
    /// </summary>
    /// <remarks>
    /// This type is instantiated by <see cref="PlatformServicesFactory"/>, and cannot be directly constructed.
    /// </remarks>
    internal class MobilePlatformServices : PlatformServices
    {
        private const string c_configurationFile = "appSettings.ini";
        /// <summary>
        /// Lazy caches an exception thrown by its factory, so after a failed first load every later
        /// lookup rethrows that same exception.
        /// </summary>
        private readonly Lazy<ReadOnlyDictionary<string, string>> m_configuration;

        internal MobilePlatformServices()
        {
            m_configuration = new Lazy<ReadOnlyDictionary<string, string>>(() =>
            {
                var configurationAssemblyName = ConfigurationLocator.ConfigurationAssemblyName;
                if (configurationAssemblyName == null)
                    throw new InvalidOperationException("ConfigurationLocator.ConfigurationAssemblyName not set.");

                var assembly = Assembly.Load(configurationAssemblyName);
                if (assembly == null)
                    throw new InvalidOperationException("The assembly containing the platform configuration could not be located.");

                // For a configuration assembly named App.Config, this looks up the resource
                // App.Config.appSettings.ini.
                var resourceName = configurationAssemblyName.Name + '.' + c_configurationFile;

                var resourceStream = assembly.GetManifestResourceStream(resourceName);
                var settings = new Dictionary<string, string>();

                // A missing resource is not an error: the warning is logged and the empty
                // dictionary is returned, so no key is ever found.
                if (resourceStream != null)
                {
                    using (var reader = new StreamReader(resourceStream))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // Blank lines and lines whose first character is ';' are skipped, but
                            // a ';' after leading spaces is not treated as a comment.
                            if (line.Length == 0 || line[0] == ';')
                                continue;

                            // The limit of 2 splits only at the first '=', so "url=a=b" yields key
                            // "url" and value "a=b"; lines with no '=' are dropped.
                            var keyValuePair = line.Split(new[] { '=' }, 2);
                            if (keyValuePair.Length == 2)
                            {
                                var key = keyValuePair[0].Trim();
                                var value = keyValuePair[1].Trim();

                                // Keys and values are trimmed, and a repeated key keeps the value
                                // from its last line.
                                settings[key] = value;
                            }
                        }
                    }
                }
                else
                {
                    var log = LogManager.GetLogger("MobilePlatformServices");
                    log.Warn("Could not locate resource stream for {0}", resourceName);
                }

                return settings.AsReadOnly();
            });
        }

        public override string GetConfigurationString(string key)
        {
            return m_configuration.Value.GetValueOrDefault(key);
        }

        public override string NormalizeString(string strText)
        {
            return strText.Normalize(System.Text.NormalizationForm.FormC);
        }

        public override string DecomposeString(string strText)
        {
            return strText.Normalize(System.Text.NormalizationForm.FormD);
        }

        public override byte[] GetSortKeyData(CompareInfo compareInfo, string source, CompareOptions options)
        {
            return compareInfo.GetSortKey(source, options).KeyData;
        }

        public override Stream CreateLogStream(string fileName)
        {
            // Append opens an existing log at its end or creates a new one; this overload lets
            // other handles read the file but not write it.
            return new FileStream(fileName, FileMode.Append, FileAccess.Write);
        }

        public override string ExtractNativeString(ref IntPtr ptrstring)
        {
            return MarshalUtility.ExtractUtf16(ref ptrstring);
        }

        public override string CreateUserAgent(string programName, Version version, string userAgentPlatform)
        {
            // Only the major and minor version numbers are used: program "App" at 2.5 gives
            // "App/2.5 (Linux; U; Android <release>; en-US; <model> Build/<display>)".
            return String.Format(
                "{0}/{1}.{2} (Linux; U; Android {3}; {4}; {5} Build/{6})",
                programName,
                version.Major,
                version.Minor,
                Build.VERSION.Release,
                GetLanguageTag(),
                Build.Model,
                Build.Display);
        }

        public override void FailFast(string message, Exception exception)
        {
            AndroidEnvironment.FailFast(message);
        }

        private string GetLanguageTag()
        {
            // Language "en" with country "US" gives "en-US"; when the country is empty, only "en"
            // is returned.
            Locale currentLocale = Locale.Default;
            var strCountry = currentLocale.Country;
            var strLanguage = currentLocale.Language;

            if(!StringUtility.IsNullOrEmpty(strCountry))
                return strLanguage + "-" + strCountry;

            return strLanguage;
        }
    }
}
