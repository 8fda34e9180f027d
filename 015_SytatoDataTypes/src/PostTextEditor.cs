/*
 * Declares two flag enumerations, ScoreTextSettings and PrepareTextOptions, each with None at zero
 * and one single-bit option.
 */
using Sytato.Globalization;
using System;
using Sytato.RichText;

namespace Sytato.DataTypes
{
	[Flags]
	public enum ScoreTextSettings
    {
        None    = 0,
        Strict  = 1 << 0,
    }

    [Flags]
    public enum PrepareTextOptions
    {
        None = 0,
        KeepPunctuation = 1,
    }
}
