using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// The density of one Bible book: the hits in it over its words, titled by the book and coloured by its canon section.
	/// </summary>
	public sealed class BibleDensityData : DensityData
	{
		public BibleDensityData(BibleReference reference, int nHits, int nWords, DensityDataColorIndex objColorIndex)
			: base(reference.RenderCurrentCulture(), nHits, nWords, objColorIndex)
		{
			m_reference = reference;
		}

		/// <summary>
		/// The Bible book.
		/// </summary>
		public BibleReference Reference { get { return m_reference; } }

		readonly BibleReference m_reference;
	}
}
