/*
 * Holds one immutable node of a numeric hierarchy's value ranges: a first and last value, flags,
 * and a collection of child ranges that forms the next level down. Every field is set once in the
 * constructor and only read afterwards.
 */
using System;

namespace Sytato.DataTypes
{
	public sealed class NumericHierarchyValueRange : NumericHierarchyValueRangeBase
	{
		private readonly int m_nFirstValue;
		private readonly int m_nLastValue;
		private readonly NumericHierarchyValueRangeFlags m_vrf;
		private readonly NumericHierarchyValueRangeCollection m_children;

		public NumericHierarchyValueRange(int nFirstValue, int nLastValue, NumericHierarchyValueRangeCollection children, NumericHierarchyValueRangeFlags vrf)
		{
			m_nFirstValue = nFirstValue;
			m_nLastValue = nLastValue;
			m_children = children;
			m_vrf = vrf;
		}

		public override int FirstValue
		{
			get { return m_nFirstValue;}
		}
		
		public override int LastValue
		{
			get { return m_nLastValue;}
		}
		
		public override NumericHierarchyValueRangeCollection Children
		{
			get { return m_children;}
		}
		
		public override NumericHierarchyValueRangeFlags Flags
		{
			get { return m_vrf; }
		}
	}
}
