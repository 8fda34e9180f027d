namespace Sytato.DataTypes
{
    /// <summary>
    /// Implements the numeric hierarchy datatype.
    /// </summary>
    public sealed class NumericHierarchyDataType : NumericHierarchyDataTypeBase
    {
        /// <summary>
        /// The datatype initialization method.
        /// </summary>
        /// <param name="dtm">Datatype manager if available, otherwise this will be null.</param>
        /// <param name="strName">The name of the datatype.</param>
        /// <returns>
        /// A new instance of the <see cref="NumericHierarchyDataType" /> class.
        /// </returns>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // Initialize runs before the instance is returned, so callers never see an
            // uninitialized datatype; dtm is not used.
            var dt = new NumericHierarchyDataType(strName);
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericHierarchyDataType"/> class.
        /// </summary>
        /// <param name="strName">The name of this datatype.</param>
        private NumericHierarchyDataType(string strName)
            : base(strName)
        {
        }
    }
}
