/*
 * Declares a two-level reference type that overrides only its start and end field names, leaving
 * parsing, formatting and render cases to the grammar-driven base. Create builds an instance and
 * runs Initialize before returning it.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Summary description for VaticanIIDataType.
    /// </summary>
    public sealed class VaticanIIDataType : GrammarDrivenDataTypeBase
    {
        public VaticanIIDataType(string strName)
          : base(strName)
        {
        }

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            VaticanIIDataType dt = new VaticanIIDataType(strName);
            dt.Initialize();
            return dt;
        }

        protected override string[] StartHierarchy
        {
          get { return new string[] { "start-field1", "start-field2" }; }
        }

        protected override string[] EndHierarchy
        {
          get { return new string[] { "end-field1", "end-field2" }; }
        }
    }
}
