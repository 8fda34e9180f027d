/*
 * Completion data for an asynchronous resource find, carrying a boolean result.
 */
using System.ComponentModel;

namespace Sytato.DigitalLibrary
{
	public class ResourceFindCompletedEventArgs : AsyncCompletedEventArgs
	{
		public bool Result
		{
			get
			{
				// Throws instead of returning if the operation was canceled or failed, so read
				// Error or Cancelled first.
				RaiseExceptionIfNecessary();
				return m_bResult;
			}
		}

		internal ResourceFindCompletedEventArgs(System.Exception error, bool canceled, object userState, bool bResult)
			: base(error, canceled, userState)
		{
			m_bResult = bResult;
		}

		private readonly bool m_bResult;
	}
}
