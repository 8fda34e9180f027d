using System;
using System.Net;
using System.Reflection;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for exceptions.
	/// </summary>
	public static class ExceptionUtility
	{
		/// <summary>
		/// Keeps the exception's current stack trace when it is thrown again later; returns the exception.
		/// </summary>
		public static Exception PreserveStackTrace(Exception exception)
		{
			if (s_preserveStackTrace != null)
				s_preserveStackTrace.Invoke(exception, null);
			return exception;
		}

		/// <summary>
		/// Disposes the response that a web exception holds, if any.
		/// </summary>
		public static void DisposeResponse(this WebException exception)
		{
			if (exception != null && exception.Response != null)
				exception.Response.Dispose();
		}

		// the runtime's own method, where it has one (.NET Framework and Mono do)
		static readonly MethodInfo s_preserveStackTrace = typeof(Exception).GetMethod("InternalPreserveStackTrace", BindingFlags.Instance | BindingFlags.NonPublic);
	}
}
