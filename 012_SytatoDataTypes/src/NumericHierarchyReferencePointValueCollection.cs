using Wintellect.PowerCollections;

namespace Sytato.DataTypes
{
	/// <summary>
	/// Represents a group of zero or more values for a <see cref="NumericHierarchyReferencePoint"/>.
	/// </summary>
	public sealed class NumericHierarchyReferencePointValueCollection : ReadOnlyListBase<int>
	{
		#region Fields

		private readonly int[] m_anValues;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Keeps the caller's array without copying it. Whoever built the array must not change it
		/// afterwards, or the values seen here change too. The constructor is internal, so only
		/// this assembly creates these.
		/// </summary>
		internal NumericHierarchyReferencePointValueCollection( int[] anValues )
		{
			m_anValues = anValues;
		} // NumericHierarchyReferencePointValueCollection( anValues )

		#endregion Constructors

		#region Properties

		#region From ReadOnlyListBase<int>

		public override int Count
		{
			get { return m_anValues.Length; }
		} // Count

		public override int this[int index]
		{
			get { return m_anValues[index]; }
		} // this[index]

		#endregion From ReadOnlyListBase<int>

		#endregion Properties
	} // class NumericHierarchyReferencePointValueCollection
} // namespace Sytato.DataTypes
