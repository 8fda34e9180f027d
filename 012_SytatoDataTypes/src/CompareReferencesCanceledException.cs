/*
 * Declares an exception type that can only be created without a message or inner exception.
 */
namespace Sytato.DataTypes
{
    using System;

    public class CompareReferencesCanceledException : Exception
    {
        #region Constructors (1) 

        /// <summary>
        /// Calls the parameterless base constructor, so Exception supplies its default message.
        /// </summary>
        public CompareReferencesCanceledException()
            : base()
        {
        }
        #endregion Constructors 
    }
}
