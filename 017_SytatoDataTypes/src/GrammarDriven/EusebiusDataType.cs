/*
 * Declares a four-level reference type that supplies only its start and end field names and a
 * factory, with no override for parsing, rendering or linked fields.
 */
using Sytato.DataTypes;
using Sytato.DataTypes.Provider;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class EusebiusDataType : GrammarDrivenDataTypeBase
    {
        public EusebiusDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Initialize runs on the new instance before it is returned.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            EusebiusDataType dataTypeMain = new EusebiusDataType(strName);
            dataTypeMain.Initialize();
            return dataTypeMain;
        }

        protected override string[] StartHierarchy
        {
            get
            {
                return new[] { "start-field1", "start-field2", "start-field3", "start-field4" };
            }
        }

        protected override string[] EndHierarchy
        {
            get
            {
                return new[] { "end-field1", "end-field2", "end-field3", "end-field4" };
            }
        }
    }
}
