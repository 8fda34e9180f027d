/*
 * Combinable format flags: Italic and SmallCaps together make value 3.
 */
using System;

namespace Sytato.DataTypes
{
    [Flags]
    public enum StandardDataTypeFormatRunFormatting
    {
        None=0,
        Italic = 0x00000001,
        SmallCaps = 0x00000002,
    }
}
