using System;
using System.Windows;

// Built in Sytato.Utility.ViewModels (033), beside the layout engine that uses it.
namespace Sytato.Utility.ViewModels
{
    /// <summary>
    /// Bit flags, so options can be combined with a bitwise OR, and None means no adjustments are
    /// made.
    /// </summary>
    [Flags]
    public enum TiledFrameLayoutSettingsOptions
    {
        None = 0,

        /// <summary>
        /// A full-height includes its borders,
        /// so the right border will be directly
        /// adjacent to the left border.  When set,
        /// the borders are overlapped, so the
        /// two for the convergence point end up
        /// in the middle.
        /// </summary>
        CloseFullHeightHoles = 1
    }
}
