/*
 * Converts sermon data in both directions between the SermonWriterApi model types and the client
 * DTOs, and turns slide groups, exports and occasions into JSON text and back. The mappers return
 * null for null input and build nested objects by calling one another: a passage maps its
 * resource, reference and options through their own mappers, and a reference travels as its Raw
 * string. JSON is written with JsonUtility defaults and read back with the shared
 * s_jsonInputSettings. The rest of the part tears the manager down on dispose, raises the sync
 * events, and turns external ids into document ids while treating placeholder ids as absent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Lorvinix.Documents.Contracts;
using Lorvinix.SermonWriterApi;
using Lorvinix.SermonWriterApi.Client.Dtos;
using Lorvinix.SermonWriterApi.Client.Sync.Dtos;
using Newtonsoft.Json.Linq;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	public sealed partial class SermonManager : DocumentKindManager
	{
		/// <summary>
		/// The tag lists are handed to DocumentTagsInfo as deferred Select sequences, not as
		/// materialized collections. A null ReferenceTags or TopicTags list stays null because of
		/// the ?. operator, while null entries inside a list become null strings.
		/// </summary>
		private static Lorvinix.SermonWriterApi.DocumentTagsInfo MapTagInfo(Lorvinix.SermonWriterApi.Client.Dtos.SermonTagsInfoDto tagsInfo)
		{
			return tagsInfo == null ? null : new Lorvinix.SermonWriterApi.DocumentTagsInfo(tagsInfo.ReferenceTags?.Select<Lorvinix.SermonWriterApi.Client.Dtos.SermonReferenceDto, string>(new Func<Lorvinix.SermonWriterApi.Client.Dtos.SermonReferenceDto, string>(SermonManager.MapReference)), tagsInfo.TopicTags?.Select<Lorvinix.SermonWriterApi.Client.Dtos.SermonReferenceDto, string>(new Func<Lorvinix.SermonWriterApi.Client.Dtos.SermonReferenceDto, string>(SermonManager.MapReference)));
		}

		/// <summary>
		/// Unlike the other direction, each projected list is materialized with
		/// ToReadOnlyCollection. A null string inside a list becomes a null DTO entry through
		/// MapReference(string), so the list keeps its count.
		/// </summary>
		private static Lorvinix.SermonWriterApi.Client.Dtos.SermonTagsInfoDto MapTagInfo(Lorvinix.SermonWriterApi.DocumentTagsInfo tags)
		{
			return tags == null ? null : new Lorvinix.SermonWriterApi.Client.Dtos.SermonTagsInfoDto()
			{
				ReferenceTags = tags.ReferenceTags?.Select<string, Lorvinix.SermonWriterApi.Client.Dtos.SermonReferenceDto>(new Func<string, Lorvinix.SermonWriterApi.Client.Dtos.SermonReferenceDto>(SermonManager.MapReference)).ToReadOnlyCollection<Lorvinix.SermonWriterApi.Client.Dtos.SermonReferenceDto>(),
				TopicTags = tags.TopicTags?.Select<string, Lorvinix.SermonWriterApi.Client.Dtos.SermonReferenceDto>(new Func<string, Lorvinix.SermonWriterApi.Client.Dtos.SermonReferenceDto>(SermonManager.MapReference)).ToReadOnlyCollection<Lorvinix.SermonWriterApi.Client.Dtos.SermonReferenceDto>()
			};
		}

		/// <summary>
		/// The reference DTO is flattened to its Raw string, and the resource and options go
		/// through their own null-tolerant mappers, so a passage can come back with any of the
		/// three parts null.
		/// </summary>
		private static Lorvinix.SermonWriterApi.Passage MapPassage(Lorvinix.SermonWriterApi.Client.Dtos.SermonPassageDto passage)
		{
			return passage == null ? null : new Lorvinix.SermonWriterApi.Passage(SermonManager.MapResource(passage.Resource), SermonManager.MapReference(passage.Reference), SermonManager.MapPassageOptions(passage.Options));
		}

		/// <summary>
		/// The reference DTO is built inline with the same null rule as MapReference(string): a
		/// null reference gives a null DTO, not a DTO with a null Raw.
		/// </summary>
		private static Lorvinix.SermonWriterApi.Client.Dtos.SermonPassageDto MapPassage(Lorvinix.SermonWriterApi.Passage passage)
		{
			return passage == null ? null : new Lorvinix.SermonWriterApi.Client.Dtos.SermonPassageDto()
			{
				Resource = SermonManager.MapResource(passage.Resource),
				Reference = passage.Reference == null ? null : new Lorvinix.SermonWriterApi.Client.Dtos.SermonReferenceDto()
				{
					Raw = passage.Reference
				},
				Options = SermonManager.MapPassageOptions(passage.Options)
			};
		}

		/// <summary>
		/// The constructor takes its arguments in the order StyleName, VerseNumbers,
		/// SectionHeadings, WordsOfChristInRed, which differs from the property order in the
		/// reverse mapper. Swapping two of the bool arguments would compile but silently exchange
		/// the settings.
		/// </summary>
		private static Lorvinix.SermonWriterApi.PassageOptions MapPassageOptions(Lorvinix.SermonWriterApi.Client.Dtos.SermonPassageOptionsDto options)
		{
			return options == null ? null : new Lorvinix.SermonWriterApi.PassageOptions(options.StyleName, options.VerseNumbers, options.SectionHeadings, options.WordsOfChristInRed);
		}

		private static Lorvinix.SermonWriterApi.Client.Dtos.SermonPassageOptionsDto MapPassageOptions(Lorvinix.SermonWriterApi.PassageOptions options)
		{
			return options == null ? null : new Lorvinix.SermonWriterApi.Client.Dtos.SermonPassageOptionsDto()
			{
				StyleName = options.StyleName,
				SectionHeadings = options.SectionHeadings,
				VerseNumbers = options.VerseNumbers,
				WordsOfChristInRed = options.WordsOfChristInRed
			};
		}

		/// <summary>
		/// When the DTO has no TextRange, both the saved range and the position reach the model as
		/// null.
		/// </summary>
		private static Lorvinix.SermonWriterApi.Clipping MapClipping(Lorvinix.SermonWriterApi.Client.Dtos.SermonClippingDto clipping)
		{
			return clipping == null ? null : new Lorvinix.SermonWriterApi.Clipping(SermonManager.MapResource(clipping.Resource), clipping.TextRange?.Saved, clipping.TextRange?.Position, clipping.Title);
		}

		/// <summary>
		/// A text range DTO is created only when the model's TextRange is non-null. A clipping that
		/// has a Position but no TextRange therefore loses its Position on the way to the DTO.
		/// </summary>
		private static Lorvinix.SermonWriterApi.Client.Dtos.SermonClippingDto MapClipping(Lorvinix.SermonWriterApi.Clipping clipping)
		{
			return clipping == null ? null : new Lorvinix.SermonWriterApi.Client.Dtos.SermonClippingDto()
			{
				Resource = SermonManager.MapResource(clipping.Resource),
				TextRange = clipping.TextRange == null ? null : new Lorvinix.SermonWriterApi.Client.Dtos.SermonTextRangeDto()
				{
					Saved = clipping.TextRange,
					Position = clipping.Position
				},
				Title = clipping.Title
			};
		}

		/// <summary>
		/// Same as MapPassage but without options, and with the label-block flag, group id and
		/// one-verse-per-slide flag copied through unchanged.
		/// </summary>
		private static Lorvinix.SermonWriterApi.EditablePassage MapEditablePassage(Lorvinix.SermonWriterApi.Client.Dtos.SermonEditablePassageDto editablePassage)
		{
			return editablePassage == null ? null : new Lorvinix.SermonWriterApi.EditablePassage(SermonManager.MapResource(editablePassage.Resource), SermonManager.MapReference(editablePassage.Reference), editablePassage.IsLabelBlock, editablePassage.GroupId, editablePassage.OneVersePerSlide);
		}

		private static Lorvinix.SermonWriterApi.Client.Dtos.SermonEditablePassageDto MapEditablePassage(Lorvinix.SermonWriterApi.EditablePassage editablePassage)
		{
			// The reference is wrapped inline in a DTO with Raw set, matching
			// MapReference(string).
			return editablePassage == null ? null : new Lorvinix.SermonWriterApi.Client.Dtos.SermonEditablePassageDto()
			{
				Resource = SermonManager.MapResource(editablePassage.Resource),
				Reference = editablePassage.Reference == null ? null : new Lorvinix.SermonWriterApi.Client.Dtos.SermonReferenceDto()
				{
					Raw = editablePassage.Reference
				},
				IsLabelBlock = editablePassage.IsLabelBlock,
				GroupId = editablePassage.GroupId,
				OneVersePerSlide = editablePassage.OneVersePerSlide
			};
		}

		/// <summary>
		/// Follows MapClipping and adds IsLabelBlock and GroupId. A missing TextRange gives null
		/// for both the saved range and the position.
		/// </summary>
		private static Lorvinix.SermonWriterApi.EditableClipping MapEditableClipping(Lorvinix.SermonWriterApi.Client.Dtos.SermonEditableClippingDto editableClipping)
		{
			return editableClipping == null ? null : new Lorvinix.SermonWriterApi.EditableClipping(SermonManager.MapResource(editableClipping.Resource), editableClipping.TextRange?.Saved, editableClipping.TextRange?.Position, editableClipping.Title, editableClipping.IsLabelBlock, editableClipping.GroupId);
		}

		/// <summary>
		/// As in MapClipping, Position is written only inside a TextRange DTO, so it is dropped
		/// when TextRange is null.
		/// </summary>
		private static Lorvinix.SermonWriterApi.Client.Dtos.SermonEditableClippingDto MapEditableClipping(Lorvinix.SermonWriterApi.EditableClipping editableClipping)
		{
			return editableClipping == null ? null : new Lorvinix.SermonWriterApi.Client.Dtos.SermonEditableClippingDto()
			{
				Resource = SermonManager.MapResource(editableClipping.Resource),
				TextRange = editableClipping.TextRange == null ? null : new Lorvinix.SermonWriterApi.Client.Dtos.SermonTextRangeDto()
				{
					Saved = editableClipping.TextRange,
					Position = editableClipping.Position
				},
				Title = editableClipping.Title,
				IsLabelBlock = editableClipping.IsLabelBlock,
				GroupId = editableClipping.GroupId
			};
		}

		/// <summary>
		/// Id, Version, Title and AbbreviatedTitle are copied one to one; there is no check or
		/// conversion on any field.
		/// </summary>
		private static Lorvinix.SermonWriterApi.ResourceInfo MapResource(Lorvinix.SermonWriterApi.Client.Dtos.SermonResourceDto resource)
		{
			return resource == null ? null : new Lorvinix.SermonWriterApi.ResourceInfo(resource.Id, resource.Version, resource.Title, resource.AbbreviatedTitle);
		}

		private static Lorvinix.SermonWriterApi.Client.Dtos.SermonResourceDto MapResource(Lorvinix.SermonWriterApi.ResourceInfo resource)
		{
			return resource == null ? null : new Lorvinix.SermonWriterApi.Client.Dtos.SermonResourceDto()
			{
				Id = resource.Id,
				Version = resource.Version,
				Title = resource.Title,
				AbbreviatedTitle = resource.AbbreviatedTitle
			};
		}

		/// <summary>
		/// Only Raw is carried into the model; any other content of the reference DTO is not read.
		/// </summary>
		private static string MapReference(Lorvinix.SermonWriterApi.Client.Dtos.SermonReferenceDto reference)
		{
			return reference == null ? null : reference.Raw;
		}

		private static Lorvinix.SermonWriterApi.Client.Dtos.SermonReferenceDto MapReference(string reference)
		{
			return reference == null ? null : new Lorvinix.SermonWriterApi.Client.Dtos.SermonReferenceDto()
			{
				Raw = reference
			};
		}

		/// <summary>
		/// The write helpers below serialize with JsonUtility defaults, and the read helpers
		/// deserialize with s_jsonInputSettings. A null value or null JSON string passes through as
		/// null instead of being written as the JSON literal null.
		/// </summary>
		private static string ConvertSlideGroupToJson(Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto slideGroup)
		{
			return slideGroup == null ? null : JsonUtility.ToJson(slideGroup);
		}

		private static Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto ConvertJsonToSlideGroup(string json)
		{
			return json == null ? null : JsonUtility.FromJson<Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto>(json, SermonManager.s_jsonInputSettings);
		}

		private static string ConvertSlideGroupsToJson(IEnumerable<Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto> slideGroups)
		{
			return slideGroups == null ? null : JsonUtility.ToJson(slideGroups);
		}

		private static ReadOnlyCollection<Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto> ConvertJsonToSlideGroups(string json)
		{
			// The JSON is read directly into a ReadOnlyCollection, so callers get the read-only
			// type without a separate copy step.
			return json == null ? null : JsonUtility.FromJson<ReadOnlyCollection<Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto>>(json, SermonManager.s_jsonInputSettings);
		}

		private static string ConvertExportsToJson(IEnumerable<Lorvinix.SermonWriterApi.Client.Dtos.ExportDto> exports)
		{
			return exports == null ? null : JsonUtility.ToJson(exports);
		}

		private static IEnumerable<Lorvinix.SermonWriterApi.Client.Dtos.ExportDto> ConvertSyncExportsToExports(IEnumerable<Lorvinix.SermonWriterApi.Client.Sync.Dtos.ExportInfoDto> exports)
		{
			// The projection is deferred and runs each time the result is enumerated. The sync
			// Date is wrapped in a nullable that always has a value, and Kind and the service item
			// mapping are copied without conversion.
			return exports?.Select<Lorvinix.SermonWriterApi.Client.Sync.Dtos.ExportInfoDto, Lorvinix.SermonWriterApi.Client.Dtos.ExportDto>(x => new Lorvinix.SermonWriterApi.Client.Dtos.ExportDto()
			{
				Date = new DateTime?(x.Date),
				Id = x.Id,
				Kind = x.Kind,
				ProclaimServiceItemMapping = x.ProclaimServiceItemMapping
			});
		}

		private static ReadOnlyCollection<Lorvinix.SermonWriterApi.Client.Dtos.ExportDto> ConvertJsonToExports(string json)
		{
			return json == null ? null : JsonUtility.FromJson<ReadOnlyCollection<Lorvinix.SermonWriterApi.Client.Dtos.ExportDto>>(json, SermonManager.s_jsonInputSettings);
		}

		private static string ConvertOccasionsToJson(IEnumerable<Lorvinix.SermonWriterApi.Client.Sync.Dtos.OccasionInfoDto> occasions)
		{
			return occasions == null ? null : JsonUtility.ToJson(occasions);
		}

		private static ReadOnlyCollection<Lorvinix.SermonWriterApi.Client.Sync.Dtos.OccasionInfoDto> ConvertJsonToOccasions(string json)
		{
			return json == null ? null : JsonUtility.FromJson<ReadOnlyCollection<Lorvinix.SermonWriterApi.Client.Sync.Dtos.OccasionInfoDto>>(json, SermonManager.s_jsonInputSettings);
		}

		/// <summary>
		/// Groups whose Media is null map to null entries that are kept, not filtered out, so the
		/// output has the same count as the input.
		/// </summary>
		private static ReadOnlyCollection<Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto> MapSlideGroups(IEnumerable<Lorvinix.SermonWriterApi.SlideGroupInfo> slideGroups)
		{
			return slideGroups == null ? null : slideGroups.Select<Lorvinix.SermonWriterApi.SlideGroupInfo, Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto>(new Func<Lorvinix.SermonWriterApi.SlideGroupInfo, Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto>(SermonManager.MapSlideGroup)).ToReadOnlyCollection<Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto>();
		}

		private static Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto MapSlideGroup(Lorvinix.SermonWriterApi.SlideGroupInfo slideGroup)
		{
			// A group with null Media yields null even when UserEdited or AdditionalBlockIds are
			// set, so those values are lost.
			return slideGroup?.Media == null ? null : new Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto()
			{
				Media = SermonManager.MapSlideGroupMedia(slideGroup.Media),
				UserEdited = slideGroup.UserEdited,
				AdditionalBlockIds = slideGroup.AdditionalBlockIds
			};
		}

		private static Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupMediaDto MapSlideGroupMedia(Lorvinix.SermonWriterApi.MediaInfo media)
		{
			return media == null ? null : new Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupMediaDto()
			{
				Id = media.Id,
				Kind = media.Kind,
				Data = media.Data
			};
		}

		private static ReadOnlyCollection<Lorvinix.SermonWriterApi.SlideGroupInfo> MapSlideGroups(IEnumerable<Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto> slideGroups)
		{
			return slideGroups == null ? null : slideGroups.Select<Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto, Lorvinix.SermonWriterApi.SlideGroupInfo>(new Func<Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto, Lorvinix.SermonWriterApi.SlideGroupInfo>(SermonManager.MapSlideGroup)).ToReadOnlyCollection<Lorvinix.SermonWriterApi.SlideGroupInfo>();
		}

		private static Lorvinix.SermonWriterApi.SlideGroupInfo MapSlideGroup(Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto slideGroup)
		{
			// The same null-Media rule applies in this direction. Media and AdditionalBlockIds are
			// passed before UserEdited, matching the constructor's parameter order.
			return slideGroup?.Media == null ? null : new Lorvinix.SermonWriterApi.SlideGroupInfo(SermonManager.MapSlideGroupMedia(slideGroup.Media), slideGroup.AdditionalBlockIds, slideGroup.UserEdited);
		}

		private static Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto MapHeadingSlideGroup(Lorvinix.SermonWriterApi.HeadingSlideGroupInfo slideGroup)
		{
			// Heading groups have no additional block ids, so the DTO's AdditionalBlockIds is left
			// unset.
			return slideGroup?.Media == null ? null : new Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto()
			{
				Media = SermonManager.MapSlideGroupMedia(slideGroup.Media),
				UserEdited = slideGroup.UserEdited
			};
		}

		private static Lorvinix.SermonWriterApi.HeadingSlideGroupInfo MapHeadingSlideGroup(Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupDto slideGroup)
		{
			// Any AdditionalBlockIds stored in the DTO are ignored for heading groups.
			return slideGroup?.Media == null ? null : new Lorvinix.SermonWriterApi.HeadingSlideGroupInfo(SermonManager.MapSlideGroupMedia(slideGroup.Media), slideGroup.UserEdited);
		}

		private static Lorvinix.SermonWriterApi.MediaInfo MapSlideGroupMedia(Lorvinix.SermonWriterApi.Client.Dtos.SlideGroupMediaDto media)
		{
			// Data is cast with as JObject. A JSON value that is not an object, such as an array
			// or a string, becomes null instead of throwing.
			return media == null ? null : new Lorvinix.SermonWriterApi.MediaInfo(media.Id, media.Kind, media.Data as JObject);
		}

		private static ReadOnlyCollection<Lorvinix.SermonWriterApi.Client.Dtos.ExportDto> MapExports(IEnumerable<Lorvinix.SermonWriterApi.ExportInfo> slideGroups)
		{
			// In both directions Kind goes through SermonWriterExportKindMapper.Map, and the
			// remaining fields are copied.
			return slideGroups == null ? null : slideGroups.Select<Lorvinix.SermonWriterApi.ExportInfo, Lorvinix.SermonWriterApi.Client.Dtos.ExportDto>(new Func<Lorvinix.SermonWriterApi.ExportInfo, Lorvinix.SermonWriterApi.Client.Dtos.ExportDto>(SermonManager.MapExport)).ToReadOnlyCollection<Lorvinix.SermonWriterApi.Client.Dtos.ExportDto>();
		}

		private static ReadOnlyCollection<Lorvinix.SermonWriterApi.ExportInfo> MapExports(IEnumerable<Lorvinix.SermonWriterApi.Client.Dtos.ExportDto> slideGroups)
		{
			return slideGroups == null ? null : slideGroups.Select<Lorvinix.SermonWriterApi.Client.Dtos.ExportDto, Lorvinix.SermonWriterApi.ExportInfo>(new Func<Lorvinix.SermonWriterApi.Client.Dtos.ExportDto, Lorvinix.SermonWriterApi.ExportInfo>(SermonManager.MapExport)).ToReadOnlyCollection<Lorvinix.SermonWriterApi.ExportInfo>();
		}

		private static ReadOnlyCollection<Lorvinix.SermonWriterApi.Client.Sync.Dtos.OccasionInfoDto> MapOccasions(IEnumerable<Lorvinix.SermonWriterApi.OccasionInfo> occasions)
		{
			return occasions == null ? null : occasions.Select<Lorvinix.SermonWriterApi.OccasionInfo, Lorvinix.SermonWriterApi.Client.Sync.Dtos.OccasionInfoDto>(new Func<Lorvinix.SermonWriterApi.OccasionInfo, Lorvinix.SermonWriterApi.Client.Sync.Dtos.OccasionInfoDto>(SermonManager.MapOccasion)).ToReadOnlyCollection<Lorvinix.SermonWriterApi.Client.Sync.Dtos.OccasionInfoDto>();
		}

		private static ReadOnlyCollection<Lorvinix.SermonWriterApi.OccasionInfo> MapOccasions(IEnumerable<Lorvinix.SermonWriterApi.Client.Sync.Dtos.OccasionInfoDto> occasions)
		{
			return occasions == null ? null : occasions.Select<Lorvinix.SermonWriterApi.Client.Sync.Dtos.OccasionInfoDto, Lorvinix.SermonWriterApi.OccasionInfo>(new Func<Lorvinix.SermonWriterApi.Client.Sync.Dtos.OccasionInfoDto, Lorvinix.SermonWriterApi.OccasionInfo>(SermonManager.MapOccasion)).ToReadOnlyCollection<Lorvinix.SermonWriterApi.OccasionInfo>();
		}

		/// <summary>
		/// A result is built only when the date string is non-empty and an author id is present;
		/// otherwise it is null. The date must match yyyy-MM-dd exactly, or ParseExact throws a
		/// FormatException. With AssumeUniversal the day is read as midnight UTC, and
		/// ToUniversalTime keeps that instant while marking it as UTC.
		/// </summary>
		private static Lorvinix.SermonWriterApi.AutoPublishInfo MapAutoPublishInfo(string autoPublishDate, int? autoPublishAuthorId, string autoPublishAuthorName, bool active)
		{
			return !StringUtility.IsNullOrEmpty(autoPublishDate) && autoPublishAuthorId.HasValue ? new Lorvinix.SermonWriterApi.AutoPublishInfo(DateTime.ParseExact(autoPublishDate, "yyyy'-'MM'-'dd", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal).ToUniversalTime(), autoPublishAuthorId.Value, autoPublishAuthorName, active) : null;
		}

		private static Lorvinix.SermonWriterApi.Client.Dtos.AutoPublishInfoDto MapAutoPublishInfoDto(string autoPublishDate, int? autoPublishAuthorId, string autoPublishAuthorName, bool active)
		{
			// Same rules as MapAutoPublishInfo, but every value is wrapped in a nullable to fit
			// the DTO. Active is copied as given even when the other values are absent, yet it is
			// only returned when the date and author id are valid.
			return !StringUtility.IsNullOrEmpty(autoPublishDate) && autoPublishAuthorId.HasValue ? new Lorvinix.SermonWriterApi.Client.Dtos.AutoPublishInfoDto()
			{
				Date = new DateTime?(DateTime.ParseExact(autoPublishDate, "yyyy'-'MM'-'dd", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal).ToUniversalTime()),
				AuthorId = new int?(autoPublishAuthorId.Value),
				AuthorName = autoPublishAuthorName,
				Active = new bool?(active)
			} : null;
		}

		private static string ConvertAutoPublishDateToString(DateTime? date)
		{
			// Writes only the calendar day in invariant culture, so any time of day is dropped. A
			// value produced by the parsers above comes back as the same day string. No time zone
			// conversion happens here, so the value's own clock decides which day is written.
			return !date.HasValue ? null : date.GetValueOrDefault().ToString("yyyy'-'MM'-'dd", CultureInfo.InvariantCulture);
		}

		private static Lorvinix.SermonWriterApi.Client.Dtos.ExportDto MapExport(Lorvinix.SermonWriterApi.ExportInfo export)
		{
			// Date is always written, wrapped in a nullable, because the model holds a
			// non-nullable date.
			return export == null ? null : new Lorvinix.SermonWriterApi.Client.Dtos.ExportDto()
			{
				Kind = Lorvinix.SermonWriterApi.SermonWriterExportKindMapper.Map(export.Kind),
				Id = export.Id,
				Date = new DateTime?(export.Date),
				ProclaimServiceItemMapping = export.ProclaimServiceItemMapping
			};
		}

		private static Lorvinix.SermonWriterApi.ExportInfo MapExport(Lorvinix.SermonWriterApi.Client.Dtos.ExportDto export)
		{
			// A missing DTO Date becomes the default DateTime instead of null, because the model's
			// constructor takes a plain DateTime.
			return export == null ? null : new Lorvinix.SermonWriterApi.ExportInfo(Lorvinix.SermonWriterApi.SermonWriterExportKindMapper.Map(export.Kind), export.Id, export.Date.GetValueOrDefault(), export.ProclaimServiceItemMapping);
		}

		private static Lorvinix.SermonWriterApi.OccasionInfo MapOccasion(Lorvinix.SermonWriterApi.Client.Sync.Dtos.OccasionInfoDto occasion)
		{
			// A missing date becomes the default DateTime and is then wrapped again. The model
			// therefore always receives a date value, never null.
			return occasion == null ? null : new Lorvinix.SermonWriterApi.OccasionInfo(new DateTime?(occasion.Date.GetValueOrDefault()), occasion.Venue, occasion.Service);
		}

		private static Lorvinix.SermonWriterApi.Client.Sync.Dtos.OccasionInfoDto MapOccasion(Lorvinix.SermonWriterApi.OccasionInfo occasion)
		{
			// Date is copied as the model's own value, so a default DateTime that came from a
			// missing DTO date is written back as a real date.
			return occasion == null ? null : new Lorvinix.SermonWriterApi.Client.Sync.Dtos.OccasionInfoDto()
			{
				Date = occasion.Date,
				Venue = occasion.Venue,
				Service = occasion.Service
			};
		}

		protected override void Dispose(bool disposing)
		{
			// The finally block makes sure the base class is disposed even if releasing the lock,
			// the database or the event handlers throws.
			try
			{
				if (disposing)
				{
					DisposableUtility.Dispose<ReaderWriterLockSlim>(ref this.m_documentIdsLock);
					DisposableUtility.Dispose<IConnectorProvider>(ref this.m_database);
					// The handlers are detached so the document manager no longer calls into this
					// disposed instance and no longer holds a reference to it through its event
					// lists. The helper skips this while the document manager itself is disposing.
					this.InvokeIfDocumentManagerIsNotDisposing(documentManager =>
					{
						documentManager.Disposing -= new System.EventHandler(this.DocumentManager_Disposing);
						documentManager.DocumentChanged -= new System.EventHandler<DocumentChangedEventArgs>(this.DocumentManager_DocumentChanged);
					});
					// Clearing the field releases the document manager reference after the
					// handlers are detached.
					this.m_documentManager = null;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		private void RaiseSyncRequested()
		{
			// Raises SyncRequested with this manager as the sender through the shared helper.
			EventHandlerUtility.Raise(this.SyncRequested, this);
		}

		private void RaiseSyncIdSet(long internalId)
		{
			// The internal id is carried to handlers as the payload of GenericEventArgs.
			EventHandlerUtility.Raise<GenericEventArgs<long>>(this.SyncIdSet, this, new GenericEventArgs<long>(internalId));
		}

		private static string CreateExternalDocumentId(string externalId)
		{
			// Placeholder ids give null. Any other id is read as a lowercase GUID string without
			// dashes and combined with the sermon document kind's name to form the document id.
			return SermonManager.IsPlaceholderId(externalId) ? null : DocumentSyncUtility.ConvertGuidToDocumentId(SermonDocument.DocumentKind.Name, GuidUtility.FromLowerNoDashString(externalId));
		}

		private static bool IsPlaceholderId(string externalId)
		{
			// The prefix check is ordinal and therefore case-sensitive, so "Placeholder-1" is not
			// a placeholder and would go on to GUID parsing.
			return string.IsNullOrEmpty(externalId) || StringUtility.StartsWithOrdinal(externalId, "placeholder-");
		}
	}
}
