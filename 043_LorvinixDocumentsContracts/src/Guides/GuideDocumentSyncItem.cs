using System;
using Sytato.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Guides
{
	/// <summary>
	/// Sync item for a saved guide: its template name, its key (as saved to a string) and its XML.
	/// </summary>
	public sealed class GuideDocumentSyncItem : SyncItem
	{
		public GuideDocumentSyncItem()
		{
		}

		[JsonProperty("templateName", NullValueHandling = NullValueHandling.Ignore)]
		public string TemplateName { get; set; }

		[JsonProperty("key", NullValueHandling = NullValueHandling.Ignore)]
		public string Key { get; set; }

		[JsonProperty("xml", NullValueHandling = NullValueHandling.Ignore)]
		public string Xml { get; set; }

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as GuideDocumentSyncItem;
			return that != null && that.TemplateName == TemplateName && that.Key == Key && that.Xml == Xml;
		}

		protected override SyncItem CloneCore()
		{
			return new GuideDocumentSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// SyncItem.Validate already requires an id; nothing more is checked.
		}

		private GuideDocumentSyncItem(GuideDocumentSyncItem item)
			: base(item)
		{
			TemplateName = item.TemplateName;
			Key = item.Key;
			Xml = item.Xml;
		}
	}
}
