/*
 * A resource fills in a mutable LibraryCatalogSubmitRecordInfo, and LibraryCatalogRecord turns it
 * into the form the catalog keeps. Titles become plain strings, absent sequences become empty
 * read-only lists, and the edition is worked out from the traits. Every field the record takes
 * from the info has a getter only, so it stays fixed after construction. Ratings, tags, dates,
 * availability and licence are settable and start empty or default until the catalog fills them
 * in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A record as a resource submits it to the library catalog (see <see cref="Resource.GetLibraryCatalogInfo"/>).
	/// </summary>
	public sealed class LibraryCatalogSubmitRecordInfo
	{
		public string ResourceId { get; set; }
		public IEnumerable<string> AlternateResourceIds { get; set; }
		public string Version { get; set; }
		public string Type { get; set; }
		public LanguageName MetadataLanguage { get; set; }
		public SortableTitle Title { get; set; }
		public string AbbreviatedTitle { get; set; }
		public IEnumerable<SortableTitle> AlternativeTitles { get; set; }
		public IEnumerable<string> AlternativeAbbreviatedTitles { get; set; }
		public SortableTitle SeriesTitle { get; set; }
		public IEnumerable<string> Authors { get; set; }
		public IEnumerable<string> Subjects { get; set; }
		public IEnumerable<LanguageName> Languages { get; set; }
		public IEnumerable<string> Publishers { get; set; }
		public IEnumerable<string> Traits { get; set; }
		public IEnumerable<RichTextElement> Description { get; set; }
		public string Copyright { get; set; }
		public IEnumerable<RichTextElement> ExtendedCopyright { get; set; }
		public string PublicationDate { get; set; }
		public string ElectronicPublicationDate { get; set; }
		public IDictionary<string, string> CitationFields { get; set; }
		public IEnumerable<ResourceMilestoneIndexInfo> MilestoneIndexes { get; set; }
		public IEnumerable<DataTypeReference> ReferenceSupersets { get; set; }
		public byte[] Image { get; set; }
		public bool IsHidden { get; set; }
	}

	/// <summary>
	/// One record of the library catalog, as <see cref="LibraryCatalog"/> stores it.
	/// </summary>
	internal sealed class LibraryCatalogRecord
	{
		/// <summary>
		/// info must not be null, because every field is read from it. Each sequence is copied into
		/// a new list by ReadOnly, so later changes to the submitted sequences do not reach the
		/// record.
		/// </summary>
		public LibraryCatalogRecord(long nRecordId, LibraryCatalogSubmitRecordInfo info)
		{
			RecordId = nRecordId;
			ResourceId = info.ResourceId;
			Version = info.Version;
			Type = info.Type;
			MetadataLanguage = info.MetadataLanguage;
			// A null title is stored as "", so Title is never null.
			Title = TitleText(info.Title);
			AbbreviatedTitle = info.AbbreviatedTitle ?? "";
			// Each alternative title goes through TitleText before being collected, so a null
			// entry becomes "".
			AlternativeTitles = ReadOnly(info.AlternativeTitles.EmptyIfNull().Select(TitleText));
			AlternativeAbbreviatedTitles = ReadOnly(info.AlternativeAbbreviatedTitles);
			Series = TitleText(info.SeriesTitle);
			Authors = ReadOnly(info.Authors);
			Subjects = ReadOnly(info.Subjects);
			Languages = ReadOnly(info.Languages);
			Publishers = ReadOnly(info.Publishers);
			Traits = ReadOnly(info.Traits);
			Description = ReadOnly(info.Description);
			Copyright = info.Copyright;
			ExtendedCopyright = ReadOnly(info.ExtendedCopyright);
			PublicationDate = info.PublicationDate ?? "";
			ElectronicPublicationDate = info.ElectronicPublicationDate ?? "";
			// ReadOnlyDictionary wraps the submitted dictionary rather than copying it, so later
			// changes to info.CitationFields show through this property. With null submitted, it
			// wraps a new empty dictionary.
			CitationFields = new ReadOnlyDictionary<string, string>(info.CitationFields ?? new Dictionary<string, string>());
			MilestoneIndexes = ReadOnly(info.MilestoneIndexes);
			ReferenceSupersets = ReadOnly(info.ReferenceSupersets);
			// The record keeps the same array instance as the info, not a copy.
			Image = info.Image;
			IsHidden = info.IsHidden;
			// Must come after Traits is assigned, since the edition is read from the stored
			// traits.
			Edition = ResourceInfoUtility.GetEditionFromTraits(Traits);
			// Tags start as empty lists and the ratings and dates start as null. IsAvailable
			// starts true until the catalog sets otherwise.
			CommunityTags = ReadOnly<CommunityTag>(null);
			UserTags = ReadOnly<string>(null);
			IsAvailable = true;
		}

		public long RecordId { get; }
		public string ResourceId { get; }
		public string Version { get; }
		public string Type { get; }
		public LanguageName MetadataLanguage { get; }
		public string Title { get; }
		public string UserTitle { get; set; }
		public string AbbreviatedTitle { get; }
		public string UserAbbreviatedTitle { get; set; }
		public ReadOnlyCollection<string> AlternativeTitles { get; }
		public ReadOnlyCollection<string> AlternativeAbbreviatedTitles { get; }
		public string Series { get; }
		public string UserSeries { get; set; }
		public ReadOnlyCollection<string> Authors { get; }
		public ReadOnlyCollection<string> Subjects { get; }
		public ReadOnlyCollection<LanguageName> Languages { get; }
		public ReadOnlyCollection<string> Publishers { get; }
		public ReadOnlyCollection<string> Traits { get; }
		public ReadOnlyCollection<RichTextElement> Description { get; }
		public string Copyright { get; }
		public ReadOnlyCollection<RichTextElement> ExtendedCopyright { get; }
		public string PublicationDate { get; }
		public string ElectronicPublicationDate { get; }
		public IDictionary<string, string> CitationFields { get; }
		public ReadOnlyCollection<ResourceMilestoneIndexInfo> MilestoneIndexes { get; }
		public ReadOnlyCollection<DataTypeReference> ReferenceSupersets { get; }
		public byte[] Image { get; }
		public bool IsHidden { get; set; }
		public BookEdition Edition { get; }
		public double? CommunityRating { get; set; }
		public long? CommunityRatingCount { get; set; }
		public double? UserRating { get; set; }
		public ReadOnlyCollection<CommunityTag> CommunityTags { get; set; }
		public ReadOnlyCollection<string> UserTags { get; set; }
		public DateTimeOffset? PurchaseDate { get; set; }
		public DateTimeOffset? LastUpdated { get; set; }
		public DateTimeOffset? Added { get; set; }
		public long RevisionNumber { get; set; }
		public bool IsAvailable { get; set; }
		public ResourceAvailability Availability { get; set; }
		public bool IsDataset { get; set; }
		public LicenseStatus LicenseStatus { get; set; }

		/// <summary>
		/// The cast to object makes this a reference null check, bypassing any == operator
		/// SortableTitle may overload. A null ToString result also gives "".
		/// </summary>
		private static string TitleText(SortableTitle title)
		{
			return (object) title == null ? "" : title.ToString() ?? "";
		}

		/// <summary>
		/// A null sequence gives an empty collection rather than null, so callers can enumerate
		/// every collection field without checks. For example, Authors null gives Count 0, and
		/// ["A", "B"] gives a two-item copy.
		/// </summary>
		private static ReadOnlyCollection<T> ReadOnly<T>(IEnumerable<T> seq)
		{
			return (seq ?? Enumerable.Empty<T>()).ToList().AsReadOnly();
		}
	}
}
