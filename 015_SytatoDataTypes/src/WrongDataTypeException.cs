using System;

namespace Sytato.DataTypes
{
    /// <summary>
    /// <para>An ArgumentException that's thrown when attempting to pass an array element, ContentCollectionItem, or other construct that
    /// was created for one type of reference or annotation to a type that doesn't match.</para>
    ///
    /// <para>For example, if one creates a LibraryBook object and attempts to append a ChapterItem to its
    /// ContentCollectionItems array, this exception would be thrown, since the LibraryBook should only contain PageItems.</para>
    /// </summary>
    public sealed class WrongDataTypeException : ArgumentException
    {
        /// <summary>
        /// Initializes a new instance of the WrongDataTypeException with the specified error message. <paramref name="message">message</paramref> must include a specific form of the text "{0} do not match
        /// with {1}" that is in the Messages resource file.
        /// </summary>
        /// <param name="message">The error message. If null, a default message is used.</param>
        public WrongDataTypeException(string message)
            : base(message ?? Messages.ReferenceFromDifferentDataType)
        { }

        /// <summary>
        /// Initializes a new instance of the WrongDataTypeException with the specified
        /// error message and the parameter name. <paramref name="message">message</paramref> must include a specific form of the text "{0} do not match
        /// with {1}" that is in the Messages resource file.
        /// </summary>
        /// <param name="message">The error message. If null, a default message is used.</param>
        /// <param name="paramName">The name of the invalid parameter.</param>
        public WrongDataTypeException(string message, string paramName)
            : base(message ?? Messages.ReferenceFromDifferentDataType, paramName)
        { }
    }
}
