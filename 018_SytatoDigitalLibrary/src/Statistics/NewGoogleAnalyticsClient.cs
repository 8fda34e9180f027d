/*
 * Sends single hits (app view, exception or event) as form-encoded POST requests, synchronously on
 * the calling thread. The constructor takes the client id from stored preferences, creating and
 * committing a random GUID the first time so the same id is reused across runs. Each public Submit
 * method passes name/value pairs to the private Submit. That method surrounds them with fixed
 * protocol, client and environment parameters and posts the result to the collect endpoint under
 * AnalyticsBaseUri.
 */
using System;
using System.IO;
using System.Text;
using Sytato.Utility;
using Sytato.Utility.Invariant;
using Sytato.Utility.Net;

namespace Sytato.DigitalLibrary.Statistics
{
	public sealed class NewGoogleAnalyticsClient
	{
		public NewGoogleAnalyticsClient(IHttpWebRequestFactory webRequestFactory, string trackingId, string appName, IGoogleAnalyticsStatisticsProvider provider, PreferencesManager preferencesManager)
		{
			m_webRequestFactory = webRequestFactory;
			m_trackingId = trackingId;
			m_appName = appName;
			m_provider = provider;
			m_appVersion = provider.ApplicationVersion;
			var preferences = preferencesManager.OpenPreferences<GoogleAnalyticsPreferences>();
			// The VisitorGuid is separate from the integer VisitorId that
			// GoogleAnalyticsClient.GetCookies keeps in the same preferences.
			if (preferences.VisitorGuid == System.Guid.Empty)
			{
				preferences.VisitorGuid = System.Guid.NewGuid();
				preferences.Commit();
			}
			m_clientId = preferences.VisitorGuid;
		}

		public void SubmitAppView(string description)
		{
			Submit("t", "appview", "cd", description);
		}

		public void SubmitException(Exception ex, bool isFatal)
		{
			Submit("t", "exception", "exd", ex.GetType().Name, "exf", isFatal ? "1" : "0");
		}

		public void SubmitEvent(string category, string action, string label, int value)
		{
			Submit("t", "event", "ec", category, "ea", action, "el", label, "ev", InvariantConvert.ToInvariantString(value));
		}

		public string UserId { get; set; }

		/// <summary>
		/// The array must alternate names and values. Caller pairs are placed after v, tid, cid and
		/// the optional uid, and before the application and environment parameters.
		/// </summary>
		void Submit(params string[] namesAndValues)
		{
			var message = new StringBuilder();
			GoogleAnalyticsClient.AddParameter(message, "v", "1");
			GoogleAnalyticsClient.AddParameter(message, "tid", m_trackingId);
			GoogleAnalyticsClient.AddParameter(message, "cid", m_clientId.ToString("d"));
			if (!string.IsNullOrEmpty(UserId))
				GoogleAnalyticsClient.AddParameter(message, "uid", UserId);

			for (int i = 0; i < namesAndValues.Length; i += 2)
				GoogleAnalyticsClient.AddParameter(message, namesAndValues[i], namesAndValues[i + 1]);

			GoogleAnalyticsClient.AddParameter(message, "an", m_appName);
			GoogleAnalyticsClient.AddParameter(message, "av", m_appVersion);
			GoogleAnalyticsClient.AddParameter(message, "cd1", m_provider.OperatingSystemVersion);
			GoogleAnalyticsClient.AddParameter(message, "sr", StringUtility.FormatInvariant("{0}x{1}", m_provider.ScreenWidth, m_provider.ScreenHeight));
			GoogleAnalyticsClient.AddParameter(message, "sd", StringUtility.FormatInvariant("{0}-bits", m_provider.ScreenColorDepth));
			GoogleAnalyticsClient.AddParameter(message, "ul", m_provider.UiLanguage.ToString());
			GoogleAnalyticsClient.AddParameter(message, "fl", m_provider.Is64BitOperatingSystem ? "64-bit" : "32-bit");

			// construct and send request
			var bytes = Encoding.UTF8.GetBytes(message.ToString());
			// AnalyticsBaseUri is concatenated directly, so it must end with "/".
			var uri = new Uri(GoogleAnalyticsClient.AnalyticsBaseUri + "collect");
			// Invalid-data, I/O and web failures are swallowed, so a failed hit never reaches the
			// caller. Any other exception does propagate.
			try
			{
				var httpWebRequest = m_webRequestFactory.CreateHttpWebRequest(uri);
				httpWebRequest.Method = "POST";
				httpWebRequest.UserAgent = m_provider.SystemUserAgent;
				httpWebRequest.ContentType = "application/x-www-form-urlencoded";
				httpWebRequest.ContentLength = bytes.Length;
				using (var stream = httpWebRequest.GetRequestStream())
					stream.Write(bytes, 0, bytes.Length);

				using (var webResponse = httpWebRequest.GetResponse())
				using (webResponse.GetResponseStream())
				{
				}
			}
			catch (InvalidDataException)
			{
			}
			catch (IOException)
			{
			}
			catch (System.Net.WebException)
			{
			}
		}

		readonly IHttpWebRequestFactory m_webRequestFactory;
		readonly string m_trackingId;
		readonly string m_appName;
		readonly IGoogleAnalyticsStatisticsProvider m_provider;
		readonly string m_appVersion;
		readonly Guid m_clientId;
	}
}
