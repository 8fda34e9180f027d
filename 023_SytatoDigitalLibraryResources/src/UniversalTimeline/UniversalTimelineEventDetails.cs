using System.Collections.ObjectModel;
using Sytato.DataTypes.Specific;


namespace Sytato.DigitalLibrary.Resources.UniversalTimeline {
	/// <summary>
	/// Class to represent a Resource Link in Universal Timeline.
	/// </summary>
	public class ResourceLink {
		private readonly string m_resourceId;
		private readonly string m_resourceVersion;
		private readonly string m_articleId;
		private readonly int m_relativeOffset;
		private readonly bool m_definedInResource;

		/// <summary>
		/// Only code inside this assembly can create links. They are built from stored link rows.
		/// </summary>
		internal ResourceLink(string resourceId, string resourceVersion, string articleId, int relativeOffset, bool definedInResource) {
			m_resourceId = resourceId;
			m_resourceVersion = resourceVersion;
			m_articleId = articleId;
			m_relativeOffset = relativeOffset;
			m_definedInResource = definedInResource;
		}

		/// <summary>
		/// The resource ID of the resource linked to the event
		/// </summary>
		public string ResourceId {
			get { return m_resourceId; }
		}

		/// <summary>
		/// The resource version of the resource linked to the event
		/// </summary>
		public string ResourceVersion {
			get { return m_resourceVersion; }
		}

		/// <summary>
		/// The article ID (chapter) in the resource where the event begins
		/// </summary>
		public string ArticleId {
			get { return m_articleId; }
		}

		/// <summary>
		/// The relative offset (in characters) in the article that marks the beginning of the event
		/// </summary>
		public int RelativeOffset { 
			get { return m_relativeOffset; } 
		}

		/// <summary>
		/// True if the link is defined in the resource, false otherwise
		/// </summary>
		public bool DefinedInResource {
			get { return m_definedInResource; }
		}
	}

	/// <summary>
	/// Class to represent an Event in Universal Timeline
	/// </summary>
	public class UniversalTimelineEventDetails {
		private readonly  UniversalTimelineEventInfo m_info;
		private readonly UniversalTimelineEventKind m_eventType;
		private readonly ReadOnlyCollection<BibleKnowledgebaseReference> m_equivalentBkEvents;
		private readonly ReadOnlyCollection<BibleKnowledgebaseReference> m_relatedBkPlaces;
		private readonly ReadOnlyCollection<BibleKnowledgebaseReference> m_relatedBkPeople;
		private readonly ReadOnlyCollection<UniversalTimelineEventInfo> m_parentEvents;
		private readonly ReadOnlyCollection<UniversalTimelineEventInfo> m_childEvents;
		private readonly ReadOnlyCollection<ResourceLink> m_resourceLinks;
		private readonly ReadOnlyCollection<UniversalTimelineEventKind> m_eventTags;
		private readonly ReadOnlyCollection<string> m_subjects;

		/// <summary>
		/// The collections are stored as passed, with no copy and no null check.
		/// </summary>
		internal UniversalTimelineEventDetails(UniversalTimelineEventInfo info, 
			UniversalTimelineEventKind eventType, 
			ReadOnlyCollection<UniversalTimelineEventInfo> parentEvents, 
			ReadOnlyCollection<UniversalTimelineEventInfo> childEvents, 
			ReadOnlyCollection<BibleKnowledgebaseReference> equivalentBkEvents, 
			ReadOnlyCollection<BibleKnowledgebaseReference> relatedBkPlaces, 
			ReadOnlyCollection<BibleKnowledgebaseReference> relatedBkPeople, 
			ReadOnlyCollection<ResourceLink> resourceLinks, 
			ReadOnlyCollection<UniversalTimelineEventKind> eventTags,
			ReadOnlyCollection<string> subjects) {
			m_info = info;
			m_eventType = eventType;
			m_parentEvents = parentEvents;
			m_childEvents = childEvents;
			m_equivalentBkEvents = equivalentBkEvents;
			m_relatedBkPlaces = relatedBkPlaces;
			m_relatedBkPeople = relatedBkPeople;
			m_resourceLinks = resourceLinks;
			m_eventTags = eventTags;
			m_subjects = subjects;
		}

		/// <summary>
		/// Event info for the event
		/// </summary>
		public UniversalTimelineEventInfo Info {
			get { return m_info; }
		}

		/// <summary>
		/// The event type
		/// </summary>
		public UniversalTimelineEventKind EventType {
			get { return m_eventType; }
		}

