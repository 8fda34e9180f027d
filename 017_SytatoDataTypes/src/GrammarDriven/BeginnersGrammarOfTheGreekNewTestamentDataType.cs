/*
 * Declares a grammar-driven data type with two start fields and two end fields. It links the
 * second start and end fields and adds "sup" to the render case when the first value is 2.
 */
using Sytato.DataTypes;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class BeginnersGrammarOfTheGreekNewTestamentDataType : GrammarDrivenDataTypeBase
	{
		#region overrides
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			string strResult = base.DeterminePointRenderCase(point);
			// Values[0] is read with no count check, so a point must carry at least one value. Any
			// first value other than 2 keeps the base case unchanged.
			if (point.Values[0] == 2)
				strResult += "sup";

			return strResult;
		}

		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] {
					"start-field1",
					"start-field2"
				};
			}
		}

		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] {
					"end-field1",
					"end-field2"
				};
			}
		}

		protected override string[] LinkedFields
		{
			get
			{
				return new string[] {
					"start-field2",
					"end-field2"
				};
			}
		}
		#endregion

		public BeginnersGrammarOfTheGreekNewTestamentDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			BeginnersGrammarOfTheGreekNewTestamentDataType dt = new BeginnersGrammarOfTheGreekNewTestamentDataType(strName);
			dt.Initialize();
			return dt;
		}
	}
}
