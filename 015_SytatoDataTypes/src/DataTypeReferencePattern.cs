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
    }
}
