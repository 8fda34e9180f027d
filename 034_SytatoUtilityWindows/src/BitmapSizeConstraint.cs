/*
 * Mutable integer height and width paired with a constraint kind.
 */
using System.Windows;
using Sytato.Utility;

namespace Sytato.Utility.Windows
{
	public struct BitmapSizeConstraint
	{
		public int Height { get; set; }
		public int Width { get; set; }
		public BitmapSizeConstraintKind Kind { get; set; }
	}
}
