/*
 * Declares a three-level reference type that supplies only its start and end field names, their
 * level-by-level pairing and a factory; it overrides no parsing or rendering.
 */
using Sytato.DataTypes;
using Sytato.DataTypes.Provider;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class EusebianCanonsDataType : GrammarDrivenDataTypeBase
    {
        public EusebianCanonsDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Constructs the instance and calls Initialize on it before returning it.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            EusebianCanonsDataType dataTypeMain = new EusebianCanonsDataType(strName);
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

        /// <summary>
        /// Each start field is followed by the end field of the same level.
        /// </summary>
        protected override string[] LinkedFields
        {
            get
            {
                return new[] { "start-field1", "end-field1", "start-field2", "end-field2", "start-field3", "end-field3" };
            }
        }
    }
}
