/*
 * Declares flag bits for run formatting, so Italic and SmallCaps can be combined.
 */
using System;

namespace Sytato.DataTypes
{
	[Flags]
	public enum StandardDataTypeFormatRunFormatting
	{
		None			= 0,
		Italic			= 1 << 0,
		SmallCaps		= 1 << 1,
	}
}
