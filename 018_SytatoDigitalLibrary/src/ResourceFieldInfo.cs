/*
 * Static table mapping each ResourceField to the SQL expressions for its value, its sort key and,
 * for multi-valued fields, a separate group table with id, value and sort columns. A field's value
 * may be a plain column, a coalesce that prefers a user-set value over the stored one, or a
 * subquery. The private constructors each chain to one full constructor that fills the unused
 * parts with null or false. The static constructor builds the whole table once and exposes it as a
 * list sorted by field.
 */
using System.Collections.Generic;

namespace Sytato.DigitalLibrary
{
	sealed class ResourceFieldInfo
	{
		/// <summary>
		/// Set only for fields stored outside the records table; when set, ColumnName is already
		/// qualified with it.
		/// </summary>
		public string? TableName => m_strTableName;
		public string ColumnName => m_strColumnName;
		public string? RecordsTableSortColumnName => m_strRecordsTableSortColumnName;
		public string? GroupTableName => m_strGroupTableName;
		public string? GroupTableIdColumnName => m_strGroupTableIdColumnName;
		public string? GroupTableValueColumnName => m_strGroupTableValueColumnName;
		public string? GroupTableSortColumnName => m_strGroupTableSortColumnName;
		/// <summary>
		/// True only for the ResourceId, MetadataLanguage, Type and Languages entries in the table
		/// below.
		/// </summary>
		public bool UseStringCache => m_bUseStringCache;

		/// <summary>
		/// Single-column form: the column doubles as its own sort expression, with no group table,
		/// no table prefix and no string cache.
		/// </summary>
		private ResourceFieldInfo(string strRecordsTableColumnName)
			: this(strRecordsTableColumnName, strRecordsTableColumnName, null, null, null, null, null, false)
		{
		}

		/// <summary>
		/// Same as the single-column form but lets the string-cache flag be set.
		/// </summary>
		private ResourceFieldInfo(string strRecordsTableColumnName, bool bUseStringCache)
			: this(strRecordsTableColumnName, strRecordsTableColumnName, null, null, null, null, null, bUseStringCache)
		{
		}

		/// <summary>
		/// Takes a separate sort expression, as Title does with its sort-key coalesce.
		/// </summary>
		private ResourceFieldInfo(string strRecordsTableColumnName, string strRecordsTableSortColumnName)
			: this(strRecordsTableColumnName, strRecordsTableSortColumnName, null, null, null, null, null, false)
		{
		}

		/// <summary>
		/// Form for multi-valued fields: a records-table column and sort key plus the group table
		/// name and its id, value and sort columns, with no table prefix and no string cache.
		/// </summary>
		private ResourceFieldInfo(string strRecordsTableColumnName, string strRecordsTableSortColumnName,
			string strGroupTableName, string strGroupTableIdColumnName, string strGroupTableValueColumnName, string strGroupTableSortColumnName)
			: this(strRecordsTableColumnName, strRecordsTableSortColumnName, strGroupTableName, strGroupTableIdColumnName,
				strGroupTableValueColumnName, strGroupTableSortColumnName, null, false)
		{
		}

		private ResourceFieldInfo(string strTableColumnName, string strRecordsTableSortColumnName,
			string strGroupTableName, string strGroupTableIdColumnName, string strGroupTableValueColumnName, string strGroupTableSortColumnName, string? strTableName, bool bUseStringCache)
		{
			// Only the column is prefixed with the table name; sort and group names stay as given.
			// Example: Image with table Images gives ColumnName "Images.Image" while its sort
			// stays TitleSortKey.
			m_strColumnName = strTableName == null ? strTableColumnName : strTableName + "." + strTableColumnName;
			m_strRecordsTableSortColumnName = strRecordsTableSortColumnName;
			m_strGroupTableName = strGroupTableName;
			m_strGroupTableIdColumnName = strGroupTableIdColumnName;
			m_strGroupTableValueColumnName = strGroupTableValueColumnName;
			m_strGroupTableSortColumnName = strGroupTableSortColumnName;
			m_strTableName = strTableName;
			m_bUseStringCache = bUseStringCache;
		}

		/// <summary>
		/// Keyed and sorted by ResourceField; filled once by the static constructor and not changed
		/// afterwards in this class.
		/// </summary>
		public static readonly SortedList<ResourceField, ResourceFieldInfo> FieldDictionary;
		readonly string? m_strTableName;
		private readonly string m_strColumnName;
		private readonly string? m_strRecordsTableSortColumnName;
		private readonly string? m_strGroupTableName;
		private readonly string? m_strGroupTableIdColumnName;
		private readonly string? m_strGroupTableValueColumnName;
		private readonly string? m_strGroupTableSortColumnName;
		private readonly bool m_bUseStringCache;

