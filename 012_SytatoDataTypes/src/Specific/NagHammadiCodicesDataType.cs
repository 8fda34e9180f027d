/*
 * Extends the numeric-hierarchy render case: a point with more than three values whose first two
 * values are both 1 gets "prpaul" appended to the base case name.
 */
namespace Sytato.DataTypes.Specific
{
    public sealed class NagHammadiCodicesDataType : NumericHierarchyDataTypeBase
    {
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            NagHammadiCodicesDataType dt = new NagHammadiCodicesDataType(strName);
            dt.Initialize();
            return dt;
        }

        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            string strBase = base.DeterminePointRenderCase(point);

            // Example: values 1, 1, 2, 5 take the suffix, while 1, 1, 2 has only three values and
            // keeps the base case.
            if (point.Values.Count > 3 && point.Values[0] == 1 && point.Values[1] == 1)
            {
                strBase += "prpaul";
            }

            return strBase;
        }

        private NagHammadiCodicesDataType(string strName)
            : base(strName)
        {
        }
    }
}
