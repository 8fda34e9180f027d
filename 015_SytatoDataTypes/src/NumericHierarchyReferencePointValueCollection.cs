/*
 * Exposes a hierarchy point's values as a read-only list of integers, reading straight from the
 * array it is given without copying it.
 */
using Wintellect.PowerCollections;

namespace Sytato.DataTypes
{
	public sealed class NumericHierarchyReferencePointValueCollection : ReadOnlyListBase<int>
	{
		private readonly int[] m_anValues;
		
		internal NumericHierarchyReferencePointValueCollection(int[] anValues)
		{
			m_anValues = anValues;
		}

		public override int Count
		{
			get { return m_anValues.Length; }
		}

		public override int this[int index]
		{
			get { return m_anValues[index]; }
		}
	}
}
