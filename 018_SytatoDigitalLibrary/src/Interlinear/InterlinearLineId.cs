using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Interlinear
{
    /// <summary>
    /// Basic interface for all line IDs. 
    /// </summary>
    public abstract class InterlinearLineId : IEquatable<InterlinearLineId>
    {
        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj">The System.Object to compare with the current System.Object.</param>
        /// <returns>True if the specified System.Object is equal to the current System.Object; otherwise, false.</returns>
        public override bool Equals( object obj )
        {
            // The 'as' cast turns any object that is not an InterlinearLineId into null, so
            // concrete line kinds must handle a null argument in Equals(InterlinearLineId).
            // Equals(object) and the typed Equals then always agree.
            return Equals( obj as InterlinearLineId );
        }

        /// <summary>
        /// Serves as a hash function for this line ID.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public abstract override int GetHashCode();

        #region IEquatable<InterlinearLineId> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>True if the current object is equal to the other parameter; otherwise, false.</returns>
        public abstract bool Equals( InterlinearLineId other );

        #endregion
        #region Overloaded Equals operators
        /// <summary>
        /// Overloaded equality operator.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>True if the 2 values are equal.</returns>
        public static bool operator ==(InterlinearLineId left, InterlinearLineId right)
        {
            // Both operators are routed through ObjectImpl so that == and != stay paired. Change
            // them together, or one could stop being the negation of the other.
            return ObjectImpl.OperatorEquality(left, right);
        }

        /// <summary>
        /// Overloaded inequality operator.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>True if the 2 values are not equal.</returns>
        public static bool operator !=( InterlinearLineId left , InterlinearLineId right )
        {
            return ObjectImpl.OperatorInequality( left , right );
        }
        #endregion        
    }
}
