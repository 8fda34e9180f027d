/*
 * Rebuilds the per-note anchor index rows for notes queued in NeedsAnchorUpdateNotes and reports
 * how many notes it processed. Queued notes are read, optionally filtered by note ID and
 * partition, and their anchors are parsed from JSON. Each resource their text ranges point at is
 * then resolved to a current version, taken from the database or fetched from the digital library
 * service and stored. Text ranges are converted in batches of 500. Index records are then built
 * per anchor, and in one transaction each note's old rows are replaced, its Notes anchor columns
 * are set and its queue count is decreased.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.Data;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Sytato.Utility;
using Sytato.Utility.Invariant;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// Represents a local repository of notes data downloaded from the server.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>, IFacilitySyncClientRepository2<SyncItemDto>, IFacilitySyncClientRepository<SyncItemDto>, INotesCommonRepository, IDisposable
	{
		/// <summary>
		/// Updates notes with information about the resources they anchor to.
		/// </summary>
		/// <param name="settings">The update settings.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The number of updated notes.</returns>
		public async Task<int> UpdateAnchorsAsync(UpdateAnchorsRepositorySettings settings, CancellationToken cancellationToken)
		{
			// no notes to update
			if (settings.NoteIds?.Count == 0)
				return 0;

			// A partitionCount of 1 adds no partition filter. Otherwise only notes whose ID modulo
			// partitionCount equals partitionIndex are selected; for example, count 4 and index 1
			// select NoteIds 1, 5, 9 and so on.
			var (partitionIndex, partitionCount) = NotesCoreUtility.GetPartitionRange(settings);

			// The connector is opened once and disposed in the finally block on every exit path,
			// including exceptions and cancellation.
			var connector = OpenConnector();
			try
			{
				// Awaited before any query; m_dataTypePreferences.BibleDataTypes is read later
				// when computing facet sort keys.
				await VerifyDataTypePreferencesAsync(connector, cancellationToken).ConfigureAwait(false);
				// The data mapper serves every NotesDataUtility ID lookup below, on the same
				// connector.
				var dataMapper = CreateNotesDataMapper(connector);

				// get notes needing update from the database
				var noteAnchorDatas = new List<NoteAnchorData>();
				// The clauses are joined with "and". The RefCount clause is always added, so the
				// where clause is never empty.
				var whereClauses = new List<string>();
				if (settings.NoteIds != null)
					whereClauses.Add($"n.NoteId in ({string.Join(", ", settings.NoteIds.Select(x => x.ToInvariantString()))})");
				if (partitionCount != 1)
					whereClauses.Add($"n.NoteId % {partitionCount} = {partitionIndex}");
				whereClauses.Add("u.RefCount > 0");
				// Deleted notes get null anchors, so they still flow through: their index rows are
				// deleted, their anchor columns are set to null and their queue count is
				// decreased.
				var notesNeedingUpdate = connector.EnumerateNoCache<(long NoteId, bool IsDeleted, string AnchorsJson, int RefCount)>($@"
				select n.NoteId, n.IsDeleted, n.AnchorsJson, u.RefCount
				from Notes n
				inner join NeedsAnchorUpdateNotes u on u.NoteId = n.NoteId
				where {whereClauses.Join(" and ")};")
					.Select(x => (NoteId: x.NoteId, Anchors: x.IsDeleted ? null : NotesDataUtility.MapToNoteAnchors(x.AnchorsJson), x.RefCount))
					.ToList();

				// get all text ranges requiring conversion
				var anchorTextRanges = notesNeedingUpdate
					.Where(x => x.Anchors != null)
					.SelectMany(x => x.Anchors)
					.Select(x => x.TextRange)
					.WhereNotNull()
					.ToList();

				// get all unique resource IDs in anchors
				var resourceIds = anchorTextRanges
					.Select(x => x.ResourceId)
					.Distinct()
					.ToList();

				// find current versions of required resources in database
				var resourceVersionRecords = new Dictionary<string, ResourceVersionRecord>();
				// The query is skipped when no anchor has a text range.
				if (resourceIds.Count != 0)
				{
					foreach (var resourceVersionRecord in connector.EnumerateNoCache<ResourceVersionRecord>($@"
					select ResourceVersionId, ResourceId, Version
					from ResourceVersions
					where ResourceId in ({resourceIds.Select(EscapeSqlString).Join(", ")}) and IsCurrent;"))
					{
						// Dictionary.Add throws on a duplicate key, so this relies on at most one
						// IsCurrent row per ResourceId.
						resourceVersionRecords.Add(resourceVersionRecord.ResourceId, resourceVersionRecord);
					}
				}

				// request current versions of any required resources that are missing
				var resourceIdsWithoutCurrentVersions = resourceIds.Where(x => !resourceVersionRecords.ContainsKey(x)).ToList();
				// Only resources with no local current version are requested from the service.
				if (resourceIdsWithoutCurrentVersions.Count != 0)
				{
					// Whatever the service returns is written through DoSetCurrentResourceVersions
					// on the same connector before the requery below.
					var resourceVersions = await m_digitalLibraryService.GetResourceVersionsAsync(resourceIdsWithoutCurrentVersions, cancellationToken).ConfigureAwait(false);
					if (resourceVersions.Count != 0)
						DoSetCurrentResourceVersions(connector, resourceVersions, cancellationToken);
				}

				// requery all the latest resource versions
				if (resourceIdsWithoutCurrentVersions.Count != 0)
				{
					// Only the previously missing IDs are requeried, so these keys cannot collide
					// with those added above. Resources the service did not supply stay absent.
					foreach (var resourceVersionRecord in connector.EnumerateNoCache<ResourceVersionRecord>($@"
					select ResourceVersionId, ResourceId, Version
					from ResourceVersions
					where ResourceId in ({resourceIdsWithoutCurrentVersions.Select(EscapeSqlString).Join(", ")}) and IsCurrent;"))
					{
						resourceVersionRecords.Add(resourceVersionRecord.ResourceId, resourceVersionRecord);
					}
				}

				// prepare batch text range requests using the latest resource versions and any previously indexed offsets
				var paragraphTextRangeRequests = new List<(NoteAnchorTextRangeDto, TextRangeRequest)>();
				// A text range whose resource has no current version produces no request. Its
				// record later keeps offset -1 and gets the fallback version ID.
				foreach (var anchorTextRange in anchorTextRanges)
				{
					var resourceId = anchorTextRange.ResourceId;
					if (resourceVersionRecords.GetValueOrDefault(resourceId) is { } resourceVersionRecord)
					{
						// use indexed text range if one is available
						if (anchorTextRange.Offset >= 0)
						{
							// A non-negative Offset means an indexed position, which is sent with
							// its indexed version so it can be mapped to the current resource
							// version.
							paragraphTextRangeRequests.Add(new(anchorTextRange, new()
							{
								ResourceId = resourceId,
								ResourceVersion = resourceVersionRecord.Version,
								IndexedOffset = anchorTextRange.Offset,
								IndexedLength = anchorTextRange.Length,
								IndexedVersion = anchorTextRange.Version,
								InputId = anchorTextRange.InputId,
							}));
						}
						// detached text ranges
						else if (anchorTextRange.Saved is not null)
						{
							// Without an indexed offset, the Saved data is sent instead.
							paragraphTextRangeRequests.Add(new(anchorTextRange, new()
							{
								ResourceId = resourceId,
								ResourceVersion = resourceVersionRecord.Version,
								Saved = anchorTextRange.Saved,
								InputId = anchorTextRange.InputId,
							}));
						}
						else
						{
							// A range with neither an offset nor Saved data is logged and gets no
							// request.
							Log.Error("Unexpected text range anchor: {0}", anchorTextRange);
						}
					}
				}

				// convert text ranges
				var textRangeResponses = new Dictionary<NoteAnchorTextRangeDto, TextRangeResponse>();
				// Requests go out in batches of at most 500. For example, 1,200 ranges make three
				// calls of 500, 500 and 200.
				foreach (var textRangeRequestBatch in paragraphTextRangeRequests.EnumerateBatches(500))
				{
					// Results are read by position, so the result list is taken to be in request
					// order.
					var textRangeResults = await m_digitalLibraryService.GetTextRangeBatchAsync(textRangeRequestBatch.Select(x => x.Item2).ToList(), cancellationToken).ConfigureAwait(false);
					if (textRangeResults.IsSuccess)
					{
						for (var ii = 0; ii < textRangeRequestBatch.Count; ii++)
						{
							// Item ii of the results belongs to item ii of this batch.
							var textRangeResult = textRangeResults.Value[ii];
							if (textRangeResult.IsSuccess)
							{
								textRangeResponses.Add(
									textRangeRequestBatch[ii].Item1,
									textRangeResult.Value);
							}
							else
							{
								// A failed range is logged and left out of the response map, so
								// its record keeps the -1 defaults.
								Log.Error("Unable to convert text range {0}: {1}", textRangeRequestBatch[ii].Item2, textRangeResult.Error);
							}
						}
					}
					else
					{
						// When the whole batch fails, every range in it stays unconverted, but
						// processing continues with the next batch.
						Log.Error("Unable to convert any text range: {0}", textRangeResults.Error);
					}
				}

				// map anchors to sort keys
				foreach (var (noteId, anchors, refCount) in notesNeedingUpdate)
				{
					// Cancellation is checked per note here, before any write; nothing has been
					// written yet.
					cancellationToken.ThrowIfCancellationRequested();
					var noteAnchorData = new NoteAnchorData
					{
						NoteId = noteId,
						RefCount = refCount,
					};
					noteAnchorDatas.Add(noteAnchorData);
					// All four lists start empty, so a note with no anchors still has its old rows
					// deleted.
					noteAnchorData.TextRangeRecords = new List<NoteAnchorTextRangeRecord>();
					noteAnchorData.ReferenceRecords = new List<NoteAnchorReferenceRecord>();
					noteAnchorData.HeadwordRecords = new List<NoteAnchorHeadwordRecord>();
					noteAnchorData.FacetReferenceRecords = new List<NoteAnchorFacetReferenceRecord>();
					if (anchors != null)
					{
						// The anchor's position in the note's list is stored on every record as
						// AnchorIndex.
						for (var anchorIndex = 0; anchorIndex < anchors.Count; anchorIndex++)
						{
							var anchor = anchors[anchorIndex];
							string facetReference = null;
							if (anchor.TextRange is { } anchorTextRange)
							{
								var resourceId = anchorTextRange.ResourceId;
								var resourceIdId = NotesDataUtility.GetResourceIdId(dataMapper, resourceId);
								// int.MinValue marks a version ID not yet resolved, and -1 offsets
								// mark an unconverted range.
								var textRangeRecord = new NoteAnchorTextRangeRecord
								{
									ResourceIdId = resourceIdId,
									ResourceVersionId = int.MinValue,
									Offset = -1,
									PastEnd = -1,
									NoteId = noteId,
									AnchorIndex = anchorIndex,
								};
								string textRangeReference = null;
								if (textRangeResponses.GetValueOrDefault(anchorTextRange) is { } textRangeResponse)
								{
									// A response exists only for ranges that had a version record,
									// so this indexer finds its key.
									textRangeRecord.ResourceVersionId = resourceVersionRecords[resourceId].ResourceVersionId;
									textRangeRecord.Offset = textRangeResponse.IndexedOffset.GetValueOrDefault();
									// PastEnd is offset plus length, with missing values taken as
									// 0. For example, offset 120 and length 35 give 155.
									textRangeRecord.PastEnd = textRangeResponse.IndexedOffset.GetValueOrDefault() + textRangeResponse.IndexedLength.GetValueOrDefault();
									textRangeReference = textRangeResponse.Reference;
								}
								// Unconverted ranges are tied to the version ID that the epoch
								// timestamp resolves to.
								if (textRangeRecord.ResourceVersionId == int.MinValue)
									textRangeRecord.ResourceVersionId = NotesDataUtility.GetResourceVersionId(dataMapper, resourceId, "1970-01-01T00:00:00Z");
								noteAnchorData.TextRangeRecords.Add(textRangeRecord);
								// The first text range anchor's resource becomes the note's
								// AnchorResourceIdId; later ones don't replace it.
								noteAnchorData.AnchorResourceIdId = noteAnchorData.AnchorResourceIdId ?? resourceIdId;
								if (anchorTextRange.InputId is not null && noteAnchorData.AnchorInputIdId is null)
									noteAnchorData.AnchorInputIdId = NotesDataUtility.GetInputIdId(dataMapper, anchorTextRange.InputId);

								// check if all reference milestones are available
								if (textRangeReference is not null &&
									(await m_digitalLibraryService.GetReferenceMilestonesAsync(textRangeReference, cancellationToken).ConfigureAwait(false)).Count != 0)
								{
									// The converted range's reference becomes the facet only when
									// it has milestones. A Reference anchor with milestones on the
									// same anchor replaces it below.
									facetReference = textRangeReference;
								}
							}
							if (anchor.Reference is { } reference)
							{
								// generate sort keys
								var milestones = await m_digitalLibraryService.GetReferenceMilestonesAsync(reference.Raw, cancellationToken).ConfigureAwait(false);
								if (milestones.Count != 0)
								{
									// Each distinct milestone name is looked up once, then reused
									// for every milestone with that name.
									var dataTypeNames = milestones.Select(x => x.Name).Distinct().ToList();
									var dataTypeIds = new Dictionary<string, int>();
									foreach (var dataTypeName in dataTypeNames)
										dataTypeIds[dataTypeName] = NotesDataUtility.GetDataTypeId(dataMapper, dataTypeName);
									foreach (var milestone in milestones)
									{
										noteAnchorData.ReferenceRecords.Add(new NoteAnchorReferenceRecord
										{
											DataTypeId = dataTypeIds[milestone.Name],
											StartSortKey = milestone.StartSortKey,
											PastEndSortKey = milestone.PastEndSortKey,
											NoteId = noteId,
											AnchorIndex = anchorIndex,
										});
									}
									// This overrides any facet taken from the text range, so each
									// anchor yields at most one facet record.
									facetReference = reference.Raw;
								}
							}
							if (facetReference is not null)
							{
								// The facet's data type, Bible book and sort key are all derived
								// from the chosen reference string.
								var facetReferenceRecord = new NoteAnchorFacetReferenceRecord
								{
									NoteId = noteId,
									AnchorIndex = anchorIndex,
									DataTypeId = NotesDataUtility.GetDataTypeId(dataMapper, facetReference.GetAnchorDataTypeName()),
									BibleBook = facetReference.GetBibleBookNumber(),
									SortKey = await m_digitalLibraryService.GetReferenceSortKeyAsync(facetReference,
										m_dataTypePreferences.BibleDataTypes, cancellationToken).ConfigureAwait(false),
									Reference = facetReference,
								};
								noteAnchorData.FacetReferenceRecords.Add(facetReferenceRecord);
								// The first anchor that produces a facet sets the note's data type
								// and Bible book together.
								if (noteAnchorData.AnchorDataTypeId is null)
								{
									noteAnchorData.AnchorDataTypeId = facetReferenceRecord.DataTypeId;
									noteAnchorData.AnchorBibleBook = facetReferenceRecord.BibleBook;
								}
							}
							if (anchor.Headword is { } headword)
							{
								var languageId = NotesDataUtility.GetLanguageId(dataMapper, headword.Language);
								noteAnchorData.HeadwordRecords.Add(new NoteAnchorHeadwordRecord
								{
									LanguageId = languageId,
									FoldedHeadword = headword.Text.FoldCase(),
									NoteId = noteId,
									AnchorIndex = anchorIndex,
								});
								// The first headword anchor's language becomes the note's
								// AnchorLanguageId.
								if (noteAnchorData.AnchorLanguageId is null)
									noteAnchorData.AnchorLanguageId = languageId;
							}
							if (anchor.Workflow is { } workflow)
							{
								// The first workflow anchor sets both the template and key IDs
								// together; later workflow anchors are ignored.
								if (noteAnchorData.AnchorWorkflowTemplateIdId is null)
								{
									noteAnchorData.AnchorWorkflowTemplateIdId = NotesDataUtility.GetWorkflowTemplateIdId(dataMapper, workflow.TemplateId);
									noteAnchorData.AnchorWorkflowKeyId = NotesDataUtility.GetWorkflowKeyId(dataMapper, workflow.WorkflowKey);
								}
							}
							if (anchor.Guide is { } guide)
							{
								// Only the first guide anchor's section is kept.
								if (noteAnchorData.AnchorGuideSectionId is null)
									noteAnchorData.AnchorGuideSectionId = NotesDataUtility.GetGuideSectionId(dataMapper, guide.Section);
							}
						}
					}
				}

				// store results in the database
				using (connector.BeginTransaction())
				{
					// Every note's writes happen in one transaction, so a cancellation or failure
					// here commits nothing.
					foreach (var noteAnchorData in noteAnchorDatas)
					{
						cancellationToken.ThrowIfCancellationRequested();
						var noteIdToUpdate = noteAnchorData.NoteId;
						// Deleting before inserting makes each run replace a note's index rows
						// rather than add to them.
						connector.Execute(@"
						delete from NoteAnchorTextRanges
						where NoteId = @NoteId;

						delete from NoteAnchorReferences
						where NoteId = @NoteId;

						delete from NoteAnchorHeadwords
						where NoteId = @NoteId;

						delete from NoteAnchorFacetReferences
						where NoteId = @NoteId;",
							("NoteId", noteIdToUpdate));

						// Inserts the text range rows, each carrying its resolved version ID and
						// offsets or the -1 and fallback values.
						foreach (var record in noteAnchorData.TextRangeRecords)
						{
							connector.Execute(@"
							insert into NoteAnchorTextRanges (ResourceIdId, ResourceVersionId, Offset, PastEnd, NoteId, AnchorIndex)
							values (@ResourceIdId, @ResourceVersionId, @Offset, @PastEnd, @NoteId, @AnchorIndex);",
								("ResourceIdId", record.ResourceIdId),
								("ResourceVersionId", record.ResourceVersionId),
								("Offset", record.Offset),
								("PastEnd", record.PastEnd),
								("NoteId", record.NoteId),
								("AnchorIndex", record.AnchorIndex));
						}

						// Inserts one row per milestone, each with its start and past-end sort
						// keys.
						foreach (var record in noteAnchorData.ReferenceRecords)
						{
							connector.Execute(@"
							insert into NoteAnchorReferences (DataTypeId, StartSortKey, PastEndSortKey, NoteId, AnchorIndex)
							values (@DataTypeId, @StartSortKey, @PastEndSortKey, @NoteId, @AnchorIndex);",
								("DataTypeId", record.DataTypeId),
								("StartSortKey", record.StartSortKey),
								("PastEndSortKey", record.PastEndSortKey),
								("NoteId", record.NoteId),
								("AnchorIndex", record.AnchorIndex));
						}

						// Inserts the headword rows with their language IDs and case-folded text.
						foreach (var record in noteAnchorData.HeadwordRecords)
						{
							connector.Execute(@"
							insert into NoteAnchorHeadwords (LanguageId, FoldedHeadword, NoteId, AnchorIndex)
							values (@LanguageId, @FoldedHeadword, @NoteId, @AnchorIndex);",
								("LanguageId", record.LanguageId),
								("FoldedHeadword", record.FoldedHeadword),
								("NoteId", record.NoteId),
								("AnchorIndex", record.AnchorIndex));
						}

						// Inserts at most one facet row per anchor.
						foreach (var record in noteAnchorData.FacetReferenceRecords)
						{
							connector.Execute(@"
							insert into NoteAnchorFacetReferences (NoteId, AnchorIndex, DataTypeId, BibleBook, SortKey, Reference)
							values (@NoteId, @AnchorIndex, @DataTypeId, @BibleBook, @SortKey, @Reference);",
								("NoteId", record.NoteId),
								("AnchorIndex", record.AnchorIndex),
								("DataTypeId", record.DataTypeId),
								("BibleBook", record.BibleBook),
								("SortKey", record.SortKey),
								("Reference", record.Reference));
						}

						// RefCount is decreased by the amount read at selection, not set to zero.
						// If the note was queued again meanwhile, its row survives. For example, a
						// count read as 2 that is now 3 leaves 1, so the note is processed again.
						connector.Execute(@"
						update Notes set
							AnchorDataTypeId = @AnchorDataTypeId,
							AnchorBibleBook = @AnchorBibleBook,
							AnchorLanguageId = @AnchorLanguageId,
							AnchorResourceIdId = @AnchorResourceIdId,
							AnchorWorkflowTemplateIdId = @AnchorWorkflowTemplateIdId,
							AnchorWorkflowKeyId = @AnchorWorkflowKeyId,
							AnchorGuideSectionId = @AnchorGuideSectionId,
							AnchorInputIdId = @AnchorInputIdId
						where NoteId = @NoteId;

						update NeedsAnchorUpdateNotes set RefCount = RefCount - @RefCount where NoteId = @NoteId;
						delete from NeedsAnchorUpdateNotes where NoteId = @NoteId and RefCount <= 0;
						",
							("NoteId", noteIdToUpdate),
							("RefCount", noteAnchorData.RefCount),
							("AnchorDataTypeId", noteAnchorData.AnchorDataTypeId),
							("AnchorBibleBook", noteAnchorData.AnchorBibleBook),
							("AnchorLanguageId", noteAnchorData.AnchorLanguageId),
							("AnchorResourceIdId", noteAnchorData.AnchorResourceIdId),
							("AnchorWorkflowTemplateIdId", noteAnchorData.AnchorWorkflowTemplateIdId),
							("AnchorWorkflowKeyId", noteAnchorData.AnchorWorkflowKeyId),
							("AnchorGuideSectionId", noteAnchorData.AnchorGuideSectionId),
							("AnchorInputIdId", noteAnchorData.AnchorInputIdId));
					}

					// The commit happens before the event is raised, so listeners see the new
					// rows.
					connector.CommitTransaction();

					// The event is raised only when at least one note was processed.
					if (noteAnchorDatas.Count != 0)
						AnchorsUpdated.Raise(this);
				}

				// The count includes deleted notes and notes whose anchors produced no rows.
				return noteAnchorDatas.Count;
			}
			finally
			{
				// The connector is disposed here whether the method returns or throws.
				connector?.Dispose();
			}
		}
	}
}
