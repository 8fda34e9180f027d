using System;
using Sytato.Utility;
using Sytato.Utility.Validation;

namespace Sytato.DataTypes
{
    /// <summary>
    /// The flags for a NumericHierarchy value range.
    /// </summary>
    [Flags]
    public enum NumericHierarchyValueRangeFlags
    {
        None            = 0,
        /// <summary>
        /// Bit flag; further flags must use their own bits to stay combinable.
        /// </summary>
        RequiresChild   = 1 << 0,
    }
}
