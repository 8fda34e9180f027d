/*
 * Wraps an AsyncWorkItemController so a caller can cancel the work at most once, and lets go of
 * the controller when the work finishes.
 */
using System;
using System.Threading;
using Sytato.Utility.Threading;

namespace Sytato.Utility.Threading
{
	public class AsyncWorkToken
	{
		private AsyncWorkItemController m_controller;

		public void Cancel()
		{
			// Exchange hands the controller to at most one caller, so a second Cancel, or a Cancel
			// after Complete, finds null and does nothing.
			AsyncWorkItemController controller = Interlocked.Exchange( ref m_controller, null );

			if ( controller != null )
				controller.Cancel();
		}

		public static AsyncWorkToken Create( AsyncWorkItemController controller, Action<Exception> onException )
		{
			if ( controller == null )
				throw new ArgumentNullException("controller");

			if ( onException == null )
				throw new ArgumentNullException("onException");

			AsyncWorkToken workToken = new AsyncWorkToken( controller );

			// The continuation runs synchronously when the item ends. It passes any exception that
			// Verify reports to onException, then clears the token so that a late Cancel does
			// nothing.
			controller.AsyncWorkItem.ContinueWith( item => {
				Exception ex;
				item.Verify( out ex );
				if ( ex != null )
					onException( ex );

				workToken.Complete();
			}, ContinuationProcessing.Synchronous ).Forget();

			return workToken;
		}

		internal AsyncWorkToken( AsyncWorkItemController controller )
		{
			m_controller = controller;
		}

		internal void Complete()
		{
			Interlocked.Exchange( ref m_controller, null );
		}
	}
}
