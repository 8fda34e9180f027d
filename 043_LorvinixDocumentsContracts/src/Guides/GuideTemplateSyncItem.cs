using System;
using Sytato.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Guides
{
	/// <summary>
	/// Sync item for a user guide template; its id is the template name.
	/// </summary>
	public sealed class GuideTemplateSyncItem : SyncItem
	{
		public GuideTemplateSyncItem()
		{
		}

		[JsonProperty("xml", NullValueHandling = NullValueHandling.Ignore)]
		public string Xml { get; set; }

		/// <summary>
		/// The name (and id) of a new template, made from a fresh GUID in its default form.
		/// </summary>
		public static string ConvertGuidToId(Guid guid)
		{
			return guid.ToString();
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as GuideTemplateSyncItem;
			return that != null && that.Xml == Xml;
		}

		protected override SyncItem CloneCore()
		{
			return new GuideTemplateSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// SyncItem.Validate already requires an id; nothing more is checked.
		}

		private GuideTemplateSyncItem(GuideTemplateSyncItem item)
			: base(item)
		{
			Xml = item.Xml;
		}
	}
}
