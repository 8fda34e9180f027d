/*
 * Saves an edited sermon into the local Blocks and Documents tables, and converts sermon parts to
 * and from the strings stored there. SaveDocumentDto runs in one transaction. It writes only the
 * blocks and details that differ from the snapshot the editor first loaded, and it marks every
 * written row LocallyDirty. It soft-deletes blocks that were in the snapshot but are gone from the
 * new content. It raises sync events only after the commit. The conversion helpers turn null into
 * null and otherwise go through the rich text XML serializer or ToJson/FromJson with
 * s_jsonInputSettings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Lorvinix.SermonWriterApi.Client;
using Lorvinix.SermonWriterApi.Client.Dtos;
using Lorvinix.Sync.V3;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	/// <summary>
	/// A manager used to create and modify sermon documents.
	/// </summary>
	public sealed partial class SermonManager : DocumentKindManager
	{
		/// <summary>
		/// Saves the sermon with the specified id to match the contents of the given <see cref="SermonDocumentDto"/>.
		/// </summary>
		/// <param name="documentId">The id of the sermon to update.</param>
		/// <param name="dto">The new sermon content.</param>
		/// <param name="initiallyLoadedContent">The initially loaded sermon content.</param>
		public void SaveDocumentDto(string documentId, SermonDocumentDto dto, SermonDocumentDto initiallyLoadedContent)
		{
			VerifyNotDisposed();

			// Each counter adds up the affected-row counts from ExecuteNonQuery. After the commit
			// they decide which events are raised.
			int infoUpdates = 0, blockUpdates = 0;
			var documentRowId = GetDocumentRowId(documentId);

			// A missing Content gives a null info and an empty block list, so the block loop then
			// writes nothing.
			var sermonInfo = dto.Content?.Info;
			var sermonBlocks = (dto.Content?.Blocks).EmptyIfNull().ToReadOnlyCollection();

			// Import counts as false when Content or its Import flag is missing.
			bool isImport = dto.Content?.Import ?? false;

			using (var connector = m_database.CreateConnector())
			using (connector.OpenConnection())
			using (connector.BeginTransaction())
			{
				// Reads every block row of the document, soft-deleted ones included, as a map from
				// BlockId to Rank. A deleted row that reappears in the new content is then updated
				// and revived, not inserted again.
				var oldRanks = connector.ExecuteReader("select BlockId, Rank from Blocks where DocumentId = @DocumentId order by Rank, BlockId;", "DocumentId", documentRowId)
					.DisposeAfter(reader => reader.ReadToEnd(r => new KeyValuePair<string, long>(reader.GetValue<string>(0), reader.GetValue<long>(1))).ToDictionary());

				// Existing blocks offer their stored rank, and new blocks get the long default of
				// 0. The result is indexed by position, so newRanks[c] belongs to sermonBlocks[c].
				var newRanks = sermonBlocks.FixRanks(block => oldRanks.GetValueOrDefault(block.Id), DefaultRankGap);

				for (var c = 0; c < sermonBlocks.Count; c++)
				{
					var block = sermonBlocks[c];

					// The cleared clone is used only to compare scalar fields. The JSON containers
					// and the values that are written all come from the untouched block.
					var trimmedBlock = SermonDtoUtility.CloneAndClearGeneratedFields(block);
					var blockJson = new SermonContentBlockJsonContainer(block);

					// Finds the block with the same id in the loaded snapshot. This is null for a
					// block added since loading, or when no snapshot was given, and such a block
					// is always written.
					var initialBlock = initiallyLoadedContent?.Content?.Blocks?.FirstOrDefault(x => x.Id == block.Id);

					var initialBlockJson = initialBlock != null ? new SermonContentBlockJsonContainer(initialBlock) : null;

					// True whenever a row exists for this id, even a soft-deleted one. That choice
					// selects an update over an insert below.
					var hasOldRank = oldRanks.TryGetValue(block.Id, out var oldRankInDb);

					var newRank = newRanks[c];

					// A block is skipped only if its content matches the snapshot and its new rank
					// equals the stored rank. Example: unchanged text moved from rank 2000 to 3000
					// is still rewritten. A block with no stored row compares newRank against
					// null, which is false, so it is written.
					if (initialBlock != null && AreSermonContentBlocksEqual(trimmedBlock, blockJson, initialBlock, initialBlockJson, newRank, hasOldRank ? oldRankInDb : null))
					{
						// Removing every id that is still present leaves in oldRanks only the rows
						// that are missing from the new content, and these are the deletion
						// candidates.
						oldRanks.Remove(block.Id);
						continue;
					}

					// Supplies the serialized JSON column values and the ModifiedDate for the row.
					var blockJsonContainer = new SermonContentBlockJsonContainer(block);

					string updateCommand;
					if (hasOldRank)
					{
						// Setting IsDeleted to 0 revives a row that was soft-deleted earlier and
						// now appears again.
						updateCommand = @"update Blocks
							set SyncState = @SyncState, ModifiedDate = @ModifiedDate,
								Kind = @Kind,
								Question = @Question,
								Handout = @Handout,
								Indent = @Indent,
								Content = @Content,
								PassageJson = @PassageJson,
								ClippingJson = @ClippingJson,
								EditablePassageJson = @EditablePassageJson,
								EditableClippingJson = @EditableClippingJson,
								Style = @Style,
								SlideGroupsJson = @SlideGroupsJson,
								NeedsSlides = @NeedsSlides,
								Rank = @Rank,
								IsDeleted = 0,
								UiVersion = @UiVersion
							where DocumentId = @DocumentId and BlockId = @BlockId;";
						oldRanks.Remove(block.Id);
					}
					else
					{
						updateCommand = @"
							insert into Blocks (DocumentId, BlockId, SyncState, ModifiedDate,
								Kind,
								Question,
								Handout,
								Indent,
								Content,
								PassageJson,
								ClippingJson,
								EditablePassageJson,
								EditableClippingJson,
								Style,
								SlideGroupsJson,
								NeedsSlides,
								Rank,
								UiVersion)
							values (@DocumentId, @BlockId, @SyncState, @ModifiedDate,
								@Kind,
								@Question,
								@Handout,
								@Indent,
								@Content,
								@PassageJson,
								@ClippingJson,
								@EditablePassageJson,
								@EditableClippingJson,
								@Style,
								@SlideGroupsJson,
								@NeedsSlides,
								@Rank,
								@UiVersion);";
					}

					// Every written block is stamped LocallyDirty with the block's own
					// ModifiedDate and its recomputed rank.
					blockUpdates += connector.ExecuteNonQuery(updateCommand,
						"DocumentId", documentRowId,
						"BlockId", block.Id,
						"SyncState", SyncItemState.LocallyDirty,
						"ModifiedDate", blockJsonContainer.ModifiedDate,
						"Kind", block.Kind,
						"Question", block.Question,
						"Handout", block.Handout,
						"Indent", block.Indent,
						"Content", blockJsonContainer.Content,
						"PassageJson", blockJsonContainer.Passage,
						"ClippingJson", blockJsonContainer.Clipping,
						"EditablePassageJson", blockJsonContainer.EditablePassage,
						"EditableClippingJson", blockJsonContainer.EditableClipping,
						"Style", block.Style,
						"SlideGroupsJson", blockJsonContainer.SlideGroups,
						"NeedsSlides", block.NeedsSlides,
						"Rank", newRank,
						"UiVersion", block.UIVersion);
				}

				// Only ids that are both gone from the new content and present in the loaded
				// snapshot are deleted, so rows the editor never loaded are kept. Example: the
				// database has a, b and c, the snapshot has a and b, and the DTO has a. Then only
				// b is deleted. Without a snapshot nothing is deleted.
				foreach (var deletedBlockId in oldRanks.Keys.Intersect(initiallyLoadedContent?.Content?.Blocks?.Select(x => x.Id) ?? new string[0]))
				{
					// The "not IsDeleted" filter makes rows that are already deleted affect 0
					// rows, so they add nothing to blockUpdates.
					blockUpdates += connector.ExecuteNonQuery(@"
						update Blocks
						set SyncState = @SyncState, ModifiedDate = @ModifiedDate, IsDeleted = 1
						where DocumentId = @DocumentId and BlockId = @BlockId and not IsDeleted;",
						"DocumentId", documentRowId,
						"BlockId", deletedBlockId,
						"SyncState", SyncItemState.LocallyDirty,
						"ModifiedDate", DateTimeOffset.Now.ToIso8601());
				}

				// The cleared clone feeds only the change comparison. Fields cleared by
				// CloneAndClearGeneratedFields therefore cannot trigger a rewrite by themselves.
				var trimmedInfo = SermonDtoUtility.CloneAndClearGeneratedFields(sermonInfo);

				var infoJsonContainer = new SermonMetadataJsonContainer(trimmedInfo);

				// When a snapshot is given, its Content must not be null, because it is
				// dereferenced here and in the comparison below.
				var initialInfo = initiallyLoadedContent != null ? new SermonMetadataJsonContainer(initiallyLoadedContent.Content.Info) : null;

				// only update the document row when the sermon info has changed
				if (initiallyLoadedContent == null || !AreSermonInfosEqual(dto.Title, isImport, sermonInfo, infoJsonContainer, initiallyLoadedContent.Title, initiallyLoadedContent.Content.Import ?? false, initiallyLoadedContent.Content.Info, initialInfo))
				{
					// The stored values come from the untrimmed info, so cleared fields are still
					// saved whenever the row is rewritten.
					var savedInfoJsonContainer = new SermonMetadataJsonContainer(sermonInfo);

					// Missing nested objects become null columns. The flags default to false and
					// UiVersion to 0.
					infoUpdates += connector.ExecuteNonQuery(@"
					update Documents
					set SyncState = @SyncState, ModifiedDate = @ModifiedDate, Title = @Title,
						AuthorName = @AuthorName,
						AuthorUserId = @AuthorUserId,
						ChurchTitle = @ChurchTitle,
						ChurchGroupId = @ChurchGroupId,
						Series = @Series,
						Date = @Date,
						TagsJson = @TagsJson,
						AudienceJson = @AudienceJson,
						Notes = @Notes,
						Description = @Description,
						SlideGroupJson = @SlideGroupJson,
						NotebookId = @NotebookId,
						IsTemplate = @IsTemplate,
						OccasionsJson = @OccasionsJson,
						AutoPublishDate = @AutoPublishDate,
						AutoPublishAuthorId = @AutoPublishAuthorId,
						AutoPublishAuthorName = @AutoPublishAuthorName,
						AutoPublishActive = @AutoPublishActive,
						Language = @Language,
						UiVersion = @UiVersion,
						Import = @Import,
						LectionaryResourceId = @LectionaryResourceId,
						LectionaryReference = @LectionaryReference,
						LectionaryDay = @LectionaryDay,
						LectionarySeason = @LectionarySeason,
						LectionaryYear = @LectionaryYear
					where Id = @Id;",
						"SyncState", SyncItemState.LocallyDirty,
						"ModifiedDate", savedInfoJsonContainer.ModifiedDate,
						"Title", dto.Title,
						"AuthorName", sermonInfo?.Author?.Name,
						"AuthorUserId", sermonInfo?.Author?.UserId,
						"ChurchTitle", sermonInfo?.Church?.Title,
						"ChurchGroupId", sermonInfo?.Church?.GroupId,
						"Series", sermonInfo?.Series,
						"Date", sermonInfo?.Date,
						"TagsJson", savedInfoJsonContainer.Tags,
						"AudienceJson", savedInfoJsonContainer.Audience,
						"Notes", savedInfoJsonContainer.Notes,
						"Description", savedInfoJsonContainer.Description,
						"SlideGroupJson", savedInfoJsonContainer.SlideGroup,
						"NotebookId", sermonInfo?.NotebookId,
						"IsTemplate", sermonInfo?.IsTemplate ?? false,
						"OccasionsJson", savedInfoJsonContainer.Occasions,
						"AutoPublishDate", savedInfoJsonContainer.AutoPublishDate,
						"AutoPublishAuthorId", sermonInfo?.AutoPublish?.AuthorId,
						"AutoPublishAuthorName", sermonInfo?.AutoPublish?.AuthorName,
						"AutoPublishActive", sermonInfo?.AutoPublish?.Active ?? false,
						"Language", sermonInfo?.Language,
						"UiVersion", sermonInfo?.UIVersion ?? 0,
						"Import", isImport,
						"LectionaryResourceId", sermonInfo?.LectionaryInfo?.ResourceId,
						"LectionaryReference", sermonInfo?.LectionaryInfo?.Reference,
						"LectionaryDay", sermonInfo?.LectionaryInfo?.LectionaryDay,
						"LectionarySeason", sermonInfo?.LectionaryInfo?.LectionarySeason,
						"LectionaryYear", sermonInfo?.LectionaryInfo?.LectionaryYear,
						"Id", documentRowId
					);
				}

				// The document row and the block rows commit together, and the events below fire
				// only after this succeeds.
				connector.CommitTransaction();
			}

			// Any changed row asks for a sync. The block event fires only when block rows changed,
			// and it carries the document's row id.
			if (blockUpdates + infoUpdates != 0)
			{
				RaiseSyncRequested();
			}
			if (blockUpdates != 0)
			{
				RaiseBlockSyncStateModified(documentRowId);
			}
		}

		/// <summary>
		/// Scalar fields are compared directly. Nested values are compared as serialized JSON
		/// strings, so equal content must serialize to identical text. The rank check makes a moved
		/// block count as changed.
		/// </summary>
		private bool AreSermonContentBlocksEqual(SermonBlockDto currentBlock, SermonContentBlockJsonContainer currentBlockJson, SermonBlockDto initialBlock, SermonContentBlockJsonContainer initialBlockJson, long newRank, long? oldRankInDb)
		{
			return currentBlockJson.Clipping == initialBlockJson.Clipping
				&& currentBlockJson.Content == initialBlockJson.Content
				&& currentBlockJson.EditableClipping == initialBlockJson.EditableClipping
				&& currentBlockJson.EditablePassage == initialBlockJson.EditablePassage
				&& currentBlock.Handout == initialBlock.Handout
				&& currentBlock.Id == initialBlock.Id
				&& currentBlock.Indent == initialBlock.Indent
				&& currentBlock.Kind == initialBlock.Kind
				&& currentBlock.NeedsSlides == initialBlock.NeedsSlides
				&& currentBlockJson.Passage == initialBlockJson.Passage
				&& currentBlock.Question == initialBlock.Question
				&& currentBlockJson.SlideGroups == initialBlockJson.SlideGroups
				&& currentBlock.Style == initialBlock.Style
				&& currentBlock.UIVersion == initialBlock.UIVersion
				&& newRank == oldRankInDb;
		}

		/// <summary>
		/// Compares a sermon's details field by field, with nested values compared as JSON strings.
		/// Exports is compared here but is never written by the document update. A change to
		/// Exports alone still rewrites the row. Both infos are dereferenced directly, so neither
		/// may be null.
		/// </summary>
		private bool AreSermonInfosEqual(string currentTitle, bool currentImport, SermonInfoDto currentInfo, SermonMetadataJsonContainer currentInfoJson, string initiallyLoadedTitle, bool initialImport, SermonInfoDto initialInfo, SermonMetadataJsonContainer initialInfoJson)
		{
			// Null-conditional comparisons treat a missing nested object like one whose field is
			// null. Example: a current Author of null against an initial Author whose Name is null
			// counts as equal on Name.
			return currentTitle == initiallyLoadedTitle
				&& currentInfo.Author?.UserId == initialInfo.Author?.UserId
				&& currentInfo.Author?.Name == initialInfo.Author?.Name
				&& currentInfo.Church?.GroupId == initialInfo.Church?.GroupId
				&& currentInfo.Church?.Title == initialInfo.Church?.Title
				&& currentInfo.Series == initialInfo.Series
				&& currentInfo.Date == initialInfo.Date
				&& currentInfoJson.Tags == initialInfoJson.Tags
				&& currentInfoJson.Audience == initialInfoJson.Audience
				&& currentInfoJson.Notes == initialInfoJson.Notes
				&& currentInfoJson.Description == initialInfoJson.Description
				&& currentInfoJson.SlideGroup == initialInfoJson.SlideGroup
				&& currentInfo.NotebookId == initialInfo.NotebookId
				&& currentInfo.IsTemplate == initialInfo.IsTemplate
				&& currentInfoJson.Exports == initialInfoJson.Exports
				&& currentInfoJson.Occasions == initialInfoJson.Occasions
				&& currentInfoJson.AutoPublishDate == initialInfoJson.AutoPublishDate
				&& currentInfo.AutoPublish?.AuthorId == initialInfo.AutoPublish?.AuthorId
				&& currentInfo.AutoPublish?.AuthorName == initialInfo.AutoPublish?.AuthorName
				&& currentInfo.AutoPublish?.Active == initialInfo.AutoPublish?.Active
				&& currentInfo.Language == initialInfo.Language
				&& currentInfo.UIVersion == initialInfo.UIVersion
				&& currentImport == initialImport
				&& currentInfo.LectionaryInfo?.ResourceId == initialInfo.LectionaryInfo?.ResourceId
				&& currentInfo.LectionaryInfo?.Reference == initialInfo.LectionaryInfo?.Reference
				&& currentInfo.LectionaryInfo?.LectionaryDay == initialInfo.LectionaryInfo?.LectionaryDay
				&& currentInfo.LectionaryInfo?.LectionarySeason == initialInfo.LectionaryInfo?.LectionarySeason
				&& currentInfo.LectionaryInfo?.LectionaryYear == initialInfo.LectionaryInfo?.LectionaryYear;
		}

		/// <summary>
		/// Forwards to the document manager, which does the actual raising.
		/// </summary>
		internal void RaiseDocumentInitialSync(string documentId)
		{
			m_documentManager.RaiseDocumentInitialSync(documentId);
		}

		#region Conversions

		#region Content

		/// <summary>
		/// Converts the content items to a rich text model and stores it as XML.
		/// </summary>
		private static string RenderRichTextContent(ReadOnlyCollection<SermonBlockContentItemDto> contentItems)
		{
			if (contentItems == null) return null;

			var richText = contentItems.ConvertContentToRichText();
			return DigitalLibraryRichText.Serializer.WriteRichTextToXml(richText);
		}

		private ReadOnlyCollection<SermonBlockContentItemDto> ParseRichTextContent(string richText)
		{
			if (richText == null) return null;

			// Unsupported rich text elements become warnings instead of making the read fail.
			var richTextInstance = DigitalLibraryRichText.Serializer.ReadRichTextFromXml(richText, RichTextUnsupportedReadBehavior.ConvertToWarning);
			return richTextInstance.CreateContentFromRichText();
		}

		/// <summary>
		/// Does the same as RenderRichTextContent, but for a whole list of blocks.
		/// </summary>
		private static string RenderRichTextBlocks(ReadOnlyCollection<SermonBlockDto> contentItems)
		{
			if (contentItems == null) return null;

			var richText = contentItems.ConvertBlocksToRichText();
			return DigitalLibraryRichText.Serializer.WriteRichTextToXml(richText);
		}

		private ReadOnlyCollection<SermonBlockDto> ParseRichTextBlocks(string richText)
		{
			if (richText == null) return null;

			var richTextInstance = DigitalLibraryRichText.Serializer.ReadRichTextFromXml(richText, RichTextUnsupportedReadBehavior.ConvertToWarning);
			return richTextInstance.CreateBlocksFromRichText();
		}

		#endregion

		/// <summary>
		/// Returns null only when both inputs are null. A reference that fails to load still yields
		/// a passage whose Reference is null and whose Resource is kept.
		/// </summary>
		private SermonPassageDto CreateSermonPassage(string rawReference, string resourceId)
		{
			if (rawReference == null && resourceId == null)
			{
				return null;
			}

			var reference = DataTypeUtility.TryLoadReference(rawReference);

			return new SermonPassageDto
			{
				Reference = CreateSermonReference(reference),
				Resource = CreateSermonResource(resourceId),
			};
		}

		private static SermonReferenceDto CreateSermonReference(DataTypeReference reference)
		{
			if (reference == null)
			{
				return null;
			}

			// Raw holds the loaded reference saved again, not the raw string that came in.
			return new SermonReferenceDto
			{
				Raw = reference.SaveToString(),
			};
		}

		private static SermonResourceDto CreateSermonResource(string resourceId)
		{
			if (resourceId == null)
			{
				return null;
			}

			return new SermonResourceDto { Id = resourceId };
		}

		/// <summary>
		/// The JSON helpers pass null straight through. Writing uses the default ToJson, while
		/// reading applies s_jsonInputSettings.
		/// </summary>
		private static string ConvertTagsToJson(SermonTagsInfoDto tags)
		{
			return tags?.ToJson();
		}

		private static SermonTagsInfoDto ConvertJsonToTagInfo(string json)
		{
			return json?.FromJson<SermonTagsInfoDto>(s_jsonInputSettings);
		}

		private static string ConvertAudiencesToJson(IEnumerable<string> audiences)
		{
			return audiences?.ToJson();
		}

		/// <summary>
		/// Returns a read-only list of audience strings taken from the stored JSON array.
		/// </summary>
		private static ReadOnlyCollection<string> ConvertJsonToAudiences(string json)
		{
			return json?.FromJson<ReadOnlyCollection<string>>(s_jsonInputSettings);
		}

		private static string ConvertPassageToJson(SermonPassageDto passage)
		{
			return passage?.ToJson();
		}

		/// <summary>
		/// Reads back what ConvertPassageToJson wrote for the PassageJson column.
		/// </summary>
		private static SermonPassageDto ConvertJsonToPassage(string json)
		{
			return json?.FromJson<SermonPassageDto>(s_jsonInputSettings);
		}

		private static string ConvertClippingToJson(SermonClippingDto clipping)
		{
			return clipping?.ToJson();
		}

		/// <summary>
		/// Reads back what ConvertClippingToJson wrote for the ClippingJson column.
		/// </summary>
		private static SermonClippingDto ConvertJsonToClipping(string json)
		{
			return json?.FromJson<SermonClippingDto>(s_jsonInputSettings);
		}

		private static string ConvertEditablePassageToJson(SermonEditablePassageDto editablePassage)
		{
			return editablePassage?.ToJson();
		}

		/// <summary>
		/// Reads back what ConvertEditablePassageToJson wrote for the EditablePassageJson column.
		/// </summary>
		private static SermonEditablePassageDto ConvertJsonToEditablePassage(string json)
		{
			return json?.FromJson<SermonEditablePassageDto>(s_jsonInputSettings);
		}

		private static string ConvertEditableClippingToJson(SermonEditableClippingDto editableClipping)
		{
			return editableClipping?.ToJson();
		}

		/// <summary>
		/// Reads back what ConvertEditableClippingToJson wrote for the EditableClippingJson column.
		/// </summary>
		private static SermonEditableClippingDto ConvertJsonToEditableClipping(string json)
		{
			return json?.FromJson<SermonEditableClippingDto>(s_jsonInputSettings);
		}

		#endregion

		/// <summary>
		/// A null id, the default, raises the event without naming a specific document.
		/// </summary>
		internal void RaiseBlockSyncStateModified(long? documentId = null)
		{
			BlockSyncStateModified.Raise(this, documentId);
		}
	}
}
