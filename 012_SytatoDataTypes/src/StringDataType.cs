/*
 * Creates a string data type whose references accept any value: TryCreateReferenceCore wraps the
 * string in a StringReference without checking it, and Create initializes each instance before
 * returning it.
 */
using Sytato.Utility;

namespace Sytato.DataTypes
{
    public sealed class StringDataType : StringDataTypeBase
    {
        private StringDataType(string strName)
            : base(strName)
		{
		}

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            StringDataType stringDataType = new StringDataType(strName);
            stringDataType.Initialize();
            return stringDataType;
        }


        protected override StringReference TryCreateReferenceCore(string strValue)
        {
            return new StringReference(this, strValue);
        }
    }

}
