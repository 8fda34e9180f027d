/*
 * Implements the notes and notebooks service operations on top of a repository. Each public method
 * checks its request, maps it through NotesCoreUtility into repository calls, and wraps the
 * outcome in a ServiceResult. Batch create and edit calls loop over their items and send each one
 * through CreateOrEditNoteAsync or CreateOrEditNotebookAsync. Those load or create a heading sync
 * item, apply the requested field changes, and then either return a short DTO or reload the saved
 * record. Per-field note data is written through UpdateSyncItemAsync, which compares against the
 * stored sync item and retries failed writes. The migrator flag and the API kind, both fixed at
 * construction, change permission checks, undelete rules, visibility of hidden records and limits
 * throughout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.NotesApi.v1;
using Sytato.Utility;
using Sytato.Utility.Invariant;
using Sytato.Utility.Logging;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Works across multiple service revisions.
	/// </summary>
	public sealed class CommonNotesApi
	{
		/// <summary>
		/// Only the reference arguments are null-checked; apiKind and isMigrator are value types
		/// and are stored as given. All dependencies are kept in readonly fields and shared by
		/// every call on the instance.
		/// </summary>
		public CommonNotesApi(
			NotesApiKind apiKind,
			INotesCommonRepository repository,
			NotesApiLocaleManager localeManager,
			INotesDigitalLibraryService digitalLibraryService,
			NotesApiClock clock,
			bool isMigrator,
			Logger logger)
		{
			m_apiKind = apiKind;
			m_repository = repository ?? throw new ArgumentNullException(nameof(repository));
			m_localeManager = localeManager ?? throw new ArgumentNullException(nameof(localeManager));
			m_digitalLibraryService = digitalLibraryService ?? throw new ArgumentNullException(nameof(digitalLibraryService));
			m_clock = clock ?? throw new ArgumentNullException(nameof(clock));
			m_isMigrator = isMigrator;
			Log = logger ?? throw new ArgumentNullException(nameof(logger));
		}

		public async Task<ServiceResult<GetNotesResponseDto>> GetNotesAsync(GetNotesRequestDto request, CancellationToken cancellationToken)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			// The mapper splits the request into the ids to fetch, the fields to return and the
			// anchor settings; a mapping failure is returned as the whole call's result.
			var parseResult = NotesCoreUtility.MapGetNotesRequest(request);
			if (parseResult.IsFailure)
				return parseResult.AsFailure();
			var (noteIds, fields, anchorSettings) = parseResult.Value;

			var results = new List<ServiceResult<NoteDto>>();

			// All notes are read inside one unit of work, and FinishAsync is awaited only after
			// every response has been turned into a result.
			using (var unitOfWork = await m_repository.StartUnitOfWorkAsync(cancellationToken).ConfigureAwait(false))
			{
				// The migrator flag is passed on, so a migrator can also read notes that other
				// callers would not see.
				var responses = await unitOfWork.GetNotesAsync(noteIds, fields, anchorSettings, m_isMigrator, cancellationToken).ConfigureAwait(false);
				// Responses are matched to noteIds by position: responses[i] is the answer for
				// noteIds[i], which is what the not-found message relies on.
				for (var i = 0; i < responses.Count; i++)
				{
					var response = responses[i];
					// A missing note becomes a NotFound entry in the results list rather than
					// failing the call. For example, ids [a, b] where b is missing give a
					// successful response holding [Success(a), Failure(NotFound)].
					if (response.IsNoteMissing)
						results.Add(ServiceResult.Failure(ServiceErrors.CreateNotFound($"Note '{noteIds[i]}' was not found.")));
					else
						results.Add(ServiceResult.Success(response.Note));
				}

				await unitOfWork.FinishAsync(cancellationToken).ConfigureAwait(false);
				return ServiceResult.Success(new GetNotesResponseDto { Results = results });
			}
		}

		public async Task<ServiceResult<FindNotesResponseDto>> FindNotesAsync(FindNotesRequestDto request, CancellationToken cancellationToken)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			// Locale and API kind are handed to the mapper; the locale it settles on is carried in
			// the parsed request and reused to map the response.
			var parseResult = NotesCoreUtility.MapFindNotesRequest(request, m_localeManager, m_apiKind);
			if (parseResult.IsFailure)
				return parseResult.AsFailure();
			var findNotesRequest = parseResult.Value;

			var response = await m_repository.FindNotesAsync(findNotesRequest, cancellationToken).ConfigureAwait(false);
			return await NotesCoreUtility.MapFindNotesResponseAsync(response, findNotesRequest.Locale, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<CreateNotesResponseDto>> CreateNotesAsync(CreateNotesRequestDto request, CancellationToken cancellationToken)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			// The mapper turns each item of the batch into an EditNoteRequest and also returns the
			// fields to return and the anchor settings shared by all of them.
			var parseResult = await NotesCoreUtility.MapCreateNotesRequestAsync(request, m_isMigrator, m_digitalLibraryService, cancellationToken).ConfigureAwait(false);
			if (parseResult.IsFailure)
				return parseResult.AsFailure();
			var (createNotesRequests, fields, anchorSettings) = parseResult.Value;

			var results = new List<ServiceResult<NoteDto>>();
			// Each note is created through its own CreateOrEditNoteAsync call with its own unit of
			// work, so one failure is recorded in the results and does not stop the others. The
			// null external id selects the create path.
			foreach (var createNoteRequest in createNotesRequests)
				results.Add(await CreateOrEditNoteAsync(null, createNoteRequest, fields, anchorSettings, false, cancellationToken).ConfigureAwait(false));
			return ServiceResult.Success(new CreateNotesResponseDto { Results = results });
		}

		public async Task<ServiceResult<EditNotesResponseDto>> EditNotesAsync(EditNotesRequestDto request, CancellationToken cancellationToken)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			// One parsed edit request is produced and applied unchanged to every listed note id.
			var parseResult = await NotesCoreUtility.MapEditNotesRequestAsync(request, m_digitalLibraryService, m_isMigrator, cancellationToken).ConfigureAwait(false);
			if (parseResult.IsFailure)
				return parseResult.AsFailure();
			var (noteIds, editNotesRequest, fields, anchorSettings) = parseResult.Value;

			var results = new List<ServiceResult<NoteDto>>();
			foreach (var noteId in noteIds)
			{
				// A null or empty id fails the whole call at that point, and any results already
				// gathered are not returned.
				if (string.IsNullOrEmpty(noteId))
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid note ID."));
				results.Add(await CreateOrEditNoteAsync(noteId, editNotesRequest, fields, anchorSettings, false, cancellationToken).ConfigureAwait(false));
			}
			return ServiceResult.Success(new EditNotesResponseDto { Results = results });
		}

		/// <summary>
		/// Creates a note when externalId is null, otherwise edits it. Work happens in three
		/// phases. The first phase is a notebook permission check. The second is one unit of work
		/// that writes the heading and each requested sync item, then picks a short result where
		/// possible. The third covers anchor updates and, if needed, a reload of the note in a new
		/// unit of work. includeHidden lets callers such as the style changer reach hidden notes.
		/// </summary>
		private async Task<ServiceResult<NoteDto>> CreateOrEditNoteAsync(string externalId, EditNoteRequest editNoteRequest, ICollection<NoteField> fields, NoteAnchorSettings anchorSettings, bool includeHidden, CancellationToken cancellationToken)
		{
			// Moving a note into a notebook needs Owner or Editor role on that notebook, except
			// for the migrator. A notebook that is missing passes this check, and the move code
			// below handles it.
			if (!m_isMigrator)
			{
				var moveToNotebookId = editNoteRequest.NoteMove?.NotebookId;
				if (moveToNotebookId != null)
				{
					var notebookResponse = await m_repository.GetNotebookAsync(moveToNotebookId, new[] { NotebookField.Role }, false, cancellationToken).ConfigureAwait(false);
					if (!notebookResponse.IsNotebookMissing)
					{
						if (notebookResponse.Notebook.Role != Role.Owner && notebookResponse.Notebook.Role != Role.Editor)
						{
							return ServiceResult.Failure(ServiceErrors.CreateNotAuthorized(
								$"User does not have permission to add a note to notebook {editNoteRequest.NoteMove.NotebookId}."));
						}
					}
				}
			}

			// Set when deletion state or anchor data changes on an existing note, so anchors are
			// refreshed after the unit of work has finished.
			var updateAnchors = false;
			NoteDto note = null;

			using (var unitOfWork = await m_repository.StartUnitOfWorkAsync(cancellationToken).ConfigureAwait(false))
			{
				long noteId;
				var isCreating = externalId == null;

				// Missing FieldsToSet or Note are treated as an empty field list and an empty DTO,
				// so every Contains check below is simply false.
				var sourceFields = editNoteRequest.FieldsToSet ?? new NoteField[0];
				var sourceData = editNoteRequest.Note ?? new NoteDto();
				var nowDateTime = m_clock.GetDateTimeUtc();

				SyncItemDto headingSyncItem;
				NoteDto existingNote;
				if (isCreating)
				{
					// Created comes from the request only when NoteField.Created is listed;
					// otherwise the clock's current UTC time is used. Either value is rendered to
					// text before storage.
					var createdDateTime = sourceFields.Contains(NoteField.Created) ? NotesApiUtility.ParseDateTime(sourceData.Created) : nowDateTime;
					var createdDateTimeText = NotesApiUtility.RenderDateTime(createdDateTime);
					var createdBy = sourceFields.Contains(NoteField.CreatedBy) ? sourceData.CreatedBy : null;

					// A caller-supplied Id is used only if NoteField.Id is listed; otherwise a new
					// GUID string becomes the external id.
					externalId = sourceFields.Contains(NoteField.Id) ? sourceData.Id : NotesCoreUtility.CreateGuidString();
					headingSyncItem = await unitOfWork.CreateNoteSyncItemAsync(new NoteHeadingDto
					{
						Created = createdDateTimeText,
						CreatedBy = createdBy,
						ExternalId = externalId,
						NoteKind = sourceFields.Contains(NoteField.NoteKind) ? sourceData.NoteKind : NotesApiUtility.DefaultNoteKind,
						ImportId = sourceFields.Contains(NoteField.ImportId) ? sourceData.ImportId : null,
					}, cancellationToken).ConfigureAwait(false);
					// The new heading's sync id is parsed to get the numeric document id that
					// every later sync item call for this note uses.
					var noteSyncId = SyncId.Parse(headingSyncItem.Id);
					noteId = NotesCoreUtility.GetDocId(noteSyncId);
					existingNote = null;
				}
				else
				{
					// Loads the existing note with null fields. Hidden notes are visible here when
					// includeHidden is set or for the migrator.
					var notesResponse = await unitOfWork.GetNotesAsync(new[] { externalId }, null, anchorSettings, includeHidden || m_isMigrator, cancellationToken).ConfigureAwait(false);
					var noteResponse = notesResponse[0];
					if (noteResponse.IsNoteMissing)
						return ServiceResult.Failure(ServiceErrors.CreateNotFound($"Note '{externalId}' was not found."));
					noteId = noteResponse.NoteId.Value;
					existingNote = noteResponse.Note;

					// The heading sync item supplies the current deletion, trash and kind state,
					// and the caller's role on the note.
					var syncItemResponse = await unitOfWork.GetNoteSyncItemAsync(noteId, SyncItemKind.Heading, cancellationToken).ConfigureAwait(false);
					if (syncItemResponse.IsDocMissing)
						return ServiceResult.Failure(ServiceErrors.CreateNotFound($"Note '{externalId}' was not found."));
					if (syncItemResponse.IsUnauthorized)
						return ServiceResult.Failure(ServiceErrors.CreateNotAuthorized($"Note '{externalId}' could not be accessed."));

					// Outside migration, only Owner and Editor roles may change an existing note.
					if (!m_isMigrator && syncItemResponse.DocRole != RoleId.Owner && syncItemResponse.DocRole != RoleId.Editor)
						return ServiceResult.Failure(ServiceErrors.CreateNotAuthorized($"Note '{externalId}' cannot be edited."));
					headingSyncItem = syncItemResponse.Item;
				}

				// Modified and ModifiedBy are taken from the request only when listed. Otherwise
				// the current time and the repository's user id are used. ModifiedBy must parse as
				// an Int32.
				var modifiedDateTime = NotesApiUtility.RenderDateTime(sourceFields.Contains(NoteField.Modified) ? NotesApiUtility.ParseDateTime(sourceData.Modified) : nowDateTime);
				var modifiedBy = sourceFields.Contains(NoteField.ModifiedBy) ? sourceData.ModifiedBy : null;
				var userId = modifiedBy != null ? InvariantConvert.ParseInt32(modifiedBy) : m_repository.UserId;

				// GetValueOrDefault makes a null flag equal to false. A stored null and a
				// requested false therefore count as no change, while a stored null and a
				// requested true count as a change.
				var isTrashedChanged = sourceFields.Contains(NoteField.IsTrashed) && headingSyncItem.NoteHeading.IsTrashed.GetValueOrDefault() != sourceData.IsTrashed.GetValueOrDefault();
				// On create this is always true, so the new heading is always written once with
				// IsDeleted set from the request. A request without IsDeleted gives null, which
				// becomes false.
				var isDeletedChanged = isCreating ? true : sourceFields.Contains(NoteField.IsDeleted) && headingSyncItem.Sync.IsDeleted.GetValueOrDefault() != sourceData.IsDeleted.GetValueOrDefault();
				var noteKindChanged = sourceFields.Contains(NoteField.NoteKind) && headingSyncItem.NoteHeading.NoteKind != sourceData.NoteKind;

				// The heading is rewritten only when a tracked flag or kind really differs, or
				// when Modified or ModifiedBy were set explicitly; otherwise it keeps its old
				// Modified stamp.
				if (isTrashedChanged || isDeletedChanged || noteKindChanged || sourceFields.Contains(NoteField.Modified) || sourceFields.Contains(NoteField.ModifiedBy))
				{
					if (isTrashedChanged)
						headingSyncItem.NoteHeading.IsTrashed = sourceData.IsTrashed.GetValueOrDefault();
					if (isDeletedChanged)
					{
						// cannot undelete notes
						if (!isCreating && headingSyncItem.Sync.IsDeleted == true && !m_isMigrator)
							return ServiceResult.Failure(ServiceErrors.CreateNotFound("Notes cannot be undeleted."));
						// Reached for creates, for deleting an existing note, and for the migrator
						// undeleting one.
						headingSyncItem.Sync.IsDeleted = sourceData.IsDeleted.GetValueOrDefault();
						if (!isCreating)
							updateAnchors = true;
					}
					if (noteKindChanged)
						headingSyncItem.NoteHeading.NoteKind = sourceData.NoteKind;
					// Modified time and user id are stamped on the heading whenever it is written,
					// using the values worked out above.
					headingSyncItem.Sync.Modified = modifiedDateTime;
					headingSyncItem.Sync.User = InvariantConvert.ToInvariantString(userId);
					// A failed update of the heading is not retried and throws. The per-field
					// writes below go through UpdateSyncItemAsync, which does retry.
					var updateSucceeded = await unitOfWork.TryUpdateNoteSyncItemAsync(headingSyncItem, cancellationToken).ConfigureAwait(false);
					if (!updateSucceeded)
						throw new InvalidOperationException($"Unexpected failure to update sync item '{headingSyncItem.Id}'.");
				}

				// Each listed field is written as its own sync item kind. The first lambda ignores
				// the stored value and returns the request's value; a null value marks the item as
				// deleted. Any failure ends the method before FinishAsync is reached.
				if (sourceFields.Contains(NoteField.Content))
				{
					// The explicit type argument is needed here because sourceData.Content alone
					// does not let the compiler infer T from the other lambdas.
					var contentResult = await UpdateSyncItemAsync<NoteContentDto>(unitOfWork, noteId, isCreating, modifiedDateTime, userId, SyncItemKind.Content, _ => sourceData.Content, i => i.NoteContent, (i, d) => i.NoteContent = d, Facility.Core.ServiceDataUtility.AreEquivalentDtos, cancellationToken).ConfigureAwait(false);
					if (contentResult.IsFailure)
						return contentResult.AsFailure();
				}

				if (sourceFields.Contains(NoteField.Style))
				{
					var styleResult = await UpdateSyncItemAsync(unitOfWork, noteId, isCreating, modifiedDateTime, userId, SyncItemKind.Style, _ => sourceData.Style, i => i.NoteStyle, (i, d) => i.NoteStyle = d, Facility.Core.ServiceDataUtility.AreEquivalentDtos, cancellationToken).ConfigureAwait(false);
					if (styleResult.IsFailure)
						return styleResult.AsFailure();
				}

				if (sourceFields.Contains(NoteField.Anchors))
				{
					// Anchors, tags and labels are stored wrapped in a container DTO. The getter
					// unwraps Items, the setter rewraps them, and arrays are compared item by
					// item.
					var anchorsResult = await UpdateSyncItemAsync(unitOfWork, noteId, isCreating, modifiedDateTime, userId, SyncItemKind.Anchors, _ => sourceData.Anchors, i => i.NoteAnchors?.Items, (i, d) => i.NoteAnchors = new NoteAnchorsDto { Items = d }, (d1, d2) => Facility.Core.ServiceDataUtility.AreEquivalentArrays(d1, d2, Facility.Core.ServiceDataUtility.AreEquivalentDtos), cancellationToken).ConfigureAwait(false);
					if (anchorsResult.IsFailure)
						return anchorsResult.AsFailure();
					// Replacing anchors marks them for the post-commit anchor update.
					updateAnchors = true;
				}

				if (sourceFields.Contains(NoteField.Tags))
				{
					var tagsResult = await UpdateSyncItemAsync(unitOfWork, noteId, isCreating, modifiedDateTime, userId, SyncItemKind.Tags, _ => sourceData.Tags, i => i.NoteTags?.Items, (i, d) => i.NoteTags = new NoteTagsDto { Items = d }, (d1, d2) => Facility.Core.ServiceDataUtility.AreEquivalentArrays(d1, d2, Facility.Core.ServiceDataUtility.AreEquivalentDtos), cancellationToken).ConfigureAwait(false);
					if (tagsResult.IsFailure)
						return tagsResult.AsFailure();
				}

				if (sourceFields.Contains(NoteField.Placement))
				{
					var placementResult = await UpdateSyncItemAsync(unitOfWork, noteId, isCreating, modifiedDateTime, userId, SyncItemKind.Placement, _ => sourceData.Placement, i => i.NotePlacement, (i, d) => i.NotePlacement = d, Facility.Core.ServiceDataUtility.AreEquivalentDtos, cancellationToken).ConfigureAwait(false);
					if (placementResult.IsFailure)
						return placementResult.AsFailure();
				}

				if (sourceFields.Contains(NoteField.Labels))
				{
					var labelsResult = await UpdateSyncItemAsync(unitOfWork, noteId, isCreating, modifiedDateTime, userId, SyncItemKind.Labels, _ => sourceData.Labels, i => i.NoteLabels?.Items, (i, d) => i.NoteLabels = new NoteLabelsDto { Items = d }, (d1, d2) => Facility.Core.ServiceDataUtility.AreEquivalentArrays(d1, d2, Facility.Core.ServiceDataUtility.AreEquivalentDtos), cancellationToken).ConfigureAwait(false);
					if (labelsResult.IsFailure)
						return labelsResult.AsFailure();
				}

				if (sourceFields.Contains(NoteField.Clipping))
				{
					var clippingResult = await UpdateSyncItemAsync(unitOfWork, noteId, isCreating, modifiedDateTime, userId, SyncItemKind.Clipping, _ => sourceData.Clipping, i => i.NoteClipping, (i, d) => i.NoteClipping = d, Facility.Core.ServiceDataUtility.AreEquivalentDtos, cancellationToken).ConfigureAwait(false);
					if (clippingResult.IsFailure)
						return clippingResult.AsFailure();
				}

				if (sourceFields.Contains(NoteField.Revision))
				{
					// The revision is set by external id rather than by document id.
					await unitOfWork.SetNoteRevisionAsync(externalId, sourceData.Revision, cancellationToken).ConfigureAwait(false);
				}

				// By updating the anchors last, the anchors will be updated after the note is modified.
				if (editNoteRequest.AnchorsToAdd != null || editNoteRequest.AnchorsToRemove != null)
				{
					// The incremental anchor changes run after any full anchor replacement above,
					// so they are applied on top of it. The lambda receives the stored anchors and
					// returns the merged list.
					var modifyAnchorsResult = await UpdateSyncItemAsync(unitOfWork, noteId, isCreating, modifiedDateTime, userId, SyncItemKind.Anchors, x => NotesCoreUtility.UpdateAnchors(x, editNoteRequest.AnchorsToAdd, editNoteRequest.AnchorsToRemove), i => i.NoteAnchors?.Items, (i, d) => i.NoteAnchors = new NoteAnchorsDto { Items = d }, (d1, d2) => Facility.Core.ServiceDataUtility.AreEquivalentArrays(d1, d2, Facility.Core.ServiceDataUtility.AreEquivalentDtos), cancellationToken).ConfigureAwait(false);
					if (modifyAnchorsResult.IsFailure)
						return modifyAnchorsResult.AsFailure();
					updateAnchors = true;
				}

				// Incremental tag changes follow the same pattern, with the stored tags passed to
				// NotesCoreUtility.UpdateTags together with the lists to add and remove.
				if (editNoteRequest.TagsToAdd != null || editNoteRequest.TagsToRemove != null)
				{
					var modifyTagsResult = await UpdateSyncItemAsync(unitOfWork, noteId, isCreating, modifiedDateTime, userId, SyncItemKind.Tags, x => NotesCoreUtility.UpdateTags(x, editNoteRequest.TagsToAdd, editNoteRequest.TagsToRemove), i => i.NoteTags?.Items, (i, d) => i.NoteTags = new NoteTagsDto { Items = d }, (d1, d2) => Facility.Core.ServiceDataUtility.AreEquivalentArrays(d1, d2, Facility.Core.ServiceDataUtility.AreEquivalentDtos), cancellationToken).ConfigureAwait(false);
					if (modifyTagsResult.IsFailure)
						return modifyTagsResult.AsFailure();
				}

				if (editNoteRequest.StyleToApply != null)
				{
					// StyleToApply is merged into the stored style rather than replacing it;
					// ChangeNoteStylesAsync relies on this path.
					var modifyStyleResult = await UpdateSyncItemAsync(unitOfWork, noteId, isCreating, modifiedDateTime, userId, SyncItemKind.Style, x => NotesCoreUtility.UpdateStyle(x, editNoteRequest.StyleToApply), i => i.NoteStyle, (i, d) => i.NoteStyle = d, Facility.Core.ServiceDataUtility.AreEquivalentDtos, cancellationToken).ConfigureAwait(false);
					if (modifyStyleResult.IsFailure)
						return modifyStyleResult.AsFailure();
				}

				var moveOperation = editNoteRequest.NoteMove;
				if (moveOperation != null)
				{
					// The target notebook is the requested one, or else the notebook the existing
					// note already sits in. On create, with no NotebookId given, both are null and
					// the move is skipped.
					var targetNotebookId = moveOperation.NotebookId ?? existingNote?.Placement?.NotebookId;
					if (!string.IsNullOrEmpty(targetNotebookId))
					{
						// get current note list
						var oldNoteRanks = await unitOfWork.GetNotebookNoteRanksAsync(targetNotebookId, cancellationToken).ConfigureAwait(false);

						// remove note from list
						var noteIndex = oldNoteRanks.FindIndex(x => x.docId == noteId);
						// Removing the note first means a move within its own notebook leaves only
						// one entry for it after the insert below.
						if (noteIndex != -1)
							oldNoteRanks.RemoveAt(noteIndex);

						// insert before or after adjacent note
						if (moveOperation.BeforeNoteId != null)
						{
							// double-negative ("unhide" hidden notes) shouldn't be needed, but fix unsynced local notes
							var beforeResponse = await unitOfWork.GetNotesAsync(new[] { moveOperation.BeforeNoteId }, new[] { NoteField.Id }, NoteAnchorSettings.None, true, cancellationToken).ConfigureAwait(false);
							var beforeNoteId = beforeResponse[0].NoteId;
							// If the reference note is unknown or not in this notebook,
							// beforeIndex is -1 and the note goes to the end of the list.
							var beforeIndex = beforeNoteId != null ? oldNoteRanks.FindIndex(x => x.docId == beforeNoteId.Value) : -1;
							oldNoteRanks.Insert(beforeIndex >= 0 ? beforeIndex : oldNoteRanks.Count, (noteId, rank: 0));
						}
						else if (moveOperation.AfterNoteId != null)
						{
							// double-negative ("unhide" hidden notes) shouldn't be needed, but fix unsynced local notes
							var afterResponse = await unitOfWork.GetNotesAsync(new[] { moveOperation.AfterNoteId }, new[] { NoteField.Id }, NoteAnchorSettings.None, true, cancellationToken).ConfigureAwait(false);
							var afterNoteId = afterResponse[0].NoteId;
							// Inserting at afterIndex + 1 puts the note right after its neighbour.
							// For example, with [A, B, C] and after B, afterIndex is 1 and the
							// list becomes [A, B, X, C].
							var afterIndex = afterNoteId != null ? oldNoteRanks.FindIndex(x => x.docId == afterNoteId.Value) : -1;
							oldNoteRanks.Insert(afterIndex >= 0 ? afterIndex + 1 : oldNoteRanks.Count, (noteId, rank: 0));
						}
						else if (moveOperation.ToStart == true)
						{
							oldNoteRanks.Insert(0, (noteId, rank: 0));
						}
						else if (moveOperation.ToEnd == true)
						{
							oldNoteRanks.Add((noteId, rank: 0));
						}
						else
						{
							// A move with a NoteMove object but no position option is rejected
							// with an exception rather than a service error.
							throw new InvalidOperationException("Missing move operation details.");
						}

						// FixRanks gets the ordered list, the rank selector and the default gap.
						// Its output is paired by index with oldNoteRanks below, so the two lists
						// must line up.
						var newRanks = RankingUtility.FixRanks(oldNoteRanks, x => x.rank, NotesApiUtility.DefaultNoteRankGap);
						for (var index = 0; index < newRanks.Count; index++)
						{
							var (otherNoteId, oldRank) = oldNoteRanks[index];
							var newRank = newRanks[index];
							// Only notes whose rank changed get a new placement written, so an
							// ordered list that already had good ranks costs only the moved note's
							// write.
							if (oldRank != newRank)
							{
								// The note being created has no placement item yet, so isCreating
								// is passed only for it. The new placement keeps the existing
								// indent, or 0 when there is none, and sets the target notebook
								// and new rank.
								var modifyPlacementResult = await UpdateSyncItemAsync(unitOfWork, otherNoteId, isCreating && otherNoteId == noteId, modifiedDateTime, userId, SyncItemKind.Placement, x => new NotePlacementDto { NotebookId = targetNotebookId, Indent = x?.Indent ?? 0, Rank = newRank }, i => i.NotePlacement, (i, d) => i.NotePlacement = d, Facility.Core.ServiceDataUtility.AreEquivalentDtos, cancellationToken).ConfigureAwait(false);
								if (modifyPlacementResult.IsFailure)
									return modifyPlacementResult.AsFailure();
							}
						}
					}
				}

				// Perform basic validation on note edits. Otherwise, load from the doc again after committing into the repository.
				if (fields.Count == 0)
				{
					// Omit note if no fields requested.
					note = new NoteDto();
				}
				else if (fields.Count == 1 && fields.Contains(NoteField.Id))
				{
					// Make sure that the notes is only created in the database if the ID needs to be returned.
					note = new NoteDto { Id = externalId };
				}
				else if (headingSyncItem.Sync.IsDeleted == true && m_apiKind == NotesApiKind.Desktop)
				{
					// A deleted note on Desktop is reported as deleted without a reload. Id and
					// IsDeleted are filled only if those fields were requested.
					note = new NoteDto
					{
						Id = fields.Contains(NoteField.Id) ? externalId : null,
						IsDeleted = !fields.Contains(NoteField.IsDeleted) ? (bool?) null : true,
					};
				}

				// FinishAsync runs only on this path; every early failure return above leaves the
				// unit of work without calling it.
				await unitOfWork.FinishAsync(cancellationToken).ConfigureAwait(false);
			}

			if (updateAnchors)
			{
				// update the anchors immediately in Desktop because it doesn't support retries
				var updateAnchorsCancellationToken = m_apiKind == NotesApiKind.Desktop ? CancellationToken.None : cancellationToken;
				// Anchors are updated for this one note by external id, after the unit of work has
				// finished.
				await UpdateAnchorsAsync(new UpdateAnchorsSettings { NoteIds = new[] { externalId } }, updateAnchorsCancellationToken).ConfigureAwait(false);
			}

			if (note != null)
				return ServiceResult.Success(note);

			using (var unitOfWork = await m_repository.StartUnitOfWorkAsync(cancellationToken).ConfigureAwait(false))
			{
				// The reload passes true for hidden notes, so a note that was just trashed or
				// hidden can still be returned.
				var afterMaps = await unitOfWork.GetNotesAsync(new[] { externalId }, fields, anchorSettings, true, cancellationToken).ConfigureAwait(false);
				var afterData = afterMaps[0];
				await unitOfWork.FinishAsync(cancellationToken).ConfigureAwait(false);
				if (afterData.IsNoteMissing)
					return ServiceResult.Failure(ServiceErrors.CreateNotFound($"Note '{externalId}' was not found."));
				return ServiceResult.Success(afterData.Note);
			}
		}

		public async Task<ServiceResult<GetNotebooksResponseDto>> GetNotebooksAsync(GetNotebooksRequestDto request, CancellationToken cancellationToken)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			// The parsed request gives the notebook ids and the fields to return, which the local
			// function below reads.
			var parseResult = NotesCoreUtility.MapGetNotebooksRequest(request);
			if (parseResult.IsFailure)
				return parseResult.AsFailure();
			var (notebookIds, fields) = parseResult.Value;

			var results = new List<ServiceResult<NotebookDto>>();
			// Notebooks are fetched one by one, and each failure is recorded as its own result
			// entry.
			foreach (var notebookId in notebookIds)
				results.Add(await GetNotebookAsync(notebookId).ConfigureAwait(false));

			return ServiceResult.Success(new GetNotebooksResponseDto { Results = results });

			// Local function that uses the fields and cancellation token of the enclosing call. An
			// empty id yields InvalidRequest for that entry only, not for the whole call.
			async Task<ServiceResult<NotebookDto>> GetNotebookAsync(string notebookId)
			{
				if (string.IsNullOrEmpty(notebookId))
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid notebook ID."));

				var getResponse = await m_repository.GetNotebookAsync(notebookId, fields, m_isMigrator, cancellationToken).ConfigureAwait(false);
				if (getResponse.IsNotebookMissing)
					return ServiceResult.Failure(ServiceErrors.CreateNotFound($"Notebook '{notebookId}' was not found."));

				return ServiceResult.Success(getResponse.Notebook);
			}
		}

		public async Task<ServiceResult<FindNotebooksResponseDto>> FindNotebooksAsync(FindNotebooksRequestDto request, CancellationToken cancellationToken)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			var parseResult = NotesCoreUtility.MapFindNotebooksRequest(request, m_localeManager, m_apiKind);
			if (parseResult.IsFailure)
				return parseResult.AsFailure();
			var findNotebooksRequest = parseResult.Value;

			var findNotebooksResponse = await m_repository.FindNotebooksAsync(findNotebooksRequest, cancellationToken).ConfigureAwait(false);
			// A paging key the repository cannot use is reported as an invalid 'next' field.
			if (findNotebooksResponse.IsInvalidNext)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid 'next' field."));

			// Partial becomes More, and the next key is passed back as its string form, or null
			// when there is none.
			return ServiceResult.Success(new FindNotebooksResponseDto
			{
				Notebooks = findNotebooksResponse.Notebooks,
				More = findNotebooksResponse.Partial,
				Next = findNotebooksResponse.NextKey?.ToString(),
			});
		}

		public async Task<ServiceResult<CreateNotebooksResponseDto>> CreateNotebooksAsync(CreateNotebooksRequestDto request, CancellationToken cancellationToken)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			var parseResult = NotesCoreUtility.MapCreateNotebooksRequest(request, m_isMigrator);
			if (parseResult.IsFailure)
				return parseResult.AsFailure();
			var (createNotebooksRequests, fields) = parseResult.Value;

			// One locale from the request's language is shared by every notebook in the batch and
			// is used to normalize titles.
			var locale = m_localeManager.GetLocale(request.UserLanguage);
			var results = new List<ServiceResult<NotebookDto>>();
			// Each notebook gets its own CreateOrEditNotebookAsync call; the null id selects the
			// create path.
			foreach (var createNoteRequest in createNotebooksRequests)
				results.Add(await CreateOrEditNotebookAsync(null, createNoteRequest, fields, locale, cancellationToken).ConfigureAwait(false));
			return ServiceResult.Success(new CreateNotebooksResponseDto { Results = results });
		}

		public async Task<ServiceResult<EditNotebooksResponseDto>> EditNotebooksAsync(EditNotebooksRequestDto request, CancellationToken cancellationToken)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			var parseResult = await NotesCoreUtility.MapEditNotebooksRequestAsync(request, m_isMigrator, cancellationToken).ConfigureAwait(false);
			if (parseResult.IsFailure)
				return parseResult.AsFailure();
			var (notebookIds, editNotebooksRequest, fields) = parseResult.Value;

			var locale = m_localeManager.GetLocale(request.UserLanguage);
			var results = new List<ServiceResult<NotebookDto>>();
			foreach (var noteId in notebookIds)
			{
				// As with notes, an empty notebook id fails the whole call, and results already
				// gathered are not returned.
				if (string.IsNullOrEmpty(noteId))
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid notebook ID."));
				results.Add(await CreateOrEditNotebookAsync(noteId, editNotebooksRequest, fields, locale, cancellationToken).ConfigureAwait(false));
			}
			return ServiceResult.Success(new EditNotebooksResponseDto { Results = results });
		}

		/// <summary>
		/// Creates a notebook when externalId is null, otherwise edits it, calling the repository
		/// directly rather than through a unit of work. The request's FieldsToSet and Notebook are
		/// used as given and may be modified on the Server disconnect path. The method writes the
		/// heading, then returns a short DTO or reloads the notebook.
		/// </summary>
		private async Task<ServiceResult<NotebookDto>> CreateOrEditNotebookAsync(string externalId, EditNotebookRequest editNotebookRequest, ICollection<NotebookField> fields, NotesApiLocale locale, CancellationToken cancellationToken)
		{
			var isCreating = externalId == null;

			// update notebook sync item
			var sourceFields = editNotebookRequest.FieldsToSet;
			var sourceData = editNotebookRequest.Notebook;
			var nowDateTime = m_clock.GetDateTimeUtc();

			var shouldDisconnect = false;

			// get (or create) the existing synchronization data
			long notebookId;
			SyncItemDto headingSyncItem;
			if (isCreating)
			{
				// Created, CreatedBy, Id and ImportId are honoured only when listed in
				// FieldsToSet, as for notes; otherwise the current time, null, a new GUID string
				// and null are used.
				var createdDateTime = sourceFields.Contains(NotebookField.Created) ? NotesApiUtility.ParseDateTime(sourceData.Created) : nowDateTime;
				var createdDateTimeText = NotesApiUtility.RenderDateTime(createdDateTime);
				var createdBy = sourceFields.Contains(NotebookField.CreatedBy) ? sourceData.CreatedBy : null;

				externalId = sourceFields.Contains(NotebookField.Id) ? sourceData.Id : NotesCoreUtility.CreateGuidString();
				headingSyncItem = await m_repository.CreateNotebookSyncItemAsync(new NotebookHeadingDto
				{
					Created = createdDateTimeText,
					CreatedBy = createdBy,
					ExternalId = externalId,
					ImportId = sourceFields.Contains(NotebookField.ImportId) ? sourceData.ImportId : null,
				}, cancellationToken).ConfigureAwait(false);
				var notebookSyncId = SyncId.Parse(headingSyncItem.Id);
				notebookId = NotesCoreUtility.GetDocId(notebookSyncId);
			}
			else
			{
				GetNotebookResponse getNotebookResponse = await m_repository.GetNotebookAsync(externalId, null, m_isMigrator, cancellationToken).ConfigureAwait(false);
				if (getNotebookResponse.IsNotebookMissing)
					return ServiceResult.Failure(ServiceErrors.CreateNotFound($"Notebook '{externalId}' was not found."));
				// The numeric notebook id keys the sync item lookup and the unique-title check.
				notebookId = getNotebookResponse.NotebookId.GetValueOrDefault();

				var syncItemResponse = await m_repository.GetNotebookSyncItemAsync(notebookId, SyncItemKind.NotebookHeading, cancellationToken).ConfigureAwait(false);
				if (syncItemResponse.IsDocMissing)
					return ServiceResult.Failure(ServiceErrors.CreateNotFound($"Notebook '{externalId}' was not found."));
				if (syncItemResponse.IsUnauthorized)
					return ServiceResult.Failure(ServiceErrors.CreateNotAuthorized($"Notebook '{externalId}' could not be accessed."));
				var role = syncItemResponse.DocRole;

				var isTrashing = sourceFields.Contains(NotebookField.IsTrashed) && sourceData.IsTrashed.GetValueOrDefault();
				var isDeleting = sourceFields.Contains(NotebookField.IsDeleted) && sourceData.IsDeleted.GetValueOrDefault();

				// Owner and Editor may edit. A Viewer is allowed only when the single listed field
				// is IsTrashed or IsDeleted and it is set to true, for example FieldsToSet =
				// {IsTrashed} with IsTrashed = true.
				var isAuthorized = m_isMigrator ||
					role == RoleId.Owner || role == RoleId.Editor || (role == RoleId.Viewer && sourceFields.Count == 1 && (isTrashing || isDeleting));
				if (!isAuthorized)
					return ServiceResult.Failure(ServiceErrors.CreateNotAuthorized($"Notebook '{externalId}' cannot be edited."));

				// disconnect Viewer if not allowed to edit
				if (m_apiKind == NotesApiKind.Server)
				{
					// On Server, trashing or deleting by an Editor or Viewer does not change the
					// shared notebook. The field is removed and its value reset to the stored one,
					// and the caller is disconnected from the notebook instead.
					if (role == RoleId.Editor || role == RoleId.Viewer)
					{
						if (isTrashing)
						{
							sourceFields.Remove(NotebookField.IsTrashed);
							sourceData.IsTrashed = syncItemResponse.Item.NotebookHeading.IsTrashed;
							shouldDisconnect = true;
						}

						if (isDeleting)
						{
							sourceFields.Remove(NotebookField.IsDeleted);
							sourceData.IsDeleted = syncItemResponse.Item.Sync.IsDeleted;
							shouldDisconnect = true;
						}
					}
				}

				headingSyncItem = syncItemResponse.Item;
			}

			var modifiedDateTime = NotesApiUtility.RenderDateTime(sourceFields.Contains(NotebookField.Modified) ? NotesApiUtility.ParseDateTime(sourceData.Modified) : nowDateTime);
			var modifiedBy = sourceFields.Contains(NotebookField.ModifiedBy) ? sourceData.ModifiedBy : null;
			var userId = modifiedBy != null ? InvariantConvert.ParseInt32(modifiedBy) : m_repository.UserId;

			// The same null-as-false comparison as for notes; with the field removed on the
			// disconnect path, these stay false.
			var isTrashedChanged = sourceFields.Contains(NotebookField.IsTrashed) && headingSyncItem.NotebookHeading.IsTrashed.GetValueOrDefault() != sourceData.IsTrashed.GetValueOrDefault();
			var isDeletedChanged = isCreating ? true : sourceFields.Contains(NotebookField.IsDeleted) && headingSyncItem.Sync.IsDeleted.GetValueOrDefault() != sourceData.IsDeleted.GetValueOrDefault();
			// Any listed Title, or any create, takes the title branch, but the heading title
			// changes only when the normalized result differs from the stored title.
			var isTitleChanged = isCreating || sourceFields.Contains(NotebookField.Title);

			if (isTrashedChanged || isDeletedChanged || isTitleChanged || sourceFields.Contains(NotebookField.Modified) || sourceFields.Contains(NotebookField.ModifiedBy))
			{
				if (isTrashedChanged)
					headingSyncItem.NotebookHeading.IsTrashed = sourceData.IsTrashed.GetValueOrDefault();
				if (isDeletedChanged)
				{
					// cannot undelete notebooks
					if (!isCreating && headingSyncItem.Sync.IsDeleted == true && !m_isMigrator)
						return ServiceResult.Failure(ServiceErrors.CreateNotFound("Notebooks cannot be undeleted."));
					headingSyncItem.Sync.IsDeleted = sourceData.IsDeleted.GetValueOrDefault();
				}
				if (isTitleChanged)
				{
					// A title that fails normalization, or is missing, falls back to the locale's
					// default notebook title.
					var newTitle = locale.TryNormalizeTitle(sourceData.Title) ?? locale.DefaultNotebookTitle;
					if (headingSyncItem.NotebookHeading.Title != newTitle)
					{
						// validate uniqueness in data stores created by NotesApi V2; ignore anomalies created by NotesApi V1 sync
						if (!m_isMigrator)
							newTitle = await m_repository.GetUniqueNotebookTitleAsync(notebookId, newTitle, locale, cancellationToken).ConfigureAwait(false);
						headingSyncItem.NotebookHeading.Title = newTitle;
					}
				}
				headingSyncItem.Sync.Modified = modifiedDateTime;
				headingSyncItem.Sync.User = InvariantConvert.ToInvariantString(userId);
				// As for notes, a failed heading update throws rather than retrying.
				var updateSucceeded = await m_repository.TryUpdateNotebookSyncItemAsync(headingSyncItem, cancellationToken).ConfigureAwait(false);
				if (!updateSucceeded)
					throw new InvalidOperationException($"Unexpected failure to update sync item '{headingSyncItem.Id}'.");
			}

			if (sourceFields.Contains(NotebookField.Revision))
			{
				await m_repository.SetNotebookRevisionAsync(externalId, sourceData.Revision, cancellationToken).ConfigureAwait(false);
			}

			if (shouldDisconnect)
			{
				// The caller's connection is set to RoleId.None. The result reports the notebook
				// as deleted, with Id and IsDeleted filled only if those fields were requested.
				await m_repository.SetNotebookConnectionAsync(externalId, RoleId.None, cancellationToken).ConfigureAwait(false);
				return ServiceResult.Success(new NotebookDto
				{
					Id = fields.Contains(NotebookField.Id) ? externalId : null,
					IsDeleted = !fields.Contains(NotebookField.IsDeleted) ? (bool?) null : true,
				});
			}

			// Perform basic validation on notebook edits. Otherwise, load from the doc again after committing into the repository.
			if (fields.Count == 0)
			{
				// Omit notebook if no fields requested.
				return ServiceResult.Success(new NotebookDto());
			}
			else if (fields.Count == 1 && fields.Contains(NotebookField.Id))
			{
				// Make sure that the notebook is only created in the database if the ID needs to be returned.
				return ServiceResult.Success(new NotebookDto { Id = externalId });
			}
			else if (headingSyncItem.Sync.IsDeleted == true && m_apiKind == NotesApiKind.Desktop)
			{
				// A deleted notebook on Desktop is reported as deleted without a reload, in the
				// same shape as the disconnect result.
				return ServiceResult.Success(new NotebookDto
				{
					Id = fields.Contains(NotebookField.Id) ? externalId : null,
					IsDeleted = !fields.Contains(NotebookField.IsDeleted) ? (bool?) null : true,
				});
			}
			else
			{
				// The reload passes true, presumably so hidden notebooks are included. It returns
				// NotFound if the notebook cannot be read back.
				var getNotebookResponse = await m_repository.GetNotebookAsync(externalId, fields, true, cancellationToken).ConfigureAwait(false);
				if (getNotebookResponse.IsNotebookMissing)
					return ServiceResult.Failure(ServiceErrors.CreateNotFound($"Notebook '{externalId}' was not found."));
				return ServiceResult.Success(getNotebookResponse.Notebook);
			}
		}

		public async Task<ServiceResult<GetNotesMarkupResponseDto>> GetNotesMarkupAsync(GetNotesMarkupRequestDto request, CancellationToken cancellationToken)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			// Both resource id and version are required before any other field is checked.
			var id = request.Resource?.Id;
			if (string.IsNullOrEmpty(id))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Missing resource ID."));

			var version = request.Resource?.Version;
			if (string.IsNullOrEmpty(version))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Missing resource version."));

			var sources = new HashSet<NotesMarkupSource>();
			if (request.Sources != null)
			{
				// ToSet removes duplicate sources. Each remaining source must be a defined enum
				// value, and an empty list is rejected.
				sources = request.Sources.ToSet();
				var invalidSources = sources.Where(x => !x.IsDefined()).ToList();
				if (invalidSources.Count != 0)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Invalid source: '{invalidSources[0]}'"));
				if (sources.Count == 0)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("The 'sources' field must not be empty."));
			}
			else
			{
				// With no sources given, all three are used: text range, reference and headword.
				sources.Add(NotesMarkupSource.TextRange);
				sources.Add(NotesMarkupSource.Reference);
				sources.Add(NotesMarkupSource.Headword);
			}

			// The old ExcludeMilestones flag may not be combined with Sources. When true, it
			// leaves only the text range source.
			if (request.ExcludeMilestones is bool)
			{
				if (request.Sources != null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("The 'excludeMilestones' field is obsolete; use 'sources' instead."));

				if (request.ExcludeMilestones.GetValueOrDefault())
				{
					sources.Remove(NotesMarkupSource.Reference);
					sources.Remove(NotesMarkupSource.Headword);
				}
			}

			var hasStartOffset = request.StartOffset is int;
			var hasRanges = request.Ranges != null && request.Ranges.Count != 0;
			// Exactly one of StartOffset and a non-empty Ranges list must be given; both or
			// neither fail.
			if (hasStartOffset == hasRanges)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Either ranges or startOffset must be set."));

			if (hasStartOffset)
			{
				if (sources.Any(x => x != NotesMarkupSource.TextRange))
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("If startOffset is set, only the text range source is supported."));
			}

			const int maxRowLimit = 10000;
			// Limit worked example: no limit given means 10000. On Server, a limit of 500000 is
			// capped to 100000. Desktop allows up to int.MaxValue - 1, and 0 or a negative value
			// is rejected below.
			var maxServiceLimit = m_apiKind == NotesApiKind.Desktop ? int.MaxValue - 1 : 100000;
			var limit = Math.Min(request.Limit ?? maxRowLimit, maxServiceLimit);
			if (limit <= 0)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Limit must be positive."));

			// The next token is decoded and parsed as an Int32. A token that is present but yields
			// no number is rejected, while a missing token leaves next null.
			var next = InvariantConvert.TryParseInt32(NotesCoreUtility.TryDecodeToken(request.Next));
			if (next == null && request.Next != null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid 'next' field."));

			NotesApi.Core.GetNotesMarkupResponse response;
			if (hasRanges)
			{
				// Lifted comparisons on nullable ints are false for null, so a missing Offset or
				// Length fails here too. Because of that, the .Value reads below are reached only
				// with values present.
				if (request.Ranges.Any(x => !(x.Offset >= 0 && x.Length >= 1)))
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Missing or invalid range offset or length."));
				response = await m_repository.GetNotesMarkupForRangesAsync(id, version, limit, next, request.Ranges.Select(x => (x.Offset.Value, x.Length.Value)).ToList(), sources, request.NoteFields?.ToSet(), NoteAnchorSettings.Create(request.AnchorSettings), cancellationToken).ConfigureAwait(false);
			}
			else
			{
				// StartOffset has a value here because hasRanges is false and the two were checked
				// to be exclusive. Backward defaults to false.
				response = await m_repository.GetSubsequentNotesMarkupAsync(id, version, limit, next, request.StartOffset.Value, request.Backward ?? false, request.NoteFields?.ToSet(), NoteAnchorSettings.Create(request.AnchorSettings), cancellationToken).ConfigureAwait(false);
			}

			// Each repository markup tuple becomes a DTO, and its two edge flags are combined into
			// a single overflow value.
			var markups = response.Markups.Select(x => new NotesMarkupDto
			{
				Offset = x.offset,
				Length = x.length,
				NoteId = x.noteId,
				Overflow = BoolsToOverflow(x.startsBefore, x.endsAfter),
			}).ToList();

			return ServiceResult.Success(new GetNotesMarkupResponseDto
			{
				Markups = markups,
				Notes = response.Notes,
				More = response.Partial,
				Next = NotesCoreUtility.EncodeToken(response.Next is int i ? InvariantConvert.ToInvariantString(i) : null),
			});
		}

		/// <summary>
		/// Maps the two edge flags to an overflow value: both true gives Both, only startsBefore
		/// gives Start, only endsAfter gives End, and neither gives null.
		/// </summary>
		internal static NotesMarkupOverflow? BoolsToOverflow(bool startsBefore, bool endsAfter)
		{
			if (startsBefore)
				return endsAfter ? NotesMarkupOverflow.Both : NotesMarkupOverflow.Start;
			else
				return endsAfter ? NotesMarkupOverflow.End : default(NotesMarkupOverflow?);
		}

		public async Task<ServiceResult<GetNoteStyleStatusesResponseDto>> GetNoteStyleStatusesAsync(GetNoteStyleStatusesRequestDto request, CancellationToken cancellationToken)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			if (request.Styles == null || request.Styles.Count == 0)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Missing styles."));

			// Every style must be non-null and highlight-only. The first bad entry fails the call,
			// and its index is named in the message.
			for (var i = 0; i < request.Styles.Count; i++)
			{
				var style = request.Styles[i];
				if (style == null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"styles[{i}] is null."));

				var validateStyle = ValidateNoteStyleHighlightOnly(style);
				if (validateStyle.IsFailure)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"styles[{i}] is invalid: {validateStyle.Error.Message}"));
			}

			// The repository returns, for each requested style, the notes using it; only the count
			// of those note ids is returned.
			var results = await m_repository.GetNotesWithNoteStylesAsync(request.Styles, cancellationToken).ConfigureAwait(false);

			var result = new GetNoteStyleStatusesResponseDto
			{
				Statuses = results.Select(x => new NoteStyleStatusDto
				{
					Style = x.Style,
					NoteCount = x.NoteIds.Count,
				}).ToList(),
			};
			return ServiceResult.Success(result);
		}

		public async Task<ServiceResult<ChangeNoteStylesResponseDto>> ChangeNoteStylesAsync(ChangeNoteStylesRequestDto request, CancellationToken cancellationToken)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			if (request.Changes == null || request.Changes.Count == 0)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Missing changes."));

			for (var i = 0; i < request.Changes.Count; i++)
			{
				var change = request.Changes[i];
				if (change == null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"changes[{i}] is null."));

				var validateStyle = ValidateNoteStyleChange(change);
				if (validateStyle.IsFailure)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"changes[{i}] is invalid: {validateStyle.Error.Message}"));
			}

			// All old styles are looked up in a single repository call before any note is edited.
			var allNotesWithNoteStyles = await m_repository.GetNotesWithNoteStylesAsync(request.Changes.Select(x => x.Old).ToList(), cancellationToken).ConfigureAwait(false);

			foreach (var change in request.Changes)
			{
				// When several groups match the old style, the last one is used.
				var notesWithStyle = allNotesWithNoteStyles.Last(x => x.Style.IsEquivalentTo(change.Old));
				var editNotesRequest = new EditNoteRequest { StyleToApply = change.New };
				foreach (var noteId in notesWithStyle.NoteIds)
				{
					// Passing no fields makes CreateOrEditNoteAsync return an empty note without
					// reloading it. Passing true as includeHidden lets hidden notes be restyled
					// too.
					var editResult = await CreateOrEditNoteAsync(noteId, editNotesRequest, Array.Empty<NoteField>(), NoteAnchorSettings.None, true, cancellationToken).ConfigureAwait(false);
					// A failed edit is logged and skipped, so the call still succeeds when some
					// notes could not be changed.
					if (editResult.IsFailure)
						Log.Warn("Note style change failed on note {0}. old={1} new={2} error={3}", noteId, change.Old, change.New, editResult.Error);
				}
			}

			return ServiceResult.Success(new ChangeNoteStylesResponseDto());
		}

		public async Task<ServiceResult<AutocompleteTagsResponseDto>> AutocompleteTagsAsync(AutocompleteTagsRequestDto request, CancellationToken cancellationToken)
		{
			// validate request
			if (request == null)
				throw new ArgumentNullException(nameof(request));
			var text = request.Text;
			if (text == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired(nameof(text)));
			// Limit example: no limit gives 10; on Server, a requested 5000 becomes 1000; zero or
			// less is rejected.
			var maxServiceLimit = m_apiKind == NotesApiKind.Desktop ? int.MaxValue - 1 : 1000; // fuzzy match adds 1
			var limit = Math.Min(request.Limit ?? 10, maxServiceLimit);
			if (limit <= 0)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Limit must be positive."));

			var tagDtos = new List<NoteTagDto>();

			// plain search
			var plainText = StringUtility.FoldCase(text.Trim());
			if (plainText.Length != 0)
			{
				var plainMatches = await m_repository.AutocompletePlainTagsAsync(plainText, limit, cancellationToken).ConfigureAwait(false);
				tagDtos.AddRange(plainMatches.Select(x => new NoteTagDto { Plain = new NoteTagPlainDto { Text = x } }));
			}

			return ServiceResult.Success(new AutocompleteTagsResponseDto { Tags = tagDtos });
		}

		/// <summary>
		/// Writes one sync item kind for a note only when it differs from what is stored.
		/// getNoteData receives the stored value and returns the wanted one, where null means
		/// delete. getSyncItemData and setSyncItemData read and write that value on the item, and
		/// areEquivalent compares values.
		/// </summary>
		private async Task<ServiceResult> UpdateSyncItemAsync<T>(INotesCommonUnitOfWork unitOfWork, long noteId, bool isCreating, string modified, int userId, SyncItemKind syncItemKind, Func<T, T> getNoteData, Func<SyncItemDto, T> getSyncItemData, Action<SyncItemDto, T> setSyncItemData, Func<T, T, bool> areEquivalent, CancellationToken cancellationToken)
		{
			// compare to existing data, and update if necessary

			// maximum retries is arbitrary
			var attempts = 0;
			while (true)
			{
				SyncItemDto syncItem = null;
				// Existing notes reload the item on every attempt, so a retry compares against
				// fresh data.
				if (!isCreating)
				{
					var syncItemResponse = await unitOfWork.GetNoteSyncItemAsync(noteId, syncItemKind, cancellationToken).ConfigureAwait(false);
					if (syncItemResponse.IsDocMissing)
						return ServiceResult.Failure(ServiceErrors.CreateNotFound($"Note record '{noteId}' was not found."));
					if (syncItemResponse.IsUnauthorized)
						return ServiceResult.Failure(ServiceErrors.CreateNotAuthorized($"Note record '{noteId}' could not be accessed."));

					syncItem = syncItemResponse.Item;
				}

				// Reached on create, or when the item is missing. In that case a new item is built
				// with the id formed from the note id and item kind.
				if (syncItem == null)
				{
					var newSyncItem = new SyncItemDto
					{
						Id = NotesCoreUtility.CreateSyncId(noteId, syncItemKind).ToString(),

						// sentinel to force update; will be unset below if needed
						Sync = new SyncDataDto { IsDeleted = true },
					};
					syncItem = newSyncItem;
				}

				// The existing value is handed to getNoteData, so incremental updates such as tag
				// adds are merged into what is stored.
				var existingData = getSyncItemData(syncItem);
				var newData = getNoteData(existingData);
				var isDeleted = newData == null;
				// Nothing is written when deletion state and value both match. On a new item, a
				// null new value matches the IsDeleted = true sentinel, so nothing is created if
				// areEquivalent treats the two nulls as equal.
				if (isDeleted == syncItem.Sync.IsDeleted.GetValueOrDefault() && areEquivalent(newData, existingData))
					break;

				syncItem.Sync.Modified = modified;
				syncItem.Sync.User = InvariantConvert.ToInvariantString(userId);
				syncItem.Sync.IsDeleted = isDeleted;
				// Deleted items have their value cleared to default(T) instead of keeping the old
				// data.
				setSyncItemData(syncItem, isDeleted ? default(T) : newData);
				var success = await unitOfWork.TryUpdateNoteSyncItemAsync(syncItem, cancellationToken).ConfigureAwait(false);
				if (success)
					break;

				// A failed write loops back to reload and try again. After 10 failed writes the
				// method throws instead of returning a failure.
				if (++attempts == 10)
					throw new InvalidOperationException($"Unexpected failure to update sync item for note '{noteId}'.");
			}

			return ServiceResult.Success();
		}

		public async Task<int> UpdateCurrentResourcesAsync(CancellationToken cancellationToken)
		{
			var versionCount = 0;
			var stopwatch = Stopwatch.StartNew();
			var allResourceIds = await m_repository.GetResourceIdsAsync(cancellationToken).ConfigureAwait(false);
			// Resource ids are sent to the library service in batches of 500. The count returned
			// by each batch write is added to the total that is logged and returned.
			foreach (var resourceChunk in allResourceIds.EnumerateBatches(500))
			{
				var currentResourceVersions = await m_digitalLibraryService.GetResourceVersionsAsync(resourceChunk, cancellationToken).ConfigureAwait(false);

				versionCount += await m_repository.SetCurrentResourceVersionsAsync(currentResourceVersions, cancellationToken).ConfigureAwait(false);
			}

			Log.Info("Updated {0} resource versions. ({1}ms)", versionCount, stopwatch.ElapsedMilliseconds);
			return versionCount;
		}

		public async Task<int> DetectAnchorsNeedingUpdateAsync(IReadOnlyList<string> noteIds, CancellationToken cancellationToken)
		{
			// A null list means every note is checked.
			if (noteIds == null)
				return await m_repository.DetectAnchorsNeedingUpdateAsync(null, cancellationToken).ConfigureAwait(false);

			// Note ids the repository cannot resolve are dropped. If none resolve, 0 is returned
			// without calling the detector, rather than calling it with an empty list.
			var recordIds = (await m_repository.GetNoteRecordIdsAsync(noteIds, cancellationToken).ConfigureAwait(false)).Values.ToList();
			return recordIds.Count == 0 ? 0 : await m_repository.DetectAnchorsNeedingUpdateAsync(recordIds, cancellationToken).ConfigureAwait(false);
		}

		public async Task<int> UpdateAnchorsAsync(UpdateAnchorsSettings settings, CancellationToken cancellationToken)
		{
			// Settings may be null; partition index and count pass through as given, or as null.
			var repositorySettings = new UpdateAnchorsRepositorySettings
			{
				PartitionIndex = settings?.PartitionIndex,
				PartitionCount = settings?.PartitionCount,
			};

			// Without note ids, anchors are updated across all notes in the given partition.
			if (settings?.NoteIds == null)
				return await m_repository.UpdateAnchorsAsync(repositorySettings, cancellationToken).ConfigureAwait(false);

			var recordIds = (await m_repository.GetNoteRecordIdsAsync(settings.NoteIds, cancellationToken).ConfigureAwait(false)).Values.ToList();
			// Unknown note ids are dropped, and a list with none left returns 0 without an update.
			if (recordIds.Count == 0)
				return 0;
			repositorySettings.NoteIds = recordIds;

			return await m_repository.UpdateAnchorsAsync(repositorySettings, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Both old and new styles are required and must pass the highlight-only check. Error
		/// messages say which of the two failed.
		/// </summary>
		private static ServiceResult ValidateNoteStyleChange(NoteStyleChangeDto change)
		{
			if (change.Old == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'old' is required."));
			var validateOldStyle = ValidateNoteStyleHighlightOnly(change.Old);
			if (validateOldStyle.IsFailure)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"'old' is invalid: {validateOldStyle.Error.Message}"));

			if (change.New == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'new' is required."));
			var validateNewStyle = ValidateNoteStyleHighlightOnly(change.New);
			if (validateNewStyle.IsFailure)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"'new' is invalid: {validateNewStyle.Error.Message}"));

			return ServiceResult.Success();
		}

		/// <summary>
		/// Only highlight styles are accepted here: indicator and color must be absent and
		/// highlight present. The shared style validation then runs with partial styles allowed.
		/// </summary>
		private static ServiceResult ValidateNoteStyleHighlightOnly(NoteStyleDto style)
		{
			if (style.Indicator != null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'indicator' is not supported."));
			if (style.Color != null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'color' is not supported."));
			if (style.Highlight == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("'highlight' is required."));
			var validateStyle = NotesCoreUtility.ValidateNoteStyle(style, allowPartial: true);
			if (validateStyle.IsFailure)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest(validateStyle.Error.Message));

			return ServiceResult.Success();
		}

		/// <summary>
		/// Logs style-change failures and resource update timing.
		/// </summary>
		private Logger Log { get; }

		/// <summary>
		/// Desktop versus Server changes limits, the deleted-item result shapes, notebook
		/// disconnect and anchor-update cancellation.
		/// </summary>
		private readonly NotesApiKind m_apiKind;
		private readonly INotesCommonRepository m_repository;
		private readonly NotesApiLocaleManager m_localeManager;
		private readonly INotesDigitalLibraryService m_digitalLibraryService;
		private readonly NotesApiClock m_clock;
		/// <summary>
		/// When set, role checks are skipped, undeleting is allowed, hidden notes are read and
		/// notebook titles are not made unique.
		/// </summary>
		private readonly bool m_isMigrator;
	}
}
