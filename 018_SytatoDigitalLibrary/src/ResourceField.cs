using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A field of a library catalog record (<see cref="ResourceFieldInfo"/> holds its columns).
	/// </summary>
	public enum ResourceField
	{
		ResourceId,
		MetadataLanguage,
		Title,
		TitleSortKey,
		ActualTitle,
		ActualTitleSortKey,
		UserTitle,
		AbbreviatedTitle,
		ActualAbbreviatedTitle,
		UserAbbreviatedTitle,
		Type,
		ResourceDriverName,
		Authors,
		Description,
		Copyright,
		ExtendedCopyright,
		Image,
		ImageUri,
		PublicationDate,
		ElectronicPublicationDate,
		Series,
		UserSeries,
		AlternativeTitles,
		AlternativeAbbreviatedTitles,
		Subjects,
		Languages,
		Publishers,
		Traits,
		CommunityRating,
		UserRating,
		EffectiveRating,
		CommunityTags,
		UserTags,
		Version,
		CitationFields,
		PurchaseDate,
		LastUpdated,
		MilestoneIndexes,
		ReferenceSupersets,
		RevisionNumber,
		Availability,
		IsDataset,
		CommunityRatingCount,
		LastAccessed,
		MostUsedRank,
		Edition,
		SubjectGroups,
		Added,
		SubjectReferences,
		IsAvailable,
		IsHidden,
		// The names the catalog view models ask for (026): the record id, the catalog view's default
		// columns and the fields of resource info and resource-list providers.
		RecordId,
		Record_Id,
		SysTitle,
		AuthorName,
		OriginalPublicationDate,
		StrongsSearchedMobyWordsCount,
		DistinctStrongsSearchedMobyWordsCount,
		SourceText,
		DownloadUrl,
		ClassificationDescription,
		TranslationAbbreviation,
		// 020's documents.
		Properties,
		TitleJson,
		// 025's Bible, text-comparison and reading-plan helpers.
		Scope,
		Kind,
		ID,
		DataTypes,
		Language,
		LanguageId,
		// The further columns and groupings of 019's library catalog view (names only: the records hold none of
		// them, so such a column sorts by record and such a grouping puts every record under "--").
		AuthorNameLast,
		AuthorNameFirst,
		DateCreated,
		EditionInformation,
		Isbn,
		Vendor,
		Topics,
		ResourceFamily,
		// 024's media display reads the media resource's display traits.
		MediaResourceData,
		// 021's parallel passages (asked for, not read).
		PublisherLocation,
		// 021's grammatical-relationship resource selectors (asked for, not read).
		Location,
		VisibilityInfo,
		// 021's word-by-word resources (asked for, not read).
		Class,
	}

	/// <summary>
	/// The set of fields to read for each record (the record id is always read).
	/// </summary>
	public sealed class ResourceFieldSet
	{
		public static readonly ResourceFieldSet None = new ResourceFieldSet();

		public static readonly ResourceFieldSet ResourceId = new ResourceFieldSet(ResourceField.ResourceId);

		public static readonly ResourceFieldSet All = new ResourceFieldSet((ResourceField[]) System.Enum.GetValues(typeof(ResourceField)));

		public ResourceFieldSet(params ResourceField[] fields)
			: this((IEnumerable<ResourceField>) fields)
		{
		}

		public ResourceFieldSet(IEnumerable<ResourceField> fields)
		{
			m_fields = new HashSet<ResourceField>(fields);
		}

		public ReadOnlyCollection<ResourceField> Fields
		{
			get { return m_fields.OrderBy(x => x).ToList().AsReadOnly(); }
		}

		public bool Contains(ResourceField field)
		{
			return m_fields.Contains(field);
		}

		public ResourceFieldSet Union(ResourceFieldSet other)
		{
			return new ResourceFieldSet(m_fields.Concat(other.m_fields));
		}

		public ResourceFieldSet Union(params ResourceField[] fields)
		{
			return Union((IEnumerable<ResourceField>) fields);
		}

		public ResourceFieldSet Union(IEnumerable<ResourceField> fields)
		{
			return new ResourceFieldSet(m_fields.Concat(fields));
		}

		readonly HashSet<ResourceField> m_fields;
	}
}
