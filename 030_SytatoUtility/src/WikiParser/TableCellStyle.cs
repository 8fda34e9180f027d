/*
 * Tells normal table cells from heading cells; Normal, being zero, is the default.
 */
namespace Sytato.Utility.WikiParser
{
	public enum TableCellStyle
	{
		Normal,
		Heading
	}
}
