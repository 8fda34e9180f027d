using System.Collections.Generic;

namespace Sytato.DataTypes
{
	/// <summary>
	/// Provides equality checks that allow conversions between the two references.
	/// </summary>
	public sealed class ReferenceConversionEqualityComparer : IEqualityComparer<DataTypeReference>
	{
		/// <summary>
		/// Determines whether the two given references are equal, converting one to the other
		/// if the reference is of a different data type.
		/// </summary>
		/// <param name="x">The first reference to compare, or null.</param>
		/// <param name="y">The second reference to compare, or null.</param>
		/// <returns>
		/// True if the two references are equal to each other, false otherwise.
		/// </returns>
		public bool Equals(DataTypeReference x, DataTypeReference y)
		{
			// Equality may convert one reference to the other's data type, so references of
			// different data types can compare equal. This is why no hash code can be derived from
			// either value alone.
			return DataTypeUtility.EqualWithConversion(x, y);
		}

		/// <summary>
		/// Gets a hash code that will be the same for two equal reference.
		/// </summary>
		/// <param name="obj">A reference.</param>
		/// <returns>
		/// A hashcode.  However, it will always return the value zero since this type of
		/// comparison is not transitive and cannot make any guarantees about reordering.
		/// </returns>
		public int GetHashCode(DataTypeReference obj)
		{
			// Every reference lands in the same hash bucket, so dictionaries and sets using this
			// comparer fall back to calling Equals on each entry, and lookups grow linearly with
			// the collection size.
			return 0;	// This type of equality comparison isn't transitive, so there is no way to guarantee an actual
						// sorting stability.  A real GetHashCode() implementation would break other data types in ways
						// that would lead to hard-to-track down bugs.  Better to be broken and obvious.
		}
	}
}
