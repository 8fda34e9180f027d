using System;

namespace Sytato.DataTypes
{
    /// <summary>
    /// Strict and Flexible are separate bits. Nothing in the type stops both being set (3).
    /// </summary>
    [Flags]
    public enum StandardDataTypeParseSettings
    {
        None = 0x00000000,

        Strict = 0x00000001,

        Flexible = 0x00000002,

        // The name the format info gives Flexible.
        FlexibleParsing = Flexible,
    }
}
