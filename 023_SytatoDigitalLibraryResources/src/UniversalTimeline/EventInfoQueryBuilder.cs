/*
 * Builds SQL text to find events, count them, and get the earliest and latest date among the
 * matches, all from one UniversalTimelineEventQuery. Each public method starts from Events joined
 * to EventTitles in the preferred language. It then appends the joins from CreateTableJoinString
 * and the where clause from CreateQueryConstraintsString, so each join and the constraint that
 * reads its alias must change together. The find query also adds GetOrderBy's ordering, then limit
 * and offset. Its before-event and after-event constraints select rows that come after the given
 * event in that same ordering. String values are inlined with single quotes doubled, and the
 * search-filter callback runs while the text is built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.UniversalTimeline {
	internal static class EventInfoQueryBuilder {
		public static string GetFindEventInfoQuery(UniversalTimelineEventQuery query, LanguageName preferedLanguage, IEnumerable<string> applicationEnabledSubjectAreas, Func<string, string, IEnumerable<string>> fnGetEventIdsForSearchFilter) {
			// The inner join on EventTitles keeps only events that have a title in the preferred
			// language, and it supplies et.Title for ordering and tie-breaking.
			string simpleSelectQuery = string.Format(CultureInfo.InvariantCulture, @"select distinct e.Id, e.Name, et.Title, et.Subtitle, e.Importance, e.DateReference, e.HasParent, e.HasChild
					from Events as e
					join EventTitles as et on et.EventId = e.Id and et.Language = '{0}'", EscapeSqlLiteral(preferedLanguage.Language));

			// erl.AbsoluteOffset is only valid here because CreateTableJoinString adds the
			// EventResourceLinks join whenever TextRange is set.
			string selectWithOffsetQuery = string.Format(CultureInfo.InvariantCulture, @"select distinct e.Id, e.Name, et.Title, et.Subtitle, e.Importance, e.DateReference, e.HasParent, e.HasChild, erl.AbsoluteOffset
					from Events as e
					join EventTitles as et on et.EventId = e.Id and et.Language = '{0}'", EscapeSqlLiteral(preferedLanguage.Language));

			string baseComponentQuery = string.Format(CultureInfo.InvariantCulture, "{0}\n{1}\n{2}\n{3}",
				(query.TextRange == null) ? simpleSelectQuery : selectWithOffsetQuery,
				CreateTableJoinString(query, applicationEnabledSubjectAreas),
				CreateQueryConstraintsString(query, fnGetEventIdsForSearchFilter),
				GetOrderBy(query));

			// With Limit 20 and Offset 40, the query ends with "limit 20" and then "offset 40".
			if (query.Limit != null) {
				baseComponentQuery += string.Format(CultureInfo.InvariantCulture, "\nlimit {0}", query.Limit);
			}

			if (query.Offset > 0) {
				// An offset clause needs a limit before it, and limit -1 leaves the row count
				// unbounded: Offset 10 with no Limit gives "limit -1" then "offset 10".
				if (query.Limit == null) {
					baseComponentQuery += "\nlimit -1";
				}
				baseComponentQuery += string.Format(CultureInfo.InvariantCulture, "\noffset {0}", query.Offset);
			}

			return baseComponentQuery;
		}

		public static string GetCountEventInfoQuery(UniversalTimelineEventQuery query, LanguageName preferedLanguage, IEnumerable<string> applicationEnabledSubjectAreas, Func<string, string, IEnumerable<string>> fnGetEventIdsForSearchFilter) {
			string simpleSelectQuery = string.Format(CultureInfo.InvariantCulture, @"select count(distinct e.Id)
					from Events as e
					join EventTitles as et on et.EventId = e.Id and et.Language = '{0}'", EscapeSqlLiteral(preferedLanguage.Language));

			// Limit and Offset are not applied, so the count covers every match rather than one
			// page.
			string baseComponentQuery = string.Format(CultureInfo.InvariantCulture, "{0}\n{1}\n{2}\n{3}",
				simpleSelectQuery,
				CreateTableJoinString(query, applicationEnabledSubjectAreas),
				CreateQueryConstraintsString(query, fnGetEventIdsForSearchFilter),
				GetOrderBy(query));
			return baseComponentQuery;
		}

		public static void GetDateRangeQueries(UniversalTimelineEventQuery query, LanguageName preferedLanguage, IEnumerable<string> applicationEnabledSubjectAreas, Func<string,string,IEnumerable<string>> fnGetEventIdsForSearchFilter, out string earliestDateQuery, out string latestDateQuery) {

			// The EventTitles join is the find query's, so a before-event or after-event search type
			// finds et.Title for its constraint and the range covers the events that query returns.
			var baseComponentQueryRightPart =
				String.Format(
					CultureInfo.InvariantCulture,
					"{0}\n{1}\n{2}",
					string.Format(CultureInfo.InvariantCulture, "select e.DateReference from Events as e join EventTitles as et on et.EventId = e.Id and et.Language = '{0}'", EscapeSqlLiteral(preferedLanguage.Language)),
					CreateTableJoinString(query, applicationEnabledSubjectAreas),
					CreateQueryConstraintsString(query, fnGetEventIdsForSearchFilter));

			// No GetOrderBy or paging is used here; each query returns one DateReference, from the
			// lowest start key or the highest past-end key among the matches.
			earliestDateQuery = string.Format(CultureInfo.InvariantCulture, @"{0}
				order by e.DateStartSortKey asc
				limit 1", baseComponentQueryRightPart);

			latestDateQuery = string.Format(CultureInfo.InvariantCulture, @"{0}
				order by e.DatePastEndSortKey desc
				limit 1", baseComponentQueryRightPart);


		}

		private static string CreateTableJoinString(UniversalTimelineEventQuery query, IEnumerable<string> applicationEnabledSubjectAreas) {
			var joinStrings = new List<string>();

			// Both resource constraints read erl columns, so this join is needed whenever either
			// field is set.
			if(query.ResourceId != null || query.TextRange != null) {
				joinStrings.Add(@"inner join EventResourceLinks as erl on erl.EventId = e.Id");
			}

			// This join supplies the br alias that CreateBkReferencesConstraint filters on.
			if(!EnumerableUtility.IsNullOrEmpty(query.BkReferences)) {
				joinStrings.Add(
@"inner join EventBkEntities ebe on ebe.EventId = e.Id
inner join BkReferences br on br.Id = ebe.EntityReferenceId");
			}

			// Subject areas on the query replace the application-wide list, and only one list is
			// ever joined: ["A", "B"] yields s.Name in ('A', 'B').
			if(!EnumerableUtility.IsNullOrEmpty(query.EnabledSubjectAreas)) {
				joinStrings.Add(@"inner join EventSubjects es on es.EventId = e.Id");
				joinStrings.Add(StringUtility.FormatInvariant("inner join Subjects s on s.Id = es.SubjectId and s.Name in ('{0}')", StringUtility.Join(query.EnabledSubjectAreas.Select(EscapeSqlLiteral), "', '")));
			} else if (!EnumerableUtility.IsNullOrEmpty(applicationEnabledSubjectAreas)) {
				joinStrings.Add(@"inner join EventSubjects es on es.EventId = e.Id");
				joinStrings.Add(StringUtility.FormatInvariant("inner join Subjects s on s.Id = es.SubjectId and s.Name in ('{0}')", StringUtility.Join(applicationEnabledSubjectAreas.Select(EscapeSqlLiteral), "', '")));
			}

			// Kinds uses alias k here, and the tag join below uses k2, so both filters can be
			// present in one query.
			if(!EnumerableUtility.IsNullOrEmpty(query.EventTypes)) {
				joinStrings.Add(StringUtility.FormatInvariant("inner join Kinds k on k.Id = e.KindId and k.Name in ('{0}')", StringUtility.Join(query.EventTypes.Select(EscapeSqlLiteral), "', '")));
			}

			if(!EnumerableUtility.IsNullOrEmpty(query.EventTags)) {
				joinStrings.Add(@"inner join Tags t on t.EventId = e.Id");
				joinStrings.Add(StringUtility.FormatInvariant("inner join Kinds k2 on k2.Id = t.KindId and k2.Name in ('{0}')", StringUtility.Join(query.EventTags.Select(EscapeSqlLiteral), "', '")));
			}
			return StringUtility.Join(joinStrings, "\n");
		}

		private static string CreateQueryConstraintsString(UniversalTimelineEventQuery query, Func<string, string, IEnumerable<string>> fnGetEventIdsForSearchFilter) {
			var constraints = new List<string>();
			
			// TextRange takes precedence over ResourceId; the text-range constraint checks the
			// resource id from the range itself.
			if(query.TextRange != null) {
				constraints.Add(CreateResourceTextRangeConstraint(query.TextRange));
			} else if(query.ResourceId != null) {
				constraints.Add(CreateResourceConstraint(query.ResourceId));
			}

			// The date types need query.Date and the event types need query.Event; when the needed
			// value is null, no date constraint is added at all.
			if((query.SearchType == UniversalTimelineEventQueryType.BeforeDateEnd || query.SearchType == UniversalTimelineEventQueryType.BeforeDateStart ||
				query.SearchType == UniversalTimelineEventQueryType.AfterDateEnd || query.SearchType == UniversalTimelineEventQueryType.AfterDateStart ||
				query.SearchType == UniversalTimelineEventQueryType.IntersectingDates) && query.Date != null) {
				constraints.Add(CreateDateConstraint(query.Date, query.SearchType, null, null));
			} else if((query.SearchType == UniversalTimelineEventQueryType.BeforeEventExclusive || query.SearchType == UniversalTimelineEventQueryType.BeforeEventInclusive ||
				query.SearchType == UniversalTimelineEventQueryType.AfterEventExclusive || query.SearchType == UniversalTimelineEventQueryType.AfterEventInclusive) && query.Event != null) {
				// The reference event's title and importance break ties between events that share
				// its start key.
				constraints.Add(CreateDateConstraintFromEvent(query.Event, query.SearchType, query.Event.Title, query.Event.Importance));
			}

			// The callback gets both Filter and SearchText and returns event names to match
			// against e.Name.
			if(!StringUtility.IsNullOrEmpty(query.Filter) || !StringUtility.IsNullOrEmpty(query.SearchText)) {
				var eventIds = fnGetEventIdsForSearchFilter(query.Filter, query.SearchText);
				constraints.Add(CreateSearchFilterConstraint(eventIds));
			}

			if(query.BiblicalEventsOnly) {
				constraints.Add("e.IsBiblical");
			}

			// Only a Filter cancels the parent-only rule; SearchText alone does not.
			if (StringUtility.IsNullOrEmpty(query.Filter) && query.ParentEventsOnly) {
				constraints.Add(CreateEventRelationshipConstraint(query.MaximumParentEventDuration));
			}

			// The default MinDuration of zero adds no constraint.
			if(query.MinDuration > 0) {
				constraints.Add(CreateMinDurationConstraint(query.MinDuration));
			}

			if(!EnumerableUtility.IsNullOrEmpty(query.BkReferences)) {
				constraints.Add(CreateBkReferencesConstraint(query.BkReferences));
			}

			// Constraints are joined with " and ", and an empty list yields no where clause:
			// ["e.IsBiblical", "e.Duration >= 5"] becomes "where e.IsBiblical and e.Duration >=
			// 5".
			return String.Format(CultureInfo.InvariantCulture, "{0}{1}", constraints.Any() ? "where " : String.Empty, StringUtility.Join(constraints, " and "));
		}

		private static string CreateEventRelationshipConstraint(double? maximumParentEventDuration) {
			if (maximumParentEventDuration == null) {
				return @"not e.HasParent";
			}

			//non-parent events || events that have child events    ||     has parent whose duration is at least the maximum duration 
			return string.Format(CultureInfo.InvariantCulture, @"((not e.HasParent and not e.HasChild) or (e.HasChild) or (e.HasParent and e.ParentDuration >= {0}))", maximumParentEventDuration);
		}

		private static string CreateBkReferencesConstraint(IEnumerable<BibleKnowledgebaseReference> bkReferences) {
			// Each reference's bytes go into its own x'…' blob literal, and the separator closes
			// one literal and opens the next.
			return StringUtility.FormatInvariant("br.Reference in (x'{0}')", StringUtility.Join(bkReferences.Select(x => ByteUtility.ToString(x.SaveToBytes())), "', x'"));
		}

		private static string CreateDateConstraint(Sytato.DataTypes.Date.DateReference date, UniversalTimelineEventQueryType dateSearchType, string title, double? importance) {
			// The start key and the past-end key bound the date as a half-open range, which the
			// cases below compare event keys against.
			string dateStartSortKey = ByteUtility.ToString(date.GetStartSortKey());
			string datePastEndSortKey = ByteUtility.ToString(date.GetPastEndSortKey());

			// The After types compare with > and the others with <; the Inclusive types switch to
			// the or-equal form, so BeforeEventInclusive yields <=. The operator only affects the
			// title tie-break.
			string lessOrGreaterString = (dateSearchType == UniversalTimelineEventQueryType.AfterEventExclusive || dateSearchType == UniversalTimelineEventQueryType.AfterEventInclusive) ? ">" : "<";
			string lessOrGreaterOrEqualString = (dateSearchType == UniversalTimelineEventQueryType.AfterEventExclusive || dateSearchType == UniversalTimelineEventQueryType.AfterEventInclusive) ? ">=" : "<=";
			string lessOrGreater = (dateSearchType == UniversalTimelineEventQueryType.AfterEventInclusive || dateSearchType == UniversalTimelineEventQueryType.BeforeEventInclusive) ? lessOrGreaterOrEqualString : lessOrGreaterString;

			string constraint;
			switch(dateSearchType) {
				case UniversalTimelineEventQueryType.AfterDateEnd:
				case UniversalTimelineEventQueryType.AfterDateStart:
					// Both After-date types share this constraint, which keeps events starting at
					// or after the date's end; they differ only in GetOrderBy.
					constraint = string.Format(CultureInfo.InvariantCulture, @"e.DateStartSortKey >= x'{0}'", datePastEndSortKey);
					break;
				case UniversalTimelineEventQueryType.BeforeDateStart:
				case UniversalTimelineEventQueryType.BeforeDateEnd:
					// Keeps events that end no later than the date's start.
					constraint = string.Format(CultureInfo.InvariantCulture, @"e.DatePastEndSortKey <= x'{0}'", dateStartSortKey);
					break;
				case UniversalTimelineEventQueryType.IntersectingDates:
					// This is a half-open overlap test: the event must start before the date's end
					// and end after the date's start.
					constraint = string.Format(CultureInfo.InvariantCulture, @"e.DateStartSortKey < x'{0}' and e.DatePastEndSortKey > x'{1}'", datePastEndSortKey, dateStartSortKey);
					break;
				case UniversalTimelineEventQueryType.AfterEventInclusive:
				case UniversalTimelineEventQueryType.AfterEventExclusive:
					// Selects the rows that follow the reference event in the ascending-start,
					// descending-importance, ascending-title ordering; the Inclusive variant also
					// keeps a row tied on all three keys.
					constraint = string.Format(CultureInfo.InvariantCulture, @"(e.DateStartSortKey > x'{1}' or (e.DateStartSortKey = x'{1}' and (e.Importance < {3} or (e.Importance = {3} and et.Title {0} '{2}'))))", lessOrGreater, dateStartSortKey, EscapeSqlLiteral(title), importance);
					break;
				case UniversalTimelineEventQueryType.BeforeEventInclusive:
				case UniversalTimelineEventQueryType.BeforeEventExclusive:
					// This mirrors the After case for the descending ordering, where lower start
					// keys and higher importance come later.
					constraint = string.Format(CultureInfo.InvariantCulture, @"(e.DateStartSortKey < x'{1}' or (e.DateStartSortKey = x'{1}' and (e.Importance > {3} or (e.Importance = {3} and et.Title {0} '{2}'))))", lessOrGreater, dateStartSortKey, EscapeSqlLiteral(title), importance);
					break;
				default:
					// CreateQueryConstraintsString only passes the listed types, so this branch is
					// not reached from within this class.
					throw new NotImplementedException("Date search type not supported.");
			}
			return constraint;
		}

		private static string CreateDateConstraintFromEvent(UniversalTimelineEventInfo eventInfo, UniversalTimelineEventQueryType searchType, string title, double? importance) {
			return CreateDateConstraint(eventInfo.Date, searchType, title, importance);
		}

		private static string CreateSearchFilterConstraint(IEnumerable<string> eventIds) {
			// A null result from the callback is treated as an empty sequence.
			return StringUtility.FormatInvariant("e.Name in ('{0}')", StringUtility.Join(eventIds.EmptyIfNull().Select(EscapeSqlLiteral), "', '"));
		}

		private static string CreateResourceConstraint(string resourceId) {
			return string.Format(CultureInfo.InvariantCulture, @"erl.ResourceId = '{0}'", EscapeSqlLiteral(resourceId));
		}

		private static string CreateResourceTextRangeConstraint(ResourceTextRange textRange) {
			// The offset range is half-open: IndexedOffset 100 with IndexedLength 50 gives 100 <=
			// erl.AbsoluteOffset < 150.
			return string.Format(CultureInfo.InvariantCulture, @"{0} <= erl.AbsoluteOffset and erl.AbsoluteOffset < {1} and erl.ResourceId = '{2}' and erl.ResourceVersion = '{3}'",
				textRange.IndexedOffset, textRange.IndexedOffset + textRange.IndexedLength, EscapeSqlLiteral(textRange.Resource.ResourceId), textRange.Resource.Version);
		}

		private static string CreateMinDurationConstraint(double minDuration) {
			return string.Format(CultureInfo.InvariantCulture, @"e.Duration >= {0}", minDuration);
		}

		private static string EscapeSqlLiteral(string value) {
			// Doubling quotes keeps a value inside its '…' literal, so O'Brien becomes O''Brien;
			// null is returned unchanged, and string.Format renders it as empty.
			return value == null ? null : value.Replace("'", "''");
		}

		private static string GetOrderBy(UniversalTimelineEventQuery query) {
			// Each ordering matches the direction of the event constraints above, so paging by a
			// reference event continues the same sequence. IntersectingDates and any other type
			// fall back to importance alone.
			switch(query.SearchType) {
				case UniversalTimelineEventQueryType.AfterDateStart:
				case UniversalTimelineEventQueryType.AfterEventInclusive:
				case UniversalTimelineEventQueryType.AfterEventExclusive:
					return "order by e.DateStartSortKey asc, e.Importance desc, et.Title asc";

				case UniversalTimelineEventQueryType.AfterDateEnd:
					return "order by e.DatePastEndSortKey asc, e.Importance desc, et.Title asc";

				case UniversalTimelineEventQueryType.BeforeDateStart:
				case UniversalTimelineEventQueryType.BeforeEventInclusive:
				case UniversalTimelineEventQueryType.BeforeEventExclusive:
					return "order by e.DateStartSortKey desc, e.Importance asc, et.Title desc";

				case UniversalTimelineEventQueryType.BeforeDateEnd:
					return "order by e.DatePastEndSortKey desc, e.Importance asc, et.Title desc";

				default:
					return "order by e.Importance desc";
			}
		}
	}
}
