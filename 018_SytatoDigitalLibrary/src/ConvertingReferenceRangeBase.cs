/*
 * Holds a target DataType and computes References by converting SavedReferences into it. The work
 * is done once, on first access. Derived classes supply SavedReferences and DoConvertTo, and they
 * use IsEqualTo and GetHashCodeData to take part in equality and hashing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A ReferenceRange that takes another ReferenceRange and converts it to another ReferenceRange
	/// in another DataType.
	/// </summary>
	public abstract class ConvertingReferenceRangeBase : ReferenceRange
	{
		private readonly DataType m_dtConvertTo;
		private readonly LazyObject<ReadOnlyCollection<DataTypeReference>> m_lazyConvertedReferences;

		protected abstract ReferenceRange DoConvertTo(DataType dtConvertTo);
		public abstract override ReadOnlyCollection<DataTypeReference> SavedReferences { get; }

		protected ConvertingReferenceRangeBase(DataType dtConvertTo)
		{
			if (dtConvertTo == null)
				throw new System.ArgumentNullException("dtConvertTo");
			m_dtConvertTo = dtConvertTo;
			// Laziness defers the call to the abstract SavedReferences until after the derived
			// constructor has set its fields.
			m_lazyConvertedReferences = new LazyObject<ReadOnlyCollection<DataTypeReference>>(GetConvertedReferences);
		}

		public override ReferenceRange ConvertTo(DataType dtConvertTo)
		{
			// Asking for the DataType instance already targeted returns this object; any other
			// type goes to the derived DoConvertTo.
			return ReferenceEquals(dtConvertTo, ConversionDataType) ? this : DoConvertTo(dtConvertTo);
		}

		public sealed override ReadOnlyCollection<DataTypeReference> References
        {
			get { return m_lazyConvertedReferences.Value; }
        }

		protected DataType ConversionDataType
		{
			get { return m_dtConvertTo; }
		}

		protected bool IsEqualTo(ConvertingReferenceRangeBase other)
		{
			// Compares target types by reference, not with Equals.
			return ReferenceEquals(m_dtConvertTo, other.m_dtConvertTo);
		}

		protected IEnumerable<int> GetHashCodeData()
		{
			return new[] { m_dtConvertTo.GetHashCode() };
		}

		private ReadOnlyCollection<DataTypeReference> GetConvertedReferences()
		{
			return ConvertReferences(SavedReferences, m_dtConvertTo);
		}

		/// <summary>
		/// Returns the input list unchanged when it is null or empty, when the target is null, or
		/// when no reference is of another type that can be converted to the target. Otherwise each
		/// convertible reference expands into its converted references, and every other reference
		/// is kept as a single item. The combined sequence is then sorted and merged.
		/// </summary>
		private static ReadOnlyCollection<DataTypeReference> ConvertReferences(
			ReadOnlyCollection<DataTypeReference> listReferences, DataType dtConvertTo)
		{
			//if no references, or we can't convert this list to another list.
			if (listReferences.IsNullOrEmpty() ||
				dtConvertTo == null ||
				!listReferences.Any(x => !ReferenceEquals(x.DataType, dtConvertTo) && x.DataType.CanConvertReferencesTo(dtConvertTo)))
			{
				//return the base range.
				return listReferences;
			}

			//convert the references to another data type.
			return listReferences
				.SelectMany(r => r.DataType.CanConvertReferencesTo(dtConvertTo) ? DataTypeUtility.ConvertTo(r, dtConvertTo) : r.Enumerate())
				.SortAndMergeMixed();
		}
	}
}
