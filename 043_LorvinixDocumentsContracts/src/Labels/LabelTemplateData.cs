using System.Collections.ObjectModel;
using Sytato.Utility;
using Lorvinix.Documents.Contracts.Labels.V1;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Labels
{
	/// <summary>
	/// The label a highlighting style applies: its name, whether to prompt for attributes, and the attributes.
	/// </summary>
	public sealed class LabelTemplateData : IHasEquivalence<LabelTemplateData>
	{
		[JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
		public string Name { get; set; }

		[JsonProperty("shouldPrompt")]
		public bool ShouldPrompt { get; set; }

		[JsonProperty("attributes", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<LabelAttributeData> Attributes { get; set; }

		public bool IsEquivalentTo(LabelTemplateData other)
		{
			return other != null && other.Name == Name && other.ShouldPrompt == ShouldPrompt && Attributes.AreSequencesEquivalent(other.Attributes);
		}
	}
}
