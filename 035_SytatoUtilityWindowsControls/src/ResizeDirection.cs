/*
 * Names the four diagonal corner directions a resize can run toward.
 */
using System.Windows.Controls;

namespace Sytato.Utility.Windows.Controls
{
    public enum ResizeDirection
    {
        NorthEast,
        NorthWest,
        SouthEast,
        SouthWest
    }
}
