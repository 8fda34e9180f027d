/*
 * Extension methods that read a dependency property and return it as T, or default(T) when the
 * stored object is not a T.
 */
using System.Windows;

namespace Sytato.Utility.Windows
{
    public static class DependencyObjectUtility
    {
        public static T CastValue<T>(this DependencyObject d, DependencyProperty dp)
        {
            var value = d.GetValue(dp);
            return (value is T) ? (T)value : default(T);
        }

        public static T CastLocalValue<T>(this DependencyObject d, DependencyProperty dp)
        {
            // ReadLocalValue returns DependencyProperty.UnsetValue when no local value is set,
            // which is never a T here, so an int property with no local value yields 0.
            var value = d.ReadLocalValue(dp);
            return (value is T) ? (T)value : default(T);
        }
    }
}
