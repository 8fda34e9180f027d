/*
 * Combinable heading bits for a table row; HeadingRow and HeadingCell match the values in
 * TableWikiLineFlags.
 */
using System;

namespace Sytato.Utility.WikiParser.Lines
{
	[Flags]
	internal enum TableRowWikiLineFlags
	{
		None            = 0x00,
		HeadingRow      = 0x08,
		HeadingCell     = 0x10,
		HeadingSortable = 0x20,
	}
}
