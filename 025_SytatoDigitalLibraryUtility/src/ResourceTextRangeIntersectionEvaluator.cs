/*
 * Adapts the range intersection base to resource text ranges, using indexed offsets as integer
 * start points and inclusive end points.
 */
using System;
using System.Collections.ObjectModel;

using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility
{
	public class ResourceTextRangeIntersectionEvaluator<TTextRangeObject> : RangeIntersectionEvaluatorBase<TTextRangeObject, ResourceTextRange, int>
	{
		public ResourceTextRangeIntersectionEvaluator(ReadOnlyCollection<TTextRangeObject> listTextRangeObjects, Func<TTextRangeObject, ResourceTextRange> fnGetTextRange)
			: base(listTextRangeObjects, fnGetTextRange)
		{
		}

		protected override int GetStartPoint(ResourceTextRange tr)
		{
			return tr.IndexedOffset;
		}

		protected override int GetEndPoint(ResourceTextRange tr)
		{
			// The end is inclusive: offset 10 with length 5 gives 14. A zero length gives 10
			// rather than 9, so an empty range never ends before it starts.
			return Math.Max(tr.IndexedOffset, tr.IndexedOffset + tr.IndexedLength - 1);
		}
	}
}
