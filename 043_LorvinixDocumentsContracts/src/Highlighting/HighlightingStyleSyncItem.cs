/*
 * Sync item for a highlighting style that carries a title, palette, format, import date, label
 * template and free-form extra JSON. Validation goes to a temporary V1.HighlightingStyleSyncItem
 * built from the four fields both types share. Equivalence compares every field, the label through
 * AreEquivalent and the extra JSON through deep token equality. Cloning copies each field by
 * assignment, except the extra JSON, which it deep-copies.
 */
using System;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Lorvinix.Documents.Contracts.Labels;
using Lorvinix.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Documents.Contracts.Highlighting
{
	/// <summary>
	/// The current highlighting style sync item: the V1 fields plus the style's label and extra JSON.
	/// Ids and lengths are checked as in <see cref="V1.HighlightingStyleSyncItem"/>.
	/// </summary>
	public sealed class HighlightingStyleSyncItem : SyncItem
	{
		public HighlightingStyleSyncItem()
		{
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("palette", NullValueHandling = NullValueHandling.Ignore)]
		public string Palette { get; set; }

		[JsonProperty("format", NullValueHandling = NullValueHandling.Ignore)]
		public string Format { get; set; }

		[JsonProperty("importDate", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeUtcJsonConverter))]
		public DateTime? ImportDate { get; set; }

		[JsonProperty("label", NullValueHandling = NullValueHandling.Ignore)]
		public LabelTemplateData Label { get; set; }

		[JsonProperty("extra", NullValueHandling = NullValueHandling.Ignore)]
		public JObject Extra { get; set; }

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as HighlightingStyleSyncItem;
			return that != null && that.Title == Title && that.Format == Format && that.Palette == Palette && that.ImportDate == ImportDate
				&& that.Label.AreEquivalent(Label) && JToken.DeepEquals(that.Extra, Extra);
		}

		protected override SyncItem CloneCore()
		{
			return new HighlightingStyleSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// ImportDate, Label and Extra are not passed on, so they are never validated, and any
			// exception that the V1 Validate throws propagates out of this method.
			new V1.HighlightingStyleSyncItem { Id = Id, Title = Title, Palette = Palette, Format = Format }.Validate();
		}

		private HighlightingStyleSyncItem(HighlightingStyleSyncItem item)
			: base(item)
		{
			Title = item.Title;
			Palette = item.Palette;
			Format = item.Format;
			ImportDate = item.ImportDate;
			Label = item.Label;
			// Extra gets its own deep copy, so the two items can change their JSON separately,
			// while Label is assigned and stays shared with the source.
			Extra = item.Extra == null ? null : (JObject)item.Extra.DeepClone();
		}
	}
}
