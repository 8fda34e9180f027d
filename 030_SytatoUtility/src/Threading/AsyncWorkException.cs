/*
 * Exception that wraps a failure from asynchronous work, keeping it as the inner exception under a
 * fixed resource message.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Sytato.Utility.Threading
{
	public sealed class AsyncWorkException : Exception
	{
		public AsyncWorkException(Exception innerException) : base(OurMessages.AsyncWorkException_Message, innerException)
		{
		}
	}
}
