/*
 * Combinable markers for a run segment, each one a single bit so they can be OR'd together.
 */
using System;

namespace Sytato.Utility.WikiParser.Runs
{
	[Flags]
	internal enum SegmentWikiRunFlags
	{
		None         = 0x00,
		Escape       = 1 << 0,
		Image        = 1 << 1,
		Comment      = 1 << 2,

		// _combined_ TextWikiRuns with { <<, :: and }}
		Substitution = 1 << 3,
	}
}
