/*
 * Abstract description of one numeric hierarchy level: its value bounds, child levels and flags,
 * all supplied by subclasses.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes
{
	public abstract class NumericHierarchyValueRangeBase
	{
		protected NumericHierarchyValueRangeBase()
		{
		}

		public abstract int FirstValue { get; }
		public abstract int LastValue { get; }
		public abstract NumericHierarchyValueRangeCollection Children { get; }		
		public abstract NumericHierarchyValueRangeFlags Flags { get; }		
	}
}
