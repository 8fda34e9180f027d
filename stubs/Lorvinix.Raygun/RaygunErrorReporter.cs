// Stands in for Lorvinix.Raygun: the Raygun error reporter and its client settings. Nothing is sent anywhere (there is
// no Raygun service here): a report is dropped once its custom data providers have been asked for their data.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lorvinix.ErrorReporting;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Lorvinix.Raygun
{
	/// <summary>The settings of a Raygun client.</summary>
	public sealed class RaygunClientSettings
	{
		public string ApiKey { get; set; }

		public Func<bool> IsOnline { get; set; }

		public Func<string> GetUserId { get; set; }
	}

	/// <summary>An error reporter that would send reports to Raygun, storing them in a local database meanwhile.</summary>
	public sealed class RaygunErrorReporter : IErrorReporter
	{
		RaygunErrorReporter(RaygunClientSettings settings) => m_settings = settings;

		public static RaygunErrorReporter Create(ConnectorProviderFactory factory, RaygunClientSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException(nameof(settings));
			return new RaygunErrorReporter(settings);
		}

		public Task ReportAsync(ErrorReportError error)
		{
			Func<Dictionary<string, object>>[] providers;
			lock (m_providers)
				providers = m_providers.ToArray();
			foreach (var provider in providers)
				provider();
			return Task.FromResult(0);
		}

		public IDisposable AddCustomDataProvider(Func<Dictionary<string, object>> provider)
		{
			lock (m_providers)
				m_providers.Add(provider);
			return Scope.Create(() =>
			{
				lock (m_providers)
					m_providers.Remove(provider);
			});
		}

		readonly RaygunClientSettings m_settings;
		readonly List<Func<Dictionary<string, object>>> m_providers = new List<Func<Dictionary<string, object>>>();
	}
}
