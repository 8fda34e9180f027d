namespace Sytato.DataTypes
{
    /// <summary>
    /// Provides a prototype for all data type reference classes.
    /// </summary>
    public abstract class DataTypeReferencePattern
    {
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        protected DataTypeReferencePattern()
        {
        }

        /// <summary>
        /// The data type whose references the pattern describes.
        /// </summary>
        public abstract DataType DataType { get; }

        /// <summary>
        /// Whether the reference is one the pattern accepts.
        /// </summary>
        public abstract bool IsMatch(DataTypeReference reference);
    }
}
