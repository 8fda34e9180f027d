/*
 * ValidateCore checks the id through ConvertIdToGuid, which parses the id and formats it back
 * again. Equivalence compares title, XML and references, and the private copy constructor carries
 * all three into a clone.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Handouts
{
	/// <summary>
	/// Sync item for a handout document: its title, XML and the references it names. Its id is a GUID in the canonical dashed lowercase form.
	/// </summary>
	public sealed class HandoutSyncItem : SyncItem
	{
		public HandoutSyncItem()
		{
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("xml", NullValueHandling = NullValueHandling.Ignore)]
		public string Xml { get; set; }

		[JsonProperty("references", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> References { get; set; }

		public static string ConvertGuidToId(Guid guid)
		{
			return guid.ToString();
		}

		public static Guid ConvertIdToGuid(string id)
		{
			Guid guid;
			// The round trip also refuses any id that parses but differs from the string that
			// ToString writes back for the same GUID.
			if (!GuidUtility.TryParse(id, out guid) || id != ConvertGuidToId(guid))
				throw new SyncItemException("ID must be a GUID in the default format.");
			return guid;
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as HandoutSyncItem;
			return that != null && that.Title == Title && that.Xml == Xml && that.References.AreEqual(References);
		}

		protected override SyncItem CloneCore()
		{
			return new HandoutSyncItem(this);
		}

		protected override void ValidateCore()
		{
			ConvertIdToGuid(Id);
		}

		private HandoutSyncItem(HandoutSyncItem item)
			: base(item)
		{
			Title = item.Title;
			Xml = item.Xml;
			// The References collection is the same instance as the source's and is not copied.
			References = item.References;
		}
	}
}
