/*
 * Argument exception for a reference from another data type; each constructor that takes a message
 * falls back to the Messages text when that message is null.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    [Serializable]
    public sealed class WrongDataTypeException : ArgumentException
    {
        public WrongDataTypeException()
            : base( Messages.ReferenceFromDifferentDataType )
        {
        }

        public WrongDataTypeException( string message )
            : base( message ?? Messages.ReferenceFromDifferentDataType )
        {
        }

        public WrongDataTypeException( string message, string paramName )
            : base( message ?? Messages.ReferenceFromDifferentDataType, paramName )
        {
        }

        public WrongDataTypeException( string message, Exception inner )
            : base( message ?? Messages.ReferenceFromDifferentDataType, inner )
        {
        }

        /// <summary>
        /// Private serialization constructor through which ISerializable-based formatters rebuild
        /// the exception via the base.
        /// </summary>
        WrongDataTypeException( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
            : base( info, context )
        {
        }
    }
}
