namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Represents a hierarchically-organized data type with two levels.
    /// </summary>
    public sealed class ScgDataType: GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScgDataType"/> class with the specified name.
        /// </summary>
        /// <param name="strName">The data type's name.</param>
        public ScgDataType( string strName ) : base( strName )
        {}

        /// <summary>
        /// Creates a <see cref="ScgDataType"/> with the specified name.
        /// </summary>
        /// <param name="dtm">The <see cref="DataTypeManager"/> in which the data type is contained.</param>
        /// <param name="strName">The data type's name.</param>
        /// <returns>The created data type.</returns>
        public static DataType Create( DataTypeManager dtm, string strName )
        {
            // The manager argument is not used; the instance must be initialized before it is
            // handed out.
            var dt = new ScgDataType( strName );
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Gets the names of the data fields that mark the start of a point's hierarchy of abbreviated references.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                // A new array is built on every read, so callers cannot alter the field list; its
                // length sets the two levels a point may have.
                return new []
                {
                    "start-field1",
                    "start-field2"
                };
            }
        }

        /// <summary>
        /// Gets the names of the data fields that mark the end of a point's hierarchy of abbreviated references.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                // Must stay the same length and order as the start fields so each start level
                // pairs with its end level.
                return new []
                {
                    "end-field1",
                    "end-field2"
                };
            }
        }
    }
}
