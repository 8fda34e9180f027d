/*
 * Declares a grammar-driven reference type with four levels, start-field1 to start-field4 and
 * end-field1 to end-field4. Parsing and formatting are inherited from GrammarDrivenDataTypeBase.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class TertullianDataType : GrammarDrivenDataTypeBase
    {
        static public DataType Create(DataTypeManager dtm, string strName)
        {
            TertullianDataType dataType = new TertullianDataType(strName);
            dataType.Initialize();
            return dataType;
        }

        public TertullianDataType(string strName)
            : base(strName)
        {
        }
        /// <summary>
        /// Returns a fresh array on each access, so callers cannot alter the names.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new [] { "start-field1", "start-field2", "start-field3", "start-field4" }; }
        }

        protected override string[] EndHierarchy
        {
            get { return new [] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
        }
    };
}
