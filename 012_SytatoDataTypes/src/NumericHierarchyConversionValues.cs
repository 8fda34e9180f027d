/*
 * Holds a start array of field values and an optional end array; a null end means a single point,
 * which IsRange reports.
 */
namespace Sytato.DataTypes
{
	class NumericHierarchyConversionValues
	{
		int[] m_anStartValues;
		int[] m_anEndValues;

		public NumericHierarchyConversionValues(int[] anValues)
		{
			m_anStartValues = anValues;
			m_anEndValues = null;
		}

		public NumericHierarchyConversionValues(int[] anStartValues, int[] anEndValues)
		{
			int nCompareResult = (anEndValues != null) ? Sytato.Utility.ArrayUtility.Compare(anStartValues, anEndValues) : 0;
			if (nCompareResult > 0)
			{
				throw new System.ArgumentException("Conversion values start must not be greater than the end.");
			}

			m_anStartValues = anStartValues;
			// Equal start and end are kept as a single point, and a start greater than the end
			// throws.
			m_anEndValues = (nCompareResult != 0) ? anEndValues : null;
		}

		public void ExtendValues(Sytato.DataTypes.NumericHierarchyConversionValues other)
		{
			int[] anOtherStartValues = other.StartValues;
			int[] anOtherEndValues = other.EndValues ?? anOtherStartValues;

			int[] anMinimum = MinimumArray(anOtherStartValues, m_anStartValues);
			// A single point takes part with its start serving as its end.
			int[] anMaximum = MaximumArray(anOtherEndValues, m_anEndValues ?? m_anStartValues);

			m_anStartValues = anMinimum;
			// End is replaced only when minimum and maximum are different arrays.
			if (anMinimum != anMaximum)
			{
				m_anEndValues = anMaximum;
			}
		}

		static int[] MinimumArray(int[] left, int[] right)
		{
			if (Sytato.Utility.ArrayUtility.Compare(left, right) > 0) return right;
			return left;
		}

		static int[] MaximumArray(int[] left, int[] right)
		{
			if (Sytato.Utility.ArrayUtility.Compare(left, right) < 0) return right;
			return left;
		}

		public bool IsRange
		{
			get
			{
				return m_anEndValues != null;
			}
		}

		public int[] StartValues
		{
			get
			{
				return m_anStartValues;
			}
		}

		public int[] EndValues
		{
			get
			{
				return m_anEndValues;
			}
		}
	}
}
