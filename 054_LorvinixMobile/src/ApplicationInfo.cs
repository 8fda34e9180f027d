using System.Configuration;

namespace Lorvinix.Mobile
{
	/// <summary>
	/// What the app tells the services about itself: its name, its user agent and its OAuth consumer.
	/// </summary>
	public class ApplicationInfo
	{
		public ApplicationInfo(string applicationName, string userAgent)
		{
			ApplicationName = applicationName;
			UserAgent = userAgent;
		}

		public string ApplicationName { get; }

		public string UserAgent { get; }

		/// <summary>
		/// The OAuth consumer token and secret, from the app's configuration ("ConsumerToken", "ConsumerSecret");
		/// empty when it names none.
		/// </summary>
		public ConsumerInfo GetConsumerInfo()
		{
			return new ConsumerInfo(ConfigurationManager.AppSettings["ConsumerToken"] ?? "", ConfigurationManager.AppSettings["ConsumerSecret"] ?? "");
		}

		public sealed class ConsumerInfo
		{
			public ConsumerInfo(string token, string secret)
			{
				Token = token;
				Secret = secret;
			}

			public string Token { get; }

			public string Secret { get; }
		}
	}
}
