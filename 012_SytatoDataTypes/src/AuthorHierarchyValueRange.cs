/*
 * Describes an author numbering hierarchy in which each level accepts any value from 0 to
 * int.MaxValue and has one child level. Below level 6 each level has that child; level 6 has none.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes
{
	public sealed class AuthorHierarchyValueRange : NumericHierarchyValueRangeBase
	{
		public AuthorHierarchyValueRange(int nLevel)
		{
			m_nLevel = nLevel;
		}

		public override int FirstValue { get { return 0; } }

		public override int LastValue { get { return int.MaxValue; } }

		public override NumericHierarchyValueRangeCollection Children
		{
			get
			{
				if (m_nLevel < 6)
					return new NumericHierarchyValueRangeCollection(new[] { new AuthorHierarchyValueRange(m_nLevel + 1) });
				return null;
			}
		}

		public override NumericHierarchyValueRangeFlags Flags { get { return NumericHierarchyValueRangeFlags.None; } }

		private int m_nLevel;
	}
}
