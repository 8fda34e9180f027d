using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// One piece of media of a biblical person, place or thing, with the entity it shows and its rank.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class BiblicalEntityMediaItemModel : MediaItemModel
	{
		public BiblicalEntityMediaItemModel(BiblicalEntity entity, MediaReference reference, double fRank)
			: base(reference, fRank)
		{
			m_entity = entity;
			m_fRank = fRank;
		}

		/// <summary>Gets the entity the media shows.</summary>
		public BiblicalEntity Entity
		{
			get { return m_entity; }
		}

		/// <summary>Gets the rank of the media.</summary>
		public double Rank
		{
			get { return m_fRank; }
		}

		readonly BiblicalEntity m_entity;
		readonly double m_fRank;
	}
}
