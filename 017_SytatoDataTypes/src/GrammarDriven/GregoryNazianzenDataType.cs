/*
 * Declares a three-level reference type that supplies only its start and end field names and a
 * factory, overriding no parsing, rendering or linked fields.
 */
using Sytato.DataTypes;
using Sytato.DataTypes.Provider;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class GregoryNazianzenDataType : GrammarDrivenDataTypeBase
    {
        public GregoryNazianzenDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Initialize runs on the new instance before it is returned.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            GregoryNazianzenDataType dataTypeMain = new GregoryNazianzenDataType(strName);
            dataTypeMain.Initialize();
            return dataTypeMain;
        }

        protected override string[] StartHierarchy
        {
            get
            {
                return new[] { "start-field1", "start-field2", "start-field3" };
            }
        }

        protected override string[] EndHierarchy
        {
            get
            {
                return new[] { "end-field1", "end-field2", "end-field3" };
            }
        }
    }
}
