/*
 * Immutable success flag for a resource find.
 */
namespace Sytato.DigitalLibrary
{
	public class ResourceFindResult
	{
		public ResourceFindResult(bool bSuccess)
		{
			m_bSuccess = bSuccess;
		}
		public bool Success { get { return m_bSuccess; } }

		private readonly bool m_bSuccess;
	}
}
