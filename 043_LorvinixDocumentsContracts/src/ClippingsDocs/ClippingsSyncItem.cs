using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
	/// <summary>
	/// A sync item representing a clippings document: its title, the references it collects and its
	/// clippings as item revisions (in the document's order), like the notes document.
	/// </summary>
	public sealed class ClippingsSyncItem : JsonPatchableSyncItem<ClippingsSyncItem>, IHasTitle
	{
		/// <summary>
		/// The name of this service, part of the canonical document id.
		/// </summary>
		public const string ServiceName = "Clippings";

		public ClippingsSyncItem()
		{
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("references", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> References { get; set; }

		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<ClippingsItemRevisionId> Items { get; set; }

		public static Guid ConvertIdToGuid(string documentId)
		{
			return DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);
		}

		public static string ConvertIdToString(Guid id)
		{
			return DocumentSyncUtility.ConvertGuidToDocumentId(ServiceName, id);
		}

		/// <summary>
		/// Drops the references, clippings and patch state; the title stays, as a full item needs one.
		/// </summary>
		public override void ClearContent()
		{
			References = null;
			Items = null;
			Patch = null;
			PatchCheck = null;
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			if (!base.IsEquivalentToCore(other))
				return false;

			var that = other as ClippingsSyncItem;
			return that != null
				&& that.Title == Title
				&& EnumerableUtility.AreEqual(that.References, References)
				&& EnumerableUtility.AreEqual(that.Items, Items, Equivalence.GetEqualityComparer<ClippingsItemRevisionId>());
		}

		protected override SyncItem CloneCore()
		{
			return new ClippingsSyncItem(this);
		}

		protected override void ValidateCore()
		{
			if (ConvertIdToString(ConvertIdToGuid(Id)) != Id)
				throw new SyncItemException("Id does not round-trip.");
			if (!IsPatch() && Title == null)
				throw new SyncItemException("Title must not be null");
		}

		private ClippingsSyncItem(ClippingsSyncItem source)
			: base(source)
		{
			Title = source.Title;
			References = source.References;
			Items = source.Items.IfNotNull(x => x.Select(r => r.Clone()).ToList().AsReadOnly());
			Patch = source.Patch.IfNotNull(x => x.Clone());
			PatchCheck = source.PatchCheck;
		}
	}
}
