// Stand-in for the maker's resource-view tracking service, as Lorvinix.ResourceViewTracking.Client (063) calls it:
// POST submit takes the tracked sources and answers 204.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// Keeps each submitted TrackedSourcesDto in <see cref="Submitted"/>; a body without "Sources" is 400.
	/// </summary>
	public sealed class ResourceViewTrackingHandler : ServiceHandler
	{
		public List<JObject> Submitted { get; } = new List<JObject>();

		protected override ServiceReply Handle(ServiceRequest request)
		{
			if (request.Method != "POST" || request.Path != "submit")
				return null;
			var sources = request.Json as JObject;
			if (sources?.GetValue("sources", System.StringComparison.OrdinalIgnoreCase) is JArray == false)
				return ServiceReply.Error(400, "Sources are required.");
			lock (Submitted)
				Submitted.Add(sources);
			return new ServiceReply(204);
		}
	}
}
