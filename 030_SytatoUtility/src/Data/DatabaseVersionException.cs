using System;
using System.Runtime.Serialization;

namespace Sytato.Utility.Data
{
    /// <summary>
    /// Represents the base class for exceptions related to database schema versions.
    /// </summary>
    [Serializable]
    public class DatabaseVersionException : Exception
    {
        /// <summary>
        /// Creates a new instance with the default exception message.
        /// </summary>
        public DatabaseVersionException()
        { }

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="strMessage">The message for this exception.</param>
        public DatabaseVersionException(string strMessage)
            : base(strMessage)
        { }

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="strMessage">The message for this exception.</param>
        /// <param name="exInner">The inner exception.</param>
        public DatabaseVersionException(string strMessage, Exception exInner)
            : base(strMessage, exInner)
        { }

        /// <summary>
        /// Protected so that derived exceptions such as DatabaseFutureSchemaVersionException can
        /// chain to it from their own deserialization constructors.
        /// </summary>
        protected DatabaseVersionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
