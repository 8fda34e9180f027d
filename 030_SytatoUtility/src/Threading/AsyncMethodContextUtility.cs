/*
 * Awaits an HTTP GET within a context. The body reader ignores the response object. The request's
 * BeginGet, EndGet and Abort go to WaitForAsyncMethod.
 */
using System;
using System.Net;

namespace Sytato.Utility.Threading
{
	public static class AsyncMethodContextUtility
	{
		public static IAwaitable<T> WaitForHttpGet<T>(this AsyncMethodContext context, HttpWebRequest webRequest, Func<System.IO.Stream, T> readResponseStream)
		{
			var asyncHttpRequest = new AsyncHttpRequest<T>(webRequest, (response, stream) => readResponseStream(stream));
			return context.WaitForAsyncMethod(
				asyncHttpRequest.BeginGet, asyncHttpRequest.EndGet, asyncHttpRequest.Abort);
		}
	}
}
