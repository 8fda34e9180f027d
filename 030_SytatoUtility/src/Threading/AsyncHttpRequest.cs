/*
 * Presents an HttpWebRequest GET as a Begin/End pair backed by AsyncResult. BeginGet calls
 * BeginGetResponse inline on a pool thread, or else queues that call to the pool. The response
 * callback reads the body through the supplied delegate and finishes with the item or the
 * exception. Abort aborts the request.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using Sytato.Utility.Net;

namespace Sytato.Utility.Threading
{
	internal sealed class AsyncHttpRequest<T>
	{
		public AsyncHttpRequest( HttpWebRequest request, Func<HttpWebResponse, Stream, T> readResponseAndStream )
		{
			m_request = request;
			m_readResponseAndStream = readResponseAndStream;
		}

		public IAsyncResult BeginGet( AsyncCallback callback, Object state )
		{
			var asyncResult = new AsyncResult<T>( callback, state );
			// This flag feeds the completed-synchronously value given to Finish. A call from a
			// non-pool thread is moved to the pool, so it never reports synchronous completion.
			bool runInline = Thread.CurrentThread.IsThreadPoolThread;

			WaitCallback start = _ =>
			{
				try
				{
					m_request.BeginGetResponse(ar =>
					{
						try
						{
							var item = HttpWebRequestUtility.ReadResponseStream(m_request, ar, m_readResponseAndStream);
							asyncResult.Finish(item, ar.CompletedSynchronously && runInline);
						}
						catch ( Exception exception)
						{
							asyncResult.Finish( exception, ar.CompletedSynchronously && runInline);
						}
					}, null);
				}
				catch ( WebException )
				{
					// A WebException thrown by BeginGetResponse itself finishes with default(T)
					// rather than with an exception.
					asyncResult.Finish( default(T), runInline );
				}
			};

			if (runInline)
			{
				start(null);
			}
			else
			{
				ThreadPool.QueueUserWorkItem( start );
			}

			return asyncResult;
		}

		public T EndGet( IAsyncResult asyncResult )
		{
			return ((AsyncResult<T>) asyncResult).EndInvoke();
		}

		public void Abort()
		{
			m_request.Abort();
		}

		private readonly HttpWebRequest m_request;
		private readonly Func<HttpWebResponse, Stream, T> m_readResponseAndStream;
	}
}
