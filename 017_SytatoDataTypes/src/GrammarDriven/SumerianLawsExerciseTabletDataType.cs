/*
 * Declares a one-level reference type whose render case gets colophon appended when the first
 * value is 11. Everything else comes from GrammarDrivenDataTypeBase.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class SumerianLawsExerciseTabletDataType : GrammarDrivenDataTypeBase
    {
        static public DataType Create(DataTypeManager dtm, string strName)
        {
            SumerianLawsExerciseTabletDataType dataType = new SumerianLawsExerciseTabletDataType(strName);
            dataType.Initialize();
            return dataType;
        }

        public SumerianLawsExerciseTabletDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Example: a point whose first value is 11 renders as the base case followed by colophon.
        /// A point with no values skips the check and uses the base case alone.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            if (point.Values.Count != 0)
            {
                if (point.Values[0] == 11)
                {
                    return base.DeterminePointRenderCase(point) + "colophon";
                }
            }
            return base.DeterminePointRenderCase(point);
        }

        protected override string[] StartHierarchy
        {
            get { return new string[] { "start-field1" }; }
        }

        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1" }; }
        }
    };
}
