/*
 * Abstract base for navigator entries, where each subclass supplies its display text, navigation
 * action and equality; == and != are overloaded to go through ObjectImpl.
 */
using Sytato.Utility;
using System;

namespace Sytato.DigitalLibrary.Utility.DataTypeNavigator
{
    [ObjectiveCVisible]
    public abstract class TextNavigatorItem : IEquatable<TextNavigatorItem>
    {
        public abstract void Navigate();
        public abstract string DisplayText { get; }

        public abstract bool Equals(TextNavigatorItem other);
        /// <summary>
        /// Equals and GetHashCode are both abstract, so every subclass must define them together
        /// and keep them consistent.
        /// </summary>
        public abstract override bool Equals(object obj);
        public abstract override int GetHashCode();

        public static bool operator ==(TextNavigatorItem left, TextNavigatorItem right)
        {
            return ObjectImpl.OperatorEquality(left, right);
        }

        public static bool operator !=(TextNavigatorItem left, TextNavigatorItem right)
        {
            return ObjectImpl.OperatorInequality(left, right);
        }
    }
}
