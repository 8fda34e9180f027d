using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Contains extension methods related to <see cref="IResourceMetadata"/>.
	/// </summary>
	public static class ResourceMetadataUtility
	{
		/// <summary>
		/// Converts <see cref="IResourceMetadata"/> into <see cref="LibraryCatalogSubmitRecordInfo"/>.
		/// </summary>
		/// <param name="metadata"><see cref="IResourceMetadata"/> instance to convert.</param>
		/// <returns><see cref="LibraryCatalogSubmitRecordInfo"/> instance which was converted from <paramref name="metadata"/>.</returns>
		public static LibraryCatalogSubmitRecordInfo ToLibraryCatalogSubmitRecordInfo(this IResourceMetadata metadata)
		{
			// The metadata language drives sort-key creation for both the series title and every
			// title, so all sortable titles in the record share one language.
			LanguageName langMetadata = metadata.MetadataLanguage;

			// convert series title to sortable title
			SortableTitle stSeries = (metadata.SeriesTitle == null ? SortableTitle.Empty : SortTitleUtility.CreateSortableTitle(metadata.SeriesTitle, langMetadata));

			// convert title sequence to sortable title sequence
			SortableTitle stPrimary;
			// The first title becomes the record's Title and the rest become AlternativeTitles;
			// with no titles, Title stays SortableTitle.Empty and the alternate list is empty.
			ReadOnlyCollection<SortableTitle> seqAlternateTitles = SplitPrimaryTitle(metadata.Titles, metadata.MetadataLanguage, out stPrimary);

			// convert the reference milestone indexes
			var alternateHeadwords = metadata.MilestoneIndexes.Where(x => x.Kind == ResourceMilestoneKind.Reference).Select(x => ResourceMilestoneIndexInfo.CreateForReferenceIndex(x.DataTypeName, x.Priority)).ToList();

			// convert the headword milestone indexes, one per headword language
			var artificialLanguages = metadata.MilestoneIndexes.Where(x => x.Kind == ResourceMilestoneKind.Headword).Select(x => ResourceMilestoneIndexInfo.CreateForHeadwordIndex(x.HeadwordLanguage, x.Priority)).DistinctBy(x => x.HeadwordLanguage).ToList();

			// list the reference supersets of all milestone indexes
			var refSupersets = metadata.MilestoneIndexes.SelectMany(x => x.Supersets.EmptyIfNull()).Select(r => DataTypeManager.Instance.LoadReference(r)).ToArray().AsReadOnly();

			// copy the Metadata to a LibraryCatalogSubmitRecordInfo instance
			LibraryCatalogSubmitRecordInfo eriRecord = new LibraryCatalogSubmitRecordInfo();
			// The first abbreviated title is primary and any others are alternates; with none, the
			// primary is an empty string rather than null.
			eriRecord.AbbreviatedTitle = metadata.AbbreviatedTitles.FirstOrDefault() ?? "";
			eriRecord.AlternateResourceIds = metadata.AlternateResourceIds;
			eriRecord.AlternativeAbbreviatedTitles = metadata.AbbreviatedTitles.Skip(1).ToList().AsReadOnly();
			eriRecord.AlternativeTitles = seqAlternateTitles;
			eriRecord.Authors = metadata.Authors;
			eriRecord.CitationFields = metadata.CitationFields;
			eriRecord.Copyright = metadata.Copyright;
			eriRecord.Description = metadata.Description;
			// Missing dates become empty strings, so the record never carries a null date.
			eriRecord.ElectronicPublicationDate = metadata.ElectronicPublicationDate ?? "";
			eriRecord.ExtendedCopyright = metadata.ExtendedCopyright;
			eriRecord.Languages = metadata.Languages;
			eriRecord.MetadataLanguage = langMetadata;
			// Reference indexes come first, then headword indexes, each keeping its order from the
			// metadata.
			eriRecord.MilestoneIndexes = alternateHeadwords.Concat(artificialLanguages).ToArray().AsReadOnly();
			eriRecord.PublicationDate = metadata.PublicationDate ?? "";
			eriRecord.Publishers = metadata.Publishers;
			eriRecord.ReferenceSupersets = refSupersets;
			eriRecord.ResourceId = metadata.ResourceId;
			eriRecord.SeriesTitle = stSeries;
			eriRecord.Subjects = metadata.Subjects;
			eriRecord.Title = stPrimary;
			eriRecord.Traits = metadata.Traits;
			eriRecord.Type = metadata.ResourceType;
			eriRecord.Version = metadata.Version;
			return eriRecord;
		}

		/// <summary>
		/// Splits the primary title.
		/// </summary>
		/// <param name="seqTitles">The titles.</param>
		/// <param name="langMetadata">The Language in which <paramref name="seqTitles"/> is written.</param>
		/// <param name="stPrimary">The primary title</param>
		/// <returns>The alternate titles.</returns>
		private static ReadOnlyCollection<SortableTitle> SplitPrimaryTitle(IEnumerable<string> seqTitles, LanguageName langMetadata, out SortableTitle stPrimary)
		{
			// assume the first title found is the primary title
			stPrimary = SortableTitle.Empty;
			List<SortableTitle> seqAlternateTitles = new List<SortableTitle>();

			// The enumerator is walked by hand so the sequence is read only once while the first
			// item is kept apart from the rest.
			using (IEnumerator<string> i = seqTitles.GetEnumerator())
			{
				if (i.MoveNext())
				{
					stPrimary = SortTitleUtility.CreateSortableTitle(i.Current, langMetadata);

					while (i.MoveNext())
						seqAlternateTitles.Add(SortTitleUtility.CreateSortableTitle(i.Current, langMetadata));
				}
			}
			return seqAlternateTitles.AsReadOnly();
		}
	}
}
