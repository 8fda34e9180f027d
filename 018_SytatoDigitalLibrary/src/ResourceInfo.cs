/*
 * Exposes a catalog record's values through a read-only struct, plus helpers that filter records
 * by reference and work out a book's edition. ResourceInfo holds the record and the field set it
 * was read with. Each value getter from RecordId to Edition goes through Record, so a default
 * instance throws on any value, while IsInitialized, ToString, Equals and GetHashCode still work.
 * ResourceInfoUtility reads ResourceInfo values and edition traits, and looks up display names in
 * the resource manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A library catalog record as read with a <see cref="ResourceFieldSet"/>: the record id is always set,
	/// the other members hold the record's values. A default instance is not initialized.
	/// </summary>
	[ObjectiveCVisible]
	public struct ResourceInfo : IEquatable<ResourceInfo>
	{
		internal ResourceInfo(LibraryCatalogRecord record, ResourceFieldSet fields)
		{
			m_record = record;
			// A null field set is stored as None, so an instance built here reports an empty set
			// rather than null.
			m_fields = fields ?? ResourceFieldSet.None;
		}

		public bool IsInitialized { get { return m_record != null; } }

		/// <summary>
		/// True if the record's fields were read (the catalog returned the record).
		/// </summary>
		public bool HasFields { get { return m_record != null; } }

		/// <summary>
		/// The getters below read the record directly and do not check this set, so they return
		/// whatever the record holds, whether or not the field was asked for.
		/// </summary>
		public ResourceFieldSet Fields { get { return m_fields; } }

		public long RecordId { get { return Record.RecordId; } }
		public string ResourceId { get { return Record.ResourceId; } }
		public string Version { get { return Record.Version; } }
		public LanguageName MetadataLanguage { get { return Record.MetadataLanguage; } }
		/// <summary>
		/// The user's override wins: Title is UserTitle when set, else the catalog Title.
		/// AbbreviatedTitle, Series and EffectiveRating follow the same pattern.
		/// </summary>
		public string Title { get { return Record.UserTitle ?? Record.Title; } }
		/// <summary>
		/// Built from the effective Title as an ignore-case invariant-culture sort key, so
		/// "Genesis" and "GENESIS" get the same bytes; a null title gives an empty array.
		/// </summary>
		public byte[] TitleSortKey { get { return SortKey(Title); } }
		public string ActualTitle { get { return Record.Title; } }
		public string UserTitle { get { return Record.UserTitle; } }
		public string AbbreviatedTitle { get { return Record.UserAbbreviatedTitle ?? Record.AbbreviatedTitle; } }
		public string ActualAbbreviatedTitle { get { return Record.AbbreviatedTitle; } }
		public string UserAbbreviatedTitle { get { return Record.UserAbbreviatedTitle; } }
		public string Type { get { return Record.Type; } }
		public ReadOnlyCollection<string> Authors { get { return Record.Authors; } }
		public ReadOnlyCollection<RichTextElement> Description { get { return Record.Description; } }
		public string Copyright { get { return Record.Copyright; } }
		public ReadOnlyCollection<RichTextElement> ExtendedCopyright { get { return Record.ExtendedCopyright; } }
		public byte[] Image { get { return Record.Image; } }
		public string PublicationDate { get { return Record.PublicationDate; } }
		public string ElectronicPublicationDate { get { return Record.ElectronicPublicationDate; } }
		public string Series { get { return Record.UserSeries ?? Record.Series; } }
		public string UserSeries { get { return Record.UserSeries; } }
		public ReadOnlyCollection<string> AlternativeTitles { get { return Record.AlternativeTitles; } }
		public ReadOnlyCollection<string> AlternativeAbbreviatedTitles { get { return Record.AlternativeAbbreviatedTitles; } }
		public ReadOnlyCollection<string> Subjects { get { return Record.Subjects; } }
		public ReadOnlyCollection<LanguageName> Languages { get { return Record.Languages; } }
		public ReadOnlyCollection<string> Publishers { get { return Record.Publishers; } }
		public ReadOnlyCollection<string> Traits { get { return Record.Traits; } }
		public double? CommunityRating { get { return Record.CommunityRating; } }
		public long? CommunityRatingCount { get { return Record.CommunityRatingCount; } }
		public double? UserRating { get { return Record.UserRating; } }
		public double? EffectiveRating { get { return Record.UserRating ?? Record.CommunityRating; } }
		public ReadOnlyCollection<CommunityTag> CommunityTags { get { return Record.CommunityTags; } }
		public ReadOnlyCollection<string> UserTags { get { return Record.UserTags; } }
		/// <summary>
		/// A new read-only wrapper is made on every read; a null map stays null.
		/// </summary>
		public System.Collections.ObjectModel.ReadOnlyDictionary<string, string> CitationFields { get { return Record.CitationFields == null ? null : new System.Collections.ObjectModel.ReadOnlyDictionary<string, string>(Record.CitationFields); } }
		/// <summary>
		/// Converted from the stored offset to local time, so callers do not see the original
		/// offset.
		/// </summary>
		public DateTime? PurchaseDate { get { return Record.PurchaseDate?.LocalDateTime; } }
		public DateTimeOffset? LastUpdated { get { return Record.LastUpdated; } }
		public DateTimeOffset? Added { get { return Record.Added; } }
		public ReadOnlyCollection<ResourceMilestoneIndexInfo> MilestoneIndexes { get { return Record.MilestoneIndexes; } }
		public ReadOnlyCollection<DataTypeReference> ReferenceSupersets { get { return Record.ReferenceSupersets; } }
		public long RevisionNumber { get { return Record.RevisionNumber; } }
		public bool IsAvailable { get { return Record.IsAvailable; } }
		public bool IsHidden { get { return Record.IsHidden; } }
		public BookEdition Edition { get { return Record.Edition; } }

		public bool Equals(ResourceInfo other)
		{
			// Compares the records with ==, so two uninitialized instances are equal; GetHashCode
			// uses RecordId, with 0 for an uninitialized instance.
			return m_record == other.m_record;
		}

		public override bool Equals(object obj)
		{
			return obj is ResourceInfo && Equals((ResourceInfo) obj);
		}

		public override int GetHashCode()
		{
			return m_record == null ? 0 : m_record.RecordId.GetHashCode();
		}

		public override string ToString()
		{
			return m_record == null ? "(uninitialized)" : m_record.ResourceId;
		}

		/// <summary>
		/// Every value getter passes through here, so reading a value of an uninitialized instance
		/// throws InvalidOperationException rather than a NullReferenceException.
		/// </summary>
		private LibraryCatalogRecord Record
		{
			get
			{
				if (m_record == null)
					throw new InvalidOperationException("The ResourceInfo is not initialized.");
				return m_record;
			}
		}

		private static byte[] SortKey(string str)
		{
			return str == null ? new byte[0] : System.Globalization.CultureInfo.InvariantCulture.CompareInfo.GetSortKey(str, System.Globalization.CompareOptions.IgnoreCase).KeyData;
		}

		readonly LibraryCatalogRecord m_record;
		readonly ResourceFieldSet m_fields;
	}

	/// <summary>
	/// A tag that the community gave a resource, with how many users gave it.
	/// </summary>
	public sealed class CommunityTag
	{
		/// <summary>
		/// Stores the name and count as given; nothing here checks them.
		/// </summary>
		public CommunityTag(string strName, int nCount)
		{
			Name = strName;
			Count = nCount;
		}

		public string Name { get; }

		public int Count { get; }
	}

	/// <summary>
	/// The edition of a book, from its "edition:" trait (the display texts are the OurResources entries
	/// CatalogInfoBookEdition{value}).
	/// </summary>
	public enum BookEdition
	{
		/// <summary>
		/// EBook is also what GetEditionFromTraits returns when no edition trait parses.
		/// </summary>
		EBook,
		FacsimileBook,
		LorvinixReader,
		LorvinixResearch,
		PersonalBook,
		Library,
		Missionary,
		Bible,
	}

	public static class ResourceInfoUtility
	{
		/// <summary>
		/// The prefix of the trait that names a book's edition, e.g. "edition:facsimilebook".
		/// </summary>
		public const string EditionTraitPrefix = "edition:";

		/// <summary>
		/// Gets the records whose reference supersets intersect any of the references.
		/// </summary>
		public static IEnumerable<ResourceInfo> GetIntersectingResources(this IEnumerable<ResourceInfo> infos, IEnumerable<DataTypeReference> references)
		{
			// The references are copied into a list first so they are enumerated once, not again
			// for every superset of every record. The filter itself is lazy, so an uninitialized
			// info throws only when the result is enumerated.
			var listReferences = references.ToList();
			return infos.Where(info => info.ReferenceSupersets.Any(superset => listReferences.Any(reference => DataTypeUtility.IntersectsWithConversion(superset, reference))));
		}

		public static BookEdition GetEditionFromTraits(ResourceInfo info)
		{
			return GetEditionFromTraits(info.Traits);
		}

		/// <summary>
		/// Gets the edition its "edition:" trait names; a book without one is an e-book.
		/// </summary>
		public static BookEdition GetEditionFromTraits(IEnumerable<string> traits)
		{
			// The first trait that starts with "edition:" (ordinal, so case-sensitive) and whose
			// rest parses case-insensitively as a BookEdition wins. For example,
			// "edition:FACSIMILEBOOK" gives FacsimileBook, while "edition:unknown" is skipped and
			// the next trait is tried.
			foreach (string strTrait in traits)
			{
				BookEdition edition;
				if (strTrait.StartsWith(EditionTraitPrefix, StringComparison.Ordinal) &&
					Enum.TryParse(strTrait.Substring(EditionTraitPrefix.Length), true, out edition))
					return edition;
			}
			// An empty trait list, or one with no trait that parses, gives EBook.
			return BookEdition.EBook;
		}

		public static string GetBookEditionDisplayNameWithoutSuffix(BookEdition edition)
		{
			// Uses the current culture's resource culture.
			return GetBookEditionDisplayNameWithoutSuffix(edition, Sytato.Globalization.Culture.Current.ResourceCultureInfo);
		}

		/// <summary>
		/// The edition's display name without its product suffix, where there is such a form.
		/// </summary>
		public static string GetBookEditionDisplayNameWithoutSuffix(BookEdition edition, System.Globalization.CultureInfo culture)
		{
			// ResourceManager.GetString returns null for a missing key, so Bible looks up
			// CatalogInfoBookEditionNoSuffixBible and then CatalogInfoBookEditionBible; if both
			// are missing the result is null.
			return OurResources.ResourceManager.GetString("CatalogInfoBookEditionNoSuffix" + edition, culture) ??
				OurResources.ResourceManager.GetString("CatalogInfoBookEdition" + edition, culture);
		}
	}
}
