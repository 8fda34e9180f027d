using System;

namespace Sytato.DataTypes
{
	/// <summary>
	/// Bit flags; Strict | Flexible (3) asks for both behaviours at once.
	/// </summary>
	[Flags]
	public enum StandardDataTypeParseSettings
	{
		None					= 0,

		/// <summary>
		/// 'Super-strict' reference format.
		/// This means we disallow a broken-Verse or Hyperlink reference to match unless its the entire input.
		/// This is useful when parsing a standalone Bible reference for which
		/// you dont want a substring to match and truncate.
		/// </summary>
		Strict					= 1 << 0,

		/// <summary>
		/// Creates a less lazy greedy reference format. Means we don't bail once we find a match.
		/// Slower... but generally gets us what we want. ex: "Colossians 4.6" - with flexibility we pick up 'Col 4:6'
		/// </summary>
		Flexible				= 1 << 1,
	}
}
