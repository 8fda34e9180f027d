/*
 * Bundles the data type options and web cache manager so they can be passed around as one object.
 */
using Sytato.DigitalLibrary.WebCache;

namespace Sytato.DigitalLibrary
{
	public sealed class ResourceServices
	{
		/// <summary>
		/// Both references are stored as given without null checks.
		/// </summary>
		public ResourceServices(DataTypeOptions dto, WebCacheManager webCacheManager)
		{
			m_dto = dto;
			m_webCacheManager = webCacheManager;
		}

		public DataTypeOptions DataTypeOptions
		{
			get { return m_dto; }
		}

		public WebCacheManager WebCacheManager
		{
			get { return m_webCacheManager; }
		}

		private readonly DataTypeOptions m_dto;
		private readonly WebCacheManager m_webCacheManager;
	}
}
