/*
 * Grammar-driven data type whose references have three levels on each side: start-field1 to
 * start-field3 and end-field1 to end-field3. Create builds the instance and runs Initialize before
 * returning it.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class JournalOfHebrewScripturesDataType : GrammarDrivenDataTypeBase
    {
        protected override string[] StartHierarchy
        {
            get { return new string[] { "start-field1", "start-field2", "start-field3" }; }
        }

        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1", "end-field2", "end-field3" }; }
        }

        public JournalOfHebrewScripturesDataType(string strName)
            : base(strName)
        {
        }


        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new JournalOfHebrewScripturesDataType(strName);
            dt.Initialize();
            return dt;
        }
    }
}
