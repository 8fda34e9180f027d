using System;
using System.Runtime.Serialization;

namespace Sytato.Utility.Data
{
    /// <summary>
    /// An exception thrown when the schema version of a database is future to what the code was
    /// compiled against.
    /// </summary>
    [Serializable]
    public sealed class DatabaseFutureSchemaVersionException : DatabaseVersionException
    {
        /// <summary>
        /// Creates a new instance of the <see cref="DatabaseFutureSchemaVersionException"/> class.
        /// </summary>
        public DatabaseFutureSchemaVersionException()
        {
        }

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="strMessage">The message for this exception.</param>
        public DatabaseFutureSchemaVersionException(string strMessage)
            : base(strMessage)
        {
        }

        /// <summary>
        /// Deserialization constructor. Private is enough because the class is sealed, and the
        /// serializer finds it by reflection; without it, deserializing this exception fails.
        /// </summary>
        DatabaseFutureSchemaVersionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
