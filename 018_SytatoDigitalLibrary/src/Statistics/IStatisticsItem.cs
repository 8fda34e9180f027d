using System.Xml;

namespace Sytato.DigitalLibrary.Statistics
{
	/// <summary>
	/// A source of usage statistics that the StatisticsManager writes into its feedback report.
	/// </summary>
	public interface IStatisticsItem
	{
		/// <summary>
		/// Writes the statistics gathered since the last reset.
		/// </summary>
		void GetStatistics(XmlWriter writer);

		/// <summary>
		/// Clears the statistics after they were sent.
		/// </summary>
		void ResetStatistics();
	}
}
