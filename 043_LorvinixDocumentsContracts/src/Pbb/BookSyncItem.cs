/*
 * Holds a personal book's sync state. Language goes to and from JSON through the private
 * LanguageText property. Equivalence compares every field. Cloning shares collections and arrays
 * by reference but deep-copies Metadata. Beyond the base id check, validation imposes no rules.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Pbb
{
	/// <summary>
	/// Sync item for a personal book: its source files, descriptive fields, cover, metadata and the
	/// article contexts of its last compile.
	/// </summary>
	public sealed class BookSyncItem : SyncItem
	{
		public BookSyncItem()
		{
		}

		/// <summary>
		/// A null collection leaves the member out of the JSON.
		/// </summary>
		[JsonProperty("paths", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> Paths { get; set; }

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("authors", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> Authors { get; set; }

		[JsonProperty("description", NullValueHandling = NullValueHandling.Ignore)]
		public string Description { get; set; }

		/// <summary>
		/// Sent as its full tag (see <see cref="LanguageText"/>).
		/// </summary>
		[JsonIgnore]
		public LanguageName Language { get; set; }

		[JsonProperty("copyright", NullValueHandling = NullValueHandling.Ignore)]
		public string Copyright { get; set; }

		[JsonProperty("resourceType", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceType { get; set; }

		/// <summary>
		/// Newtonsoft.Json writes a byte array as a base64 string.
		/// </summary>
		[JsonProperty("coverImage", NullValueHandling = NullValueHandling.Ignore)]
		public byte[] CoverImage { get; set; }

		[JsonProperty("compiledDate", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset? CompiledDate { get; set; }

		[JsonProperty("metadata", NullValueHandling = NullValueHandling.Ignore)]
		public BookMetadata Metadata { get; set; }

		/// <summary>
		/// Keys and values are compared with default ordinal string equality in IsEquivalentToCore.
		/// </summary>
		[JsonProperty("articleContexts", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyDictionary<string, string> ArticleContexts { get; set; }

		/// <summary>
		/// The JSON form of <see cref="Language"/>; a missing or invalid tag reads as the neutral language.
		/// </summary>
		[JsonProperty("language", NullValueHandling = NullValueHandling.Ignore)]
		private string LanguageText
		{
			// The neutral language is written as null, so it is dropped from the JSON rather than
			// sent as a tag.
			get { return Language == LanguageName.Neutral ? null : Language.FullName; }
			// A tag that LanguageName.TryCreate rejects, returning null, becomes Neutral instead
			// of failing deserialization.
			set { Language = LanguageName.TryCreate(value) ?? LanguageName.Neutral; }
		}

		/// <summary>
		/// The dictionary check uses EqualityComparer&lt;string&gt;.Default, so key and value case
		/// both matter. CompiledDate is compared with DateTimeOffset ==, which compares instants:
		/// 10:00+01:00 equals 09:00+00:00.
		/// </summary>
		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as BookSyncItem;
			return that != null && Paths.AreEqual(that.Paths) && that.Title == Title && Authors.AreEqual(that.Authors)
				&& that.Description == Description && that.Language == Language && that.Copyright == Copyright
				&& that.ResourceType == ResourceType && CoverImage.AreEqual(that.CoverImage) && that.CompiledDate == CompiledDate
				&& Metadata.AreEquivalent(that.Metadata)
				&& DictionaryUtility.AreEqual(ArticleContexts, that.ArticleContexts, EqualityComparer<string>.Default);
		}

		protected override SyncItem CloneCore()
		{
			return new BookSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// SyncItem.Validate already requires an id; nothing more is checked.
		}

		/// <summary>
		/// Only Metadata is cloned. Paths, Authors, CoverImage and ArticleContexts are the same
		/// instances as in the source, so changing the cover bytes in place affects both items.
		/// </summary>
		private BookSyncItem(BookSyncItem item)
			: base(item)
		{
			Paths = item.Paths;
			Title = item.Title;
			Authors = item.Authors;
			Description = item.Description;
			Language = item.Language;
			Copyright = item.Copyright;
			ResourceType = item.ResourceType;
			CoverImage = item.CoverImage;
			CompiledDate = item.CompiledDate;
			Metadata = item.Metadata == null ? null : item.Metadata.Clone();
			ArticleContexts = item.ArticleContexts;
		}
	}
}
