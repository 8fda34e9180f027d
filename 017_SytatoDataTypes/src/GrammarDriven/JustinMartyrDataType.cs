/*
 * Grammar-driven data type with two hierarchy levels on each side, start-field1 and start-field2
 * and their "end-" counterparts. Create builds the instance and calls Initialize before returning
 * it.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class JustinMartyrDataType : GrammarDrivenDataTypeBase
    {
        protected override string[] StartHierarchy
        {
            get { return new string[]{"start-field1", "start-field2"}; }
        }

        protected override string[] EndHierarchy
        {
            get { return new string[]{"end-field1", "end-field2"}; }
        }

        public JustinMartyrDataType(string strName)
            : base(strName)
        {
        }


        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new JustinMartyrDataType(strName);
            dt.Initialize();
            return dt;
        }
    }
}
