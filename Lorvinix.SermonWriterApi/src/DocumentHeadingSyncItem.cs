using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Lorvinix.SermonWriterApi
{
	/// <summary>
	/// The heading of a sermon document: its title and details (its content is in its blocks).
	/// </summary>
	public sealed class DocumentHeadingSyncItem : SermonWriterSyncItem
	{
		/// <summary>
		/// The longest title the service accepts.
		/// </summary>
		public const int MaxTitleLength = 100;

		public DocumentHeadingSyncItem(SyncId syncId, bool isDeleted, long? version, int? epoch, DateTimeOffset modifiedDate, string title, int? groupId, Guid? externalId,
			AuthorInfo author, ChurchInfo church, string series, DateTime? date, DocumentTagsInfo tags, IEnumerable<string> audience, string notes, string description,
			HeadingSlideGroupInfo slideGroup, string notebookId, bool? isTemplate, LectionaryInfo lectionaryInfo, IEnumerable<ExportInfo> exports, IEnumerable<OccasionInfo> occasions,
			AutoPublishInfo autoPublish, string language, int uiVersion, string extraPropertiesJson)
			: base(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
		{
			Title = title;
			GroupId = groupId;
			ExternalId = externalId;
			Author = author;
			Church = church;
			Series = series;
			Date = date;
			Tags = tags;
			Audience = audience?.ToList().AsReadOnly();
			Notes = notes;
			Description = description;
			SlideGroup = slideGroup;
			NotebookId = notebookId;
			IsTemplate = isTemplate;
			LectionaryInfo = lectionaryInfo;
			Exports = exports?.ToList().AsReadOnly();
			Occasions = occasions?.ToList().AsReadOnly();
			AutoPublish = autoPublish;
			Language = language;
			UIVersion = uiVersion;
		}

		public string Title { get; }

		/// <summary>
		/// The group the document is shared with, if any.
		/// </summary>
		public int? GroupId { get; }

		/// <summary>
		/// The document's id outside the sync service (its document id in the library).
		/// </summary>
		public Guid? ExternalId { get; }

		public AuthorInfo Author { get; }

		public ChurchInfo Church { get; }

		public string Series { get; }

		public DateTime? Date { get; }

		public DocumentTagsInfo Tags { get; }

		public ReadOnlyCollection<string> Audience { get; }

		public string Notes { get; }

		public string Description { get; }

		public HeadingSlideGroupInfo SlideGroup { get; }

		public string NotebookId { get; }

		public bool? IsTemplate { get; }

		public LectionaryInfo LectionaryInfo { get; }

		public ReadOnlyCollection<ExportInfo> Exports { get; }

		public ReadOnlyCollection<OccasionInfo> Occasions { get; }

		public AutoPublishInfo AutoPublish { get; }

		public string Language { get; }
	}
}
