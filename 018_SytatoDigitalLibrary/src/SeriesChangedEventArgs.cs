using System;

namespace Sytato.DigitalLibrary
{
	public sealed class SeriesChangedEventArgs : EventArgs
	{
		private readonly string m_newSeriesName;

		/// <summary>
		/// The name is stored as given, with no null check.
		/// </summary>
		public SeriesChangedEventArgs(string newSeriesName)
		{
			m_newSeriesName = newSeriesName;
		}

		/// <summary>
		/// The name of the new series.
		/// </summary>
		public string NewSeriesName
		{
			get { return m_newSeriesName; }
		}
	}
}
