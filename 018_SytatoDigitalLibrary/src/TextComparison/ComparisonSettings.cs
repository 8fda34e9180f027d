/*
 * Holds combinable comparison flags; for example, IgnoreCase | IgnorePunctuation is 5, and None
 * (0) sets no flag.
 */
using System;

namespace Sytato.DigitalLibrary.TextComparison
{
	[Flags]
	public enum ComparisonSettings
	{
		None = 0,
		IgnoreCase = 1,
		IgnoreMarks = 2,
		IgnorePunctuation = 4
	}
}
