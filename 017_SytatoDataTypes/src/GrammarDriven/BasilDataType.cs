/*
 * Declares a grammar-driven data type with three start fields and three end fields, and takes all
 * other behaviour from GrammarDrivenDataTypeBase.
 */
using Sytato.DataTypes;
using Sytato.DataTypes.Grammar;
using Wintellect.PowerCollections;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class BasilDataType : GrammarDrivenDataTypeBase
	{
		#region overrides
		protected override string[] StartHierarchy
		{
			get
			{
				// Each read returns a new array, so a caller that changes it cannot affect later
				// reads.
				return new string[] {
					"start-field1",
					"start-field2",
					"start-field3"
				};
			}
		}

		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] {
					"end-field1",
					"end-field2",
					"end-field3"
				};
			}
		}
		#endregion

		public BasilDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			BasilDataType dt = new BasilDataType(strName);
			dt.Initialize();
			return dt;
		}
	}
}
