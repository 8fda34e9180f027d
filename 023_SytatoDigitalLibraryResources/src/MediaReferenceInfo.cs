using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources
{
	/// <summary>
	/// Extra information for a MediaReference.
	/// </summary>	
	[ObjectiveCVisible]
	public sealed class MediaReferenceInfo
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public MediaReferenceInfo(MediaReference reference, MediaMetadata metadata, double fRank)
		{
			m_reference = reference;
			m_metadata = metadata;
			m_fRank = fRank;
		}

		/// <summary>
		/// The MediaReference.
		/// </summary>
		public MediaReference Reference
		{
			get { return m_reference; }
		}

		/// <summary>
		/// The MediaMetadata data.
		/// </summary>
		public MediaMetadata Metadata
		{
			get { return m_metadata; }
		}

		/// <summary>
		/// The rank.
		/// </summary>
		public double Rank
		{
			get { return m_fRank; }
		}

		private readonly MediaReference m_reference;
		private readonly MediaMetadata m_metadata;
		private readonly double m_fRank;
	}
}