		/// <summary>
		/// Bible knowledgebase references for events equivalent to this event
		/// </summary>
		public ReadOnlyCollection<BibleKnowledgebaseReference> EquivalentBkEvents {
			get { return m_equivalentBkEvents; }
		}

		/// <summary>
		/// Bible knowledgebase references for places related to this event
		/// </summary>
		public ReadOnlyCollection<BibleKnowledgebaseReference> RelatedBkPlaces {
			get { return m_relatedBkPlaces; }
		}

		/// <summary>
		/// Bible knowledgebase references for people related to this event
		/// </summary>
		public ReadOnlyCollection<BibleKnowledgebaseReference> RelatedBkPeople {
			get { return m_relatedBkPeople; }
		}

		/// <summary>
		/// Event info for any parent events of the event
		/// </summary>
		public ReadOnlyCollection<UniversalTimelineEventInfo> ParentEvents {
			get { return m_parentEvents; }
		}

		/// <summary>
		/// Event info for the event's children
		/// </summary>
		public ReadOnlyCollection<UniversalTimelineEventInfo> ChildEvents {
			get { return m_childEvents; }
		}

		/// <summary>
		/// The tags associated with this event
		/// </summary>
		public ReadOnlyCollection<UniversalTimelineEventKind> EventTags {
			get { return m_eventTags; }
		}

		/// <summary>
		/// References to resources where this event description occurs.
		/// </summary>
		public ReadOnlyCollection<ResourceLink> ResourceLinks {
			get { return m_resourceLinks; }
		}

		/// <summary>
		/// The subject areas linked to this event.
		/// </summary>
		public ReadOnlyCollection<string> Subjects {
			get { return m_subjects; }
		}
	}

	/// <summary>
	/// Helper class to keep event info together
	/// </summary>
	public class UniversalTimelineEventInfo {
		private readonly long m_rowId;
		private readonly string m_id;
		private readonly string m_title;
		private readonly string m_subtitle;
		private readonly double m_importance;
		private readonly Sytato.DataTypes.Date.DateReference m_date;
		private readonly bool m_hasParentEvents;
		private readonly bool m_hasChildrenEvents;

		/// <summary>
		/// The id is kept as a raw string and turned into a reference each time the Id property is
		/// read.
		/// </summary>
		internal UniversalTimelineEventInfo(long rowId, string id, string title, string subtitle, double importance, Sytato.DataTypes.Date.DateReference date, bool hasParentEvents, bool hasChildrenEvents) {
			m_rowId = rowId;
			m_id = id;
			m_title = title;
			m_subtitle = subtitle;
			m_importance = importance;
			m_date = date;
			m_hasParentEvents = hasParentEvents;
			m_hasChildrenEvents = hasChildrenEvents;
		}

		/// <summary>
		/// Copies the info of another event, for subclasses that add details to it.
		/// </summary>
		internal UniversalTimelineEventInfo(UniversalTimelineEventInfo info)
			: this(info.m_rowId, info.m_id, info.m_title, info.m_subtitle, info.m_importance, info.m_date, info.m_hasParentEvents, info.m_hasChildrenEvents) {
		}

		/// <summary>
		/// This is the database row id, which is kept internal.
		/// </summary>
		internal long RowId {
			get { return m_rowId; }
		}
		/// <summary>
		/// The event id
		/// </summary>
		public BibleKnowledgebaseReference Id {
			// A new reference is created on every access, so two reads return separate objects.
			get { return Sytato.DataTypes.CommonDataTypes.BibleKnowledgebase.CreateReference(m_id); }
		}

		/// <summary>
		/// The event title
		/// </summary>
		public string Title {
			get { return m_title; }
		}

		/// <summary>
		/// The event subtitle
		/// </summary>
		public string Subtitle {
			get { return m_subtitle; }
		}

		/// <summary>
		/// The event importance
		/// </summary>
		public double Importance {
			get { return m_importance; }
		}

		/// <summary>
		/// The event date
		/// </summary>
		public Sytato.DataTypes.Date.DateReference Date {
			get { return m_date; }
		}

		/// <summary>
		/// True if this event has parents
		/// </summary>
		public bool HasParentEvents {
			get { return m_hasParentEvents; }
		}

		/// <summary>
		/// True if this event has children
		/// </summary>
		public bool HasChildrenEvents {
			get { return m_hasChildrenEvents; }
		}
	}
}
