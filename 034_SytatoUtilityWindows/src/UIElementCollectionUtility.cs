/*
 * Exposes a UIElementCollection as a typed IEnumerable of UIElement, and passes null through.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Sytato.Utility.Windows
{
    public static class UIElementCollectionUtility
    {
        public static IEnumerable<UIElement> AsEnumerable(this UIElementCollection list)
        {
            // The null check is outside the iterator method because an iterator runs no code until
            // enumeration. A null collection therefore yields null, not an empty sequence.
            return (list != null) ? list.DoAsEnumerable() : null;
        }

        private static IEnumerable<UIElement> DoAsEnumerable(this UIElementCollection list)
        {
            // Each item is cast to UIElement lazily, one at a time, as the caller enumerates.
            foreach (UIElement item in list)
                yield return item;
        }
    }
}
