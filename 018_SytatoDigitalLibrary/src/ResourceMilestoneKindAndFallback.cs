using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	public enum ResourceMilestoneKind
	{
		Reference,
		Headword,
		Chapter,
		ImpliedMilestone,
		// A reference milestone, as the rich-text content extractor looks for the verse it is in.
		Verse = Reference,
		// A sermon file's segment (its illustrations), found by its heading as a headword.
		Segment = Headword,
		// An index of the text's structure by reference (a Bible's verses), as the word sections look for it.
		Structure = Reference,
	}

	[Flags]
	public enum ResourceMilestoneFallback
	{
		None = 0x00,
		Before = 0x01,
		After = 0x02,
		/// <summary>
		/// Falls back to the next milestone after the position when none holds it.
		/// </summary>
		Last = 0x04,
		/// <summary>
		/// Falls back to the nearest milestone starting before the position when none holds it.
		/// </summary>
		LastBefore = Last | Before,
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
		// Falls back to the nearest milestone on either side.
		Closest = Any,
	}
}
