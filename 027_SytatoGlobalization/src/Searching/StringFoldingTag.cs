using System;

namespace Sytato.Globalization.Searching
{
	/// <summary>
	/// A tag is a 16-bit folding-table value that stands for an action instead of a character. Tags
	/// lie in the surrogate range, which no folded character can take: a kind (0 to 3) and an index
	/// (0 to 511). In a replacements table kind 0 removes the character, kind 1 keeps it and kind 2
	/// puts the expansion with that index in its place; in a characters table kind 0 means that the
	/// character is not in the map.
	/// </summary>
	public static class StringFoldingTag
	{
		public static ushort Create(int kind, int index)
		{
			if (kind < 0 || kind > c_maxKind)
				throw new ArgumentOutOfRangeException("kind");
			if (index < 0 || index > c_maxIndex)
				throw new ArgumentOutOfRangeException("index");
			return (ushort) (c_firstTag | (kind << 9) | index);
		}

		internal static bool IsTag(ushort value)
		{
			return value >= c_firstTag && value <= 0xDFFF;
		}

		internal static int GetKind(ushort tag)
		{
			return (tag >> 9) & c_maxKind;
		}

		internal static int GetIndex(ushort tag)
		{
			return tag & c_maxIndex;
		}

		internal const int RemoveKind = 0;
		internal const int KeepKind = 1;
		internal const int ExpansionKind = 2;

		const int c_firstTag = 0xD800;
		const int c_maxKind = 3;
		const int c_maxIndex = 0x1FF;
	}
}
