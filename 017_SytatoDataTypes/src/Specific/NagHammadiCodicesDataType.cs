namespace Sytato.DataTypes.Specific
{
    /// <summary>
    /// Nag Hammadi codices as a numeric hierarchy with one special render case.
    /// </summary>
    public sealed class NagHammadiCodicesDataType : NumericHierarchyDataTypeBase
    {
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            NagHammadiCodicesDataType dt = new NagHammadiCodicesDataType(strName);
            dt.Initialize();
            return dt;
        }

        private NagHammadiCodicesDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Determines a string used to identify the case for rendering the specified reference point.
        /// Returning null means that no string is available.
        /// </summary>
        /// <param name="point">The reference point to determine the case for.</param>
        /// <returns>A string representing the case for the specified range window and reference point.</returns>
        /// <exception cref="System.InvalidOperationException">An invalid value exists in the reference point.</exception>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            string strResult = base.DeterminePointRenderCase(point);

            if (3 < point.Values.Count && 1 == point.Values[0] && 1 == point.Values[1])
                strResult += "prpaul";

            return strResult;
        }
    }
}
