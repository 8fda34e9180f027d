using System;
using System.Linq.Expressions;
using System.Security.Cryptography;
using Microsoft.Win32;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Provides settings about how/whether to use a proxy server for Internet communications.
    /// </summary>
    public sealed class NetworkSettings : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The path to the registry key pertaining to this class.
        /// </summary>
        /// <remarks>
        /// Contains a <see cref="string.Format(string,object[])"/> format item for the <see cref="CommonPaths.RegistryKeyName"/>.
        /// </remarks>
        private const string c_strRegistryKeyPath = @"Software\{0}\Network";

        /// <summary>
        /// The name of the registry value that stores the proxy URI.
        /// </summary>
        private const string c_strProxyUriValueName = "ProxyUri";
        /// <summary>
        /// The name of the registry value that stores the proxy user name.
        /// </summary>
        private const string c_strProxyUserNameValueName = "ProxyUserName";
        /// <summary>
        /// The name of the registry value that stores the proxy password.
        /// </summary>
        private const string c_strProxyPasswordValueName = "ProxyPassword";

        /// <summary>
        /// The name of the <see cref="ProxyUri"/> property.
        /// </summary>
        public static readonly string ProxyUriProperty = ExpressionUtility.GetPropertyName((NetworkSettings x) => x.ProxyUri);
        /// <summary>
        /// The name of the <see cref="ProxyUserName"/> property.
        /// </summary>
        public static readonly string ProxyUserNameProperty = ExpressionUtility.GetPropertyName((NetworkSettings x) => x.ProxyUserName);
        /// <summary>
        /// The name of the <see cref="ProxyPassword"/> property.
        /// </summary>
        public static readonly string ProxyPasswordProperty = ExpressionUtility.GetPropertyName((NetworkSettings x) => x.ProxyPassword);

        /// <summary>
        /// Contains the value of the <see cref="ProxyUri"/> property.
        /// </summary>
        private Uri m_uriProxy;
        /// <summary>
        /// Contains the value of the <see cref="ProxyUserName"/> property.
        /// </summary>
        private string m_strProxyUserName;
        /// <summary>
        /// Contains the value of the <see cref="ProxyPassword"/> property.
        /// </summary>
        private string m_strProxyPassword;

        /// <summary>
        /// Gets or sets the <see cref="Uri"/> of the proxy.  Only HTTP URIs are supported; all other URI types are treated as if they were HTTP URIs.
        /// If <c>null</c>, then no proxy is used (and <see cref="ProxyUserName"/> and <see cref="ProxyPassword"/> are ignored).
        /// </summary>
        public Uri ProxyUri
        {
            get
            {
                return m_uriProxy;
            }
            set
            {
                SetPropertyField(ProxyUriProperty, value, ref m_uriProxy);
            }
        }

        /// <summary>
        /// Gets or sets the user name of the proxy.
        /// If <c>null</c>, then no proxy user name is used.
        /// </summary>
        public string ProxyUserName
        {
            get
            {
                return m_strProxyUserName;
            }
            set
            {
                SetPropertyField(ProxyUserNameProperty, value, ref m_strProxyUserName);
            }
        }

        /// <summary>
        /// Gets or sets the password of the proxy.
        /// If <c>null</c>, then no proxy password is used.
        /// </summary>
        public string ProxyPassword
        {
            get
            {
                return m_strProxyPassword;
            }
            set
            {
                SetPropertyField(ProxyPasswordProperty, value, ref m_strProxyPassword);
            }
        }

        /// <summary>
        /// Saves this <see cref="NetworkSettings"/> to the HKCU registry.
        /// </summary>
        public void SaveToRegistry()
        {
            // CreateSubKey opens the key, creating it if needed, so saving works on first run.
            using (var subKey = Registry.CurrentUser.CreateSubKey(c_strRegistryKeyPath.FormatInvariant(CommonPaths.RegistryKeyName)))
            {
                // Storing AbsoluteUri keeps a form that Uri.TryCreate with UriKind.Absolute can
                // read back.
                SetOrDeleteValue(subKey, c_strProxyUriValueName, m_uriProxy == null ? null : m_uriProxy.AbsoluteUri);
                SetOrDeleteValue(subKey, c_strProxyUserNameValueName, m_strProxyUserName);
                string strEncryptedPassword = null;
                // An empty password is treated like null, which deletes the stored value.
                if (!string.IsNullOrEmpty(m_strProxyPassword))
                {
                    // If the password cannot be protected, then don't save or load it.
                    try
                    {
                        // If protection throws, strEncryptedPassword stays null and the stored
                        // value is deleted rather than kept in plain text.
                        strEncryptedPassword = ProtectedDataUtility.Protect(m_strProxyPassword);
                    }
                    catch (CryptographicException)
                    {
                    }
                }
                SetOrDeleteValue(subKey, c_strProxyPasswordValueName, strEncryptedPassword);
            }
        }

        /// <summary>
        /// Gets a new <see cref="NetworkSettings"/> instance loaded from the HKCU registry.
        /// </summary>
        public static NetworkSettings LoadFromRegistry()
        {
            var settings = new NetworkSettings();
            // OpenSubKey returns null when the key has never been saved; defaults then apply.
            using (var subKey = Registry.CurrentUser.OpenSubKey(c_strRegistryKeyPath.FormatInvariant(CommonPaths.RegistryKeyName)))
            {
                if (subKey != null)
                {
                    string strProxyUri = subKey.GetValue(c_strProxyUriValueName) as string;
                    Uri uri;
                    // A missing or malformed stored URI is ignored, leaving ProxyUri null, which
                    // means no proxy.
                    if (Uri.TryCreate(strProxyUri, UriKind.Absolute, out uri))
                    {
                        settings.ProxyUri = uri;
                    }
                    var strProxyUserName = subKey.GetValue(c_strProxyUserNameValueName) as string;
                    if (strProxyUserName != null)
                    {
                        settings.ProxyUserName = strProxyUserName;
                    }
                    string strEncryptedPassword = subKey.GetValue(c_strProxyPasswordValueName) as string;
                    if (strEncryptedPassword != null)
                    {
                        try
                        {
                            // A password that cannot be unprotected, for example one written under
                            // another user, is dropped and left null.
                            settings.ProxyPassword = ProtectedDataUtility.Unprotect(strEncryptedPassword);
                        }
                        catch (CryptographicException)
                        {
                        }
                    }
                }
            }
            // A stored proxy with an unsupported scheme discards all settings, including user name
            // and password, not just the URI.
            if (settings.ProxyUri != null && !IsSupportedScheme(settings.ProxyUri.Scheme))
            {
                settings = new NetworkSettings();
            }
            return settings;
        }

        /// <summary>
        /// Determines whether the specified URI scheme is supported by Sytato.
        /// </summary>
        public static bool IsSupportedScheme(string scheme)
        {
            // Comparison is case-sensitive; Uri.Scheme is lowercase, so values from Uri work as
            // expected.
            return scheme == "http" || scheme == "https";
        }

        /// <summary>
        /// If the <see cref="string.IsNullOrEmpty"/> method returns <c>true</c> for <paramref name="strValue"/>, the value named <paramref name="strValueName"/> is deleted from <paramref name="key"/>.
        /// </summary>
        private static void SetOrDeleteValue(RegistryKey key, string strValueName, string strValue)
        {
            if (string.IsNullOrEmpty(strValue))
            {
                // Passing false means deleting an absent value does not throw.
                key.DeleteValue(strValueName, false);
            }
            else
            {
                key.SetValue(strValueName, strValue);
            }
        }

        /// <summary>
        /// Initializes a new <see cref="NetworkSettings"/>.
        /// </summary>
        private NetworkSettings()
        {
        }
    }
}
