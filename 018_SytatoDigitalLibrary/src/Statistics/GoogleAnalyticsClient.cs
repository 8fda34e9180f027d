/*
 * Sends startup statistics to an analytics service on a thread-pool thread, using two protocols: a
 * query-string GET built here and NewGoogleAnalyticsClient's form POST. DoSubmit builds a base URL
 * from visitor cookies and environment data, puts it with a queue of events into a
 * GoogleAnalyticsData, and calls SendNextRequest. Each request's callback starts the next one
 * while the queue is non-empty, so requests go out one at a time in queue order. The queue starts
 * with a null entry, which makes the first request a plain page request. Each later entry is a
 * download counter event, and it is also passed to NewGoogleAnalyticsClient.SubmitEvent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Sytato.Utility;
using Sytato.Utility.Invariant;
using Sytato.Utility.Net;
using Sytato.Utility.Security.Cryptography;

namespace Sytato.DigitalLibrary.Statistics
{
	static class GoogleAnalyticsClient
	{
		public static void Submit(PreferencesManager preferencesManager, IHttpWebRequestFactory webRequestFactory, IGoogleAnalyticsStatisticsProvider statistics)
		{
			// Returns at once. Reading preferences, writing preferences and all network traffic
			// happen on a thread-pool thread.
			ThreadPool.QueueUserWorkItem(_ => DoSubmit(preferencesManager, webRequestFactory, statistics));
		}

		static void DoSubmit(PreferencesManager preferencesManager, IHttpWebRequestFactory webRequestFactory, IGoogleAnalyticsStatisticsProvider statistics)
		{
			var preferences = preferencesManager.OpenPreferences<GoogleAnalyticsPreferences>();
			// GetCookies updates and commits the session data before any request is built, so the
			// session counts as started even if every later request fails.
			var cookies = GetCookies(statistics, preferences);

			var culture = statistics.UiLanguage;
			var screenResolution = StringUtility.FormatInvariant("{0}x{1}", statistics.ScreenWidth, statistics.ScreenHeight);
			var screenDepth = StringUtility.FormatInvariant("{0}-bit", statistics.ScreenColorDepth);
			var pageTitle = "/startup/" + statistics.StartupLayoutOption;
			var customVariables = CreateCustomVariableData(new Dictionary<string, string>
				{
					{ "OS version", statistics.OperatingSystemVersion },
					{ "App version", statistics.ApplicationVersion },
				});

			StringBuilder sb = new StringBuilder();
			AddParameter(sb, "utmac", "UA-XXXXXXX-5");
			AddParameter(sb, "utmwv", "4.4wp7");
			AddParameter(sb, "utmcc", cookies);
			AddParameter(sb, "utmcs", "utf-8");
			AddParameter(sb, "utmul", culture.ToString());
			AddParameter(sb, "utmsr", screenResolution);
			AddParameter(sb, "utmsc", screenDepth);
			AddParameter(sb, "utmdt", "Application Startup");
			AddParameter(sb, "utmp", pageTitle);
			AddParameter(sb, "utmhn", c_hostName);
			AddParameter(sb, "utmfl", statistics.Is64BitOperatingSystem ? "64-bit" : "32-bit");

			// The base URL has no utmn parameter yet, because SendNextRequest adds a fresh one to
			// each request. AnalyticsBaseUri is concatenated directly here, so it must end with
			// "/".
			var baseUrl = AnalyticsBaseUri + "__utm.gif?" + sb;
			var newClient = new NewGoogleAnalyticsClient(webRequestFactory, "UA-XXXXXXX-29", statistics.ApplicationFamily, statistics, preferencesManager);
			// Only Exception instances are forwarded, and each one is reported as fatal.
			AppDomain.CurrentDomain.UnhandledException += (s, e) =>
				{
					if (e.ExceptionObject is Exception)
						newClient.SubmitException((Exception) e.ExceptionObject, true);
				};
			var data = new GoogleAnalyticsData(webRequestFactory, statistics, baseUrl, customVariables, newClient);

			// add downloads statistics
			var downloadStatistics = preferencesManager.OpenPreferences<DownloadStatisticsPreferences>();
			// Covers every public instance int property, including inherited ones. Each non-zero
			// value becomes one event labelled with the property name and is then reset to 0.
			// Commit saves the zeros before any event is actually sent.
			foreach (var property in downloadStatistics.GetType().GetProperties(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance))
			{
				if (property.PropertyType == typeof(int))
				{
					var value = (int) property.GetValue(downloadStatistics, null);
					if (value != 0)
					{
						data.Events.Enqueue(new GoogleAnalyticsEvent("Statistics", "Download", property.Name, value));
						property.SetValue(downloadStatistics, 0, null);
					}
				}
			}
			downloadStatistics.Commit();

			// The app view is posted synchronously on this thread before the first queued GET
			// starts.
			newClient.SubmitAppView(statistics.StartupLayoutOption);
			SendNextRequest(data);
		}

		static void SendNextRequest(GoogleAnalyticsData data)
		{
			var url = data.BaseUrl;
			// The URL starts from the base on each call, so the random utmn is the only thing that
			// differs between event-free requests.
			var randomNumber = GetRandomPositiveInteger();
			AddParameter(ref url, "utmn", randomNumber.ToString(CultureInfo.InvariantCulture));
			var customVariableIndex = "";

			// The first dequeue returns the null entry added by the GoogleAnalyticsData
			// constructor, which gives a page request without utmt. For an event with category
			// "Statistics", action "Download", label "NewResourcePatchSuccessCount" and value 3,
			// the prefix is "5(Statistics*Download*NewResourcePatchSuccessCount)(3)", and the
			// custom variable data is appended after it.
			var evt = data.Events.Dequeue();
			if (evt != null)
			{
				AddParameter(ref url, "utmt", "event");
				customVariableIndex = StringUtility.FormatInvariant("5({0}*{1}*{2})({3})", EncodeValue(evt.Category), EncodeValue(evt.Action), EncodeValue(evt.Label), evt.Value);
				data.NewClient.SubmitEvent(evt.Category, evt.Action, evt.Label, evt.Value);
			}

			customVariableIndex += data.CustomVariables;
			if (customVariableIndex.Length != 0)
				AddParameter(ref url, "utme", customVariableIndex);

			var uri = new Uri(url);
			var webRequest = data.WebRequestFactory.CreateHttpWebRequest(uri);
			webRequest.UserAgent = data.Statistics.SystemUserAgent;
			// The connection is kept alive only when events remain after this dequeue, meaning
			// another request will follow.
			webRequest.KeepAlive = data.Events.Any();

			// Stored on the shared data so the callback can end this request. Only one request is
			// in flight at a time, so this single field is enough.
			data.WebRequest = webRequest;

			webRequest.BeginGetResponse(AnalyticsRequestCallback, data);
		}

		/// <summary>
		/// The response body is discarded. A WebException is swallowed so that a failed request
		/// does not stop the rest of the queue.
		/// </summary>
		static void AnalyticsRequestCallback(IAsyncResult ar)
		{
			var data = (GoogleAnalyticsData) ar.AsyncState;

			try
			{
				using (var webResponse = data.WebRequest.EndGetHttpResponse(ar))
				using (webResponse.GetResponseStream())
				{
				}
			}
			catch (WebException)
			{
			}

			if (data.Events.Count != 0)
			{
				SendNextRequest(data);
			}
		}

		/// <summary>
		/// On the first run, VisitorId is 0, so a random id is chosen and all three timestamps are
		/// set to now. Every call then counts one more session.
		/// </summary>
		static string GetCookies(IGoogleAnalyticsStatisticsProvider statistics, GoogleAnalyticsPreferences preferences)
		{
			var now = DateTimeOffset.Now;

			if (preferences.VisitorId == 0)
			{
				preferences.VisitorId = GetRandomPositiveInteger();
				preferences.VisitorStartTime = now;
				preferences.PreviousSessionStartTime = now;
			}

			preferences.SessionCount++;

			var hash = GetDomainHash();
			var visitorId = preferences.VisitorId;
			var visitorStartTime = GetUnixTime(preferences.VisitorStartTime);
			var previousSessionStartTime = GetUnixTime(preferences.PreviousSessionStartTime);
			var thisSessionStartTime = GetUnixTime(now);
			var sessionCount = preferences.SessionCount;

			// For example, with hash H, visitor 42, first visit at 1000, previous session at 1000,
			// now 1500 and count 2, the result is "__utma=H.42.1000.1000.1500.2;+__utmv=H."
			// followed by ApplicationFamily.
			var cookies = StringUtility.FormatInvariant("__utma={0}.{1}.{2}.{3}.{4}.{5};+__utmv={0}.{6}", hash, visitorId, visitorStartTime, previousSessionStartTime, thisSessionStartTime, sessionCount, statistics.ApplicationFamily);

			// This is set after formatting, so the next run reports this run's start as its
			// previous session.
			preferences.PreviousSessionStartTime = now;
			preferences.Commit();

			return cookies;
		}

		/// <summary>
		/// For pairs ("OS version", x) and ("App version", y), the result is "8(1!OS version*2!App
		/// version)9(1!x*2!y)11(1!2*2!2)". Slots are numbered from 1, and every slot in the 11
		/// group gets the value 2. With an empty input, the result is "8()9()11()".
		/// </summary>
		static string CreateCustomVariableData(IEnumerable<KeyValuePair<string, string>> customVariables)
		{
			var customVariableList = customVariables.ToList();

			var sb = new StringBuilder("8(");
			sb.Append(StringUtility.Join(customVariableList.Select((p, i) => StringUtility.FormatInvariant("{0}!{1}", i + 1, EncodeValue(p.Key))), "*"));
			sb.Append(")9(");
			sb.Append(StringUtility.Join(customVariableList.Select((p, i) => StringUtility.FormatInvariant("{0}!{1}", i + 1, EncodeValue(p.Value))), "*"));
			sb.Append(")11(");
			sb.Append(StringUtility.Join(customVariableList.Select((p, i) => StringUtility.FormatInvariant("{0}!{1}", i + 1, 2)), "*"));
			sb.Append(")");

			return sb.ToString();
		}

		/// <summary>
		/// The apostrophe is replaced first. Otherwise the apostrophes added by the later
		/// replacements would be escaped again. For example, "a*b)" becomes "a'2b'1".
		/// </summary>
		private static string EncodeValue(string text)
		{
			if (string.IsNullOrEmpty(text))
				return "";

			text = text.Replace("'", "'0");
			text = text.Replace(")", "'1");
			text = text.Replace("*", "'2");
			text = text.Replace("!", "'3");
			return text;
		}

		/// <summary>
		/// The DateTime converts to a DateTimeOffset at offset zero, and the division truncates to
		/// whole seconds. For example, 1970-01-01 00:01:30.9 UTC gives 90.
		/// </summary>
		static long GetUnixTime(DateTimeOffset time)
		{
			var elapsed = time - new DateTime(1970, 1, 1, 0, 0, 0, global::System.DateTimeKind.Utc);
			return elapsed.Ticks / global::System.TimeSpan.TicksPerSecond;
		}

		/// <summary>
		/// The result is always in the range 1 to int.MaxValue. int.MinValue has no positive
		/// negation, so it maps to int.MaxValue, and 0 maps to 1.
		/// </summary>
		static int GetRandomPositiveInteger()
		{
			var val = BitConverter.ToInt32(RandomNumberGeneratorUtility.GetBytes(4), 0);
			if (val == int.MinValue)
				return int.MaxValue;
			else if (val < 0)
				return -val;
			else if (val == 0)
				return 1;
			else
				return val;
		}

		/// <summary>
		/// The name is appended as is and only the value is escaped. "&amp;" goes before every
		/// parameter except the first.
		/// </summary>
		internal static void AddParameter(StringBuilder sb, string name, string value)
		{
			if (sb.Length != 0)
				sb.Append('&');
			sb.Append(name);
			sb.Append('=');
			sb.Append(Uri.EscapeDataString(value));
		}

		/// <summary>
		/// Always prepends "&amp;" because the URL already carries a query string from the base
		/// URL.
		/// </summary>
		private static void AddParameter(ref string url, string name, string value)
		{
			url += "&" + name + "=" + Uri.EscapeDataString(value);
		}

		/// <summary>
		/// Hashes the host name after its first '.'. If there is no '.', IndexOf returns -1 and the
		/// whole name is used. Characters are processed from last to first. The constant depends
		/// only on c_hostName, so every run produces the same value.
		/// </summary>
		static int GetDomainHash()
		{
			var domainName = c_hostName.Substring(c_hostName.IndexOf('.') + 1);

			int hash = 0;
			for (int i = domainName.Length - 1; i >= 0; i--)
			{
				var ch = domainName[i];
				hash = ((hash << 6) & 268435455) + ch + (ch << 14);
				var leftBit = hash & 0xfe00000;
				hash = leftBit != 0 ? (hash ^ (leftBit >> 21)) : hash;
			}

			return hash;
		}

		class GoogleAnalyticsData
		{
			public GoogleAnalyticsData(IHttpWebRequestFactory webRequestFactory, IGoogleAnalyticsStatisticsProvider statistics, string baseUrl, string customVariables, NewGoogleAnalyticsClient newClient)
			{
				m_webRequestFactory = webRequestFactory;
				m_statistics = statistics;
				m_baseUrl = baseUrl;
				m_customVariables = customVariables;
				m_newClient = newClient;
				m_events = new Queue<GoogleAnalyticsEvent>();
				// This null entry is what makes SendNextRequest's first request carry no event.
				m_events.Enqueue(null);
			}

			public IHttpWebRequestFactory WebRequestFactory
			{
				get { return m_webRequestFactory; }
			}

			public IGoogleAnalyticsStatisticsProvider Statistics
			{
				get { return m_statistics; }
			}

			public string BaseUrl
			{
				get { return m_baseUrl; }
			}

			public string CustomVariables
			{
				get { return m_customVariables; }
			}

			public NewGoogleAnalyticsClient NewClient
			{
				get { return m_newClient; }
			}

			public Queue<GoogleAnalyticsEvent> Events
			{
				get { return m_events; }
			}

			/// <summary>
			/// Replaced by SendNextRequest before each BeginGetResponse and read by the callback.
			/// </summary>
			public HttpWebRequest WebRequest { get; set; }

			readonly string m_baseUrl;
			readonly string m_customVariables;
			readonly NewGoogleAnalyticsClient m_newClient;
			readonly IHttpWebRequestFactory m_webRequestFactory;
			readonly IGoogleAnalyticsStatisticsProvider m_statistics;
			readonly Queue<GoogleAnalyticsEvent> m_events;
		}

		class GoogleAnalyticsEvent
		{
			public GoogleAnalyticsEvent(string category, string action, string label, int value)
			{
				m_category = category;
				m_action = action;
				m_label = label;
				m_value = value;
			}

			public string Category
			{
				get { return m_category; }
			}

			public string Action
			{
				get { return m_action; }
			}

			public string Label
			{
				get { return m_label; }
			}

			public int Value
			{
				get { return m_value; }
			}

			readonly string m_category;
			readonly string m_action;
			readonly string m_label;
			readonly int m_value;
		}

		const string c_hostName = "desktop4.vendor.example";

		/// <summary>
		/// The analytics host, from the "GoogleAnalyticsBaseUri" setting; by default the Google Analytics host.
		/// </summary>
		internal static string AnalyticsBaseUri
		{
			get { return global::System.Configuration.ConfigurationManager.AppSettings["GoogleAnalyticsBaseUri"] ?? "https://ssl.google-analytics.com/"; }
		}
	}
}
