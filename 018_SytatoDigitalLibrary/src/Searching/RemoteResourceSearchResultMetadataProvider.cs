using System.Windows.Media.Imaging;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// Metadata of a remote search result resource, as the remote search returned it.
	/// </summary>
	public sealed class RemoteResourceSearchResultMetadataProvider : IResourceSearchResultMetadataProvider
	{
		public RemoteResourceSearchResultMetadataProvider(string resourceId, string title, BitmapSource image)
		{
			m_resourceId = resourceId;
			m_title = title;
			m_image = image;
		}

		public string ResourceId
		{
			get { return m_resourceId; }
		}

		public string Title
		{
			get { return m_title; }
		}

		public BitmapSource Image
		{
			get { return m_image; }
		}

		private readonly string m_resourceId;
		private readonly string m_title;
		private readonly BitmapSource m_image;
	}
}
