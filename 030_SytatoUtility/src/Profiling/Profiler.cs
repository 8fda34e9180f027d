using System;
using System.Diagnostics;
using Sytato.Utility.Logging;

namespace Sytato.Utility.Profiling
{
	/// <summary>
	/// Times named steps of work and logs how long each took.
	/// </summary>
	public static class Profiler
	{
		/// <summary>
		/// Starts a named step; disposing the result ends it and logs its duration at debug level.
		/// </summary>
		public static IDisposable Step(string name)
		{
			if (!Log.IsDebugEnabled)
				return Scope.Empty;
			Stopwatch stopwatch = Stopwatch.StartNew();
			return Scope.Create(() => Log.Debug("{0}: {1} ms", name, stopwatch.ElapsedMilliseconds));
		}

		static readonly Logger Log = LogManager.GetLogger("Sytato.Utility.Profiling.Profiler");
	}
}
