// Stands in for Mindscape.Raygun4Net's RaygunClient: Attach makes the current client with its API key and
// User is kept on it. Nothing is sent anywhere: there is no crash-reporting service here.
namespace Mindscape.Raygun4Net
{
	public class RaygunClient
	{
		RaygunClient (string apiKey) { ApiKey = apiKey; }

		/// <summary>The client that Attach made, or null before it.</summary>
		public static RaygunClient Current { get; private set; }

		public string ApiKey { get; }

		/// <summary>The user that crash reports would name.</summary>
		public string User { get; set; }

		public static void Attach (string apiKey) => Current = new RaygunClient (apiKey);
	}
}

namespace Mindscape.Raygun4Net.Messages
{
	/// <summary>Placeholder: the app only imports this namespace.</summary>
	public class RaygunMessage { }
}
