/*
 * Declares a grammar-driven reference type with a single level, start-field1 and end-field1.
 * Parsing, formatting and render cases come from GrammarDrivenDataTypeBase.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class ThirtyNineArticlesDataType : GrammarDrivenDataTypeBase
    {
        static public DataType Create(DataTypeManager dtm, string strName)
        {
            ThirtyNineArticlesDataType dataType = new ThirtyNineArticlesDataType(strName);
            dataType.Initialize();
            return dataType;
        }

        public ThirtyNineArticlesDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Returns a fresh one-entry array on each access.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new string[] { "start-field1" }; }
        }

        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1" }; }
        }
    };
}
