/*
 * Defines the synced record for a saved syntax search, holding only a title and its XML content,
 * and uses the same GUID-based ID conversion as the shortcut record. Equivalence, cloning and
 * validation come through the SyncItem overrides, and SyntaxSearchesMigrationUtility reads
 * DefaultRankGap to space ranks.
 */
using System;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.SyntaxSearches
{
	public sealed class SyntaxSearchSyncItem : SyncItem, IHasTitle
	{
		public const string ServiceName = "SyntaxSearches";

		public SyntaxSearchSyncItem()
		{
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("xml", NullValueHandling = NullValueHandling.Ignore)]
		public string Xml { get; set; }

		public static string ConvertGuidToId(Guid guid)
		{
			return guid.ToLowerNoDashString();
		}

		public static Guid ConvertIdToGuid(string id)
		{
			Guid? guid = TryConvertIdToGuid(id);
			if (guid == null)
				throw new SyncItemException("ID must be a GUID in the default format.");
			return guid.Value;
		}

		public static Guid? TryConvertIdToGuid(string id)
		{
			Guid temp;
			// Round-trip test: only an id equal to the lower no-dash form of the GUID it parses to
			// is accepted; anything else gives null.
			return (GuidUtility.TryParse(id, out temp) && id == temp.ToLowerNoDashString())
						 ? temp : (Guid?)null;
		}

		public SyntaxSearchSyncItem Clone()
		{
			return (SyntaxSearchSyncItem)CloneCore();
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			SyntaxSearchSyncItem otherItem = other as SyntaxSearchSyncItem;
			return otherItem != null
						 && Title == otherItem.Title
						 && Xml == otherItem.Xml;
		}

		protected override SyncItem CloneCore()
		{
			return new SyntaxSearchSyncItem(this);
		}

		/// <summary>
		/// Title may be empty but not null, while Xml must be non-empty; the first failing check
		/// throws.
		/// </summary>
		protected override void ValidateCore()
		{
		    if (Title == null)
		    {
		        throw new SyncItemException("SyntaxSearch must have a title");
		    }

		    if (Xml.IsNullOrEmpty())
		    {
		        throw new SyncItemException("SyntaxSearch must have an xml content");
		    }
		}

	    /// <summary>
	    /// Both fields are immutable strings, so copying them gives an independent clone.
	    /// </summary>
	    private SyntaxSearchSyncItem(SyntaxSearchSyncItem source)
			: base(source)
		{
			this.Title = source.Title;
			this.Xml = source.Xml;
		}

		public static readonly long DefaultRankGap = 1000000000;
	}
}
