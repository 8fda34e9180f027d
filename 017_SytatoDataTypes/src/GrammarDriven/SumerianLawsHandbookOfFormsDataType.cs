/*
 * Declares a grammar-driven reference type with two levels, named start-field1 and start-field2
 * for starting points and end-field1 and end-field2 for ending points. Parsing and formatting are
 * inherited from GrammarDrivenDataTypeBase.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class SumerianLawsHandbookOfFormsDataType : GrammarDrivenDataTypeBase
    {
        static public DataType Create(DataTypeManager dtm, string strName)
        {
            SumerianLawsHandbookOfFormsDataType dataType = new SumerianLawsHandbookOfFormsDataType(strName);
            dataType.Initialize();
            return dataType;
        }

        public SumerianLawsHandbookOfFormsDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Each access builds a new array, so callers cannot alter the names the type keeps.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new string[] { "start-field1", "start-field2" }; }
        }

        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1", "end-field2" }; }
        }
    };
}
