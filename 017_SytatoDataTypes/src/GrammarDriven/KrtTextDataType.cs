/*
 * Grammar-driven data type with a single level, start-field1 and end-field1. Create builds the
 * instance and runs Initialize before returning it to the caller.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class KrtTextDataType : GrammarDrivenDataTypeBase
    {
        protected override string[] StartHierarchy
        {
            get { return new string[]{"start-field1"}; }
        }

        protected override string[] EndHierarchy
        {
            get { return new string[]{"end-field1"}; }
        }


        public KrtTextDataType(string strName)
            : base(strName)
        {
        }


        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new KrtTextDataType(strName);
            dt.Initialize();
            return dt;
        }
    }
}
