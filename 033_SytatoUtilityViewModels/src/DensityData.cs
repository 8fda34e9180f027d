/*
 * Holds one titled entry's hit and word counts with either a direct colour or a colour index, and
 * derives its density as hits per word.
 */
using System.Diagnostics.CodeAnalysis;

namespace Sytato.Utility.ViewModels
{
    public class DensityData
	{
		public DensityData( string strTitle, int nHits, int nWords, Color32 color )
		{
			m_nHits = nHits;
			m_color = color;
			m_strTitle = strTitle;
			m_nWords = nWords;
		}
		
		/// <summary>
		/// This constructor leaves Color null, while the Color32 one leaves ColorIndex at its
		/// default, so a consumer can tell which colour source was supplied.
		/// </summary>
		public DensityData( string strTitle, int nHits, int nWords, DensityDataColorIndex objColorIndex )
		{
			m_nHits = nHits;
			m_strTitle = strTitle;
			m_nWords = nWords;
			m_objColorIndex = objColorIndex;
		}

		private readonly int m_nHits;
		private readonly int m_nWords;
		private readonly string m_strTitle;
		private readonly Color32? m_color;
		private readonly DensityDataColorIndex m_objColorIndex;

		public string Title { get { return m_strTitle; } }
		public Color32? Color { get { return m_color; } }
		public double Density 
		{ 
			get 
			{
				// A zero word count gives 0 instead of dividing by zero; 3 hits over 12 words
				// gives 0.25, and the 1.0 factor forces floating-point division.
				if( m_nWords != 0 )
					return (1.0 * m_nHits) / m_nWords; 
				else
					return 0.0;
			} 
		}
		public int Hits { get { return m_nHits; } }
		public int Words { get { return m_nWords; } }
		public DensityDataColorIndex ColorIndex { get { return m_objColorIndex; } }
	}
}
