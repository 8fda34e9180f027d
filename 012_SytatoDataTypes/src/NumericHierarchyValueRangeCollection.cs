/*
 * Keeps an ordered, read-only list of child ranges, copied once from the sequence passed in, so
 * ReadOnlyListBase can serve the whole list view through Count and the indexer.
 */
using System.Collections.Generic;
using System.Linq;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes
{
	/// <summary>
	/// Represents a group of children <see cref="NumericHierarchyValueRangeBase"/> instances of
	/// a <see cref="NumericHierarchyValueRange"/>.
	/// </summary>
	public sealed class NumericHierarchyValueRangeCollection : ReadOnlyListBase<NumericHierarchyValueRangeBase>
	{
		#region Fields

		/// <summary>
		/// Shared instance with no children, built from an empty sequence; one object can serve
		/// every caller because nothing can change its contents.
		/// </summary>
		public static readonly NumericHierarchyValueRangeCollection Empty =
			new NumericHierarchyValueRangeCollection(
				Enumerable.Empty<NumericHierarchyValueRangeBase>( ) );

		private readonly List<NumericHierarchyValueRangeBase> m_listRanges;

		#endregion Fields

		#region Constructors

		public NumericHierarchyValueRangeCollection( IEnumerable<NumericHierarchyValueRangeBase> collChildren )
		{
			// Copying into a new list means later changes to the source sequence don't reach this
			// collection.
			m_listRanges = new List<NumericHierarchyValueRangeBase>( collChildren );
		}

		#endregion Constructors

		#region Properties

		#region From ReadOnlyListBase<NumericHierarchyValueRangeBase>

		public override int Count
		{
			get { return m_listRanges.Count; }
		} // Count

		public override NumericHierarchyValueRangeBase this[int index]
		{
			get { return m_listRanges[index]; }
		} // NumericHierarchyValueRangeBase

		#endregion From ReadOnlyListBase<NumericHierarchyValueRangeBase>

		#endregion Properties
	} // class NumericHierarchyValueRangeCollection
} // namespace Sytato.DataTypes
