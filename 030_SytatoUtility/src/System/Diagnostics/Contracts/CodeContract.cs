/*
 * Requires checks a condition through Verify.IsTrue, and calls to it are compiled only in DEBUG
 * builds.
 */
using System.Diagnostics;

namespace System.Diagnostics.Contracts
{
	// Just basic run-time contracts.
	public static class CodeContract
	{
		[DebuggerNonUserCode, Conditional("DEBUG")]
		public static void Requires(bool condition)
		{
			Sytato.Utility.Verify.IsTrue(condition);
		}
	}
}
