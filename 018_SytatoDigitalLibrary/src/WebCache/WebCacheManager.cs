namespace Sytato.DigitalLibrary.WebCache
{
	/// <summary>
	/// The web cache that resources share through ResourceServices; content is opened through its policy.
	/// </summary>
	public sealed class WebCacheManager
	{
		public WebCacheManager(IWebCacheManagerPolicy policy)
		{
			m_policy = policy;
		}

		public IWebCacheManagerPolicy Policy { get { return m_policy; } }

		private readonly IWebCacheManagerPolicy m_policy;
	}
}
