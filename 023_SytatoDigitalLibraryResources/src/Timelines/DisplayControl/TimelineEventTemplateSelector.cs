/*
 * Chooses one of six data templates for a timeline item, driven by whether its EventDate is empty,
 * whether the date's Type is Point, and whether IsHeader is set. Each template is a settable
 * property that starts null, so an unset template makes the selector return null for that case.
 */
using System.Windows;
using System.Windows.Controls;

using Sytato.DigitalLibrary.Resources.Timelines;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
	public class TimelineEventTemplateSelector : DataTemplateSelector
	{
		private DataTemplate m_dtmTimelinePointTemplate = null;

		public DataTemplate TimelinePointTemplate
		{
			get { return m_dtmTimelinePointTemplate; }
			set { m_dtmTimelinePointTemplate = value; }
		}

		private DataTemplate m_dtmTimelineHeaderPointTemplate = null;

		public DataTemplate TimelineHeaderPointTemplate
		{
			get { return m_dtmTimelineHeaderPointTemplate; }
			set { m_dtmTimelineHeaderPointTemplate = value; }
		}

		private DataTemplate m_dtmTimelineSpanTemplate = null;

		public DataTemplate TimelineSpanTemplate
		{
			get { return m_dtmTimelineSpanTemplate; }
			set { m_dtmTimelineSpanTemplate = value; }
		}

		private DataTemplate m_dtmTimelineHeaderSpanTemplate = null;

		public DataTemplate TimelineHeaderSpanTemplate
		{
			get { return m_dtmTimelineHeaderSpanTemplate; }
			set { m_dtmTimelineHeaderSpanTemplate = value; }
		}

		private DataTemplate m_dtmTimelineNoDateEventTemplate;

		public DataTemplate TimelineNoDateEventTemplate
		{
			get { return m_dtmTimelineNoDateEventTemplate; }
			set { m_dtmTimelineNoDateEventTemplate = value; }
		}

		private DataTemplate m_dtmTimelineNoDateHeaderEventTemplate;

		public DataTemplate TimelineNoDateHeaderEventTemplate
		{
			get { return m_dtmTimelineNoDateHeaderEventTemplate; }
			set { m_dtmTimelineNoDateHeaderEventTemplate = value; }
		}

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item != null && item is TimelineEvent)
			{
				TimelineEvent bgw = item as TimelineEvent;

				// Checked first, so an event without a date never reaches the Type test and always
				// gets one of the no-date templates.
				if (bgw.EventDate.IsEmpty)
				{
					if (bgw.IsHeader)
						return m_dtmTimelineNoDateHeaderEventTemplate;
					else
						return m_dtmTimelineNoDateEventTemplate;
				}

				if (bgw.EventDate.Type == DateType.Point)
				{
					if (bgw.IsHeader)
						return m_dtmTimelineHeaderPointTemplate;
					else
						return m_dtmTimelinePointTemplate;
				}
				else
				{
					// Every date type other than Point gets a span template here.
					if (bgw.IsHeader)
						return m_dtmTimelineHeaderSpanTemplate;
					else
						return m_dtmTimelineSpanTemplate;
				}
			}

			// Null and any item that is not a TimelineEvent get no template.
			return null;
		}
	}
}
