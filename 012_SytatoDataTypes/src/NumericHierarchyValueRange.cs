/*
 * Holds one fixed node of a numeric hierarchy range tree: its first and last values, its flags and
 * its child ranges, each exposed through the overrides of NumericHierarchyValueRangeBase.
 */
using System;

namespace Sytato.DataTypes
{
	public sealed class NumericHierarchyValueRange : NumericHierarchyValueRangeBase
	{
		#region Fields

		private readonly int m_nFirstValue;
		private readonly int m_nLastValue;
		private readonly NumericHierarchyValueRangeFlags m_vrf;
		private readonly NumericHierarchyValueRangeCollection m_children;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Stores each argument as given, and the fields never change afterwards; a leaf range can
		/// pass NumericHierarchyValueRangeCollection.Empty as its children.
		/// </summary>
		public NumericHierarchyValueRange(
			int nFirstValue, int nLastValue, NumericHierarchyValueRangeCollection children,
			NumericHierarchyValueRangeFlags vrf )
		{
			m_nFirstValue = nFirstValue;
			m_nLastValue = nLastValue;
			m_children = children;
			m_vrf = vrf;
		}

		#endregion Constructors

		#region Properties

		#region From NumericHierarchyValueRangeBase

		public override int FirstValue
		{
			get { return m_nFirstValue; }
		} // FirstValue

		public override int LastValue
		{
			get { return m_nLastValue; }
		} // LastValue

		public override NumericHierarchyValueRangeCollection Children
		{
			get { return m_children; }
		} // Children

		public override NumericHierarchyValueRangeFlags Flags
		{
			get { return m_vrf; }
		} // Flags

		#endregion From NumericHierarchyValueRangeBase

		#endregion Properties
	} // class NumericHierarchyValueRange
} // namespace Sytato.DataTypes
