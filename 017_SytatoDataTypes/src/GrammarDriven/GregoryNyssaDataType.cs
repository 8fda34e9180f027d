/*
 * Declares a three-level reference type whose only behaviour change is an "intro" suffix added to
 * the render case of one point shape. Create constructs and initializes instances.
 */
using System.Linq;
using System.Text;
using Sytato.DataTypes;
using Sytato.DataTypes.Provider;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class GregoryNyssaDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// The builder starts from the base render case, so the suffix is only appended. It is
        /// added when the point has two or more values, the first being 6 and the second 0; every
        /// other point gets the base case unchanged.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            StringBuilder builder = new StringBuilder(base.DeterminePointRenderCase(point));
            if (point.Values.Count > 1 && point.Values[0] == 6 && point.Values[1] == 0)
                builder.Append("intro");
            return builder.ToString();
        }

        public GregoryNyssaDataType(string strName)
            : base(strName)
        {
        }

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            GregoryNyssaDataType dataTypeMain = new GregoryNyssaDataType(strName);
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
