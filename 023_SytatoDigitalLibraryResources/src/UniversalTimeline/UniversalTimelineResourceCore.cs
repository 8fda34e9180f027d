/*
 * Serves a timeline database and its search index: events, their details, eras, kinds, tags,
 * subject areas and overall date ranges. Each public method opens its own connection through
 * OpenConnection, runs fixed or builder-generated SQL, and maps rows to timeline objects. Event
 * queries get their text and field filtering from EvaluateSearchFilter, which turns filter and
 * find text into a set of index document IDs and keeps the most recent result for reuse. Two
 * settings reach every query: the language chosen once in the constructor, and the static
 * subject-area list set through EnabledSubjectAreas, which SubjectAreasQueryFilter turns into
 * extra SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Date;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Sytato.DigitalLibrary.SearchFieldInfo;
using Sytato.Globalization;

namespace Sytato.DigitalLibrary.Resources.UniversalTimeline
{
	internal sealed class UniversalTimelineResourceCore : EncryptedVolumeResourceCore
	{
		private readonly LanguageName m_preferredLanguage;
		/// <summary>
		/// Guards the one-entry search cache formed by the two fields below.
		/// </summary>
		private readonly object m_searchResultsCacheLock;
		/// <summary>
		/// The (queryFilter, findText) pair whose result is in m_foundDocumentIds; it starts null,
		/// so the first lookup always misses.
		/// </summary>
		private Tuple<string, string> m_cachedFilterAndFindText;
		private HashSet<string> m_foundDocumentIds;

		/// <summary>
		/// Static, so one setting applies to every instance; it is read without locking.
		/// </summary>
		static IEnumerable<string> s_enabledSubjectAreas;

		protected override Resource CreateShim()
		{
			return new UniversalTimelineResource(this);
		}

		/// <summary>
		/// fnProcessRecord maps each row, for example ProcessFindResult or
		/// ProcessFindPositionResult; the builder calls the lambda to get the index document IDs
		/// that match the query's filter and find text.
		/// </summary>
		internal ReadOnlyCollection<T> FindEvents<T>(UniversalTimelineEventQuery query, Func<UniversalTimelineEventQuery, IDataRecord, T> fnProcessRecord, IWorkState workState)
		{
			Verify.IsNotNull(query);
			Verify.IsNotNull(workState);

			string command = EventInfoQueryBuilder.GetFindEventInfoQuery(query, m_preferredLanguage, s_enabledSubjectAreas,
				(queryFilter, findText) => EvaluateSearchFilter(queryFilter, findText, workState));

			using (var conn = CreateConnector())
			using (OpenConnection(conn))
			using (var dataReader = conn.ExecuteReader(command))
			{
				Verify.IsNotNull(dataReader);

				return dataReader.ReadToEnd(workState, record => fnProcessRecord(query, record));
			}
		}

		/// <summary>
		/// Counts rows under the same filtering that FindEvents would apply to the same query, then
		/// narrows the scalar long to int.
		/// </summary>
		internal int CountEvents(UniversalTimelineEventQuery query, IWorkState workState)
		{
			Verify.IsNotNull(query);
			Verify.IsNotNull(workState);

			string query1 = EventInfoQueryBuilder.GetCountEventInfoQuery(query, m_preferredLanguage, s_enabledSubjectAreas,
				(queryFilter, findText) => EvaluateSearchFilter(queryFilter, findText, workState));

			using (var conn = CreateConnector())
			using (OpenConnection(conn))
			{
				return (int)conn.ExecuteScalar<long>(query1);
			}
		}

		/// <summary>
		/// Builds one query for the earliest start point and one for the latest past-end point. If
		/// either yields no value the result is null; if both load to the same reference by ==,
		/// that reference is returned; otherwise a range runs from the first one's StartPoint to
		/// the second one's EndPoint.
		/// </summary>
		internal DateReference GetDateRange(UniversalTimelineEventQuery query, IWorkState workState)
		{
			string earliestStartPointCommand;
			string latestPastEndPointCommand;

			EventInfoQueryBuilder.GetDateRangeQueries(query, m_preferredLanguage, s_enabledSubjectAreas,
				(queryFilter, findText) => EvaluateSearchFilter(queryFilter, findText, workState),
				out earliestStartPointCommand, out latestPastEndPointCommand);

			using (var conn = CreateConnector())
			using (OpenConnection(conn))
			{
				var earliestStartPointSerialized = conn.ExecuteScalar<byte[]>(earliestStartPointCommand);
				var latestPastEndPointSerialized = conn.ExecuteScalar<byte[]>(latestPastEndPointCommand);

				var earliestStartPoint = earliestStartPointSerialized != null
					? (DateReference)DataTypeUtility.TryLoadReference((DataType)CommonDataTypes.Date, conn.ExecuteScalar<byte[]>(earliestStartPointCommand))
					: null;
				var latestPastEndPoint = latestPastEndPointSerialized != null
					? (DateReference)DataTypeUtility.TryLoadReference((DataType)CommonDataTypes.Date, conn.ExecuteScalar<byte[]>(latestPastEndPointCommand))
					: null;

				if (earliestStartPoint == null || latestPastEndPoint == null)
				{
					return null;
				}

				return earliestStartPoint == latestPastEndPoint
					? earliestStartPoint
					: DateReferenceUtility.TryCreateDateReferenceRange(earliestStartPoint.StartPoint, latestPastEndPoint.EndPoint);
			}
		}

		/// <summary>
		/// Runs all detail queries on one connection. Primary kind, tags, references, subjects and
		/// links are keyed by info.RowId; parents and children are matched by info.Id against
		/// Events.Name and are the only lists narrowed by the enabled subject areas.
		/// </summary>
		internal UniversalTimelineEventDetails GetEventDetails(UniversalTimelineEventInfo info)
		{
			Verify.IsNotNull(info);

			using (var conn = CreateConnector())
			using (OpenConnection(conn))
			{
				UniversalTimelineEventKind primaryType = null;
				using (var reader = conn.ExecuteReader(@"select k.Name, ke.Title, ke.Description
					  from Events as e
					  join Kinds as k on k.Id = e.KindId
					  join KindExpressions as ke on ke.KindId = k.Id and ke.Language = @Language
					  where e.Id = @Id;",
					"Language", m_preferredLanguage.Language,
					"Id", info.RowId))
				{
					// Only the first row is used; with no row (no kind expression in the preferred
					// language) primaryType stays null.
					if (reader.Read())
					{
						primaryType = new UniversalTimelineEventKind(reader.GetValue<string>(0), reader.GetValue<string>(1), reader.GetValue<string>(2), true);
					}
				}


				var tags = conn.ExecuteReader(@"select k.Name, ke.Title, ke.Description from Events e
						inner join Tags t on t.EventId = e.Id
						inner join Kinds k on k.Id = t.KindId
						inner join KindExpressions ke on ke.KindId = k.Id and ke.Language = @Language
					where e.Id = @Id",
				"Language", m_preferredLanguage.Language,
				"Id", info.RowId)
				.DisposeAfter(reader => reader.ReadToEnd(x => new UniversalTimelineEventKind(
					x.GetValue<string>(0),
					x.GetValue<string>(1),
					x.GetValue<string>(2),
					false))).ToReadOnlyCollection();

				// Children: events listed as ChildEventId where EventId is the given event.
				var childEvents = conn.ExecuteReader(@"select distinct e.Id, e.Name, et.Title, et.Subtitle, e.Importance, e.DateReference, e.HasParent, e.HasChild from Events as e
						inner join EventTitles as et on et.EventId = e.Id and et.Language = @Language
						inner join EventChildren ec on ec.ChildEventId = e.Id
					where ec.EventId in (select Id from Events where Name = @Name)" + SubjectAreasQueryFilter,
					"Name", info.Id,
					"Language", m_preferredLanguage.Language)
				.DisposeAfter(reader => reader.ReadToEnd(r => ProcessFindResult(null, r)));

				// Parents: the reverse join, events listed as EventId where the given event is the
				// child.
				var parentEvents = conn.ExecuteReader(@"select distinct e.Id, e.Name, et.Title, et.Subtitle, e.Importance, e.DateReference, e.HasParent, e.HasChild from Events as e
						inner join EventTitles as et on et.EventId = e.Id and et.Language = @Language
						inner join EventChildren ec on ec.EventId = e.Id
					where ec.ChildEventId in (select Id from Events where Name = @Name)" + SubjectAreasQueryFilter,
					"Name", info.Id,
					"Language", m_preferredLanguage.Language)
				.DisposeAfter(reader => reader.ReadToEnd(r => ProcessFindResult(null, r)));


				var references = conn.ExecuteReader(@"select bkr.Reference from BkReferences bkr
						inner join EventBkEntities ebe on ebe.EntityReferenceId = bkr.Id
					where ebe.EventId = @EventId",
					"EventId", info.RowId)
				.DisposeAfter(reader => reader.ReadToEnd(x => CommonDataTypes.BibleKnowledgebase.LoadReference(x.GetValue<byte[]>(0))));

				var subjectAreas = conn.ExecuteReader(@"select s.Name from Subjects s
						inner join EventSubjects es on es.SubjectId = s.Id
					where es.EventId = @EventId",
					"EventId", info.RowId)
				.DisposeAfter(reader => reader.ReadToEnd(x => x.GetValue<string>(0)))
				.ToReadOnlyCollection();

				ReadOnlyCollection<ResourceLink> links;
				var cmd = conn.ExecuteReader(@"select r.ResourceId, r.ResourceVersion, r.ArticleId, r.RelativeOffset, r.Defined
					  from Events as e
					  join EventResourceLinks as r on r.EventId = e.Id
					  where e.Id = @Id;",
					"Id", info.RowId);
				try
				{
					links = cmd.ReadToEnd(WorkState.None, dataRecord => new ResourceLink(dataRecord.GetValue<string>(0), dataRecord.GetValue<string>(1), dataRecord.GetValue<string>(2), dataRecord.GetValue<int>(3), dataRecord.GetValue<bool>(4)));
				}
				finally
				{
					if (cmd != null)
						cmd.Dispose();
				}
				// References are split by kind into date expressions, quotes and Bible verses; a
				// reference of any other kind is left out.
				return new UniversalTimelineEventDetails(info, primaryType, parentEvents, childEvents,
					references.Where(x => x.Kind == BibleKnowledgebaseKind.DateExpression).ToReadOnlyCollection(),
					references.Where(x => x.Kind == BibleKnowledgebaseKind.Quote).ToReadOnlyCollection(),
					references.Where(x => x.Kind == BibleKnowledgebaseKind.BibleVerse).ToReadOnlyCollection(),
					links, tags, subjectAreas);
			}
		}

		/// <summary>
		/// Returns null when no event has that name, when it has no title in the preferred
		/// language, or when the subject-area filter excludes it.
		/// </summary>
		internal UniversalTimelineEventDetails GetEventDetails(BibleKnowledgebaseReference eventReference)
		{
			var info = GetEventInfo(eventReference);
			if (info == null)
			{
				return null;
			}

			return GetEventDetails(info);
		}

		internal UniversalTimelineEventInfo GetEventInfo(BibleKnowledgebaseReference eventReference)
		{
			// Only event references are accepted; their Value is matched against Events.Name.
			Verify.IsTrue(eventReference.Kind == BibleKnowledgebaseKind.Event);

			string name = eventReference.Value;

			using (var conn = CreateConnector())
			using (OpenConnection(conn))
			using (var reader = conn.ExecuteReader(@"select distinct e.Id, e.Name, et.Title, et.Subtitle, e.Importance, e.DateReference, e.HasParent, e.HasChild
					from Events as e
					join EventTitles as et on et.EventId = e.Id and et.Language = @Language
				where e.Name = @Name" + SubjectAreasQueryFilter,
					"Language", m_preferredLanguage.Language,
					"Name", name))
			{
				if (!reader.Read())
				{
					return null;
				}

				return ProcessFindResult(null, reader);
			}
		}

		/// <summary>
		/// Expects the Variables table to hold a row; Verify fails if it is empty.
		/// </summary>
		internal DateReferenceRange GetFullTimelineDateRange()
		{
			using (var conn = CreateConnector())
			using (OpenConnection(conn))
			using (var reader = conn.ExecuteReader("select EarliestStartPoint, LatestPastEndPoint from Variables limit 1"))
			{
				Verify.IsTrue(reader.Read());
				return DateReferenceUtility.TryCreateDateReferenceRange(
					(DateReferencePoint)CommonDataTypes.Date.LoadReference(reader.GetValue<byte[]>(0)),
					(DateReferencePoint)CommonDataTypes.Date.LoadReference(reader.GetValue<byte[]>(1)));
			}
		}

		internal DateReferencePoint GetEarliestStartPoint()
		{
			using (var conn = CreateConnector())
			using (OpenConnection(conn))
			{
				return (DateReferencePoint)CommonDataTypes.Date.LoadReference(conn.ExecuteScalar<byte[]>("select EarliestStartPoint from Variables limit 1"));
			}
		}

		internal DateReferencePoint GetLatestPastEndPoint()
		{
			using (var conn = CreateConnector())
			using (OpenConnection(conn))
			{
				return (DateReferencePoint)CommonDataTypes.Date.LoadReference(conn.ExecuteScalar<byte[]>("select LatestPastEndPoint from Variables limit 1"));
			}
		}

		/// <summary>
		/// Same as GetFullTimelineDateRange but over the Biblical columns of Variables.
		/// </summary>
		internal DateReferenceRange GetFullTimelineDateRangeBiblical()
		{
			using (var conn = CreateConnector())
			using (OpenConnection(conn))
			using (var reader = conn.ExecuteReader("select EarliestStartPointBiblical, LatestPastEndPointBiblical from Variables limit 1"))
			{
				Verify.IsTrue(reader.Read());
				return DateReferenceUtility.TryCreateDateReferenceRange(
					(DateReferencePoint)CommonDataTypes.Date.LoadReference(reader.GetValue<byte[]>(0)),
					(DateReferencePoint)CommonDataTypes.Date.LoadReference(reader.GetValue<byte[]>(1)));
			}
		}

		internal DateReferencePoint GetEarliestStartPointBiblical()
		{
			using (var conn = CreateConnector())
			using (OpenConnection(conn))
			{
				return (DateReferencePoint)CommonDataTypes.Date.LoadReference(conn.ExecuteScalar<byte[]>("select EarliestStartPointBiblical from Variables limit 1"));
			}
		}

		internal DateReferencePoint GetLatestPastEndPointBiblical()
		{
			using (var conn = CreateConnector())
			using (OpenConnection(conn))
			{
				return (DateReferencePoint)CommonDataTypes.Date.LoadReference(conn.ExecuteScalar<byte[]>("select LatestPastEndPointBiblical from Variables limit 1"));
			}
		}

		static Scope OpenConnection(IConnector connector)
		{
			var scope = connector.OpenConnection();
			connector.ExecuteNonQuery("pragma temp_store = 2;");

			return scope;
		}

		/// <summary>
		/// Eras come back in Id order and only when they have a title in the preferred language.
		/// </summary>
		internal ReadOnlyCollection<UniversalTimelineEra> LoadTimelineEras()
		{
			using (var conn = CreateConnector())
			using (OpenConnection(conn))
			{
				return conn.ExecuteReader(@"select et.EraGroup, et.Title, e.DateReferenceRange
					  from Eras as e
					  join EraTitles as et on et.EraId = e.Id and et.Language = @Language
					  order by e.Id", "Language", m_preferredLanguage.Language)
				.DisposeAfter(reader => reader.ReadToEnd(x => new UniversalTimelineEra(
					x.GetValue<string>(0),
					x.GetValue<string>(1),
					(DateReferenceRange)CommonDataTypes.Date.LoadReference(x.GetValue<byte[]>(2)))));
			}
		}

		/// <summary>
		/// Types are kinds that appear as a parent in KindRelationships; they get the same true
		/// flag that GetEventDetails gives an event's primary kind.
		/// </summary>
		internal ReadOnlyCollection<UniversalTimelineEventKind> GetTimelineEventTypes()
		{
			using (var conn = CreateConnector())
			using (OpenConnection(conn))
			{
				return conn.ExecuteReader(@"
					select distinct k.Name, ke.Title, ke.Description from KindRelationships kr
						inner join Kinds k on k.Id = kr.ParentId
						inner join KindExpressions ke on ke.KindId = kr.ParentId
						where ke.Language = @Language", "Language", m_preferredLanguage.Language)
				.DisposeAfter(reader => reader.ReadToEnd(x => new UniversalTimelineEventKind(
					x.GetValue<string>(0),
					x.GetValue<string>(1),
					x.GetValue<string>(2),
					true)));
			}
		}

		/// <summary>
		/// Returns the child kinds of the named type; with hasEvents set, only kinds that at least
		/// one event carries as a tag.
		/// </summary>
		internal ReadOnlyCollection<UniversalTimelineEventKind> GetTimelineEventTagsBelongingToType(string typeName, bool hasEvents)
		{
			using (var conn = CreateConnector())
			using (OpenConnection(conn))
			{
				var sql = @"select tags.Name, ke.Title, ke.Description from KindRelationships kr
						inner join Kinds types on types.Id = kr.ParentId
						inner join Kinds tags on tags.Id = kr.ChildId
						inner join KindExpressions ke on ke.KindId = kr.ChildId
					where types.Name = @TypeName and ke.Language = @Language";
				sql += hasEvents ? " and tags.Id in (select KindId from Tags)" : "";

				return conn.ExecuteReader(sql, "TypeName", typeName, "Language", m_preferredLanguage.Language)
				.DisposeAfter(reader => reader.ReadToEnd(x => new UniversalTimelineEventKind(
					x.GetValue<string>(0),
					x.GetValue<string>(1),
					x.GetValue<string>(2),
					false)));
			}
		}

		/// <summary>
		/// Runs one count query per name on a shared connection; an unknown name counts 0, the
		/// enabled-subject filter is not applied, and a repeated name makes ToDictionary throw.
		/// </summary>
		internal ReadOnlyDictionary<string, int> GetSubjectAreaCounts(IEnumerable<string> subjectAreas)
		{
			using (var conn = CreateConnector())
			using (OpenConnection(conn))
			{
				return subjectAreas.ToDictionary(
					subject => subject,
					subject => (int)conn.ExecuteScalar<long>(@"select count(distinct es.EventId) from EventSubjects es
									join Subjects s on s.Id = es.SubjectId
									where s.Name = @SubjectName",
									"SubjectName", subject)).AsReadOnly();
			}
		}

		/// <summary>
		/// Database and index names are set before GetSupportedLanguages, which may open a
		/// connection to read languages from the database.
		/// </summary>
		internal UniversalTimelineResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			SetDatabaseName("UniversalTimeline.db");
			SetIndexName("index");

			m_searchResultsCacheLock = new object();

			var supportedLanguages = GetSupportedLanguages();

			m_preferredLanguage = Culture.Current.FindBestMatch(supportedLanguages);
		}

		/// <summary>
		/// Uses the supported-languages list from the driver-specific XML metadata when present; if
		/// the XML, its metadata element or the list is missing, it falls back to the distinct
		/// languages stored in KindExpressions.
		/// </summary>
		IEnumerable<LanguageName> GetSupportedLanguages()
		{
			XElement metadataElt;

			using (var reader = GetDriverSpecificXml())
			{
				metadataElt = reader != null ? XDocument.Load(reader).Element("metadata") : null;
			}

			if (metadataElt != null)
			{
				var supportedLanguagesElt = metadataElt.Element("supported-languages");
				if (supportedLanguagesElt != null)
				{
					return supportedLanguagesElt.Elements("language").Select(x => new LanguageName((string)x.Attribute("name"))).ToReadOnlyCollection();
				}
			}

			using (var conn = CreateConnector())
			using (OpenConnection(conn))
			{
				return conn.ExecuteReader("select distinct Language from KindExpressions")
					.DisposeAfter(reader => reader.ReadToEnd(record => new LanguageName(record.GetString(0))));
			}
		}

		/// <summary>
		/// Returns null when there is nothing to filter by, when the parsed input gives no query
		/// node, or on cancellation; otherwise the set of matching index document IDs. Only one
		/// (filter, text) pair is cached, so alternating between two searches runs the index query
		/// each time.
		/// </summary>
		IEnumerable<string> EvaluateSearchFilter(string queryFilter, string findText, IWorkState state)
		{
			if (StringUtility.IsNullOrWhiteSpace(queryFilter) && StringUtility.IsNullOrWhiteSpace(findText))
			{
				return null;
			}

			var cacheKey = Tuple.Create(queryFilter, findText);

			lock (m_searchResultsCacheLock)
			{
				// Fast path before parsing; the check is repeated under the second lock because
				// another thread may fill the cache meanwhile.
				if (cacheKey.Equals(m_cachedFilterAndFindText))
				{
					return m_foundDocumentIds;
				}
			}

			if (state.Canceled)
			{
				return null;
			}

			QueryNode filterQueryNode = null;
			if (!StringUtility.IsNullOrWhiteSpace(queryFilter))
			{
				// Field names resolve through SearchFieldManager, numbers are parsed as values,
				// and matching ignores case; the parsed tree is then converted for the preferred
				// language.
				var settings = new QueryParserSettings
				{
					CaseSensitivity = CaseSensitivity.CaseInsensitive,
					ParseableDataTypes = ListUtility.CreateReadOnlyCollection<DataType>(CommonDataTypes.Number),
					FieldNameResolver = SearchFieldManager.Instance
				};

				QueryNode queryNode = QueryParser.Parse(queryFilter, settings);
				if (queryNode != null)
				{
					filterQueryNode = TextTermTransformer.Convert(queryNode, m_preferredLanguage);
				}
			}

			if (state.Canceled)
			{
				return null;
			}

			if (!StringUtility.IsNullOrWhiteSpace(findText))
			{
				// Break up the FindText into words and AND them together
				List<TermQueryNode> words = WordBreaker.GetWords(findText, m_preferredLanguage).Select(x =>
					new TermQueryNode(new TextQueryTerm(x.ToString(), (LanguageName?)null, TextMatch.Boundary, CaseSensitivity.CaseInsensitive))).ToList();

				if (words.Count != 0)
				{
					var andNode = new AndQueryNode(words);

					filterQueryNode = filterQueryNode != null ? new AndQueryNode(new QueryNode[] { andNode, filterQueryNode }) : andNode;
				}
			}

			if (filterQueryNode == null)
			{
				return null;
			}

			// It could take a while, test for cancellation here as well
			if (state.Canceled)
			{
				return null;
			}

			// The search runs while holding the lock, so concurrent callers wait and then take the
			// cached result instead of searching again.
			lock (m_searchResultsCacheLock)
			{
				if (cacheKey.Equals(m_cachedFilterAndFindText))
				{
					return m_foundDocumentIds;
				}

				using (var searcher = CreateSearcher())
				{
					ExecuteQueryResult queryResults = searcher.ExecuteQuery(
						state,
						filterQueryNode,
						new QueryOptions { DocumentComparer = StringComparer.Ordinal });
					var foundDocumentIds = queryResults.Results.Select(x => x.DocumentId).ToSet();
					// A search cancelled midway returns null and leaves the previous cache entry
					// in place, so a partial result is never stored.
					if (state.Canceled)
					{
						return null;
					}
					m_foundDocumentIds = foundDocumentIds;
				}

				// Set after m_foundDocumentIds, and both under the lock, so the key never points
				// at another search's result.
				m_cachedFilterAndFindText = cacheKey;

				return m_foundDocumentIds;
			}
		}

		/// <summary>
		/// Column order is a contract with every select list that feeds it: Id, Name, Title,
		/// Subtitle, Importance, date blob, HasParent, HasChild. The query argument is not used.
		/// </summary>
		internal UniversalTimelineEventInfo ProcessFindResult(UniversalTimelineEventQuery query, IDataRecord dataRecord)
		{
			return new UniversalTimelineEventInfo(
				dataRecord.GetValue<long>(0),
				dataRecord.GetValue<string>(1),
				dataRecord.GetValue<string>(2),
				dataRecord.GetValue<string>(3),
				dataRecord.GetValue<double>(4),
				CommonDataTypes.Date.LoadReference(dataRecord.GetValue<byte[]>(5)),
				dataRecord.GetValue<bool>(6),
				dataRecord.GetValue<bool>(7));
		}

		/// <summary>
		/// Needs a non-null query with a TextRange and a ninth column holding the indexed offset.
		/// </summary>
		internal UniversalTimelineEventInfoPosition ProcessFindPositionResult(UniversalTimelineEventQuery query, IDataRecord dataRecord)
		{
			var info = ProcessFindResult(query, dataRecord);
			return new UniversalTimelineEventInfoPosition(query.TextRange.Resource.CreatePositionFromIndexedOffset(dataRecord.GetValue<int>(8)), info);
		}

		/// <summary>
		/// For areas {"a", "b'c"} this yields " and e.Id in (... where s.Name in ('a', 'b''c')) ":
		/// quotes are doubled because names go inline into the SQL. The outer query must alias
		/// Events as e. A null or empty list gives no filter.
		/// </summary>
		internal static string SubjectAreasQueryFilter
		{
			get
			{
				if (EnumerableUtility.EmptyIfNull(s_enabledSubjectAreas).Any())
				{
					return StringUtility.FormatInvariant(@" and e.Id in (select es.EventId from EventSubjects es
								inner join Subjects s on es.SubjectId = s.Id
								where s.Name in ('{0}')) ", StringUtility.Join(s_enabledSubjectAreas.Select(x => x == null ? x : x.Replace("'", "''")), "', '"));
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Affects every instance and every later query, including those built by
		/// EventInfoQueryBuilder.
		/// </summary>
		internal static IEnumerable<string> EnabledSubjectAreas
		{
			set
			{
				s_enabledSubjectAreas = value;
			}
		}
	}
}
