using System;
using System.Collections.ObjectModel;
using DateReference = Sytato.DataTypes.Date.DateReference;
using BibleKnowledgebaseReference = Sytato.DataTypes.Specific.BibleKnowledgebaseReference; 

namespace Sytato.DigitalLibrary.Resources.UniversalTimeline {
	/// <summary>
	/// A class to abstract away the query details and string typing.
	/// </summary>
	public sealed class UniversalTimelineEventQuery {
		/// <summary>
		/// Plain fields back the properties that need range checks in their setters.
		/// </summary>
		private double m_minDuration;
		private Int32 m_offset;
		private int? m_limit;

		/// <summary>
		/// The offset in the query results to start at. Offset must be a value greater than or equal to 0.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">The offset that is set must be greater than or equal to 0.</exception>
		public int Offset {
			get { return m_offset; }
			set {
				// Zero is allowed. The builder adds an offset clause only when the value is
				// greater than zero.
				if(value < 0) {
					throw new ArgumentOutOfRangeException("Offset", "Offset must be greater than or equal to zero.");
				}
				m_offset = value;
			}
		}

		/// <summary>
		/// The maximum number of results to return or null to specify no limit.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">The limit that is set must be greater than zero or null to specify no limit.</exception>
		public int? Limit {
			get { return m_limit; }
			set {
				// Null means no limit clause is added. Zero is rejected because "limit 0" would
				// return no rows.
				if(value != null && value <= 0) {
					throw new ArgumentOutOfRangeException("Limit", "Limit must be a positive integer or null.");
				}
				m_limit = value;
			}
		}

		/// <summary>
		/// This query should get only results that link to a text range in a resource.
		/// </summary>
		public ResourceTextRange TextRange { get; set; }

		/// <summary>
		/// This query should only get results that link to the given resource.
		/// </summary>
		public string ResourceId { get; set; }

		/// <summary>
		/// Get only biblical events.
		/// </summary>
		public bool BiblicalEventsOnly { get; set; }

		/// <summary>
		/// This query should only get results that have an event type of any of the given event types.
		/// </summary>
		public ReadOnlyCollection<string> EventTypes { get; set; }

		/// <summary>
		/// This query should only get results that have any of the given tags.
		/// </summary>
		public ReadOnlyCollection<string> EventTags { get; set; }

		/// <summary>
		/// The type of date search to perform relative to the given date or event.
		/// </summary>
		public UniversalTimelineEventQueryType SearchType { get; set; }

		/// <summary>
		/// The date that is being used in the query for before and after date queries.
		/// </summary>
		public DateReference Date { get; set; }
		
		/// <summary>
		/// The event that is being used in the query for before and after event queries.
		/// </summary>
		public UniversalTimelineEventInfo Event { get; set; }

		/// <summary>
		/// The minimum duration to get events for. Must be greater than or equal to zero.
		/// </summary>
		public double MinDuration {
			get { return m_minDuration; }
			set {
				// Zero disables the duration constraint.
				if(value < 0) { throw new ArgumentOutOfRangeException("MinDuration", "Minimum duration must be greater than or equal to zero."); }
				m_minDuration = value;
			}
		}

		/// <summary>
		/// Only get events that are not hidden under a parent event. Ignored when a filter is given.
		/// </summary>
		public bool ParentEventsOnly { get; set; }
		
		/// <summary>
		/// Events whose parent lasts at least this duration are also included. A value of null means to get only events without parents.
		/// </summary>
		public double? MaximumParentEventDuration { get; set; }

		/// <summary>
		/// Filter string to be used with search engine
		/// </summary>
		public string Filter { get; set; }

		/// <summary>
		/// The search text to be used with search engine
		/// </summary>
		public string SearchText { get; set; }

		/// <summary>
		/// BK References to filter on
		/// </summary>
		public ReadOnlyCollection<BibleKnowledgebaseReference> BkReferences { get; set; }

		/// <summary>
		/// Enabled subject areas to filter results by.
		/// </summary>
		public ReadOnlyCollection<string> EnabledSubjectAreas { get; set; }
	}
}
