/*
 * Holds a serializable snapshot of a character stream's position, line and column.
 */
using System;

namespace Antlr.Runtime
{
	[Serializable]
	class CharStreamState
	{
		public int p;
		public int line;
		public int charPositionInLine;
	}
}
