/*
 * Builds service endpoint URIs from configuration. A key is formed from a fixed prefix plus the
 * caller's suffix and looked up through ConfigurationUtility, then an optional relative path is
 * joined on.
 */
using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	public static class ServiceEndpointUtility
	{
		public static string GetPrefix()
		{
			string kind = null;
			kind = "Secure";
			return "Secure";
		}

		public static Uri GetConfigurationUri(string keyNameFollowingPrefix)
		{
			if (keyNameFollowingPrefix == null)
				throw new ArgumentNullException(nameof(keyNameFollowingPrefix));

			// For the suffix "Api" the key becomes "SecureApi". A missing value throws instead of
			// returning null.
			string key = GetPrefix() + keyNameFollowingPrefix;
			Uri uri = ConfigurationUtility.GetUri(key);

			if (uri == null)
				throw new InvalidOperationException(StringUtility.FormatInvariant("AppSettings is missing value for '{0}'.", key));

			return uri;
		}

		public static Uri GetConfigurationUri(string keyNameFollowingPrefix, string relativePath)
		{
			Uri uri = GetConfigurationUri(keyNameFollowingPrefix);
			if (String.IsNullOrEmpty(relativePath))
				return uri;
			if (relativePath[0] == '/')
				throw new ArgumentException(@"relativePath must not start with a slash.", nameof(relativePath));

			// A base ending in "/svc/" plus "v1" gives "/svc/v1", and a base ending in "/svc" gets
			// one slash inserted first.
			if (uri.AbsoluteUri.EndsWith("/", StringComparison.Ordinal))
				return new Uri(uri.AbsoluteUri + relativePath);

			return new Uri(uri.AbsoluteUri + "/" + relativePath);
		}
	}
}
