using System;

namespace Sytato.Interop
{
	/// <summary>
	/// Marks a type as exposed to the Objective-C (iOS/macOS) wrappers, as Sytato.Utility.ObjectiveCVisibleAttribute
	/// does; TiledFrameLayout names it under this namespace.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = false)]
	public sealed class ObjectiveCVisibleAttribute : Attribute
	{
	}
}
