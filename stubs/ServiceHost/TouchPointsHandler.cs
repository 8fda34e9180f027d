// Stand-in for the maker's usage-events (TouchPoints) service, as 067/068's TouchPointsProxy ("v2/Events",
// "v2/GetConfiguration") and 070's TouchPointsLogV2Client ("eventswithregistration", "fullevents", "batch",
// "getconfiguration") call it. It keeps what it receives in memory and answers the configuration calls with
// the capture ratio it is given.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// Every route is a JSON POST. The event routes take {"Events":[…]} and keep each event; the
	/// configuration routes take {"RegistrationId","EventType"} (both required) and answer the ratio,
	/// as a configuration object under "v2/" and as a bare number for the log client.
	/// </summary>
	public sealed class TouchPointsHandler : ServiceHandler
	{
		/// <summary>
		/// The fraction of sessions the clients are told to record.
		/// </summary>
		public double RatioTelemetrySessionsCaptured { get; set; } = 0.2;

		/// <summary>
		/// What a route (lower case, e.g. "v2/events") has received so far: its events, or the
		/// application properties of its configuration calls.
		/// </summary>
		public IReadOnlyList<JObject> Received(string route)
		{
			lock (m_received)
				return m_received.TryGetValue(route, out var items) ? items.ToList() : new List<JObject>();
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			string route = request.Path.ToLowerInvariant();
			var body = request.Json as JObject;
			if (request.Method != "POST")
				return null;

			switch (route)
			{
			case "v2/events":
			case "eventswithregistration":
			case "fullevents":
			case "batch":
				if (!(body?.GetValue("Events", StringComparison.OrdinalIgnoreCase) is JArray events))
					return ServiceReply.Error(400, "The request has no events.");
				Add(route, events.OfType<JObject>());
				return route == "v2/events" ? new ServiceReply(204) : new ServiceReply(200, new JObject { ["OK"] = true });
			case "v2/getconfiguration":
			case "getconfiguration":
				if (body == null || new[] { "RegistrationId", "EventType" }.Any(x => body.GetValue(x, StringComparison.OrdinalIgnoreCase)?.Type is null or JTokenType.Null))
					return ServiceReply.Error(400, "RegistrationId and EventType are required.");
				Add(route, new[] { body });
				return new ServiceReply(200, route == "v2/getconfiguration"
					? new JObject { ["RatioTelemetrySessionsCaptured"] = RatioTelemetrySessionsCaptured }
					: new JValue(RatioTelemetrySessionsCaptured));
			}
			return null;
		}

		private void Add(string route, IEnumerable<JObject> items)
		{
			lock (m_received)
			{
				if (!m_received.TryGetValue(route, out var list))
					m_received.Add(route, list = new List<JObject>());
				list.AddRange(items);
			}
		}

		readonly Dictionary<string, List<JObject>> m_received = new Dictionary<string, List<JObject>>();
	}
}
