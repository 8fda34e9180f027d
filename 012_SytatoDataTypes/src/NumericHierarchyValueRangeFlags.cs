using System;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    /// <summary>
    /// The values are single bits, so future flags can combine with RequiresChild.
    /// </summary>
    [Flags]
    public enum NumericHierarchyValueRangeFlags
    {
        None = 0x00000000,

        /// <summary>
        /// The range must have a child to make sense, such as the number 7 and the number 7.9.
        /// </summary>
        RequiresChild = 0x00000001
    }
}
