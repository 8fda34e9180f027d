using System.Windows;
using System.Windows.Controls;
// using Sytato.Utility.Images; using Sytato.Utility.Windows.Services; (nothing of them is used, and no part defines them)
// Built in Sytato.Utility.ViewModels (033), beside the layout engine that uses it.
namespace Sytato.Utility.ViewModels
{
    /// <summary>
    /// Chooses between the standard boundary buffer and a doubled one around tiled frames.
    /// </summary>
    public enum TiledFrameBoundaryBuffer
    {
        Standard,
        Double
    }
}
