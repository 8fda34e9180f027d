namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// Metadata of a search result resource in the local library, read from the library catalog.
	/// </summary>
	public sealed class LocalResourceSearchResultMetadataProvider : IResourceSearchResultMetadataProvider
	{
		public LocalResourceSearchResultMetadataProvider(string resourceId, LibraryCatalog libraryCatalog)
		{
			m_resourceId = resourceId;
			m_libraryCatalog = libraryCatalog;
		}

		public string ResourceId
		{
			get { return m_resourceId; }
		}

		public LibraryCatalog LibraryCatalog
		{
			get { return m_libraryCatalog; }
		}

		private readonly string m_resourceId;
		private readonly LibraryCatalog m_libraryCatalog;
	}
}
