using System;

namespace Sytato.Utility.WikiParser.Lines
{
	/// <summary>
	/// Open, Escape and Close are separate bits so one line can carry several at once.
	/// </summary>
	[Flags]
	internal enum SectionWikiLineFlags
	{
		None = 0x00,
		Open = 0x01,
		Escape = 0x02,
		Close = 0x04,
	}

	/// <summary>
	/// Normal is zero, so an unset style means a plain section.
	/// </summary>
	internal enum SectionWikiLineStyle
	{
		Normal = 0,
		Code,

		// the brackets
		BlockQuote,

		// two colons, macroname, params, two colons. NO body.
		ExecutableMacro,

		// <<substitution>> - everything on a single line.
		Substitution,
	}
}
