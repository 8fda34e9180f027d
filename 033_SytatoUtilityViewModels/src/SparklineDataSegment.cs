/*
 * Immutable sparkline segment pairing a sequence of integer values with a brush, a title and a
 * segment group number. The constructor rejects a null sequence, brush or title, while
 * segmentGroup is stored unchecked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Sytato.Utility.ViewModels
{
	public sealed class SparklineDataSegment
	{
		public SparklineDataSegment( IEnumerable<int> items, SolidColorBrush color, string title, int segmentGroup )
		{
			if( items == null )
				throw new ArgumentNullException( "items" );
			if( color == null )
				throw new ArgumentNullException( "color" );
			if( title == null )
				throw new ArgumentNullException( "title" );

			m_color = color;
			m_title = title;
			m_items = items.ToReadOnlyCollection();
			m_segmentGroup = segmentGroup;
		}

		private readonly int m_segmentGroup;
		private readonly string m_title;
		private readonly SolidColorBrush m_color;
		private readonly ReadOnlyCollection<int> m_items;

		public string Title
		{
		    get { return m_title; }
		}

		public ReadOnlyCollection<int> Items
		{
		    get { return m_items; }
		}

		public int Count
		{
		    // Mirrors Items.Count, so an empty input sequence yields a segment with Count 0.
		    get { return m_items.Count; }
		}

		public SolidColorBrush Color
		{
		    get { return m_color; }
		}

		public int SegmentGroup
		{
			get { return m_segmentGroup; }
		}
	}
}
