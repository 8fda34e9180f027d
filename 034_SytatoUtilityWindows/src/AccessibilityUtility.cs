using System.Windows;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Only stores the flag; any effect depends on the code that reads it.
	/// </summary>
	public static class AccessibilityUtility
	{
		///<summary>
		///Used for performance where screen readers don't matter.
		///</summary>
		public static bool IsAccessibilityDisabled { get; set; }
	}
}
