/*
 * Searches the local SQLite note store for a FindNotesRequest and returns one page of notes, an
 * optional page of earlier notes, paging keys, an optional total and facet counts. The filters,
 * query words, note-id list and resource ranges become joins and WHERE terms that fill a temporary
 * MatchingNotes table with the ids of every matching note. Each later query joins that table on
 * the same connector: the start-note lookup, the forward and reverse keyset page queries, the
 * total and every facet, so it must be built first. One growing sqlParameters list carries values
 * from the filter stage into the paging queries. Each page query asks for one row more than its
 * limit, and that extra row only signals that more notes exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.Data;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Sytato.Utility;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.v1;
using Sytato.Utility.Invariant;

namespace Torbevex.NotesApi.ClientData
{
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository
	{
		/// <inheritdoc cref="INotesRepository.FindNotesAsync" />
		public async Task<FindNotesResponse> FindNotesAsync(FindNotesRequest request, CancellationToken cancellationToken)
		{
			// Temp tables in SQLite belong to one connection, so every query below must run on
			// this connector; it is disposed when the method returns.
			using (var connector = OpenConnector())
			{
				await VerifyDataTypePreferencesAsync(connector, cancellationToken).ConfigureAwait(false);

				// determine which filters to apply
				var sort = request.Sort;
				// A null filter list becomes empty, so the loop adds nothing and every later
				// filters.All(...) check is true, which lets the kind, guide, notebook and author
				// facets run.
				var filters = request.Filters ?? Array.Empty<NotesFilter>();
				var query = request.Query;
				// Capping at int.MaxValue - 1 keeps noteLimit + 1, used as the SQL limit and in
				// the MoreNotes test, from overflowing; a request of int.MaxValue gives
				// 2147483646, and +1 is 2147483647.
				var noteLimit = Math.Min(request.NoteLimit, int.MaxValue - 1);
				var previousNoteLimit = request.PreviousNoteLimit;
				var timeZoneOffset = request.TimeZoneOffset;
				var facetFindText = request.FacetFindText;
				// When AnchorIndex is a requested field, the first data type, language, resource
				// or Bible book filter becomes an inner join that stores the anchor's index in
				// MatchingNotes, instead of an exists test.
				var orderByAnchorIndex = request.Fields.Contains(NoteField.AnchorIndex);
				// The mapper turns filter names into integer ids here and turns ids back into
				// names for facet terms further down.
				var mapper = CreateNotesDataMapper(connector);

				// Join clauses are appended after "from Notes n" in the order they are added, each
				// joined by a space.
				var joinSqls = new List<string>();
				// These terms are joined with " and ", and the two fixed entries keep the list
				// from ever being empty, so the generated WHERE clause is always complete.
				var whereFilterSqls = new List<string>
				{
					"n.IsDeleted = 0",
					"n.IsSyncing = 0",
				};

				// pass trashed/non-trashed down to SQLite
				if (request.IsTrashed)
				{
					// Trashed searches check only the note's own flag and skip the notebook test
					// used for non-trashed searches.
					whereFilterSqls.Add("n.IsTrashed = 1");
				}
				else
				{
					whereFilterSqls.Add("n.IsTrashed = 0");
					// Outside the trash a note must also sit in a notebook that is neither deleted
					// nor trashed; the union keeps the empty-string id in the allowed list, so
					// notes stored with that id also pass.
					whereFilterSqls.Add("n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0)");
				}

				// Set only when a query word adds a LIKE term; it decides whether the temp-table
				// script switches LIKE to case-sensitive.
				var whereUsesLike = false;
				// This one list is passed to the temp-table insert, the start-note lookup and both
				// page queries, so names for filter kinds that can repeat carry a numeric suffix.
				var sqlParameters = new List<(string Key, object Value)>();
				// Each list holds the ids of filters of one kind in filter order and stays null
				// when no filter of that kind exists; the count gives the next parameter suffix,
				// sorting reads element 0, and the facets use the lists to leave out terms already
				// filtered on.
				List<int>? filterTagIds = null;
				List<int>? filterResourceIdIds = null;
				List<int>? filterDataTypeIds = null;
				List<int>? filterBibleBooks = null;
				List<int>? filterLanguageIds = null;

				// Set by at most one filter, the first anchor filter that takes the join path;
				// when set, MatchingNotes gets an AnchorIndex column and later anchor filters fall
				// back to exists tests.
				string? anchorIndexSql = null;
				// Chooses whether the Reference sort prefers the first Bible book filter or the
				// first data type filter when picking a note's reference row.
				var orderByBibleBook = false;
				// Passed into note key creation; only the data type and resource filters set it,
				// and only when their join path is taken.
				string? sortKeyFilter = null;
				// Each filter yields one condition: the else-if chain takes the first non-null
				// property, so any other properties set on the same filter object are ignored. All
				// conditions are ANDed.
				foreach (var filter in filters)
				{
					if (filter.NoteKind != null)
					{
						// A second NoteKind filter adds another entry with the same parameter
						// name, since this name has no index suffix.
						sqlParameters.Add(("noteKind", NotesApiUtility.MapNoteKind(filter.NoteKind.Value)));
						whereFilterSqls.Add("n.Kind = @noteKind");
					}
					else if (filter.CreatedDateFacet != null)
					{
						var createdStartDate = filter.CreatedDateFacet.Value;
						// Only a lower bound is added: the facet window's start for the request's
						// time-zone offset, rendered to the stored date format; there is no upper
						// bound.
						var createdStartValue = NotesApiUtility.RenderDateTime(NotesDataUtility.GetDateFacetStart(createdStartDate, timeZoneOffset));
#pragma warning disable CA1508 // Avoid dead conditional code (false positive)
						// When the rendered start is null no date condition is added and the
						// filter has no effect.
						if (createdStartValue != null)
#pragma warning restore CA1508 // Avoid dead conditional code
						{
							sqlParameters.Add(("createdStart", createdStartValue));
							whereFilterSqls.Add("n.CreatedDate >= @createdStart");
						}
					}
					else if (filter.ModifiedDateFacet != null)
					{
						var modifiedStartDate = filter.ModifiedDateFacet.Value;
						var modifiedStartValue = NotesApiUtility.RenderDateTime(NotesDataUtility.GetDateFacetStart(modifiedStartDate, timeZoneOffset));
#pragma warning disable CA1508 // Avoid dead conditional code (false positive)
						if (modifiedStartValue != null)
#pragma warning restore CA1508 // Avoid dead conditional code
						{
							sqlParameters.Add(("modifiedStart", modifiedStartValue));
							whereFilterSqls.Add("n.ModifiedDate >= @modifiedStart");
						}
					}
					else if (filter.AnchorKind is { } anchorKind)
					{
						// Unanchored requires all five anchor columns to be null, while each other
						// kind tests only its own column, so a note can match more than one kind.
						if (anchorKind == NoteAnchorKind.Unanchored)
							whereFilterSqls.Add("n.AnchorDataTypeId is null and n.AnchorLanguageId is null and n.AnchorResourceIdId is null and n.AnchorWorkflowTemplateIdId is null and n.AnchorGuideSectionId is null");
						else if (anchorKind == NoteAnchorKind.Reference)
							whereFilterSqls.Add("n.AnchorDataTypeId is not null");
						else if (anchorKind == NoteAnchorKind.Headword)
							whereFilterSqls.Add("n.AnchorLanguageId is not null");
						else if (anchorKind == NoteAnchorKind.TextRange)
							whereFilterSqls.Add("n.AnchorResourceIdId is not null");
						else if (anchorKind == NoteAnchorKind.Workflow)
							whereFilterSqls.Add("n.AnchorWorkflowTemplateIdId is not null");
						else if (anchorKind == NoteAnchorKind.Guide)
							whereFilterSqls.Add("n.AnchorGuideSectionId is not null");
					}
					else if (filter.AnchorDataType is { } anchorDataType)
					{
						// An unknown data type name maps to id 0 through ?? 0, so the filter still
						// adds a condition rather than being dropped.
						filterDataTypeIds ??= new List<int>();
						var index = filterDataTypeIds.Count;
						var dataTypeId = NotesDataUtility.TryGetDataTypeId(mapper, anchorDataType) ?? 0;
						filterDataTypeIds.Add(dataTypeId);
						// The suffix is the list count before the add: the first data type filter
						// binds @filterDataTypeId0 and the second binds @filterDataTypeId1.
						sqlParameters.Add(($"filterDataTypeId{index}", dataTypeId));
						if (orderByAnchorIndex && anchorIndexSql == null)
						{
							// The inner join both filters and picks one row per note: the matching
							// reference anchor with the lowest AnchorIndex, which becomes the
							// note's AnchorIndex in MatchingNotes. Notes without such an anchor
							// drop out, just as with the exists test.
							joinSqls.Add($"inner join NoteAnchorFacetReferences DataTypeFilter on DataTypeFilter.NoteId = n.NoteId and DataTypeFilter.NoteAnchorFacetReferenceId = (select i.NoteAnchorFacetReferenceId from NoteAnchorFacetReferences i where i.NoteId = n.NoteId and i.DataTypeId = @filterDataTypeId{index} order by i.AnchorIndex limit 1)");
							anchorIndexSql = "DataTypeFilter.AnchorIndex";
							sortKeyFilter = anchorDataType;
						}
						else
						{
							// With no anchor-index join, or once another filter has taken it, the
							// filter is a plain exists test and contributes no column.
							whereFilterSqls.Add($"exists (select i.NoteAnchorFacetReferenceId from NoteAnchorFacetReferences i where i.NoteId = n.NoteId and i.DataTypeId = @filterDataTypeId{index})");
						}
					}
					else if (filter.AnchorLanguage is { } anchorLanguage)
					{
						filterLanguageIds ??= new List<int>();
						var index = filterLanguageIds.Count;
						// An unknown language maps to id 0, as with data types; unlike the data
						// type and resource paths, this join does not set sortKeyFilter.
						var languageId = NotesDataUtility.TryGetLanguageId(mapper, anchorLanguage) ?? 0;
						filterLanguageIds.Add(languageId);
						sqlParameters.Add(($"filterLanguageId{index}", languageId));
						if (orderByAnchorIndex && anchorIndexSql == null)
						{
							joinSqls.Add($"inner join NoteAnchorHeadwords LanguageFilter on LanguageFilter.NoteId = n.NoteId and LanguageFilter.NoteAnchorHeadwordId = (select i.NoteAnchorHeadwordId from NoteAnchorHeadwords i where i.NoteId = n.NoteId and i.LanguageId = @filterLanguageId{index} order by i.AnchorIndex limit 1)");
							anchorIndexSql = "LanguageFilter.AnchorIndex";
						}
						else
						{
							whereFilterSqls.Add($"exists (select i.NoteAnchorHeadwordId from NoteAnchorHeadwords i where i.NoteId = n.NoteId and i.LanguageId = @filterLanguageId{index})");
						}
					}
					else if (filter.AnchorResource is { } anchorResource)
					{
						filterResourceIdIds ??= new List<int>();
						var index = filterResourceIdIds.Count;
						// An unknown resource maps to id 0; the first resource id in this list is
						// what the TextRange sort binds to @sortResourceIdId.
						var resourceIdId = NotesDataUtility.TryGetResourceIdId(mapper, anchorResource) ?? 0;
						filterResourceIdIds.Add(resourceIdId);
						sqlParameters.Add(($"filterResourceIdId{index}", resourceIdId));
						if (orderByAnchorIndex && anchorIndexSql == null)
						{
							joinSqls.Add($"inner join NoteAnchorTextRanges ResourceFilter on ResourceFilter.NoteId = n.NoteId and ResourceFilter.NoteAnchorTextRangeId = (select i.NoteAnchorTextRangeId from NoteAnchorTextRanges i where i.NoteId = n.NoteId and i.ResourceIdId = @filterResourceIdId{index} order by i.AnchorIndex limit 1)");
							anchorIndexSql = "ResourceFilter.AnchorIndex";
							sortKeyFilter = anchorResource;
						}
						else
						{
							whereFilterSqls.Add($"exists (select i.NoteAnchorTextRangeId from NoteAnchorTextRanges i where i.NoteId = n.NoteId and i.ResourceIdId = @filterResourceIdId{index})");
						}
					}
					else if (filter.AnchorBibleBook is { } anchorBibleBook)
					{
						filterBibleBooks ??= new List<int>();
						var index = filterBibleBooks.Count;
						// A book name that yields no number maps to 0, so the filter still adds a
						// condition.
						var bibleBook = NotesCoreUtility.GetBibleBookNumber(anchorBibleBook) ?? 0;
						filterBibleBooks.Add(bibleBook);
						sqlParameters.Add(($"filterBibleBook{index}", bibleBook));
						if (orderByAnchorIndex && anchorIndexSql == null)
						{
							joinSqls.Add($"inner join NoteAnchorFacetReferences BibleBookFilter on BibleBookFilter.NoteId = n.NoteId and BibleBookFilter.NoteAnchorFacetReferenceId = (select i.NoteAnchorFacetReferenceId from NoteAnchorFacetReferences i where i.NoteId = n.NoteId and i.BibleBook = @filterBibleBook{index} order by i.AnchorIndex limit 1)");
							anchorIndexSql = "BibleBookFilter.AnchorIndex";
						}
						else
						{
							whereFilterSqls.Add($"exists (select i.NoteAnchorFacetReferenceId from NoteAnchorFacetReferences i where i.NoteId = n.NoteId and i.BibleBook = @filterBibleBook{index})");
						}

						// True when no data type filter came before this Bible book filter in the
						// list; a data type filter that comes later does not clear it, and the
						// Reference sort then orders by the first Bible book.
						orderByBibleBook = filterDataTypeIds == null;
					}
					else if (filter.AnchorWorkflowTemplate is { } anchorWorkflowTemplate)
					{
						// Workflow template and workflow key filters use fixed parameter names and
						// plain equality on a Notes column, with 0 standing for an unknown value.
						sqlParameters.Add(("anchorWorkflowTemplateIdId", NotesDataUtility.TryGetWorkflowTemplateIdId(mapper, anchorWorkflowTemplate) ?? 0));
						whereFilterSqls.Add("n.AnchorWorkflowTemplateIdId = @anchorWorkflowTemplateIdId");
					}
					else if (filter.AnchorWorkflowKey is { } anchorWorkflowKey)
					{
						sqlParameters.Add(("anchorWorkflowKeyId", NotesDataUtility.TryGetWorkflowKeyId(mapper, anchorWorkflowKey) ?? 0));
						whereFilterSqls.Add("n.AnchorWorkflowKeyId = @anchorWorkflowKeyId");
					}
					else if (filter.AnchorGuideSections is { } anchorGuideSectionIds)
					{
						// Each listed guide section gets its own indexed parameter, again with 0
						// for an unknown section.
						var index = anchorGuideSectionIds.Count;
						for (int i = 0; i < index; i++)
							sqlParameters.Add(($"anchorGuideSectionId{i}", NotesDataUtility.TryGetGuideSectionId(mapper, anchorGuideSectionIds[i]) ?? 0));

						// One section gives plain equality; three give "IN
						// (@anchorGuideSectionId0,@anchorGuideSectionId1,@anchorGuideSectionId2)".
						whereFilterSqls.Add(index is 1 ? "n.AnchorGuideSectionId = @anchorGuideSectionId0" : "n.AnchorGuideSectionId IN (" + string.Join(",", Enumerable.Range(0, index).Select(x => $"@anchorGuideSectionId{x}")) + ")");
					}
					else if (filter.AnchorInputIds is { } anchorInputIds)
					{
						// Input ids follow the same pattern as guide sections: indexed parameters,
						// then equality for one id or an IN list for several.
						var index = anchorInputIds.Count;
						for (int i = 0; i < index; i++)
							sqlParameters.Add(($"anchorInputIdId{i}", NotesDataUtility.TryGetInputIdId(mapper, anchorInputIds[i]) ?? 0));

						whereFilterSqls.Add(index is 1 ? "n.AnchorInputIdId = @anchorInputIdId0" : "n.AnchorInputIdId IN (" + string.Join(",", Enumerable.Range(0, index).Select(x => $"@anchorInputIdId{x}")) + ")");
					}
					else if (filter.Tag is { } tag)
					{
						filterTagIds ??= new List<int>();
						var index = filterTagIds.Count;
						// An unknown tag maps to id 0; since each tag filter adds its own exists
						// test, a note must carry every filtered tag.
						var tagId = NotesDataUtility.TryGetTagId(mapper, tag) ?? 0;
						filterTagIds.Add(tagId);
						sqlParameters.Add(($"filterTagId{index}", tagId));
						whereFilterSqls.Add($"exists (select i.TagId from NoteTags i where i.NoteId = n.NoteId and i.TagId = @filterTagId{index})");
					}
					else if (filter.NotebookId is { } notebookId)
					{
						// A notebook filter applies only outside the trash. An empty id is used
						// without a lookup, and any other id must exist in Notebooks (the lookup
						// ignores its flags). Otherwise the constant "0" makes the whole WHERE
						// clause false, so no note matches.
						if (!request.IsTrashed && (notebookId.Length == 0 ||
							 connector.QueryFirstOrDefault<string>("select ExternalId from Notebooks where ExternalId = @NotebookId limit 1;", ("NotebookId", notebookId)) != null))
						{
							sqlParameters.Add(("notebookExternalId", notebookId));
							whereFilterSqls.Add("n.NotebookExternalId = @notebookExternalId");
						}
						else
						{
							whereFilterSqls.Add("0");
						}
					}
					else if (filter.AuthorFacet is { } authorFacet)
					{
						// User means CreatedBy is null and NotUser means it is set; any other
						// value adds "0" and nothing matches.
						if (authorFacet == AuthorFacet.User)
						{
							whereFilterSqls.Add("n.CreatedBy is null");
						}
						else if (authorFacet == AuthorFacet.NotUser)
						{
							whereFilterSqls.Add("n.CreatedBy is not null");
						}
						else
						{
							whereFilterSqls.Add("0"); // no rows can be 'AuthorFacet.User and AuthorFacet.NotUser'
						}
					}
				}

				// Find notes that match the query text.
				if (!string.IsNullOrEmpty(query))
				{
					// Each folded word becomes its own LIKE term, and all must match; "grace"
					// becomes the pattern "% grace%", which matches the word where it follows a
					// space, including longer words that start with it.
					foreach (var (word, index) in NotesCoreUtility.GetFoldedQueryWords(query, Log).Select((x, i) => (x, i)))
					{
						string key = $"queryLike{index}";
						sqlParameters.Add((key, "% " + EscapeSqlLike(word) + "%"));
						// The fragment from GetSqlLikeEscapeSql goes right after the parameter so
						// that it pairs with the characters EscapeSqlLike escaped in that word.
						whereFilterSqls.Add("n.FoldedContent like @" + key + GetSqlLikeEscapeSql(word));
						whereUsesLike = true;
					}
				}

				if (request.FilterNoteIds != null)
				{
					// The ids go into the SQL as escaped string literals, not parameters. An empty
					// list gives "0" and matches nothing, while a null list adds no restriction.
					whereFilterSqls.Add(request.FilterNoteIds.Count is not 0 ? "n.ExternalId in (" + StringUtility.Join(request.FilterNoteIds.Select(EscapeSqlString), ", ") + ")" : "0");
				}

				if (request.ResourceId is { } requestResourceId &&
					request.ResourceVersion is { } requestResourceVersion)
				{
					// When both a resource and a version are given, the ids of notes whose
					// text-range, reference or headword anchors fall in the range (0,
					// int.MaxValue) of that resource are fetched, also limited by FilterNoteIds,
					// with only the Id field.
					var notesForRangesResponse = await GetNotesMarkupForRangesAsync(requestResourceId, requestResourceVersion,
						noteLimit: int.MaxValue - 1, noteKindId: default, ListUtility.CreateReadOnlyCollection((0, int.MaxValue)),
						new[] { NotesMarkupSource.TextRange, NotesMarkupSource.Reference, NotesMarkupSource.Headword },
						ListUtility.CreateReadOnlyCollection(NoteField.Id),
						NoteAnchorSettings.None, request.FilterNoteIds, cancellationToken).ConfigureAwait(false);
					// The search is then limited to those ids; when none come back, "0" empties
					// the result.
					whereFilterSqls.Add(notesForRangesResponse.Notes.Count is not 0 ? "n.ExternalId in (" + StringUtility.Join(notesForRangesResponse.Notes.Select(x => EscapeSqlString(x.Id)), ", ") + ")" : "0");
				}

				var matchingNotesSql = $@"
				drop table if exists MatchingNotes;
				create temporary table MatchingNotes (
					NoteId integer primary key
					{(anchorIndexSql != null ? ", AnchorIndex int not null" : "")}
				);
				{(whereUsesLike ? "pragma case_sensitive_like=on;" : "")}
				insert into MatchingNotes
				select n.NoteId{(anchorIndexSql != null ? ", " + anchorIndexSql : "")}
				from Notes n {StringUtility.Join(joinSqls, " ")}
				where {StringUtility.Join(whereFilterSqls, " and ")};
				";

				// create a temp table with the matching notes
				connector.ExecuteNoCache(matchingNotesSql, sqlParameters);

				// determine what columns are needed to create a note key
				var foundNoteInfoSqls = new List<(string Key, string Sql)>();

				// Each entry pairs a FoundNoteInfo property name with the SQL that produces it;
				// these values go past the note record into each key and are read back by that
				// name.
				if (anchorIndexSql != null)
					foundNoteInfoSqls.Add(("AnchorIndex", "mn.AnchorIndex"));

				// add selects necessary for sorting
				var sortJoinSql = "";

				// With a sort, each page is written to SortedNotes in order and the note columns
				// are read back by rowid; with no sort a single query orders by NoteId.
				var sortThenSelect = true;
				string orderSql;
				string orderByReverseSql;

				if (sort == null)
				{
					// Every order ends with NoteId, which makes the order total; keyset paging
					// needs this so no two rows tie on the whole key.
					orderSql = "n.NoteId asc";
					orderByReverseSql = "n.NoteId desc";
					sortThenSelect = false;
				}
				else if (sort == NoteSort.CreatedDesc)
				{
					orderSql = "n.CreatedDate desc, n.NoteId desc";
					orderByReverseSql = "n.CreatedDate asc, n.NoteId asc";
				}
				else if (sort == NoteSort.CreatedAsc)
				{
					orderSql = "n.CreatedDate asc, n.NoteId asc";
					orderByReverseSql = "n.CreatedDate desc, n.NoteId desc";
				}
				else if (sort == NoteSort.ModifiedDesc)
				{
					orderSql = "n.ModifiedDate desc, n.NoteId desc";
					orderByReverseSql = "n.ModifiedDate asc, n.NoteId asc";
				}
				else if (sort == NoteSort.ModifiedAsc)
				{
					orderSql = "n.ModifiedDate asc, n.NoteId asc";
					orderByReverseSql = "n.ModifiedDate desc, n.NoteId desc";
				}
				else if (sort == NoteSort.Placement)
				{
					// Placement groups notes by notebook id and orders them by Rank inside each
					// notebook.
					orderSql = "n.NotebookExternalId asc, n.Rank asc, n.NoteId asc";
					orderByReverseSql = "n.NotebookExternalId desc, n.Rank desc, n.NoteId desc";
				}
				else if (sort == NoteSort.Reference)
				{
					orderSql = "fr.SortKey asc, n.NoteId asc";
					orderByReverseSql = "fr.SortKey desc, n.NoteId desc";
					// One reference row is joined per note. The row sort ranks rows whose data
					// type (or Bible book) equals the first filter above all others (the
					// comparison gives 1 or 0, sorted descending), then takes the lowest
					// AnchorIndex. Notes with no reference anchors drop out of every sorted query.
					sortJoinSql = $"inner join NoteAnchorFacetReferences fr on fr.NoteId = n.NoteId and fr.NoteAnchorFacetReferenceId = (select i.NoteAnchorFacetReferenceId from NoteAnchorFacetReferences i where i.NoteId = n.NoteId order by {(orderByBibleBook ? "i.BibleBook = @sortBibleBook" : "i.DataTypeId = @sortDataTypeId")} desc, i.AnchorIndex asc limit 1)";
					// Element 0 is read without a check, so the Reference sort expects at least
					// one data type filter, or a Bible book filter when orderByBibleBook is set.
					sqlParameters.Add(orderByBibleBook ? ("sortBibleBook", filterBibleBooks![0]) : ("sortDataTypeId", filterDataTypeIds![0]));
					foundNoteInfoSqls.Add(("ReferenceSortKey", "fr.SortKey as ReferenceSortKey"));
				}
				else if (sort == NoteSort.TextRange)
				{
					orderSql = "tr.Offset asc, n.NoteId asc";
					orderByReverseSql = "tr.Offset desc, n.NoteId desc";
					// As with references, one text-range row is joined per note, preferring the
					// first filtered resource, and the TextRange sort expects a resource filter to
					// be present.
					sortJoinSql = @"inner join NoteAnchorTextRanges tr on tr.NoteId = n.NoteId and tr.NoteAnchorTextRangeId = " +
						"(select i.NoteAnchorTextRangeId from NoteAnchorTextRanges i where i.NoteId = n.NoteId order by i.ResourceIdId = @sortResourceIdId desc, i.AnchorIndex asc limit 1)";
					sqlParameters.Add(("sortResourceIdId", filterResourceIdIds![0]));
					foundNoteInfoSqls.Add(("TextRangeOffset", "tr.Offset as TextRangeOffset"));
				}
				else
				{
					// Any sort value not handled above stops the search before the paging clauses
					// are built.
					throw new InvalidOperationException($"Unexpected sort: {sort}");
				}

				// Any non-null PreviousNoteLimit, including 0, asks for the backward page.
				var includePrevious = previousNoteLimit != null;

				// add the keyset pagination SQL
				string whereSql = "";
				string? whereReversePagingSql = null;
				var startNoteKey = request.StartNoteKey;
				// A StartNoteId overrides any StartNoteKey: the note is looked up only among
				// MatchingNotes, together with the sort join, so its key holds the same values the
				// page queries compare.
				if (request.StartNoteId is { } startNoteId)
				{
					// determine the columns that are needed to create a note key
					var noteColumns = new HashSet<string>();
					// Only the columns needed to build a key for this sort are read for the start
					// note.
					NotesDataUtility.AddNoteRecordColumnsForNoteKey(noteColumns, sort);

					// get the note record for StartNoteId and, if necessary, additional information
					var startNoteSql = $@"
					select {StringUtility.Join(noteColumns.Select(x => "n." + x), ", ")}{sel(x => x.Select(x => x.Sql).Prepend("null"))}
					from Notes n
					inner join MatchingNotes mn on mn.NoteId = n.NoteId {sortJoinSql}
					where n.ExternalId = @startNoteId
					limit 1;";
					// Added to the shared list, so the page queries receive this parameter as
					// well.
					sqlParameters.Add(("startNoteId", startNoteId));
					// The tuple mapping runs only when there are extra found-note columns;
					// otherwise the note record is read alone and its info is null.
					var (startNoteRecord, foundNoteInfo) = foundNoteInfoSqls.Count != 0 ?
						connector.QueryFirstOrDefaultNoCache<(NoteRecord NoteRecord, FoundNoteInfo? FoundNoteInfo)>(startNoteSql, sqlParameters) :
						(connector.QueryFirstOrDefaultNoCache<NoteRecord>(startNoteSql, sqlParameters), null);

					// A start note that does not match the search ends the call early with only
					// IsStartMissing set, with no notes, keys, total or facets.
					if (startNoteRecord == null)
						return new FindNotesResponse { IsStartMissing = true };

					startNoteKey = NotesDataUtility.CreateNoteKeyForNoteRecord(startNoteRecord, foundNoteInfo, sort, sortKeyFilter);
				}

				// An end key skips the forward query (whereSql null). The empty reverse clause
				// lets the backward query read from the very end of the order without a bound.
				if (startNoteKey != null && startNoteKey.IsEnd)
				{
					whereSql = null!; // nothing to return
					whereReversePagingSql = "";
				}
				else if (startNoteKey != null && !startNoteKey.IsStart)
				{
					if (sort == null)
					{
						// The forward clause keeps the start note (>=) and the reverse clause
						// leaves it out (<), so the start note opens the forward page and never
						// shows up among the previous notes.
						whereSql = "where n.NoteId >= @afterNoteId";
						whereReversePagingSql = includePrevious ? "where n.NoteId < @afterNoteId" : null;
						sqlParameters.Add(("afterNoteId", startNoteKey!.NoteId!));
					}
					else if (sort == NoteSort.CreatedDesc)
					{
						// For a descending date the comparisons flip: with a start note created at
						// T with id 50, forward rows have CreatedDate < T or (= T and NoteId <=
						// 50), and reverse rows have CreatedDate > T or (= T and NoteId > 50).
						whereSql = "where n.CreatedDate <= @beforeDate and (n.CreatedDate != @beforeDate or n.NoteId <= @beforeNoteId)";
						whereReversePagingSql = includePrevious ? "where n.CreatedDate >= @beforeDate and (n.CreatedDate != @beforeDate or n.NoteId > @beforeNoteId)" : null;
						sqlParameters.Add(("beforeDate", startNoteKey!.CreatedDate!));
						sqlParameters.Add(("beforeNoteId", startNoteKey.NoteId!));
					}
					else if (sort == NoteSort.CreatedAsc)
					{
						whereSql = "where n.CreatedDate >= @beforeDate and (n.CreatedDate != @beforeDate or n.NoteId >= @beforeNoteId)";
						whereReversePagingSql = includePrevious ? "where n.CreatedDate <= @beforeDate and (n.CreatedDate != @beforeDate or n.NoteId < @beforeNoteId)" : null;
						sqlParameters.Add(("beforeDate", startNoteKey!.CreatedDate!));
						sqlParameters.Add(("beforeNoteId", startNoteKey.NoteId!));
					}
					else if (sort == NoteSort.ModifiedDesc)
					{
						whereSql = "where n.ModifiedDate <= @beforeDate and (n.ModifiedDate != @beforeDate or n.NoteId <= @beforeNoteId)";
						whereReversePagingSql = includePrevious ? "where n.ModifiedDate >= @beforeDate and (n.ModifiedDate != @beforeDate or n.NoteId > @beforeNoteId)" : null;
						sqlParameters.Add(("beforeDate", startNoteKey!.ModifiedDate!));
						sqlParameters.Add(("beforeNoteId", startNoteKey.NoteId!));
					}
					else if (sort == NoteSort.ModifiedAsc)
					{
						whereSql = "where n.ModifiedDate >= @beforeDate and (n.ModifiedDate != @beforeDate or n.NoteId >= @beforeNoteId)";
						whereReversePagingSql = includePrevious ? "where n.ModifiedDate <= @beforeDate and (n.ModifiedDate != @beforeDate or n.NoteId < @beforeNoteId)" : null;
						sqlParameters.Add(("beforeDate", startNoteKey!.ModifiedDate!));
						sqlParameters.Add(("beforeNoteId", startNoteKey.NoteId!));
					}
					else if (sort == NoteSort.Placement)
					{
						// This nests the same pattern over three key parts: notebook id, then Rank
						// inside the same notebook, then NoteId inside the same rank.
						whereSql = "where n.NotebookExternalId >= @afterNotebookId and (n.NotebookExternalId != @afterNotebookId or (n.Rank >= @afterRank and (n.Rank != @afterRank or n.NoteId >= @afterNoteId)))";
						whereReversePagingSql = includePrevious ? "where n.NotebookExternalId <= @afterNotebookId and (n.NotebookExternalId != @afterNotebookId or (n.Rank <= @afterRank and (n.Rank != @afterRank or n.NoteId < @afterNoteId)))" : null;
						sqlParameters.Add(("afterNotebookId", startNoteKey!.NotebookId!));
						sqlParameters.Add(("afterRank", startNoteKey.Rank!));
						sqlParameters.Add(("afterNoteId", startNoteKey.NoteId!));
					}
					else if (sort == NoteSort.Reference)
					{
						// fr and tr here come from sortJoinSql, which the page queries join in, so
						// these clauses only work inside those queries.
						whereSql = "where fr.SortKey >= @afterReferenceSortKey and (fr.SortKey != @afterReferenceSortKey or n.NoteId >= @afterNoteId)";
						whereReversePagingSql = includePrevious ? "where fr.SortKey <= @afterReferenceSortKey and (fr.SortKey != @afterReferenceSortKey or n.NoteId < @afterNoteId)" : null;
						sqlParameters.Add(("afterReferenceSortKey", startNoteKey!.ReferenceSortKey!));
						sqlParameters.Add(("afterNoteId", startNoteKey.NoteId!));
					}
					else if (sort == NoteSort.TextRange)
					{
						whereSql = "where tr.Offset >= @afterTextRangeOffset and (tr.Offset != @afterTextRangeOffset or n.NoteId >= @afterNoteId)";
						whereReversePagingSql = includePrevious ? "where tr.Offset <= @afterTextRangeOffset and (tr.Offset != @afterTextRangeOffset or n.NoteId < @afterNoteId)" : null;
						sqlParameters.Add(("afterTextRangeOffset", startNoteKey!.TextRangeOffset!));
						sqlParameters.Add(("afterNoteId", startNoteKey.NoteId!));
					}
					else
					{
						throw new InvalidOperationException($"Unexpected sort: {sort}");
					}
				}

				// determine the note columns to select
				var allColumns = new HashSet<string>();
				// Every fetched row gets both the requested fields and the key columns, so a note
				// key can be built from any row, including the first, the last and the extra probe
				// row.
				NotesDataUtility.AddNoteRecordColumnsForFields(allColumns, request.Fields);
				NotesDataUtility.AddNoteRecordColumnsForNoteKey(allColumns, sort);
				var noteColumnsSql = StringUtility.Join(allColumns.Select(x => "n." + x), ", ");

				// combine the select, sort, and paging parameters into a single query
				var noteTuples = new List<(NoteRecord NoteRecord, FoundNoteInfo? foundNoteInfo)>();
				// whereSql is null only for an end key; the forward list then stays empty.
				if (whereSql != null)
				{
					// One extra row is fetched to detect more notes: with noteLimit 20, up to 21
					// rows come back, and 21 means MoreNotes is true, while only 20 are returned.
					sqlParameters.Add(("limit", noteLimit + 1));
					// In the two-step form each found-note SQL expression becomes a SortedNotes
					// column named after its Key, so the second select reads those values by Key,
					// and ordering by sn.rowid brings back the sorted insertion order.
					var noteSql = sortThenSelect ? $@"
						drop table if exists SortedNotes;
						create temporary table SortedNotes as
							select n.NoteId{sel(x => x.Select(x => x.Sql))}
							from Notes n
							inner join MatchingNotes mn on mn.NoteId = n.NoteId {sortJoinSql}
							{whereSql}
							order by {orderSql}
							limit @limit;
						select {noteColumnsSql}{sel(x => x.Select(x => x.Key).Prepend("null"))}
						from Notes n
						inner join SortedNotes sn on sn.NoteId = n.NoteId
						order by sn.rowid;
						" : $@"
						select {noteColumnsSql}{sel(x => x.Select(x => x.Sql).Prepend("null"))}
						from Notes n
						inner join MatchingNotes mn on mn.NoteId = n.NoteId {sortJoinSql}
						{whereSql}
						order by {orderSql}
						limit @limit;
						";
					// On failure the SQL is logged unless the call was cancelled, and the
					// exception is rethrown either way.
					try
					{
						noteTuples.AddRange(foundNoteInfoSqls.Count != 0 ? connector.EnumerateNoCache<(NoteRecord NoteRecord, FoundNoteInfo? FoundNoteInfo)>(noteSql, sqlParameters) :
							connector.EnumerateNoCache<NoteRecord>(noteSql, sqlParameters).Select(x => (NoteRecord: x, FoundNoteInfo: (FoundNoteInfo?) null)));
					}
					catch (Exception exception)
					{
						if (!cancellationToken.IsCancellationRequested)
							Log.Error("Error while finding notes: {0} SQL={1}", exception.Message, noteSql);
						throw;
					}
				}

				// Cancellation is checked after the page query and before any note is converted.
				cancellationToken.ThrowIfCancellationRequested();

				// iterate over the first notes in the list to create FindNoteResponse objects
				var notes = new List<NoteDto>();

				// The lookup dictionary exists only when the requested fields and anchor settings
				// call for it; the same dictionary is passed again for the previous notes.
				var textRangeLookupsByNoteId = NotesCoreUtility.ShouldGetTextRangeLookupsForNotes(request.Fields, request.AnchorSettings) ? new Dictionary<long, List<(int, NoteAnchorTextRangeLookupDto)>>() : null;
				// Only the ids of the first noteLimit rows are passed, so the extra probe row gets
				// no lookup.
				GetTextRangeLookupsForNotes(connector, noteTuples.Take(noteLimit).Select(x => x.NoteRecord.NoteId).ToSet(), textRangeLookupsByNoteId, request.AnchorSettings);

				// Take(noteLimit) drops the probe row, so it is never converted to a note.
				foreach (var noteTuple in noteTuples.Take(noteLimit))
				{
					var note = await NotesDataUtility.GetNoteFromRecordAsync(noteTuple.NoteRecord, noteTuple.foundNoteInfo, m_userId, request.Fields, mapper, cancellationToken).ConfigureAwait(false);
					NotesCoreUtility.ApplyTextRangeLookupsForNotes(textRangeLookupsByNoteId, noteTuple.NoteRecord.NoteId, note);
					notes.Add(note);
				}

				List<NoteDto>? previousNotes = null;
				List<(NoteRecord Record, FoundNoteInfo? foundNoteInfo)>? previousNoteTuples = null;
				if (includePrevious)
				{
					// The backward query also fetches one extra row, which MorePreviousNotes
					// compares against.
					sqlParameters.Add(("reverseLimit", previousNoteLimit!.Value + 1));

					previousNoteTuples = new List<(NoteRecord Record, FoundNoteInfo? foundNoteInfo)>();
					// A null reverse clause (no start key, a start key at the start, or no request
					// for previous notes) leaves previousNoteTuples empty but not null.
					if (whereReversePagingSql != null)
					{
						// Rows come back nearest-first, walking backward from the start key, and
						// previousNotes keep that order.
						var reverseNoteSql = sortThenSelect ? $@"
							drop table if exists SortedNotes;
							create temporary table SortedNotes as
								select n.NoteId{sel(x => x.Select(x => x.Sql))}
								from Notes n
								inner join MatchingNotes mn on mn.NoteId = n.NoteId {sortJoinSql}
								{whereReversePagingSql}
								order by {orderByReverseSql}
								limit @reverseLimit;
							select {noteColumnsSql}{sel(x => x.Select(x => x.Key).Prepend("null"))}
							from Notes n
							inner join SortedNotes sn on sn.NoteId = n.NoteId
							order by sn.rowid;
							" : $@"
							select {noteColumnsSql}{sel(x => x.Select(x => x.Sql).Prepend("null"))}
							from Notes n
							inner join MatchingNotes mn on mn.NoteId = n.NoteId {sortJoinSql}
							{whereReversePagingSql}
							order by {orderByReverseSql}
							limit @reverseLimit;
							";
						if (foundNoteInfoSqls.Count != 0)
							previousNoteTuples.AddRange(connector.EnumerateNoCache<(NoteRecord Record, FoundNoteInfo? foundNoteInfo)>(reverseNoteSql, sqlParameters));
						else
							previousNoteTuples.AddRange(connector.EnumerateNoCache<NoteRecord>(reverseNoteSql, sqlParameters).Select(x => (NoteRecord: x, FoundNoteInfo: (FoundNoteInfo?) null)));
					}

					previousNotes = new List<NoteDto>();

					GetTextRangeLookupsForNotes(connector, previousNoteTuples.Take(previousNoteLimit!.Value).Select(x => x.Record.NoteId).ToSet(), textRangeLookupsByNoteId, request.AnchorSettings);

					foreach (var noteTuple in previousNoteTuples.Take(previousNoteLimit!.Value))
					{
						var note = await NotesDataUtility.GetNoteFromRecordAsync(noteTuple.Record, noteTuple.foundNoteInfo, m_userId, request.Fields, mapper, cancellationToken).ConfigureAwait(false);
						NotesCoreUtility.ApplyTextRangeLookupsForNotes(textRangeLookupsByNoteId, noteTuple.Record.NoteId, note);
						previousNotes.Add(note);
					}
				}

				// get the keys to the first and next notes
				NoteKey? firstNoteKey;
				NoteKey? nextNoteKey;
				// A zero limit counts as having no notes in that direction, even when rows were
				// fetched.
				var hasPreviousNotes = includePrevious && previousNoteTuples!.Count != 0 && previousNoteLimit!.Value != 0;
				var hasNotes = noteTuples.Count != 0 && noteLimit != 0;
				if (hasPreviousNotes || hasNotes)
				{
					// The first key comes from the farthest previous note returned. With a
					// previous limit of 5 and 6 rows fetched it is row 4, and MorePreviousNotes is
					// true. Without previous notes it comes from the first forward note.
					var (record, foundInfo) = hasPreviousNotes ? previousNoteTuples![Math.Min(previousNoteTuples.Count - 1, previousNoteLimit!.Value - 1)] : noteTuples[0];
					firstNoteKey = NotesDataUtility.CreateNoteKeyForNoteRecord(record, foundInfo, sort, sortKeyFilter);
				}
				else
				{
					// With nothing found in either direction, both keys fall back to the start
					// key, which may be null.
					firstNoteKey = startNoteKey;
				}

				if (hasNotes)
				{
					// The next key comes from the last note returned, never from the probe row:
					// with 21 rows and a limit of 20 it is row 19.
					var (record, foundInfo) = noteTuples[Math.Min(noteTuples.Count - 1, noteLimit - 1)];
					nextNoteKey = NotesDataUtility.CreateNextNoteKeyForNoteRecord(record, foundInfo, sort, sortKeyFilter);
				}
				else
				{
					nextNoteKey = startNoteKey;
				}

				// The total counts every row of MatchingNotes and ignores paging and the sort
				// joins.
				int? noteTotal = null;
				if (request.IncludeNoteTotal)
					noteTotal = (int) connector.QueryFirstOrDefault<long>("select count(*) from MatchingNotes;");

				// facets
				List<NotesFacetResponse>? facetResponses = null;
				// Each facet counts over all of MatchingNotes, so every filter applies to it but
				// paging does not.
				if (request.FacetRequests != null)
				{
					facetResponses = new List<NotesFacetResponse>();
					foreach (var facetRequest in request.FacetRequests)
					{
						// these queries can be a bit slow, so they are canceled by CancellationToken
						cancellationToken.ThrowIfCancellationRequested();
						var facetResponse = new NotesFacetResponse();
						if (facetRequest.NoteKindTermLimit is { } noteKindTermLimit)
						{
							// The kind facet is built only when no NoteKind filter exists;
							// otherwise its terms are null. The row limit is termLimit + 1, and it
							// is dropped when facetFindText is set, so every term comes back.
							if (filters.All(x => x.NoteKind == null))
							{
								facetResponse.NoteKind = NotesFacetTermResponse.Create(connector
									.Enumerate<(NoteKindId NoteKindId, long Count)>($@"
								select n.Kind, count(*)
								from Notes n
								inner join MatchingNotes mn on mn.NoteId = n.NoteId
								group by n.Kind
								order by count(*) desc, n.Kind
								{(facetFindText == null ? "limit @termLimit" : "")};
								", ("termLimit", noteKindTermLimit + 1))
									.Select(x => NotesFacetTerm.Create(x.NoteKindId, (int) x.Count)), false);
							}
							else
							{
								facetResponse.NoteKind = NotesFacetTermResponse.Create<NoteKindId>(null!, false);
							}
						}
						else if (facetRequest.CreatedTermLimit is { } createdTermLimit)
						{
							var terms = new List<NotesFacetTerm<DateFacet>>();
							// The created-date filters are merged, starting from null, into one
							// facet value that controls which terms are shown.
							var createdDateFacet = filters.Select(x => x.CreatedDateFacet).Aggregate(default(DateFacet?), NotesFilter.MergeDateFacets);
							// Terms narrower than the active date filter are kept and equal or
							// wider ones are skipped. With no filter all four come back, with
							// Last7Days only Today, and with Today none at all.
							if (createdDateFacet is not DateFacet.Today)
							{
								var startToday = NotesApiUtility.RenderDateTime(NotesDataUtility.GetDateFacetStart(DateFacet.Today, timeZoneOffset));
								var start7DaysAgo = NotesApiUtility.RenderDateTime(NotesDataUtility.GetDateFacetStart(DateFacet.Last7Days, timeZoneOffset));
								var start14DaysAgo = NotesApiUtility.RenderDateTime(NotesDataUtility.GetDateFacetStart(DateFacet.Last14Days, timeZoneOffset));
								var start30DaysAgo = NotesApiUtility.RenderDateTime(NotesDataUtility.GetDateFacetStart(DateFacet.Last30Days, timeZoneOffset));
								// One query counts within the 30-day window. Each SUM is null when
								// no row matches, so the narrower counts are nullable, while
								// count(*) gives 0.
								var counts = connector.QueryFirstOrDefault<(long Count30, long? Count14, long? Count7, long? Count1)>(@"
								select count(*) as Count30,
								sum(n.CreatedDate >= @start14DaysAgo) as Count14,
								sum(n.CreatedDate >= @start7DaysAgo) as Count7,
								sum(n.CreatedDate >= @startToday) as Count1
								from Notes n
								inner join MatchingNotes mn on mn.NoteId = n.NoteId
								where n.CreatedDate >= @start30DaysAgo;
								", ("startToday", startToday), ("start7DaysAgo", start7DaysAgo), ("start14DaysAgo", start14DaysAgo), ("start30DaysAgo", start30DaysAgo));
								terms.Add(NotesFacetTerm.Create(DateFacet.Today, (int) (counts.Count1 ?? 0)));
								if (createdDateFacet is not DateFacet.Last7Days)
								{
									terms.Add(NotesFacetTerm.Create(DateFacet.Last7Days, (int) (counts.Count7 ?? 0)));
									if (createdDateFacet is not DateFacet.Last14Days)
									{
										terms.Add(NotesFacetTerm.Create(DateFacet.Last14Days, (int) (counts.Count14 ?? 0)));
										if (createdDateFacet is not DateFacet.Last30Days)
										{
											terms.Add(NotesFacetTerm.Create(DateFacet.Last30Days, (int) counts.Count30));
										}
									}
								}
							}
							// Zero-count terms are dropped, and the term limit is not applied to
							// date facets.
							facetResponse.Created = NotesFacetTermResponse.Create(terms.Where(x => x.Count != 0), false);
						}
						else if (facetRequest.ModifiedTermLimit is { } modifiedTermLimit)
						{
							var terms = new List<NotesFacetTerm<DateFacet>>();
							// Modified dates follow the same merge and nesting as created dates,
							// using ModifiedDate.
							var modifiedDateFacet = filters.Select(x => x.ModifiedDateFacet).Aggregate(default(DateFacet?), NotesFilter.MergeDateFacets);
							if (modifiedDateFacet is not DateFacet.Today)
							{
								var startToday = NotesApiUtility.RenderDateTime(NotesDataUtility.GetDateFacetStart(DateFacet.Today, timeZoneOffset));
								var start7DaysAgo = NotesApiUtility.RenderDateTime(NotesDataUtility.GetDateFacetStart(DateFacet.Last7Days, timeZoneOffset));
								var start14DaysAgo = NotesApiUtility.RenderDateTime(NotesDataUtility.GetDateFacetStart(DateFacet.Last14Days, timeZoneOffset));
								var start30DaysAgo = NotesApiUtility.RenderDateTime(NotesDataUtility.GetDateFacetStart(DateFacet.Last30Days, timeZoneOffset));
								var counts = connector.QueryFirstOrDefault<(long Count30, long? Count14, long? Count7, long? Count1)>(@"
								select count(*) as Count30,
								sum(n.ModifiedDate >= @start14DaysAgo) as Count14,
								sum(n.ModifiedDate >= @start7DaysAgo) as Count7,
								sum(n.ModifiedDate >= @startToday) as Count1
								from Notes n
								inner join MatchingNotes mn on mn.NoteId = n.NoteId
								where n.ModifiedDate >= @start30DaysAgo;
								", ("startToday", startToday), ("start7DaysAgo", start7DaysAgo), ("start14DaysAgo", start14DaysAgo), ("start30DaysAgo", start30DaysAgo));
								terms.Add(NotesFacetTerm.Create(DateFacet.Today, (int) (counts.Count1 ?? 0)));
								if (modifiedDateFacet is not DateFacet.Last7Days)
								{
									terms.Add(NotesFacetTerm.Create(DateFacet.Last7Days, (int) (counts.Count7 ?? 0)));
									if (modifiedDateFacet is not DateFacet.Last14Days)
									{
										terms.Add(NotesFacetTerm.Create(DateFacet.Last14Days, (int) (counts.Count14 ?? 0)));
										if (modifiedDateFacet is not DateFacet.Last30Days)
										{
											terms.Add(NotesFacetTerm.Create(DateFacet.Last30Days, (int) counts.Count30));
										}
									}
								}
							}
							facetResponse.Modified = NotesFacetTermResponse.Create(terms.Where(x => x.Count != 0), false);
						}
						else if (facetRequest.AnchorKindTermLimit is { } anchorKindTermLimit)
						{
							// count(column) counts non-null anchors of each kind, so a note with
							// several anchor columns set counts under each; the unanchored SUM is
							// null when MatchingNotes is empty.
							var result = connector.QueryFirst<(long ReferenceCount, long HeadwordCount, long TextRangeCount, long WorkflowCount, long GuideCount, long? UnanchoredCount)>(@"
							select count(n.AnchorDataTypeId) as ReferenceCount,
							count(n.AnchorLanguageId) as HeadwordCount,
							count(n.AnchorResourceIdId) as TextRangeCount,
							count(n.AnchorWorkflowTemplateIdId) as WorkflowCount,
							count(n.AnchorGuideSectionId) as GuideCount,
							sum(case when n.AnchorDataTypeId is null and n.AnchorLanguageId is null and n.AnchorResourceIdId is null and n.AnchorWorkflowTemplateIdId is null and n.AnchorGuideSectionId is null then 1 else 0 end) as UnanchoredCount
							from Notes n
							inner join MatchingNotes mn on mn.NoteId = n.NoteId;");

							var terms = new List<NotesFacetTerm<NoteAnchorKind>>();
							// Kinds the request already filters on are left out, and the rest are
							// shown with zero counts removed, largest count first.
							var anchorKindFilters = filters.Select(x => x.AnchorKind).WhereNotNull().ToSet();
							if (!anchorKindFilters.Contains(NoteAnchorKind.Reference))
								terms.Add(NotesFacetTerm.Create(NoteAnchorKind.Reference, (int) result.ReferenceCount));
							if (!anchorKindFilters.Contains(NoteAnchorKind.Headword))
								terms.Add(NotesFacetTerm.Create(NoteAnchorKind.Headword, (int) result.HeadwordCount));
							if (!anchorKindFilters.Contains(NoteAnchorKind.TextRange))
								terms.Add(NotesFacetTerm.Create(NoteAnchorKind.TextRange, (int) result.TextRangeCount));
							if (!anchorKindFilters.Contains(NoteAnchorKind.Workflow))
								terms.Add(NotesFacetTerm.Create(NoteAnchorKind.Workflow, (int) result.WorkflowCount));
							if (!anchorKindFilters.Contains(NoteAnchorKind.Guide))
								terms.Add(NotesFacetTerm.Create(NoteAnchorKind.Guide, (int) result.GuideCount));
							if (!anchorKindFilters.Contains(NoteAnchorKind.Unanchored))
								terms.Add(NotesFacetTerm.Create(NoteAnchorKind.Unanchored, (int) (result.UnanchoredCount ?? 0)));
							facetResponse.AnchorKind = NotesFacetTermResponse.Create(terms
								.Where(x => x.Count != 0)
								.OrderByDescending(x => x.Count), false);
						}
						else if (facetRequest.AnchorDataTypeTermLimit is { } anchorDataTypeTermLimit)
						{
							// These parameters belong only to this facet query; termLimit is bound
							// even when facetFindText removes the limit clause.
							var extraSql = new List<(string Key, object Value)>
							{
								("termLimit", anchorDataTypeTermLimit + 1),
							};
							var having = "";
							// Data types already filtered on are excluded through HAVING: one id
							// uses an unsuffixed name, and several use indexed names from
							// CreateIndexedParameterNames with matching values.
							if (filterDataTypeIds?.Count == 1)
							{
								having = "having fr.DataTypeId != @filterDataTypeId";
								extraSql.Add(("filterDataTypeId", filterDataTypeIds.Single()));
							}
							else if (filterDataTypeIds?.Count > 1)
							{
								having = $"having fr.DataTypeId not in ({StringUtility.Join(CreateIndexedParameterNames("@filterDataTypeId", filterDataTypeIds.Count), ", ")})";
								extraSql.AddRange(CreateIndexedSqlParameterValues("filterDataTypeId", filterDataTypeIds));
							}

							// Notes are counted as distinct per data type, so a note with several
							// references in one data type counts once there.
							var dataTypeIds = connector
								.EnumerateNoCache<(int DataTypeId, long NoteCount)>($@"
							select fr.DataTypeId, count(distinct fr.NoteId) as NoteCount
							from MatchingNotes mn
							inner join NoteAnchorFacetReferences fr on fr.NoteId = mn.NoteId
							group by fr.DataTypeId
							{having}
							order by NoteCount desc, fr.DataTypeId
							{(facetFindText == null ? "limit @termLimit" : "")};
							", extraSql)
								.Select(x => (x.DataTypeId, x.NoteCount)).ToList();

							var terms = new List<NotesFacetTerm<string>>();
							foreach (var (dataTypeId, noteCount) in dataTypeIds)
								terms.Add(NotesFacetTerm.Create(mapper.GetDataTypeName(dataTypeId), (int) noteCount));

							facetResponse.AnchorDataType = NotesFacetTermResponse.Create(terms, false);
						}
						else if (facetRequest.AnchorLanguageTermLimit is { } anchorLanguageTermLimit)
						{
							var extraSql = new List<(string Key, object Value)>
							{
								("termLimit", anchorLanguageTermLimit + 1),
							};
							var having = "";
							// Filtered languages are excluded in the same way as data types.
							if (filterLanguageIds?.Count == 1)
							{
								having = "having hw.LanguageId != @filterLanguageId";
								extraSql.Add(("filterLanguageId", filterLanguageIds.Single()));
							}
							else if (filterLanguageIds?.Count > 1)
							{
								having = $"having hw.LanguageId not in ({StringUtility.Join(CreateIndexedParameterNames("@filterLanguageId", filterLanguageIds.Count), ", ")})";
								extraSql.AddRange(CreateIndexedSqlParameterValues("filterLanguageId", filterLanguageIds));
							}

							// Headword anchors are counted as distinct notes per language.
							var languageIds = connector
								.EnumerateNoCache<(int LanguageId, long NoteCount)>($@"
							select hw.LanguageId, count(distinct hw.NoteId) as NoteCount
							from MatchingNotes mn
							inner join NoteAnchorHeadwords hw on hw.NoteId = mn.NoteId
							group by hw.LanguageId
							{having}
							order by NoteCount desc, hw.LanguageId
							{(facetFindText == null ? "limit @termLimit" : "")};
							", extraSql)
								.Select(x => (x.LanguageId, x.NoteCount)).ToList();

							var terms = new List<NotesFacetTerm<string>>();
							foreach (var (languageId, noteCount) in languageIds)
								terms.Add(NotesFacetTerm.Create(mapper.GetLanguageName(languageId)!, (int) noteCount));

							facetResponse.AnchorLanguage = NotesFacetTermResponse.Create(terms, false);
						}
						else if (facetRequest.AnchorResourceTermLimit is { } anchorResourceTermLimit)
						{
							var extraSql = new List<(string Key, object Value)>
							{
								("termLimit", anchorResourceTermLimit + 1),
							};
							var having = "";
							// Filtered resources are excluded in the same way as data types.
							if (filterResourceIdIds?.Count == 1)
							{
								having = "having tr.ResourceIdId != @filterResourceIdId";
								extraSql.Add(("filterResourceIdId", filterResourceIdIds.Single()));
							}
							else if (filterResourceIdIds?.Count > 1)
							{
								having = $"having tr.ResourceIdId not in ({StringUtility.Join(CreateIndexedParameterNames("@filterResourceIdId", filterResourceIdIds.Count), ", ")})";
								extraSql.AddRange(CreateIndexedSqlParameterValues("filterResourceIdId", filterResourceIdIds));
							}

							// Text-range anchors are counted as distinct notes per resource, and
							// each resource id is mapped back to its resource name.
							var resourceIdIds = connector
								.EnumerateNoCache<(int ResourceIdId, long NoteCount)>($@"
							select tr.ResourceIdId, count(distinct tr.NoteId) as NoteCount
							from MatchingNotes mn
							inner join NoteAnchorTextRanges tr on tr.NoteId = mn.NoteId
							group by tr.ResourceIdId
							{having}
							order by NoteCount desc, tr.ResourceIdId
							{(facetFindText == null ? "limit @termLimit" : "")};
							", extraSql)
								.Select(x => (x.ResourceIdId, x.NoteCount)).ToList();

							var terms = new List<NotesFacetTerm<string>>();
							foreach (var (resourceIdId, noteCount) in resourceIdIds)
								terms.Add(NotesFacetTerm.Create(mapper.GetResourceId(resourceIdId)!, (int) noteCount));

							facetResponse.AnchorResource = NotesFacetTermResponse.Create(terms, false);
						}
						else if (facetRequest.AnchorBibleBookTermLimit is { } anchorBibleBookTermLimit)
						{
							var extraSql = new List<(string Key, object Value)>
							{
								("termLimit", anchorBibleBookTermLimit + 1),
							};
							var having = "";
							// Bible books already filtered on are excluded through HAVING, using
							// the numbers computed when the filters were read.
							if (filterBibleBooks?.Count == 1)
							{
								having = "having fr.BibleBook != @filterBibleBook";
								extraSql.Add(("filterBibleBook", filterBibleBooks.Single()));
							}
							else if (filterBibleBooks?.Count > 1)
							{
								having = $"having fr.BibleBook not in ({StringUtility.Join(CreateIndexedParameterNames("@filterBibleBook", filterBibleBooks.Count), ", ")})";
								extraSql.AddRange(CreateIndexedSqlParameterValues("filterBibleBook", filterBibleBooks));
							}

							// Only references with a Bible book are counted; the order comes from
							// m_bibleBookOrderSql, not from the count.
							var bibleBooks = connector
								.EnumerateNoCache<(int BibleBook, long NoteCount)>($@"
							select fr.BibleBook, count(distinct fr.NoteId) as NoteCount
							from MatchingNotes mn
							inner join NoteAnchorFacetReferences fr on fr.NoteId = mn.NoteId
							where fr.BibleBook is not null
							group by fr.BibleBook
							{having}
							order by {m_bibleBookOrderSql}
							{(facetFindText == null ? "limit @termLimit" : "")};
							", extraSql)
								.Select(x => (x.BibleBook, x.NoteCount)).ToList();

							var terms = new List<NotesFacetTerm<string>>();
							foreach (var (bibleBook, noteCount) in bibleBooks)
								terms.Add(NotesFacetTerm.Create(NotesCoreUtility.GetBibleDataTypeNameForBibleBook(bibleBook)! + "." + InvariantConvert.ToInvariantString(bibleBook), (int) noteCount));

							facetResponse.AnchorBibleBook = NotesFacetTermResponse.Create(terms, false);
						}
						else if (facetRequest.AnchorGuideSectionTermLimit is { } anchorGuideSectionTermLimit)
						{
							// The guide facet is built only when no guide-section filter exists,
							// and it reads the single guide-section column on Notes.
							if (filters.All(x => x.AnchorGuideSections == null))
							{
								facetResponse.AnchorGuideSection = NotesFacetTermResponse.Create(connector
								   .EnumerateNoCache<(int GuideSectionId, long NoteCount)>($@"
								select n.AnchorGuideSectionId, count(*)
								from Notes n
								inner join MatchingNotes mn on mn.NoteId = n.NoteId
								where n.AnchorGuideSectionId is not null
								group by n.AnchorGuideSectionId
								order by count(*) desc, n.AnchorGuideSectionId
								{(facetFindText == null ? "limit @termLimit" : "")};
								", ("termLimit", anchorGuideSectionTermLimit + 1))
								   .Select(x => NotesFacetTerm.Create(mapper.GetGuideSection(x.GuideSectionId)!, (int) x.NoteCount)), false);
							}
							else
							{
								facetResponse.AnchorGuideSection = NotesFacetTermResponse.Create<string>(null!, false);
							}
						}
						else if (facetRequest.TagTermLimit is { } tagTermLimit)
						{
							var extraSql = new List<(string Key, object Value)>
							{
								("termLimit", tagTermLimit + 1),
							};
							var having = "";
							// Tags already filtered on are excluded in the same way as the anchor
							// facets.
							if (filterTagIds?.Count == 1)
							{
								having = "having Tags.TagId != @filterTagId";
								extraSql.Add(("filterTagId", filterTagIds.Single()));
							}
							else if (filterTagIds?.Count > 1)
							{
								having = $"having Tags.TagId not in ({StringUtility.Join(CreateIndexedParameterNames("@filterTagId", filterTagIds.Count), ", ")})";
								extraSql.AddRange(CreateIndexedSqlParameterValues("filterTagId", filterTagIds));
							}

							// Rows are grouped by TagId; min(Tags.Text) yields one text per tag,
							// and count(*) counts that tag's matching notes.
							facetResponse.Tag = NotesFacetTermResponse.Create(connector
								.EnumerateNoCache<(string Text, long NoteCount)>($@"
							select min(Tags.Text) as Value, count(*)
							from Notes n
							inner join MatchingNotes mn on mn.NoteId = n.NoteId
							inner join NoteTags on NoteTags.NoteId = n.NoteId
							inner join Tags on Tags.TagId = NoteTags.TagId
							group by Tags.TagId
							{having}
							order by count(*) desc, Value
							{(facetFindText == null ? "limit @termLimit" : "")};
							", extraSql)
								.Select(x => NotesFacetTerm.Create(x.Text, (int) x.NoteCount)).ToList(), false);
						}
						else if (facetRequest.NotebookTermLimit is { } notebookTermLimit)
						{
							// The notebook facet is built only without a notebook filter, and it
							// counts only notes not deleted or trashed. In a trashed search every
							// matching note has IsTrashed = 1, so the facet comes back empty.
							if (filters.All(x => x.NotebookId == null))
							{
								facetResponse.Notebook = NotesFacetTermResponse.Create(connector
									.EnumerateNoCache<(string NotebookExternalId, long NoteCount)>($@"
								select n.NotebookExternalId, count(*)
								from Notes n
								inner join MatchingNotes mn on mn.NoteId = n.NoteId
								where IsDeleted = 0 and IsTrashed = 0
								group by n.NotebookExternalId
								order by count(*) desc, n.NotebookExternalId
								{(facetFindText == null ? "limit @termLimit" : "")};
								", ("termLimit", notebookTermLimit + 1))
									.Select(x => NotesFacetTerm.Create(x.NotebookExternalId, (int) x.NoteCount)), false);
							}
							else
							{
								facetResponse.Notebook = NotesFacetTermResponse.Create<string>(null!, false);
							}
						}
						else if (facetRequest.AuthorTermLimit is { } authorTermLimit)
						{
							if (filters.All(x => x.AuthorFacet == null))
							{
								// Both sums are null when MatchingNotes is empty, and zero counts
								// are left out.
								var (userCount, notUserCount) = connector.QueryFirst<(long? UserCount, long? NotUserCount)>("""
								select sum(n.CreatedBy is null), sum(n.CreatedBy is not null)
								from Notes n
								inner join MatchingNotes mn on mn.NoteId = n.NoteId;
								""");
								var authorFacets = new List<NotesFacetTerm<AuthorFacet>>(2);
								if ((userCount ?? 0) != 0)
									authorFacets.Add(NotesFacetTerm.Create(AuthorFacet.User, (int) userCount!.Value));
								if ((notUserCount ?? 0) != 0)
									authorFacets.Add(NotesFacetTerm.Create(AuthorFacet.NotUser, (int) notUserCount!.Value));
								// The author terms are cut to termLimit + 1 unless facetFindText
								// is set, which matches the SQL limits of the other facets.
								facetResponse.Author = NotesFacetTermResponse.Create(authorFacets.Take(facetFindText == null ? authorTermLimit + 1 : int.MaxValue), false);
							}
							else
							{
								facetResponse.Author = NotesFacetTermResponse.Create<AuthorFacet>(null!, false);
							}
						}
						else
						{
							// A request that sets none of the handled limits fails the whole
							// search; when several are set, only the first in this chain is used.
							throw new InvalidOperationException("Unrecognized facet request.");
						}
						// One response is added per request, in request order, and the labels are
						// then updated over the whole list.
						facetResponses.Add(facetResponse);
					}

					// update the terms' "Label" or "Label+" by matching the term with the settings in facetRequest
					await NotesCoreUtility.UpdateFacetTermLabelsAsync(facetResponses, request.Locale, GetTranslationsAsync, request.FacetRequests, facetFindText, cancellationToken).ConfigureAwait(false);
				}

				// The found-note columns that follow the note columns, after a column named null (none when no more
				// than the note is needed).
				string sel(Func<IEnumerable<(string Key, string Sql)>, IEnumerable<string>> getParts) => GetFoundNoteInfoSql(foundNoteInfoSqls, getParts);

				// The titles of the notebooks that the notebook facet names.
				Task<Dictionary<string, string>> GetTranslationsAsync(HashSet<string> notebookIds, CancellationToken ct) => GetNotebookTitlesAsync(connector, request, notebookIds, ct);

				// return both notes
				return new FindNotesResponse
				{
					Notes = notes,
					MoreNotes = noteTuples.Count == noteLimit + 1,
					PreviousNotes = previousNotes,
					MorePreviousNotes = previousNoteTuples != null ? previousNoteTuples.Count >= previousNoteLimit!.Value + 1 : null,
					FirstNoteKey = firstNoteKey,
					NextNoteKey = nextNoteKey,
					NoteTotal = noteTotal,
					FacetResponses = facetResponses,
				};
			}
		}
	}
}
