/*
 * A string data type whose references wrap the given value unchanged; its two overrides answer the
 * base class's questions about URIs with true for parsing and false for the saved string form.
 */
namespace Sytato.DataTypes.Specific
{
    public sealed class FreebaseDataType : StringDataTypeBase
    {
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            FreebaseDataType dt = new FreebaseDataType(strName);
            dt.Initialize();
            return dt;
        }

        private FreebaseDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Performs no checks on the value, so this override never returns null.
        /// </summary>
        protected override StringReference TryCreateReferenceCore(string strValue)
        {
            return new StringReference(this, strValue);
        }

        protected override bool UseParseForUri
        {
            get
            {
                return true;
            }
        }

        protected override bool UseSaveToStringForUri
        {
            get
            {
                return false;
            }
        }
    }
}
