/*
 * Fulfils the MvvmCross trace interface while discarding every message: none of the three Trace
 * overloads writes anything, so framework tracing produces no output.
 */
using System;
using MvvmCross.Platform.Platform;

namespace Lorvinix.Flashcards
{
	using System.Diagnostics;

	public class DebugTrace : IMvxTrace
	{
		public void Trace(MvxTraceLevel level, string tag, Func<string> message)
		{
		}

		public void Trace(MvxTraceLevel level, string tag, string message)
		{
		}

		public void Trace(MvxTraceLevel level, string tag, string message, params object[] args)
		{
			try
			{
			}
			catch (FormatException)
			{
				Trace(MvxTraceLevel.Error, tag, "Exception during trace of {0} {1} {2}", level, message);
			}
		}
	}
}
