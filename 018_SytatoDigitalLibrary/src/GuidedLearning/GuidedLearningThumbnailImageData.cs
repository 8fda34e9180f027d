namespace Sytato.DigitalLibrary.GuidedLearning
{
	/// <summary>
	/// A template's downloaded thumbnail: the file it was saved to, and whether it is a banner.
	/// </summary>
	public sealed class GuidedLearningThumbnailImageData
	{
		private readonly string m_path;
		private readonly bool m_isBanner;

		public GuidedLearningThumbnailImageData(string path, bool isBanner)
		{
			m_path = path;
			m_isBanner = isBanner;
		}

		public string Path => m_path;

		public bool IsBanner => m_isBanner;
	}
}
