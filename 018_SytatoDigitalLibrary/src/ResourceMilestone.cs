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
		// Falls back to the nearest milestone on either side.
		Closest = Any,
	}
}
