using System;
using Sytato.Utility;

namespace Sytato.DataTypes
{
	/// <summary>
	/// With None (0), the minimum-match requirement described under Strict is not applied.
	/// </summary>
	[Flags]
    public enum ScoreTextSettings
    {
        None = 0x0000,

        /// <summary>
        /// If specified, then the search text must meet the minimum number of required matched or
        /// partially matched terms.
        /// </summary>
        Strict = 0x0001,
    }
}
