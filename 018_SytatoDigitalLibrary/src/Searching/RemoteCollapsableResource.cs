using System.Windows.Media.Imaging;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// A resource found by a remote search, with the title and cover image that the search returned.
	/// </summary>
	public sealed class RemoteCollapsableResource : CollapsableResource
	{
		public RemoteCollapsableResource(string title, BitmapSource image, string documentId, int articleCount, int hitCount)
			: base(documentId, articleCount, hitCount)
		{
			m_title = title;
			m_image = image;
		}

		public string Title
		{
			get { return m_title; }
		}

		public BitmapSource Image
		{
			get { return m_image; }
		}

		private readonly string m_title;
		private readonly BitmapSource m_image;
	}
}
