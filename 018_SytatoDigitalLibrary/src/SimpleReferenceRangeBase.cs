/*
 * Base for ranges with a fixed, non-null title whose References are simply their SavedReferences.
 * These ranges are never separators. Converting one wraps it in a ConvertedReferenceRange, and the
 * wrapper forwards to it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A ReferenceRange with a fixed title whose references are its saved references.
	/// </summary>
	public abstract class SimpleReferenceRangeBase : ReferenceRange
	{
		private readonly string m_strTitle;

		protected SimpleReferenceRangeBase(string strTitle)
		{
			if (strTitle == null)
				throw new System.ArgumentNullException("strTitle");
			m_strTitle = strTitle;
		}

		public sealed override ReferenceRange ConvertTo(DataType dtConvertTo)
		{
			// Always wraps, even if the saved references are already of the requested type.
			return new ConvertedReferenceRange(this, dtConvertTo);
		}

		public sealed override bool IsSeparator { get { return false; } }

		public sealed override ReadOnlyCollection<DataTypeReference> References
		{
			get { return SavedReferences; }
		}

		public sealed override string Title { get { return m_strTitle; } }

		protected bool IsEqualTo(SimpleReferenceRangeBase other)
		{
			// The title comparison uses string ==, which is ordinal and case-sensitive.
			return other != null && Title == other.Title;
		}

		protected virtual IEnumerable<int> GetHashCodeData()
		{
			return new[] { m_strTitle.GetHashCode() };
		}
	}
}
