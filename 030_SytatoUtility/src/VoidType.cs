using Sytato.Utility;

namespace Sytato.Utility
{
    /// <summary>
    /// This a simple class that is supposed to represent the void type.  This is commonly
    /// needed in generics where you may not want a return type.  Obviously, this only works with
    /// reference types.
    /// </summary>
    public sealed class VoidType
    {
        /// <summary>
        /// the constructor is private so that no instances can be created
        /// </summary>
        private VoidType()
        {
        }

        /// <summary>
        /// we don't actually care about instances of this class.  It's basically impossible to actually
        /// create one.  Therefore, I'll use a static instance to imply a void type.
        /// </summary>
        public static readonly VoidType Value = new VoidType();
    }
}
