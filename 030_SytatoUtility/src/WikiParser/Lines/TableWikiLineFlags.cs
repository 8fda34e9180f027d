/*
 * Combinable bits for a table line, marking what it starts and which parts are headings.
 */
using System;

namespace Sytato.Utility.WikiParser.Lines
{
	[Flags]
	internal enum TableWikiLineFlags
	{
		None        = 0x00,
		StartTable  = 0x01,
		StartRow    = 0x02,
		StartCell   = 0x04,
		HeadingRow  = 0x08,
		HeadingCell = 0x10,

		// the names the line type uses
		HasTableFlag   = StartTable,
		/// <summary>
		/// Each alias has the same value as its Start or Heading member, so either name tests the
		/// same bit.
		/// </summary>
		HasRowFlag     = StartRow,
		HasCellFlag    = StartCell,
		HeaderRowFlag  = HeadingRow,
		HeaderCellFlag = HeadingCell,
	}
}
