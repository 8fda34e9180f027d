/*
 * Declares an attribute naming a supported OS platform; Conditional("NEVER") drops its
 * applications unless NEVER is defined.
 */
using System.Diagnostics;

namespace System.Runtime.Versioning {
	/// <summary>
	/// AllowMultiple allows several platforms per target; Inherited false keeps it off derived
	/// types.
	/// </summary>
	[AttributeUsage (AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct |
		AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event,
		AllowMultiple = true, Inherited = false)]
	[Conditional ("NEVER")]
	internal sealed class SupportedOSPlatformAttribute : Attribute
	{
		public SupportedOSPlatformAttribute (string platformName)
		{
		}
	}
}
