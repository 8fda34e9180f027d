/*
 * Declares a three-level reference whose start and end fields pair by position. Formatting and
 * parsing come from the base class, because nothing here overrides them.
 */
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class MekhiltadeRabbiIshmaelDataType : GrammarDrivenDataTypeBase
	{
		public MekhiltadeRabbiIshmaelDataType(string strName) : base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			MekhiltadeRabbiIshmaelDataType result = new MekhiltadeRabbiIshmaelDataType(strName);
			result.Initialize();

			return result;
		}

		protected override string[] StartHierarchy => new string[] { "start-field1", "start-field2", "start-field3" };

		protected override string[] EndHierarchy => new string[] { "end-field1", "end-field2", "end-field3" };
	}
}