		static ResourceFieldInfo()
		{
			// SortedList.Add throws on a duplicate key, so each ResourceField may appear only
			// once; a repeat would make type initialization fail.
			var dictionary = new SortedList<ResourceField, ResourceFieldInfo>();

			dictionary.Add(ResourceField.ResourceId, new ResourceFieldInfo("ResourceId", true));
			dictionary.Add(ResourceField.MetadataLanguage, new ResourceFieldInfo("MetadataLanguage", true));
			// Title reads the user-set title when it is not null and falls back to the stored one,
			// and sorts the same way by the matching sort keys.
			dictionary.Add(ResourceField.Title, new ResourceFieldInfo("coalesce(UserTitle, Title)", "coalesce(UserTitleSortKey, TitleSortKey)"));
			dictionary.Add(ResourceField.TitleSortKey, new ResourceFieldInfo("coalesce(UserTitleSortKey, TitleSortKey)", "coalesce(UserTitleSortKey, TitleSortKey)"));
			// ActualTitle and UserTitle skip the coalesce and read one source each.
			dictionary.Add(ResourceField.ActualTitle, new ResourceFieldInfo("Title", "TitleSortKey"));
			dictionary.Add(ResourceField.ActualTitleSortKey, new ResourceFieldInfo("TitleSortKey", "TitleSortKey"));
			dictionary.Add(ResourceField.UserTitle, new ResourceFieldInfo("UserTitle", "UserTitleSortKey"));
			dictionary.Add(ResourceField.AbbreviatedTitle, new ResourceFieldInfo("coalesce(UserAbbreviatedTitle, AbbreviatedTitle)", "coalesce(UserAbbreviatedTitleSortKey, AbbreviatedTitleSortKey)"));
			dictionary.Add(ResourceField.ActualAbbreviatedTitle, new ResourceFieldInfo("AbbreviatedTitle", "AbbreviatedTitleSortKey"));
			dictionary.Add(ResourceField.UserAbbreviatedTitle, new ResourceFieldInfo("UserAbbreviatedTitle", "UserAbbreviatedTitleSortKey"));
			dictionary.Add(ResourceField.Type, new ResourceFieldInfo("Type", true));
			dictionary.Add(ResourceField.ResourceDriverName, new ResourceFieldInfo("ResourceDriverName"));
			// Authors is multi-valued, so the Authors group table is named with AuthorId, Name and
			// NameSortKey.
			dictionary.Add(ResourceField.Authors, new ResourceFieldInfo("Authors", "AuthorsSortKey", "Authors", "AuthorId", "Name", "NameSortKey"));
			dictionary.Add(ResourceField.Description, new ResourceFieldInfo("Description"));
			dictionary.Add(ResourceField.Copyright, new ResourceFieldInfo("Copyright"));
			dictionary.Add(ResourceField.ExtendedCopyright, new ResourceFieldInfo("ExtendedCopyright"));
			// The only entry with a table name, so its column becomes Images.Image; it sorts by
			// TitleSortKey.
			dictionary.Add(ResourceField.Image, new ResourceFieldInfo("Image", "TitleSortKey", null, null, null, null, "Images", false));
			dictionary.Add(ResourceField.ImageUri, new ResourceFieldInfo("ImageUri"));
			dictionary.Add(ResourceField.PublicationDate, new ResourceFieldInfo("PublicationDate", "PublicationDateSortKey"));
			dictionary.Add(ResourceField.ElectronicPublicationDate, new ResourceFieldInfo("ElectronicPublicationDate", "ElectronicPublicationDateSortKey"));
			dictionary.Add(ResourceField.Series, new ResourceFieldInfo("coalesce(UserSeries, Series)", "coalesce(UserSeriesSortKey, SeriesSortKey)"));
			dictionary.Add(ResourceField.UserSeries, new ResourceFieldInfo("UserSeries", "UserSeriesSortKey"));
			dictionary.Add(ResourceField.AlternativeTitles, new ResourceFieldInfo("AlternativeTitles", "AlternativeTitlesSortKey", "AlternativeTitles", "AlternativeTitleId", "Name", "NameSortKey"));
			dictionary.Add(ResourceField.AlternativeAbbreviatedTitles, new ResourceFieldInfo("AlternativeAbbreviatedTitles", "AlternativeAbbreviatedTitlesSortKey", "AlternativeAbbreviatedTitles", "AlternativeAbbreviatedTitleId", "Name", "NameSortKey"));
			dictionary.Add(ResourceField.Subjects, new ResourceFieldInfo("Subjects", "SubjectsSortKey", "Subjects", "SubjectId", "Name", "NameSortKey"));
			// Uses the full constructor to combine group table details with the string cache.
			dictionary.Add(ResourceField.Languages, new ResourceFieldInfo("Languages", "LanguagesSortKey", "Languages", "LanguageId", "Name", "NameSortKey", null, true));
			dictionary.Add(ResourceField.Publishers, new ResourceFieldInfo("Publishers", "PublishersSortKey", "Publishers", "PublisherId", "Name", "NameSortKey"));
			// Traits sorts by its own column and names no group sort column, so
			// GroupTableSortColumnName is null.
			dictionary.Add(ResourceField.Traits, new ResourceFieldInfo("Traits", "Traits", "Traits", "TraitId", "Value", null));
			dictionary.Add(ResourceField.CommunityRating, new ResourceFieldInfo("CommunityRating"));
			dictionary.Add(ResourceField.UserRating, new ResourceFieldInfo("UserRating"));
			// Prefers the user rating and falls back to the community rating, for both value and
			// sort.
			dictionary.Add(ResourceField.EffectiveRating, new ResourceFieldInfo("coalesce(UserRating, CommunityRating)", "coalesce(UserRating, CommunityRating)"));
			dictionary.Add(ResourceField.CommunityTags, new ResourceFieldInfo("CommunityTags", "CommunityTags", "CommunityTags", "CommunityTagId", "Name", "NameSortKey"));
			dictionary.Add(ResourceField.UserTags, new ResourceFieldInfo("UserTags", "UserTagsSortKey", "UserTags", "UserTagId", "Name", "NameSortKey"));
			dictionary.Add(ResourceField.Version, new ResourceFieldInfo("Version"));
			dictionary.Add(ResourceField.CitationFields, new ResourceFieldInfo("CitationFields"));
			dictionary.Add(ResourceField.PurchaseDate, new ResourceFieldInfo("PurchaseDate"));
			// Date fields such as LastUpdated, LastAccessed and Added sort by a separate UTC
			// column.
			dictionary.Add(ResourceField.LastUpdated, new ResourceFieldInfo("LastUpdated", "LastUpdatedUtc"));
			dictionary.Add(ResourceField.MilestoneIndexes, new ResourceFieldInfo("MilestoneIndexes"));
			dictionary.Add(ResourceField.ReferenceSupersets, new ResourceFieldInfo("ReferenceSupersets"));
			dictionary.Add(ResourceField.RevisionNumber, new ResourceFieldInfo("RevisionNumber"));
			dictionary.Add(ResourceField.Availability, new ResourceFieldInfo("Availability"));
			dictionary.Add(ResourceField.IsDataset, new ResourceFieldInfo("IsDataset"));
			dictionary.Add(ResourceField.CommunityRatingCount, new ResourceFieldInfo("CommunityRatingCount"));
			dictionary.Add(ResourceField.LastAccessed, new ResourceFieldInfo("LastAccessed", "LastAccessedUtc"));
			// The value is a correlated subquery returning the UseRank rowid whose UseCount equals
			// the record's, with its alias inside the expression, while sorting uses UseCount
			// directly.
			dictionary.Add(ResourceField.MostUsedRank, new ResourceFieldInfo("(select UseRank.rowid from UseRank where Records.UseCount = UseRank.UseCount) as MostUsedRank", "UseCount"));
			dictionary.Add(ResourceField.Edition, new ResourceFieldInfo("Edition"));
			dictionary.Add(ResourceField.SubjectGroups, new ResourceFieldInfo("SubjectGroups", "SubjectGroupsSortKey", "SubjectGroups", "GroupId", "Name", "NameSortKey"));
			dictionary.Add(ResourceField.Added, new ResourceFieldInfo("Added", "AddedUtc"));
			// No records-table sort expression is given, so RecordsTableSortColumnName is null for
			// this field.
			dictionary.Add(ResourceField.SubjectReferences, new ResourceFieldInfo("SubjectReferences", null as string, "SubjectReferences", "ReferenceId", "Name", "NameSortKey"));

			// Published only after every entry has been added.
			FieldDictionary = dictionary;
		}
	}
}
