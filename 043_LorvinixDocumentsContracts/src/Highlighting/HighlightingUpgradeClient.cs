using System;
using System.Collections.ObjectModel;
using Lorvinix.Documents.Contracts.Labels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sytato.Utility.Json.Web;

namespace Lorvinix.Documents.Contracts.Highlighting
{
	/// <summary>
	/// Reads the data that brings highlighting styles synced under contract version 1 to version 2: each
	/// style's label template and extra JSON, which version 1 did not carry.
	/// </summary>
	public sealed class HighlightingUpgradeClient : JsonWebServiceClientBase
	{
		public HighlightingUpgradeClient(Uri baseUri, JsonWebServiceClientSettings clientSettings)
			: base(baseUri, clientSettings)
		{
		}

		/// <summary>
		/// The page after the milestone (null for the first); a partial page has more after it.
		/// </summary>
		public GetUpgradeDataResponse GetUpgradeData(string milestone)
		{
			return CreateRequest<GetUpgradeDataResponse>("styles/sync/upgradedata", new { milestone }).GetResponse();
		}

		public sealed class GetUpgradeDataResponse
		{
			public HighlightingUpgradeData OK { get; set; }
		}
	}

	public sealed class HighlightingUpgradeData
	{
		[JsonProperty("milestone", NullValueHandling = NullValueHandling.Ignore)]
		public string Milestone { get; set; }

		[JsonProperty("partial", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool IsPartial { get; set; }

		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<HighlightingStyleUpgradeData> Items { get; set; }
	}

	/// <summary>
	/// The version 2 fields of one style, by its sync item id.
	/// </summary>
	public sealed class HighlightingStyleUpgradeData
	{
		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("labelTemplate", NullValueHandling = NullValueHandling.Ignore)]
		public LabelTemplateData LabelTemplate { get; set; }

		[JsonProperty("extra", NullValueHandling = NullValueHandling.Ignore)]
		public JObject Extra { get; set; }
	}
}
