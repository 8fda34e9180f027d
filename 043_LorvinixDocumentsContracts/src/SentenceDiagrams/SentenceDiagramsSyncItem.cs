/*
 * Syncs a sentence diagram's title and XML, both omitted from JSON when null. It accepts only ids
 * that read back unchanged through Guid.ToString(), and cloning and equivalence both cover the
 * title and the XML.
 */
using System;
using Sytato.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.SentenceDiagrams
{
	/// <summary>
	/// Sync item for a sentence diagram document: its title and XML. Its id is a GUID in the canonical dashed lowercase form.
	/// </summary>
	public sealed class SentenceDiagramsSyncItem : SyncItem
	{
		public SentenceDiagramsSyncItem()
		{
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("xml", NullValueHandling = NullValueHandling.Ignore)]
		public string Xml { get; set; }

		public static string ConvertGuidToId(Guid guid)
		{
			return guid.ToString();
		}

		public static Guid ConvertIdToGuid(string id)
		{
			Guid guid;
			if (!GuidUtility.TryParse(id, out guid) || id != ConvertGuidToId(guid))
				throw new SyncItemException("ID must be a GUID in the default format.");
			return guid;
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as SentenceDiagramsSyncItem;
			// String == compares exact characters, so two diagrams whose XML differs only in
			// whitespace or attribute order count as different.
			return that != null && that.Title == Title && that.Xml == Xml;
		}

		protected override SyncItem CloneCore()
		{
			return new SentenceDiagramsSyncItem(this);
		}

		protected override void ValidateCore()
		{
			ConvertIdToGuid(Id);
		}

		private SentenceDiagramsSyncItem(SentenceDiagramsSyncItem item)
			: base(item)
		{
			Title = item.Title;
			Xml = item.Xml;
		}
	}
}
