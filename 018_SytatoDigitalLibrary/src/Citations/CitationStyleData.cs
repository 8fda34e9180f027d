namespace Sytato.DigitalLibrary.Citations
{
	/// <summary>
	/// The style definition (CSL text for CSL formats) that a citation format uses for one citation style.
	/// </summary>
	public sealed class CitationStyleData
	{
		#region constructor

		public CitationStyleData(CitationStyle style, string data)
		{
			m_style = style;
			m_data = data;
		}

		#endregion

		#region public properties

		public CitationStyle Style
		{
			get { return m_style; }
		}

		public string Data
		{
			get { return m_data; }
		}

		#endregion

		#region private fields

		private readonly CitationStyle m_style;
		private readonly string m_data;

		#endregion
	}
}
