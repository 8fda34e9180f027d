/*
 * Answers event lookups against an events database stored in an encrypted volume. The constructor
 * picks one preferred language, which then filters the title, kind and time-period queries. Search
 * methods first gather matching event ids by folded word prefix, by associated entity or by
 * overlapping Bible range. They then pass those ids to QueryEventInfos, which loads titles and
 * importance in one query and defining texts in a second, checking the work state for cancellation
 * between steps. Single-event lookups use QueryEventInfo instead, and each internal method creates
 * and opens its own connector for the call.
 */
namespace Sytato.DigitalLibrary.Resources.Events
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Xml.Linq;
	using Sytato.DataTypes;
	using Sytato.DataTypes.Bible;
	using Sytato.DataTypes.Specific;
	using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
	using Sytato.DigitalLibrary.Resources.Core;
	using Sytato.Globalization;
	using Sytato.Utility;
	using Sytato.Utility.Data;
	using Sytato.Utility.Threading;

	internal sealed class EventsResourceCore : EncryptedVolumeResourceCore
	{
		private readonly LanguageName m_preferredLanguage;

		internal EventsResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			// Set before the constructor's fallback below creates a connector.
			SetDatabaseName("biblicalevents.db");

			// Read the supported languages from the resource metadata
			XElement metadata;
			// The reader may be null. In that case metadata stays null, no languages come from the
			// XML, and the database fallback below runs.
			using (var reader = GetDriverSpecificXml())
				metadata = reader != null ? XDocument.Load(reader).Element("metadata") : null;

			var languages = new List<LanguageName>();
			if (metadata != null)
			{
				var supportedLanguages = metadata.Element("supported-languages");
				if (supportedLanguages != null)
				{
					var languageAttribute = supportedLanguages.Attribute("language");
					if (languageAttribute != null)
						languages.AddRange(languageAttribute.Value.Split(';').Select(x => new LanguageName(x)));
				}
			}

			// Fall back to the languages found in the database
			if (languages.Count == 0)
			{
				// Runs only when the metadata is missing or lists no languages. The candidates
				// then become every distinct Language value present in EventTitles.
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				{
					var databaseLanguages = conn.ExecuteReader(@"select distinct Language from EventTitles")
						.DisposeAfter(reader => reader.ReadToEnd(x => x.GetValue<string>(0)))
						.Select(x => new LanguageName(x))
						.ToReadOnlyCollection();
					languages.AddRange(databaseLanguages);
				}
			}

			// The current culture is matched against the candidate list. The chosen language is
			// reused by every later query rather than being re-evaluated per call.
			m_preferredLanguage = Culture.Current.FindBestMatch(languages);
		}

		/// <summary>
		/// Wraps this core in the public EventsResource.
		/// </summary>
		protected override Resource CreateShim()
		{
			return new EventsResource(this);
		}

		/// <summary>
		/// Gets the <see cref="EventInfo"/> for the specified event.
		/// </summary>
		/// <param name="eventReference"></param>
		/// <returns></returns>
		internal EventInfo GetEvent(BibleKnowledgebaseReference eventReference)
		{
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				// The serialized reference is compared against Events.Name. A name with no row
				// gives a null id, and the method then returns null instead of throwing.
				var name = eventReference.SaveToString();
				var eventId = conn.ExecuteScalar<long?>(@"select Id from Events where Name = @Name;", 
					"Name", name);

				return (eventId == null ? null : QueryEventInfo(conn, eventId.Value));
			}
		}

		/// <summary>
		/// Searches for events matching the specified text.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="state"></param>
		/// <returns></returns>
		internal ReadOnlyCollection<EventInfo> FindEventsMatchingText(string text, IWorkState state, int? resultLimit)
		{
			// Save yourself the trouble...
			if (state.Canceled)
				return ListUtility.CreateReadOnlyCollection<EventInfo>();

			// Each word of the text is broken using the preferred language and folded by
			// StringFolder.Index. It is then matched with the GLOB pattern "word*", so a search
			// word "abra" matches any folded title word that begins with "abra". The per-word
			// queries are deferred LINQ, so they run only when GetValidWordMatchResults consumes
			// them, which must happen inside this open connection.
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				// Split the search string into "words"
				var wordMatchesPerWord =
					from word in WordBreaker.GetWords(text, m_preferredLanguage).ToStrings().Select(word => StringFolder.Index.Fold(word)).UntilCanceled(state)
					select conn.ExecuteReader(@"
						select EventTitleId, WordIndex, Events.Id, Events.Importance from EventFoldedTitles
							join EventTitles on EventTitles.Id = EventFoldedTitles.EventTitleId
							join Events on Events.Id = EventTitles.EventId
						where FoldedText GLOB @Word and EventTitles.Language = @Language",
							"Word", StringUtility.FormatInvariant("{0}*", word),
							"Language", m_preferredLanguage.Language)
						.DisposeAfter(reader => reader.ReadToEnd(state, x => new WordMatch
						{
							TitleId = x.GetValue<long>(0),
							WordIndex = x.GetValue<int>(1),
							EventId = x.GetValue<long>(2),
							EventImportance = x.GetValue<double>(3),
						}));

				// Collect the matches together in an enumerator.
				var results = wordMatchesPerWord.GetValidWordMatchResults(x => x.TitleId, x => x.WordIndex);
				// Returns empty either when no result groups survive or when cancellation arrived
				// during the per-word reads. In both cases no event query is issued.
				if (results.Count == 0 || state.Canceled)
					return ListUtility.CreateReadOnlyCollection<EventInfo>();

				// Now get EventInfos in order of importance
				var eventIdsOrderedBy = from match in results.Select(x => x.FirstMatch)
											orderby match.EventImportance descending
											select match.EventId;

				// Take is applied after the descending sort, so a limit of 10 keeps the 10 results
				// whose first match has the highest importance.
				if (resultLimit.HasValue)
					eventIdsOrderedBy = eventIdsOrderedBy.Take(resultLimit.Value);

				// QueryEventInfos re-sorts by importance in SQL. The order of these ids therefore
				// matters only for choosing which ones survive the limit.
				var eventIds = eventIdsOrderedBy;

				// create event infos for the found items
				return QueryEventInfos(conn, state, eventIds);
			}
		}

		/// <summary>
		/// Finds a list of events that have a specified entity in their sees-also list.
		/// </summary>
		/// <remarks>
		/// The entity does not need to be an event, but may be a person, place, concept, etc
		/// </remarks>
		/// <param name="entityReference"></param>
		/// <param name="state"></param>
		/// <returns></returns>
		internal ReadOnlyCollection<EventInfo> FindEventsWithBkEntity(BibleKnowledgebaseReference entityReference, IWorkState state, int? resultLimit)
		{
			// Precondition: only person, place and thing references are accepted, and any other
			// kind fails verification.
			Verify.IsTrue(entityReference.Kind == BibleKnowledgebaseKind.Person
				|| entityReference.Kind == BibleKnowledgebaseKind.Place
				|| entityReference.Kind == BibleKnowledgebaseKind.Thing);

			// Save yourself the trouble...
			if (state.Canceled)
				return ListUtility.CreateReadOnlyCollection<EventInfo>();

			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				var clause = entityReference.SaveToString();
				// Rows are sorted by importance before the limit. A null limit is sent as -1,
				// which SQLite treats as no limit.
				var eventIds = conn.ExecuteReader(@"
					select Id from Events
						join EventAssociations on Events.Id = EventAssociations.EventId
					where EventAssociations.Value = @Value
					order by Events.Importance desc
					limit @Limit",
						"Value", clause,
						"Limit", resultLimit ?? -1)
					.DisposeAfter(reader => reader.ReadToEnd(state, x => x.GetValue<long>(0)));

				return QueryEventInfos(conn, state, eventIds);
			}
		}

		/// <summary>
		/// Finds a list of events referenced in the specified <paramref name="reference"/>.
		/// </summary>
		/// <param name="reference"></param>
		/// <param name="state"></param>
		/// <returns></returns>
		internal ReadOnlyCollection<EventInfo> FindEventsIntersectingReference(BibleReference reference, IWorkState state, int? resultLimit)
		{
			// Save yourself the trouble...
			if (state.Canceled)
				return ListUtility.CreateReadOnlyCollection<EventInfo>();

			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				// Both ranges are half-open, running from a start key up to a past-end key. Take a
				// query spanning 100 to 200: an event spanning 150 to 250 matches, because 150 <
				// 200 and 250 > 100. An event spanning 200 to 300 does not match, because 200 <
				// 200 is false, so ranges that only touch are excluded.
				var eventIds = conn.ExecuteReader(@"
					select Id from Events
						join EventReferences on Events.Id = EventReferences.EventId
					where
						EventReferences.StartSortKey < @PastEndSortKey and
						EventReferences.PastEndSortKey > @StartSortKey
					order by Events.Importance desc
					limit @Limit",
						"StartSortKey", reference.GetStartSortKey(),
						"PastEndSortKey", reference.GetPastEndSortKey(),
						"Limit", resultLimit ?? -1)
					.DisposeAfter(reader => reader.ReadToEnd(state, x => x.GetValue<long>(0)));

				return QueryEventInfos(conn, state, eventIds);
			}
		}

		/// <summary>
		/// Gets a collection of <see cref="EventKind"/>s for a particular event.
		/// </summary>
		/// <param name="eventReference"></param>
		/// <returns></returns>
		internal ReadOnlyCollection<EventKind> GetEventKinds(BibleKnowledgebaseReference eventReference)
		{
			// Precondition: the reference must be an event.
			Verify.IsTrue(eventReference.Kind == BibleKnowledgebaseKind.Event);

			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				var name = eventReference.SaveToString();
				// The lookup runs in two steps. This first query collects the kind ids attached to
				// the event by name.
				var kinds = conn.ExecuteReader(@"
					select KindId from EventKinds
						join Events on EventKinds.EventId = Events.Id
					where Events.Name = @Name;", "Name", name)
					.DisposeAfter(reader => reader.ReadToEnd(x => x.GetValue<long>(0)))
					.ToArray();

				// The ids are inlined as a comma-separated list. The inner join on KindTitles
				// drops any kind that has no title in the preferred language.
				return conn.ExecuteReader(StringUtility.FormatInvariant(@"
					select Kinds.Name, KindTitles.Title from Kinds
						join KindTitles on KindTitles.KindId = Kinds.Id
					where Kinds.Id in ({0}) and KindTitles.Language = @Language", string.Join(",", kinds)),
					"Language", m_preferredLanguage.Language)
					.DisposeAfter(reader => reader.ReadToEnd(x => new
					{
						Name = x.GetValue<string>(0),
						Title = x.GetValue<string>(1),
					}))
					.Select(x => new EventKind(x.Name, x.Title))
					.ToReadOnlyCollection();
			}
		}

		/// <summary>
		/// Gets a collection of <see cref="SeeAlsoLink"/>s for a particular event.
		/// </summary>
		/// <param name="eventReference"></param>
		/// <returns></returns>
		internal ReadOnlyCollection<SeeAlsoLink> GetEventLinks(BibleKnowledgebaseReference eventReference)
		{
			Verify.IsTrue(eventReference.Kind == BibleKnowledgebaseKind.Event);

			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				var name = eventReference.SaveToString();
				// Links are not filtered by language. Each stored Url must parse as an absolute
				// Uri, and the third SeeAlsoLink argument is always null here.
				return conn.ExecuteReader(@"
					select Title, Url from EventLinks
						join Events on EventLinks.EventId = Events.Id
					where Events.Name = @Name", "Name", name)
					.DisposeAfter(reader => reader.ReadToEnd(x => new
					{
						Title = x.GetValue<string>(0),
						Url = x.GetValue<string>(1),
					}).Select(link => new SeeAlsoLink(new Uri(link.Url), link.Title, null))).ToReadOnlyCollection();
			}
		}

		internal ReadOnlyCollection<BibleReference> GetEventMentions(BibleKnowledgebaseReference eventReference)
		{
			Verify.IsTrue(eventReference.Kind == BibleKnowledgebaseKind.Event);

			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				var name = eventReference.SaveToString();
				// Only references of kind MentionText are returned. Each stored string is parsed
				// back into a Bible reference.
				var references = conn.ExecuteReader(@"
					select Reference from EventReferences
						join Events on Events.Id = EventReferences.EventId
					where Events.Name = @Name and ReferenceKind = @Kind", "Name", name, "Kind", EventReferenceKind.MentionText)
					.DisposeAfter(reader => reader.ReadToEnd(x => x.GetValue<string>(0)))
					.Select(x => CommonDataTypes.Bible.LoadReference(x))
					.ToReadOnlyCollection();
				return references;
			}
		}

		/// <summary>
		/// The GetAssociated methods and this one differ only in the association kind passed to
		/// QueryAssociations. Each stored Value string is parsed as a knowledgebase reference.
		/// </summary>
		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetPossiblySameEvents(BibleKnowledgebaseReference eventReference)
		{
			return QueryAssociations(eventReference, EventAssociationKind.PossiblySameAs).
				Select(x => CommonDataTypes.BibleKnowledgebase.LoadReference(x)).ToReadOnlyCollection();
		}

		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetAssociatedPeople(BibleKnowledgebaseReference eventReference)
		{
			return QueryAssociations(eventReference, EventAssociationKind.Participant).
				Select(x => CommonDataTypes.BibleKnowledgebase.LoadReference(x)).ToReadOnlyCollection();
		}

		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetAssociatedPlaces(BibleKnowledgebaseReference eventReference)
		{
			return QueryAssociations(eventReference, EventAssociationKind.Place).
				Select(x => CommonDataTypes.BibleKnowledgebase.LoadReference(x)).ToReadOnlyCollection();
		}

		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetAssociatedThings(BibleKnowledgebaseReference eventReference)
		{
			return QueryAssociations(eventReference, EventAssociationKind.Thing).
				Select(x => CommonDataTypes.BibleKnowledgebase.LoadReference(x)).ToReadOnlyCollection();
		}

		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetAssociatedConcepts(BibleKnowledgebaseReference eventReference)
		{
			return QueryAssociations(eventReference, EventAssociationKind.Concept).
				Select(x => CommonDataTypes.BibleKnowledgebase.LoadReference(x)).ToReadOnlyCollection();
		}

		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetAssociatedTimelineEvents(BibleKnowledgebaseReference eventReference)
		{
			return QueryAssociations(eventReference, EventAssociationKind.TimelineEvent).
				Select(x => CommonDataTypes.BibleKnowledgebase.LoadReference(x)).ToReadOnlyCollection();
		}

		internal ReadOnlyCollection<EventTimePeriod> GetTimePeriodHierarchy(BibleKnowledgebaseReference eventReference)
		{
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				var name = eventReference.SaveToString();
				// The join on TimePeriods drops links that point at a missing time period.
				var timePeriodIds = conn.ExecuteReader(@"
					select TimePeriodId from EventTimePeriods
						join Events on Events.Id = EventTimePeriods.EventId
						join TimePeriods on TimePeriods.Id = EventTimePeriods.TimePeriodId
					where Events.Name = @Name", "Name", name)
					.DisposeAfter(reader => reader.ReadToEnd(x => x.GetValue<long>(0)))
					.ToArray();

				// Periods are ordered by descending Rank. GetChildTimePeriods uses ascending order
				// instead.
				return QueryEventTimePeriods(conn, timePeriodIds, orderDescending: true);
			}
		}

		internal ReadOnlyCollection<EventTimePeriod> GetChildTimePeriods(string timePeriodId)
		{
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				long[] childIds;
				// A null id means the top level, which is the periods stored with ParentId 0.
				if (timePeriodId == null)
				{
					childIds = conn.ExecuteReader(@"select TimePeriods.Id from TimePeriods where ParentId = 0")
						.DisposeAfter(reader => reader.ReadToEnd(x => x.GetValue<long>(0)))
						.ToArray();
				}
				else
				{
					// The parent is matched by name through a subquery. If several periods share
					// that name, the children of all of them are returned.
					childIds = conn.ExecuteReader(@"select TimePeriods.Id from TimePeriods where ParentId in (select Id from TimePeriods where Name = @Name)",
						"Name", timePeriodId)
						.DisposeAfter(reader => reader.ReadToEnd(x => x.GetValue<long>(0)))
						.ToArray();
				}

				return QueryEventTimePeriods(conn, childIds, orderDescending: false);
			}
		}

		/// <summary>
		/// Gets the corresponding event for an event time period, or null.
		/// </summary>
		/// <param name="timePeriodId"></param>
		/// <returns></returns>
		internal EventInfo GetEventForTimePeriod(string timePeriodId)
		{
			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				// Only time periods whose kind is named "event" qualify. A period of any other
				// kind, or an unknown name, gives a null id and a null result.
				var eventId = conn.ExecuteScalar<long?>(
					@"
					select EventId from EventTimePeriods etp
						inner join TimePeriods tp on tp.Id = etp.TimePeriodId
						inner join TimePeriodKinds tpk on tpk.Id = tp.KindId
					where tp.Name = @TimePeriodId and tpk.Name = @TimePeriodKind",
					"TimePeriodId", timePeriodId,
					"TimePeriodKind", "event");

				return (eventId == null ? null : QueryEventInfo(conn, eventId.Value));
			}
		}

		/// <summary>
		/// Builds one EventInfo from a single title row in the preferred language. The Description
		/// column is parsed as rich-text XML and passed as the rich title, and the DefiningText
		/// references are loaded with a second query on the same connection.
		/// </summary>
		private EventInfo QueryEventInfo(IConnector conn, long eventId)
		{
			if (conn == null)
				throw new ArgumentNullException("conn");

			// Select info out for the particular event.
			string bkidText;
			double rank;
			string title;
			string description;
			// limit 1 keeps a single title row when an event has several in the same language.
			using (var reader = conn.ExecuteReader(@"
				select Events.Name, Events.Importance, EventTitles.Title, EventTitles.Description from Events
					join EventTitles on Events.Id = EventTitles.EventId
				where Events.Id = @Id and EventTitles.Language = @Language
				limit 1;", "Id", eventId, "Language", m_preferredLanguage.Language))
			{
				// An event with no title in the preferred language fails here rather than
				// returning null.
				Verify.IsTrue(reader.Read());
				reader.GetValues(out bkidText, out rank, out title, out description);
			}

			// Convert the bkid to a reference
			var bkid = CommonDataTypes.BibleKnowledgebase.LoadReference(bkidText);
			// The stored name must deserialize to an event reference.
			Verify.IsTrue(bkid.Kind == BibleKnowledgebaseKind.Event);

			// Deserialized the rich-text
			var richTitle = DigitalLibrary.RichText.DigitalLibraryRichText.Serializer.ReadRichTextFromXml(description);

			// Get the defining references
			var definingTexts = conn.ExecuteReader(@"select Reference from EventReferences where EventId = @Id and ReferenceKind = @Kind", "Id", eventId, "Kind", EventReferenceKind.DefiningText)
				.DisposeAfter(reader => reader.ReadToEnd(x => x.GetValue<string>(0)))
				.Select(reference => CommonDataTypes.Bible.LoadReference(reference));

			// Finally, pull it all together into a coherent whole...
			return new EventInfo(bkid, title, richTitle, rank, definingTexts.ToReadOnlyCollection());
		}

		/// <summary>
		/// Loads many events in two round trips on the caller's open connection: first titles and
		/// importance, then defining texts. Each stage returns an empty collection if cancellation
		/// is observed before or after it.
		/// </summary>
		private ReadOnlyCollection<EventInfo> QueryEventInfos(IConnector conn, IWorkState state, IEnumerable<long> eventIds)
		{
			if (conn == null)
				throw new ArgumentNullException("conn");

			// Apparently sqlite doesn't understand:
			// select... from ... where Id in (select Id where GLOB...)
			// So do it in two steps...
			if (state.Canceled)
				return ListUtility.CreateReadOnlyCollection<EventInfo>();

			// eventIds is enumerated here, which runs any deferred ordering and Take from the
			// caller. Duplicate ids collapse because the SQL uses an in-list.
			var eventIdsText = string.Join(",", eventIds);

			// Query everything into a list
			var query =
				from x in conn.ExecuteReader(StringUtility.FormatInvariant(@"
				select Events.Id, Events.Name, Events.Importance, EventTitles.Title, EventTitles.Description from Events
					join EventTitles on Events.Id = EventTitles.EventId
				where Events.Id in ({0}) and EventTitles.Language = @Language
				order by Events.Importance desc", eventIdsText),
					"Language", m_preferredLanguage.Language)
					.DisposeAfter(reader => reader.ReadToEnd(state, row => new
					{
						Id = row.GetValue<long>(0),
						Bkid = row.GetValue<string>(1),
						Title = row.GetValue<string>(3),
						RichTitle = row.GetValue<string>(4),
						Rank = row.GetValue<double>(2),
					}))
				select new
				{
					Id = x.Id,
					EventInfo = new EventInfo(
						CommonDataTypes.BibleKnowledgebase.LoadReference(x.Bkid),
						x.Title,
						DigitalLibrary.RichText.DigitalLibraryRichText.Serializer.ReadRichTextFromXml(x.RichTitle),
						x.Rank,
						null),
				};

			// ToList forces the read while the connection is open. Each EventInfo is created with
			// null defining texts, which are filled in below.
			var results = query.ToList();
			if (state.Canceled)
				return ListUtility.CreateReadOnlyCollection<EventInfo>();

			// Now update the defining texts..
			Verify.IsTrue(results.All(x => x.EventInfo.Id.Kind == BibleKnowledgebaseKind.Event));
			// Only ids that actually returned a title row go into the second query. Events dropped
			// by the language join therefore cost nothing further.
			var resultsIntText = string.Join(",", results.Select(x => x.Id));
			// The reference kind is formatted into the SQL as its integer value. Grouping by event
			// id lets each event pick up all of its defining references.
			var definingTexts = conn.ExecuteReader(StringUtility.FormatInvariant(@"select EventId, Reference from EventReferences where EventId in ({0}) and ReferenceKind = {1}", resultsIntText, (int) EventReferenceKind.DefiningText))
				.DisposeAfter(reader => reader.ReadToEnd(state, x => new
				{
					Id = x.GetValue<long>(0),
					Reference = x.GetValue<string>(1),
				}))
				.ToLookup(x => x.Id, x => x.Reference);
			
			if (state.Canceled)
				return ListUtility.CreateReadOnlyCollection<EventInfo>();

			foreach (var result in results)
			{
				// A lookup returns an empty sequence for a missing key, so an event without
				// defining texts gets an empty collection rather than null.
				result.EventInfo.DefiningTexts = (definingTexts[result.Id].Select(reference => CommonDataTypes.Bible.LoadReference(reference)).ToReadOnlyCollection());
			}

			// The result keeps the importance-descending order of the first query.
			return results.Select(x => x.EventInfo).ToReadOnlyCollection();
		}

		/// <summary>
		/// Shared by both time-period methods. The left outer join leaves the parent name null when
		/// no parent row matches, such as ParentId 0. The inner joins drop any period that lacks
		/// either a title or a kind title in the preferred language.
		/// </summary>
		private ReadOnlyCollection<EventTimePeriod> QueryEventTimePeriods(IConnector conn, IEnumerable<long> timePeriodIds, bool orderDescending)
		{
			if (conn == null)
				throw new ArgumentNullException("conn");

			return conn.ExecuteReader(StringUtility.FormatInvariant(@"
				select TimePeriods.Name, TimePeriodParents.Name, TimePeriodTitles.Title, TimePeriodKinds.Name, TimePeriodKindTitles.Title from TimePeriods
					left outer join TimePeriods TimePeriodParents on TimePeriodParents.Id = TimePeriods.ParentId
					join TimePeriodTitles on TimePeriodTitles.TimePeriodId = TimePeriods.Id
					join TimePeriodKinds on TimePeriodKinds.Id = TimePeriods.KindId
					join TimePeriodKindTitles on TimePeriodKindTitles.KindId = TimePeriods.KindId
				where TimePeriods.Id in ({0}) and TimePeriodTitles.Language = @Language and TimePeriodKindTitles.Language = @Language
				order by TimePeriods.Rank {1}",
				string.Join(",", timePeriodIds), (orderDescending ? "desc" : "asc")),
				"Language", m_preferredLanguage.Language)
				.DisposeAfter(reader => reader.ReadToEnd(x => new
				{
					Id = x.GetValue<string>(0),
					ParentId = x.GetValue<string>(1),
					Title = x.GetValue<string>(2),
					KindName = x.GetValue<string>(3),
					KindTitle = x.GetValue<string>(4),
				}))
				.Select(x => new EventTimePeriod(x.Id, x.ParentId, x.Title, x.KindName, x.KindTitle)).ToReadOnlyCollection();
		}

		/// <summary>
		/// Holds one row per folded title word that matches a search word. TitleId and WordIndex
		/// are the keys handed to GetValidWordMatchResults, while EventId and EventImportance are
		/// used afterwards to order and identify events.
		/// </summary>
		private class WordMatch
		{
			public long TitleId { get; set; }
			public long EventId { get; set; }
			public double EventImportance { get; set; }
			public int WordIndex { get; set; }
		}

		/// <summary>
		/// Queries associations
		/// </summary>
		/// <param name="eventReference"></param>
		/// <param name="association"></param>
		/// <returns></returns>
		private IEnumerable<string> QueryAssociations(BibleKnowledgebaseReference eventReference, EventAssociationKind association)
		{
			// Precondition: the reference must be an event.
			Verify.IsTrue(eventReference.Kind == BibleKnowledgebaseKind.Event);

			using (var conn = CreateConnector())
			using (conn.OpenConnection())
			{
				var name = eventReference.SaveToString();
				// The association kind is bound as a parameter. The method returns the raw Value
				// strings, and its callers parse them.
				return conn.ExecuteReader(
					@"
					select Value from EventAssociations
						join Events on EventAssociations.EventId = Events.Id
					where Events.Name = @Name and AssociationKind = @Kind", "Name", name, "Kind", association)
					.DisposeAfter(reader => reader.ReadToEnd(x => x.GetValue<string>(0)));
			}
		}
	}
}
