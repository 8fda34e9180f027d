/*
 * Defines a grammar-driven data type whose specific content is two fixed lists of seventeen field
 * names, one for start levels and one for end levels, given to the base class through overrides.
 * Create builds an instance, calls Initialize on it, and returns it as a DataType.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    public sealed partial class GreekGrammarBeyondTheBasicsDataType : GrammarDrivenDataTypeBase
    {
        // Constructor
        public GreekGrammarBeyondTheBasicsDataType(string strName) : base(strName) { }

        protected override string[] StartHierarchy
        {
            get
            {
                // A new array is built on every read, so a caller that changes the returned array
                // does not affect later reads.
                return new string[] {
                    "start-field1",
                    "start-field2",
                    "start-field3",
                    "start-field4",
                    "start-field5",
                    "start-field6",
                    "start-field7",
                    "start-field8",
                    "start-field9",
                    "start-field10",
                    "start-field11",
                    "start-field12",
                    "start-field13",
                    "start-field14",
                    "start-field15",
                    "start-field16",
                    "start-field17"
                };
            }
        }

        protected override string[] EndHierarchy
        {
            get
            {
                // This list has the same length and numbering as StartHierarchy: index 0 is
                // end-field1 where StartHierarchy has start-field1, up to index 16.
                return new string[] {
                    "end-field1",
                    "end-field2",
                    "end-field3",
                    "end-field4",
                    "end-field5",
                    "end-field6",
                    "end-field7",
                    "end-field8",
                    "end-field9",
                    "end-field10",
                    "end-field11",
                    "end-field12",
                    "end-field13",
                    "end-field14",
                    "end-field15",
                    "end-field16",
                    "end-field17"
                };
            }
        }

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            GreekGrammarBeyondTheBasicsDataType dt = new GreekGrammarBeyondTheBasicsDataType(strName);
            // Initialize is called on the finished object before it is returned, so callers of
            // Create always receive an initialized instance.
            dt.Initialize();

            return dt;
        }
    }
}
