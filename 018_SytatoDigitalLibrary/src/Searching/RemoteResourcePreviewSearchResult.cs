using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// The resource-level result of a remote resource (one the user does not have locally).
	/// </summary>
	[ObjectiveCVisible]
	public sealed class RemoteResourcePreviewSearchResult
	{
		public RemoteResourcePreviewSearchResult(string resourceId)
		{
			m_resourceId = resourceId;
		}

		public string ResourceId
		{
			get { return m_resourceId; }
		}

		private readonly string m_resourceId;
	}
}
