/*
 * Extension helpers that either freeze WPF Freezable objects in place or return a frozen copy,
 * each returning a value usable inside an expression.
 */
using System;
using System.Windows;

namespace Sytato.Utility.Windows
{
    public static class FreezableUtility
    {
        public static bool TryFreeze(this Freezable freezable)
        {
            if (freezable == null)
            {
                throw new ArgumentNullException("freezable");
            }

            // Unlike the other helpers, a freezable that cannot be frozen yields false instead of
            // an exception.
            if (!freezable.CanFreeze)
            {
                return false;
            }

            freezable.Freeze();
            return true;
        }

        [Obsolete("Use Frozen<T> instead.")]
        public static T Freeze<T>(T freezable) where T : Freezable
        {
            if (freezable == null)
            {
                throw new ArgumentNullException("freezable");
            }

            freezable.Freeze();
            return freezable;
        }

        public static T Frozen<T>(this T freezable) where T : Freezable
        {
            if (freezable == null)
            {
                throw new ArgumentNullException("freezable");
            }

            // Freeze throws if the object cannot be frozen; the same instance is returned so calls
            // can be chained.
            freezable.Freeze();
            return freezable;
        }

        public static T AsFrozenClone<T>(this T freezable) where T : Freezable
        {
            // GetAsFrozen returns a frozen copy and leaves the original as it was. A null argument
            // fails here with NullReferenceException rather than ArgumentNullException.
            return (T)freezable.GetAsFrozen();
        }
    }
}
