/*
 * Immutable ratio between two measures. Measure builds these already oriented, so
 * RelativeNumerator over RelativeDenominator relates the owning measure to the measure whose
 * SemanticDataKey is stored in RelativeMeasureId.
 */
namespace Sytato.DigitalLibrary.Resources.Things
{
	public sealed class RelativeEquivalence
	{
		readonly int m_nRelativeNumerator;
		readonly int m_nRelativeDenominator;
		readonly string m_strRelativeMeasureId;
		
		internal RelativeEquivalence(int nRelativeNumerator, int nRelativeDenominator, string strRelativeMeasureId)
		{
			m_nRelativeNumerator = nRelativeNumerator;
			m_nRelativeDenominator = nRelativeDenominator;
			m_strRelativeMeasureId = strRelativeMeasureId;
		}

		public int RelativeNumerator
		{
			get
			{
				return m_nRelativeNumerator;
			}
		}

		public int RelativeDenominator
		{
			get
			{
				return m_nRelativeDenominator;
			}
		}

		public string RelativeMeasureId
		{
			get
			{
				return m_strRelativeMeasureId;
			}
		}
	}
}
