/*
 * Builds note markup for one resource version by collecting, for each requested character range,
 * the notes whose anchors fall in that range. It draws on four sources: text-range anchors,
 * reference and headword anchors resolved through the resource's milestones, and corresponding
 * anchors carried over from other resources that share a word-number corpus. It then pages the
 * combined match list. All queries share one connector and data mapper, and each appends the same
 * note-id filter and the live-notebook condition. Word number sets fetched from the digital
 * library go into a lock-guarded shared cache, and NeedsCacheSave is raised once at the end if
 * that cache gained entries.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.Data;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Torbevex.Reflection;
using Sytato.Utility;
using Sytato.Utility.Invariant;

namespace Torbevex.NotesApi.ClientData
{
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>, INotesCommonRepository, IDisposable
	{
    /// <summary>
    /// Matches from every range and source are appended in order to one list, so a note can appear
    /// several times; next is an offset into that list and limit is the page size.
    /// </summary>
    public async Task<GetNotesMarkupResponse> GetNotesMarkupAsync(string resourceId, string? resourceVersion, IReadOnlyList<NotesMarkupSource> sources, ISet<NoteField>? noteFields, IReadOnlyList<(int StartIndex, int Length)> ranges, ISet<long>? filterNoteIds, NoteAnchorSettings anchorSettings, int? next, int limit, CancellationToken cancellationToken)
    {
      var shouldGetTextRanges = sources.Contains(NotesMarkupSource.TextRange);
      var shouldGetRefAnchorMarkup = sources.Contains(NotesMarkupSource.Reference);
      var shouldGetHeadwordMarkup = sources.Contains(NotesMarkupSource.Headword);
      var shouldGetCorrespondingMarkup = sources.Contains(NotesMarkupSource.Corresponding);
      // Set only when a fetched word number set is stored in m_wordNumberSetsToCache, and checked
      // once after all ranges are processed.
      var wasCacheUpdated = false;

      using (var connector = OpenConnector())
      {
        // Each entry is a clipped span plus the note and whether the anchor extends before or
        // after the requested range.
        List<(int StartIndex, int Length, NoteRecord NoteRecord, bool StartsBefore, bool EndsAfter)> noteRecordMatchList = new();

        var dataMapper = CreateNotesDataMapper(connector);
        // When this is null the text-range query is skipped for every range.
        var resourceVersionId = NotesDataUtility.TryGetResourceVersionId(dataMapper, resourceId, resourceVersion);

        // NoteId and ExternalId are always selected because the paging loop keys notes by NoteId
        // and emits ExternalId in each markup; the set keeps a column from being listed twice.
        var columnNames = new HashSet<string> { nameof(NoteRecord.NoteId), nameof(NoteRecord.ExternalId) };
        NotesDataUtility.AddNoteRecordColumnsForFields(columnNames, noteFields);
        var columns = columnNames.Select(x => "n." + x).Join(", ");

        // The returned SQL is appended directly after the last where condition of every query
        // below, so all sources honour the same note filter.
        var filterNotesSql = CreateAndFilterNoteIdsSql(filterNoteIds, connector);

        foreach (var range in ranges)
        {
          // special case for getting all markups using text range anchors
          if (shouldGetTextRanges && resourceVersionId != null)
          {
            // Selects anchors overlapping the range: for StartIndex 100 and Length 50, an anchor
            // at Offset 90 and PastEnd 120 qualifies because 90 < 150 and 120 > 100. Each row
            // becomes (Offset, PastEnd - Offset, note, true, true), here (90, 30, note, true,
            // true). The notebook condition admits notes with an empty notebook id or one in a
            // live notebook.
            noteRecordMatchList.AddRange(connector.Enumerate<ValueTuple<NoteRecord, int, int>>(
@$"
						select {columns}, tr.Offset, tr.PastEnd
						from NoteAnchorTextRanges tr
						inner join Notes n on tr.NoteId = n.NoteId
						where tr.ResourceVersionId = @ResourceVersionId and
							tr.Offset < @IndexedPastEnd and
							(tr.Offset >= @IndexedOffset or tr.PastEnd > @IndexedOffset) and
							n.IsDeleted = 0 and
							n.IsTrashed = 0 and
							n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0) and
							n.AnchorInputIdId is null{filterNotesSql};",
              ("ResourceVersionId", resourceVersionId),
              ("IndexedPastEnd", range.StartIndex + range.Length),
              ("IndexedOffset", range.StartIndex)).Select(t => (t.Item2, t.Item3 - t.Item2, t.Item1, true, true)));
          }

          // Cancellation is checked once per range, before the milestone and corresponding-anchor
          // work.
          cancellationToken.ThrowIfCancellationRequested();

          if (shouldGetRefAnchorMarkup || shouldGetHeadwordMarkup)
          {
            // Leaves one core free, with a floor of one: 8 processors give 7 threads and 1
            // processor gives 1.
            var maxWordNumberThreads = Math.Max(1, Environment.ProcessorCount - 1);

            async Task<MilestonesData> GetMilestonesAsync()
            {
              // Only a whole-resource request (StartIndex 0, Length int.MaxValue) uses
              // m_milestonesCache, keyed by resource id and version joined with "+". Narrower
              // ranges always query the connector.
              var shouldUseCache = range.StartIndex == 0 && range.Length == int.MaxValue;
              if (shouldUseCache)
                return await m_milestonesCache.GetOrCreateValueAsync($"{resourceId}+{resourceVersion}", async _ => await connector.GetMilestonesAsync(resourceVersionId, dataMapper, cancellationToken), cancellationToken).ConfigureAwait(false);
              else
                return await connector.GetMilestonesAsync(resourceVersionId, dataMapper, cancellationToken).ConfigureAwait(false);
            }

            var milestones = await GetMilestonesAsync().ConfigureAwait(false);

            // add reference anchors
            if (shouldGetRefAnchorMarkup && milestones.ReferenceMilestoneCount != 0)
            {
              // Maps data type ids back to names; names with no id in this database are dropped,
              // and if none remain the query is skipped.
              var dataTypeNames = new Dictionary<int, string>();
              foreach (var dataTypeName in milestones.ReferenceDataTypes)
              {
                var dataTypeId = NotesDataUtility.TryGetDataTypeId(dataMapper, dataTypeName);
                if (dataTypeId is not null)
                  dataTypeNames[dataTypeId.Value] = dataTypeName;
              }

              if (dataTypeNames.Count != 0)
              {
                // Groups the rows by NoteId so each group holds every reference anchor of one
                // note, and materializes them so the count can choose the thread limit.
                var referenceAnchorGroups = connector.Enumerate<ValueTuple<NoteRecord, NoteAnchorReferenceRecord>>(
$@"
								select {columns}, null, ar.DataTypeId, ar.StartSortKey, ar.PastEndSortKey, ar.NoteId
								from NoteAnchorReferences ar
								inner join Notes n on ar.NoteId = n.NoteId
								where ar.DataTypeId in ({dataTypeNames.Keys.Select(x => x.ToInvariantString()).Join(", ")}) and
									n.IsDeleted = 0 and
									n.IsTrashed = 0 and
									n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0){filterNotesSql};").GroupBy(r => r.Item2.NoteId).ToList();

                // Parallel generation is used only when there are more than 500 note groups and
                // more than 5,000 reference milestones; otherwise one thread is used.
                noteRecordMatchList.AddRange(NotesMarkupUtility.GenerateMarkup(
                  referenceAnchorGroups, range, x => x.GetReferenceMatches(), cancellationToken,
                  maxThreads: referenceAnchorGroups.Count > 500 && milestones.ReferenceMilestoneCount > 5_000 ? maxWordNumberThreads : 1));
              }
            }

            // Mirrors the reference branch, keyed by language id and using the headword milestone
            // count for the thread decision.
            if (shouldGetHeadwordMarkup && milestones.HeadwordMilestoneCount != 0)
            {
              var languageNames = new Dictionary<int, string>();
              foreach (var languageName in milestones.HeadwordLanguages)
              {
                var languageId = NotesDataUtility.TryGetLanguageId(dataMapper, languageName);
                if (languageId is not null)
                  languageNames[languageId.Value] = languageName;
              }

              if (languageNames.Keys.Count != 0)
              {
                var referenceAnchorGroups = connector.Enumerate<ValueTuple<NoteRecord, NoteAnchorHeadwordRecord>>(
$@"
								select {columns}, null, hr.LanguageId, hr.FoldedHeadword, hr.NoteId
								from NoteAnchorHeadwords hr
								inner join Notes n on hr.NoteId = n.NoteId
								where hr.LanguageId in ({languageNames.Keys.Select(x => x.ToInvariantString()).Join(", ")}) and
									n.IsDeleted = 0 and
									n.IsTrashed = 0 and
									n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0){filterNotesSql};").GroupBy(r => r.Item2.NoteId).ToList();

                noteRecordMatchList.AddRange(NotesMarkupUtility.GenerateMarkup(
                    referenceAnchorGroups, range, x => x.GetHeadwordMatches(), cancellationToken,
                    maxThreads: referenceAnchorGroups.Count > 500 && milestones.HeadwordMilestoneCount > 5_000 ? maxWordNumberThreads : 1));
              }
            }
          }

          // add corresponding anchors
          if (shouldGetCorrespondingMarkup)
          {
            // The resource's own corpora; if it has none the corresponding-anchor step is skipped
            // for this range.
            var corpora = await m_digitalLibraryService.GetWordNumberCorporaAsync(new[] { resourceId }, cancellationToken).ConfigureAwait(false);

            if (corpora.TryGetValue(resourceId, out var ourCorpora))
            {
              // get text range anchor resources
              var stopwatch = Stopwatch.StartNew();

              // load all resources that have a text range anchor
              var resourceIdsWithAnchors = connector.Enumerate<ResourceVersionRecord>(@$"
							select rv.ResourceId, rv.ResourceVersionId
							from Notes n
							inner join NoteAnchorTextRanges tr ON tr.NoteId = n.NoteId
							inner join ResourceVersions rv on rv.ResourceVersionId = tr.ResourceVersionId
							where n.IsDeleted = 0 and
								n.IsTrashed = 0 and
								n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0) and
								rv.IsCurrent{filterNotesSql};")
                .Where(x => x.ResourceId != resourceId)
                .DistinctBy(x => x.ResourceId)
                .ToDictionary(x => x.ResourceId, x => x.ResourceVersionId);

              // The set logged here excludes the current resource and keeps one current version
              // per other resource, the first seen by DistinctBy.
              Log.Info("Found {0} text range anchor resources. ({1}ms)", resourceIdsWithAnchors.Count, stopwatch.ElapsedMilliseconds);

              // look up the corpora for these resources
              stopwatch = Stopwatch.StartNew();
              // corpora is reused for the other resources' corpora, while ourCorpora keeps this
              // resource's set.
              corpora = await m_digitalLibraryService.GetWordNumberCorporaAsync(resourceIdsWithAnchors.Keys.ToList(), cancellationToken).ConfigureAwait(false);

              Log.Info("Found {0} corpora sets for {1} resources. ({2}ms)", corpora.Count, resourceIdsWithAnchors.Count, stopwatch.ElapsedMilliseconds);

              // filter to resources that are translations of our book
              var matchingResourceIds = new List<long>();
              foreach (var corpus in corpora)
              {
                // A resource counts as a translation when it shares at least one corpus with this
                // one; its resource version id is recorded.
                if (ourCorpora.Intersect(corpus.Value).Any())
                  matchingResourceIds.Add(resourceIdsWithAnchors[corpus.Key]);
              }

              if (matchingResourceIds.Count != 0)
              {
                // load all text range anchors from the translations
                stopwatch = Stopwatch.StartNew();

                // Only anchors with a nonzero WordNumberCount are loaded, since the others cannot
                // be mapped into this version.
                var textRangeAnchors = connector.QueryNoCache<(string ResourceId, string Version, long ResourceVersionId, int Offset, int PastEnd, int WordNumberCount, byte[] WordNumbers, NoteRecord NoteRecord)>(
$@"
								select rv.ResourceId, rv.Version, rv.ResourceVersionId, tr.Offset, tr.PastEnd, tr.WordNumberCount, tr.WordNumbers, {columns}
								from Notes n
								inner join NoteAnchorTextRanges tr on tr.NoteId = n.NoteId
								inner join ResourceVersions rv on rv.ResourceVersionId = tr.ResourceVersionId
								where n.IsDeleted = 0 and
									n.IsTrashed = 0 and
									n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0) and
									rv.ResourceVersionId in ({matchingResourceIds.Select(x => x.ToInvariantString()).Join(",")}) and
									tr.WordNumberCount != 0{filterNotesSql};");

                Log.Info("Found {0} text range anchors in {1} matching resources. ({2}ms)", textRangeAnchors.Count, matchingResourceIds.Count, stopwatch.ElapsedMilliseconds);

                // get word number sets from text range anchors
                var wordNumberSets = new WordNumberSet[textRangeAnchors.Count];
                // Stays true only if every anchor's stored WordNumbers blob loads into a set; a
                // null blob or a failed load leaves a null slot.
                var allWordNumberSetsFound = true;

                for (var i = 0; i < textRangeAnchors.Count; i++)
                {
                  if (textRangeAnchors[i].WordNumbers is not null)
                    wordNumberSets[i] = m_digitalLibraryService.TryLoadWordNumberSet(textRangeAnchors[i].WordNumbers!);
                  if (wordNumberSets[i] == null)
                    allWordNumberSetsFound = false;
                }

                if (!allWordNumberSetsFound)
                {
                  // collect ones that aren't in a compressed cache
                  var indexesToLoad = new List<(int Index, string ResourceId, string Version, int Offset, int PastEnd, int WordNumberCount)>();
                  // The cache is shared across calls, so it is read under the same lock that
                  // guards the writes below.
                  lock (m_wordNumberSetsToCache)
                  {
                    for (var i = 0; i < textRangeAnchors.Count; i++)
                    {
                      if (wordNumberSets[i] == null)
                      {
                        var anchors = textRangeAnchors[i];
                        // Cache entries are keyed by resource version id and the anchor's Offset
                        // and PastEnd.
                        var key = (anchors.ResourceVersionId, anchors.Offset, anchors.PastEnd);
                        if (m_wordNumberSetsToCache.TryGetValue(key, out var set))
                        {
                          wordNumberSets[i] = set;
                        }
                        else
                        {
                          // Index i is kept so each fetched set can be written back into the
                          // matching slot of wordNumberSets.
                          indexesToLoad.Add((i, anchors.ResourceId, anchors.Version, anchors.Offset, anchors.PastEnd, anchors.WordNumberCount));
                        }
                      }
                    }
                  }

                  if (indexesToLoad.Count != 0)
                  {
                    // get word number sets from digital library
                    stopwatch = Stopwatch.StartNew();
                    // Lengths are sent as PastEnd - Offset: Offset 40 and PastEnd 65 request 25
                    // characters.
                    var allWordNumberSets = await m_digitalLibraryService.GetWordNumbersForTextRangesAsync(
                      indexesToLoad.Select(x => (x.ResourceId, x.Version, x.Offset, x.PastEnd - x.Offset)).ToList(), cancellationToken).ConfigureAwait(false);

                    Log.Info("Got {0} word number sets from {1} of {2} text range anchors. ({3}ms)", allWordNumberSets.Count, indexesToLoad.Count, textRangeAnchors.Count, stopwatch.ElapsedMilliseconds);
                    // Results are matched to indexesToLoad by position, and only as many slots are
                    // filled as sets were returned.
                    for (var i = 0; i < allWordNumberSets.Count; i++)
                    {
                      var index = indexesToLoad[i].Index;
                      var wordNumberSet = allWordNumberSets[i];
                      wordNumberSets[index] = wordNumberSet;
                    }

                    lock (m_wordNumberSetsToCache)
                    {
                      for (var i = 0; i < allWordNumberSets.Count; i++)
                      {
                        var index = indexesToLoad[i].Index;
                        var anchors = textRangeAnchors[index];
                        // Only sets with at most c_maxCachedWordNumberCount word numbers are
                        // cached; larger ones are fetched again on later calls.
                        if (anchors.WordNumberCount <= c_maxCachedWordNumberCount)
                        {
                          var key = (anchors.ResourceVersionId, anchors.Offset, anchors.PastEnd);
                          var wordNumberSet = allWordNumberSets[i];
                          m_wordNumberSetsToCache[key] = wordNumberSet;
                          wasCacheUpdated = true;
                        }
                      }
                    }
                  }
                }

                // get text ranges (in this version) for word number sets (from the other versions)
                stopwatch = Stopwatch.StartNew();
                // The result is indexed in parallel with wordNumberSets, so entry index maps back
                // to textRangeAnchors[index] and its note.
                var textRanges = await m_digitalLibraryService.GetTextRangesForWordNumbersAsync(
                  resourceId, resourceVersion, wordNumberSets, cancellationToken).ConfigureAwait(false);

                Log.Info("Got {0} text range sets from word numbers for {1} {2}. ({3}ms)", wordNumberSets.Length, resourceId, resourceVersion, stopwatch.ElapsedMilliseconds);

                // add anchors to this resource version's text range results
                var notesAndRanges = textRanges.SelectMany((ranges, index) => ranges.Select(x => (Range: x, Record: textRangeAnchors[index].NoteRecord)));
                // Spans are filtered by overlap only when a narrower range was requested; a range
                // starting at 0 with length int.MaxValue or int.MaxValue - 1 keeps every span.
                if (range.StartIndex > 0 || range.Length < int.MaxValue - 1)
                  notesAndRanges = notesAndRanges.Where(x => x.Range.Item1 < range.StartIndex + range.Length && x.Range.Item1 + x.Range.Item2 > range.StartIndex);

                // Clips each span to the range: for range 100 length 50 and span (90, 40), which
                // ends at 130, startsBefore is true, offset is 100, endsAfter is false and length
                // is min(130, 150) - 100 = 30.
                noteRecordMatchList.AddRange(
                  from match in notesAndRanges
                  let startsBefore = match.Range.Item1 < range.StartIndex
                  let offset = Math.Max(match.Range.Item1, range.StartIndex)
                  let endsAfter = match.Range.Item1 + match.Range.Item2 > range.StartIndex + range.Length
                  let length = Math.Min(match.Range.Item1 + match.Range.Item2, range.StartIndex + range.Length) - offset
                  select (offset, length, match.Record, startsBefore, endsAfter));
              }
            }
          }
        }

        // Takes one entry beyond the page to detect more: with next 20 and limit 10 it skips 20
        // and takes up to 11, and 11 results mean hasMore.
        var shouldGetPartialNotes = noteRecordMatchList.Skip(next ?? 0).Take(limit + 1).ToList();
        var hasMore = shouldGetPartialNotes.Count > limit;

        // With no noteFields the response carries markups only and Notes is null.
        var allNotes = noteFields is not null ? new Dictionary<long, NoteDto>() : null;
        var markups = new List<(int StartIndex, int Length, string ExternalId, bool StartsBefore, bool EndsAfter)>();

        foreach (var (index, length, record, startsBefore, endsAfter) in shouldGetPartialNotes.Take(limit))
        {
          // Each note is converted once even when it has several markups on the page.
          if (allNotes is not null && !allNotes.ContainsKey(record.NoteId))
            allNotes.Add(record.NoteId, await NotesDataUtility.GetNoteFromRecordAsync(record, m_userId, noteFields, dataMapper, cancellationToken).ConfigureAwait(false));

          markups.Add((index, length, record.ExternalId, startsBefore, endsAfter));
        }

        if (allNotes is not null)
        {
          // Text range lookups are gathered for all loaded notes in one call, then applied to each
          // note.
          if (NotesCoreUtility.ShouldGetTextRangeLookupsForNotes(noteFields, anchorSettings))
          {
            var textRangeLookupsForNotes = new Dictionary<long, List<(int Ordinal, NoteAnchorTextRangeLookupDto Lookup)>>();
            GetTextRangeLookupsForNotes(connector, allNotes.Keys.ToSet(), textRangeLookupsForNotes, anchorSettings);

            foreach (var keyValue in allNotes)
              NotesCoreUtility.ApplyTextRangeLookupsForNotes(textRangeLookupsForNotes, keyValue.Key, keyValue.Value);
          }
        }

        // Raised once, after all ranges and outside the lock, so the cache is saved at most once
        // per call.
        if (wasCacheUpdated)
          NeedsCacheSave.Raise(this);

        // Next advances by limit from the current offset, so next 20 and limit 10 give 30; Next is
        // null and Partial false when nothing is left.
        return new()
        {
          Markups = markups,
          Notes = allNotes?.Values.ToList(),
          Next = hasMore ? next.GetValueOrDefault() + limit : null,
          Partial = hasMore,
        };
      }
    }
	}
}
