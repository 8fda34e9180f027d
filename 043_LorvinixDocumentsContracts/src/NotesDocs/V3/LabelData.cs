/*
 * A named label with optional attributes, serialized with nulls left out.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Lorvinix.Documents.Contracts.Labels.V1;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
	public sealed class LabelData : IHasEquivalence<LabelData>
	{
		[JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
		public string Name { get; set; }

		[JsonProperty("attributes", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<LabelAttributeData> Attributes { get; set; }

		/// <summary>
		/// Each attribute is cloned on its own, so the copy can change without touching this label;
		/// a null list stays null.
		/// </summary>
		public LabelData Clone()
		{
			return new LabelData
			{
				Name = this.Name,
				Attributes = Attributes == null ? null : Attributes.Select(x => x.Clone()).ToReadOnlyCollection()
			};
		}

		/// <summary>
		/// The name must match, and the attribute sequences must match in order.
		/// </summary>
		public bool IsEquivalentTo(LabelData other)
		{
			return other != null &&
				other.Name == this.Name &&
				other.Attributes.AreSequencesEquivalent(Attributes);
		}
	}
}
