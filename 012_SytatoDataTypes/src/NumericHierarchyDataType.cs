/*
 * Builds a numeric hierarchy data type that keeps all base behaviour. Create pairs the private
 * constructor with Initialize, so every instance it hands out is already initialized.
 */
using Sytato.Utility;

namespace Sytato.DataTypes
{
    public sealed class NumericHierarchyDataType : NumericHierarchyDataTypeBase
    {
        private NumericHierarchyDataType(string strName)
            : base(strName)
        {
        }

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            NumericHierarchyDataType numHier = new NumericHierarchyDataType(strName);
            numHier.Initialize();
            return numHier;
        }
    }
}
