/*
 * Immutable, serializable ring graph point with a title, subtitle, numeric value, optional colour,
 * optional label flag and an optional attached object. The shorter constructors chain to the full
 * one, leaving ShowLabel and Data null, and points order by Value.
 */
using System;

namespace Sytato.Utility.ViewModels
{
    [Serializable]
	[ObjectiveCVisible]
	public sealed class RingGraphDataPoint : IComparable<RingGraphDataPoint>
	{
		public RingGraphDataPoint( string strTitle, string strSubtitle, double fValue, int? color )
			: this( strTitle, strSubtitle, fValue, color, default(bool?) )
		{
		}

		public RingGraphDataPoint( string strTitle, string strSubtitle, double fValue, int? color, bool? bShowLabel )
			: this( strTitle, strSubtitle, fValue, color, bShowLabel, (object)null )
		{
		}
        public RingGraphDataPoint(string strTitle, string strSubtitle, double fValue, int? color, bool? bShowLabel, object objData)
        {
            m_strTitle = strTitle;
            m_strSubtitle = strSubtitle;
            m_nDataValue = fValue;
            m_color = color;
            m_bShowLabel = bShowLabel;
            m_objData = objData;
        }

		// Backing Fields
		private readonly double m_nDataValue;
		private readonly string m_strTitle;
		private readonly string m_strSubtitle;
        /// <summary>
        /// Skipped by serialization, so Data comes back null after a round trip while the other
        /// fields are kept.
        /// </summary>
        [NonSerialized] private readonly object m_objData;
        private readonly int? m_color;
        private readonly bool? m_bShowLabel;
	
    	
		public string Title { get { return m_strTitle; } }
		public string Subtitle { get { return m_strSubtitle; } }
		public double Value { get { return m_nDataValue; } }
		public bool? ShowLabel { get { return m_bShowLabel; } }
		public int? Color { get { return m_color; } }
        public object Data { get { return m_objData; } }
    
    
		#region IComparable<RingGraphDataPoint> Members

		/// <summary>
		/// Ordering looks at Value alone: two points with equal values but different titles compare
		/// as 0.
		/// </summary>
		public int CompareTo( RingGraphDataPoint other )
		{
			return Value.CompareTo( other.Value );
		}

		#endregion
	}
}
