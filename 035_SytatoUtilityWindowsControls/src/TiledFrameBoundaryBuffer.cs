using System.Windows;
using System.Windows.Controls;
using Sytato.Utility.Images;
using Sytato.Utility.Windows.Services;
namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// Chooses between the standard boundary buffer and a doubled one around tiled frames.
    /// </summary>
    internal enum TiledFrameBoundaryBuffer
    {
        Standard,
        Double
    }
}
