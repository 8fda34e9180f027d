/*
 * Wraps another reference range and presents it in a target DataType. Title, flags, name and saved
 * references all come from the wrapped range, while References is computed by
 * ConvertingReferenceRangeBase from those saved references.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Represents a reference that has been converted to a different data type.
	/// </summary>
	public sealed class ConvertedReferenceRange : ConvertingReferenceRangeBase
	{
		private readonly ReferenceRange m_baseRange;

		public ConvertedReferenceRange(ReferenceRange baseRange, DataType dtConvertTo)
			: base(dtConvertTo)
		{
			if (baseRange == null)
				throw new System.ArgumentNullException("baseRange");
			m_baseRange = baseRange;
		}

		public override bool Equals(ReferenceRange other)
		{
			var rhs = other as ConvertedReferenceRange;

			// Equal when the target DataType is the same instance and the wrapped ranges are
			// equal.
			return rhs != null && IsEqualTo(rhs) && m_baseRange.Equals(rhs.m_baseRange);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(GetHashCodeData().Append(m_baseRange.GetHashCode()).ToArray());
		}

		protected override ReferenceRange DoConvertTo(DataType dtConvertTo)
		{
			// Converting again wraps the original base range rather than this object. Base
			// converted to A and then to B gives a wrapper of base in B, not a chain of two
			// wrappers.
			return new ConvertedReferenceRange(m_baseRange, dtConvertTo);
		}

        public override bool IsUserDefined { get { return m_baseRange.IsUserDefined; } }
		public override bool IsSeparator { get { return m_baseRange.IsSeparator; } }

        public override Sytato.DataTypes.Bible.NamedBibleReferenceRange? Name
        {
            get { return m_baseRange.Name; }
        }

        public override ReadOnlyCollection<DataTypeReference> SavedReferences
		{
			// Saved references stay those of the base range, so each conversion starts from
			// unconverted data.
			get { return m_baseRange.SavedReferences; }
		}

		public override string Title { get { return m_baseRange.Title; } }
	}
}
