/*
 * Declares a one-level reference whose formatting and parsing come from the base class. When the
 * value is 24, a "colophon" suffix is added to the render case.
 */
using Sytato.Utility;
using Sytato.DataTypes;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class MiddleAssyrianPalaceDecreesDataType : GrammarDrivenDataTypeBase
	{
		public MiddleAssyrianPalaceDecreesDataType(string strName) : base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			MiddleAssyrianPalaceDecreesDataType result = new MiddleAssyrianPalaceDecreesDataType(strName);
			result.Initialize();

			return result;
		}

		protected override string[] StartHierarchy => new string[] { "start-field1" };

		protected override string[] EndHierarchy => new string[] { "end-field1" };

		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			// Checking the count first means an empty point gets the base render case and is not
			// indexed.
			if (point.Values.Count != 0 && point.Values[0] == 24)
				return base.DeterminePointRenderCase(point) + "colophon";
			else
				return base.DeterminePointRenderCase(point);
		}
	}
}
