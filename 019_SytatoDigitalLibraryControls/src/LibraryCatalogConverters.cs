/*
 * Indents catalog group rows by 16 per level beyond the first; for example, level 3 gives a left
 * margin of 32.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Controls
{
    static class LibraryCatalogConverters
    {
        public static IValueConverter GroupLevelThicknessConverter = TypedValueConverter.Create<int, Thickness>(nGroupLevel => new Thickness((nGroupLevel - 1) * 16, 0, 0, 0));
    }
}
