/*
 * Declares a grammar-driven reference type with two levels, named field1 and field2 and given
 * start- and end- prefixes. Parsing and formatting come from GrammarDrivenDataTypeBase.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class TdotDataType : GrammarDrivenDataTypeBase
    {
        static public DataType Create(DataTypeManager dtm, string strName)
        {
            TdotDataType dataType = new TdotDataType(strName);
            dataType.Initialize();
            return dataType;
        }

        public TdotDataType(string strName)
            : base(strName)
        {
        }
        /// <summary>
        /// Returns a fresh array on each access, so callers cannot alter it.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new [] { "start-field1", "start-field2" }; }
        }

        protected override string[] EndHierarchy
        {
            get { return new [] { "end-field1", "end-field2" }; }
        }
    };
}
