/*
 * Concrete numeric data type whose private constructor forces creation through Create, which
 * builds the instance and runs Initialize before returning it.
 */
using System.Collections.Concurrent;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    #region NumericDataType
    public sealed class NumericDataType : NumericDataTypeBase
    {
        public static DataType Create( DataTypeManager dtm, string strName )
        {
            var dt = new NumericDataType( strName );
            dt.Initialize();
            return dt;
        }

        private NumericDataType( string strName )
            : base( strName )
        {
        }
    }
    #endregion
}
