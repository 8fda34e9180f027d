using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	public enum ResourceMilestoneKind
	{
		Reference,
		Headword,
		Chapter,
		// A reference milestone, as the rich-text content extractor looks for the verse it is in.
		Verse = Reference
	}

	[Flags]
	public enum ResourceMilestoneFallback
	{
		None = 0x00,
		Before = 0x01,
		After = 0x02,
		/// <summary>
		/// Any combines both bits, so Before and After each test true.
		/// </summary>
		Any = Before | After,
		// Falls back to the milestone before the position, never to the one after it.
		EarlierNotLater = Before,
		// The names the clause visualizer uses: no fallback (the default), the previous or the next milestone, and
		// backwards to the one displayed before the position.
		NoFallback = None,
		Default = None,
		PreviousMilestone = Before,
		NextMilestone = After,
		BackwardsToDisplayable = Before,
	}
}
