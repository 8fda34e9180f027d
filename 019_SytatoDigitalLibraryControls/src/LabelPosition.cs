/*
 * Eight label placements numbered 0 to 7; because the numbers are explicit, reordering the names
 * does not change them.
 */
namespace Sytato.DigitalLibrary.Controls
{
	public enum LabelPosition
	{
		BottomRight = 0, 
		TopRight = 1,
		Right = 2, 
		BottomLeft = 3, 
		TopLeft = 4,
		Left = 5, 
		Top = 6, 
		Bottom = 7
	}
}
