using System;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Where a border markup draws its lines.
	/// </summary>
	[Flags]
	public enum LineOptions
	{
		None = 0,
		Top = 0x01,
		Bottom = 0x02,
		Left = 0x04,
		Right = 0x08,
		All = Top | Bottom | Left | Right,
		Vertical = Left | Right,
		Strike = 0x10,
		Underline = 0x20,
		MarginStart = 0x40,
		MarginEnd = 0x80,
		LineLeftMarginInHardTabAmount = 0x100,
		LineRightMarginInHardTabAmount = 0x200,
	}

	/// <summary>
	/// How a border markup's lines look.
	/// </summary>
	public enum BorderStyle
	{
		None,
		Normal,
		Informal,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
		OpenDashed,
		WavySmooth,
		WavyTight,
		WavyLoose,
		Hidden,
	}
}
