using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.ViewModels
{
	/// <summary>
	/// Information panel for Resource comparisions
	/// </summary>
	public class ComparisonInformationPanel : NotifyPropertyChangedImmutableBase
	{
		readonly string m_strWordsInCommon;
		readonly string m_strPercentDifferent;

		/// <summary>
		/// Comparison Info from comparing two Resources
		/// </summary>
		/// <param name="nWordsCommon">Count of words in common</param>
		/// <param name="nTotalWords">Total number of words</param>
		/// <param name="fPercentDifference">Percent difference from 0 to 1</param>
		public ComparisonInformationPanel(int nWordsCommon, int nTotalWords, double fPercentDifference)
		{
			// Text is fixed at construction; for 12 and 40 this reads "12 of 40 words in common".
			m_strWordsInCommon = nWordsCommon + " of " + nTotalWords + " words in common";
			// Fraction scaled to a percentage with one decimal: 0.125 becomes "12.5% difference".
			m_strPercentDifferent = string.Format("{0:F1}", fPercentDifference * 100) + "% difference";
		}

		/// <summary>
		/// Words in Common displayed
		/// </summary>
		public string WordsInCommon
		{
			get { return m_strWordsInCommon; }
		}

		/// <summary>
		/// Percent different displayed
		/// </summary>
		public string PercentDifferent
		{
			get { return m_strPercentDifferent; }
		}
	}
}
