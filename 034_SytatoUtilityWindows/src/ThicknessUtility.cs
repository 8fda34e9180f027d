using System.Windows;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Helper methods for thicknesses.
	/// </summary>
	public static class ThicknessUtility
	{
		/// <summary>
		/// The thickness with each side scaled by the factor.
		/// </summary>
		public static Thickness Multiply(this Thickness thickness, double factor)
		{
			return new Thickness(thickness.Left * factor, thickness.Top * factor, thickness.Right * factor, thickness.Bottom * factor);
		}
	}
}
