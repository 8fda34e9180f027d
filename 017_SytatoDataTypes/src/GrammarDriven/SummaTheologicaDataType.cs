/*
 * Declares a grammar-driven reference type with five levels, start-field1 to start-field5 and
 * end-field1 to end-field5. Parsing and formatting are inherited from GrammarDrivenDataTypeBase
 * unchanged.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class SummaTheologicaDataType : GrammarDrivenDataTypeBase
    {
        static public DataType Create(DataTypeManager dtm, string strName)
        {
            SummaTheologicaDataType dataType = new SummaTheologicaDataType(strName);
            dataType.Initialize();
            return dataType;
        }

        public SummaTheologicaDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Each access returns a fresh array listing the five level names in order.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" }; }
        }

        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" }; }
        }
    };
}
