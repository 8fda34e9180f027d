/*
 * Extends a timeline event's info with a kind id and label, a collection of BK event ids and
 * resource links. The constructor passes info to the base constructor and stores the other
 * arguments as given; the collections are held by reference, and the properties return them
 * unchanged.
 */
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.UniversalTimeline
{
	internal class UniversalTimelineEvent : UniversalTimelineEventInfo
	{
		readonly string m_KindId;
		readonly string m_KindLabel;
		readonly ReadOnlyCollection<string> m_BKEventIds;
		readonly ReadOnlyCollection<ResourceLink> m_ResourceLinks;

		public UniversalTimelineEvent(UniversalTimelineEventInfo info, string kindId, string kindLabel, ReadOnlyCollection<string> bkEventIds, ReadOnlyCollection<ResourceLink> resourceLinks)
			: base(info)
		{
			m_KindId = kindId;
			m_KindLabel = kindLabel;
			m_BKEventIds = bkEventIds;
			m_ResourceLinks = resourceLinks;
		}

		public string KindId
		{
			get
			{
				return m_KindId;
			}
		}

		public string KindLabel
		{
			get
			{
				return m_KindLabel;
			}
		}

		public ReadOnlyCollection<string> BKEventIds
		{
			get
			{
				return m_BKEventIds;
			}
		}

		public ReadOnlyCollection<ResourceLink> ResourceLinks
		{
			get
			{
				return m_ResourceLinks;
			}
		}
	}
}
