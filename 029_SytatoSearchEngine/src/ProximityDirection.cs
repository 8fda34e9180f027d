using System;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Both is Before | After, so testing with HasFlag(Before) also matches Both.
	/// </summary>
	[Flags]
	public enum ProximityDirection
	{
		None        = 0b0000,
		Before      = 0b0001,
		After       = 0b0010,
		Both        = 0b0011,
		Either      = Both,
		// The media search's name: the other term comes before.
		Left        = Before,
	}
}
