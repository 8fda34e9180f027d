/*
 * Declares a one-level reference with one start field and one end field. It has no linked fields.
 * Formatting, parsing and render case come from the base class.
 */
using Sytato.Utility;
using Sytato.DataTypes;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class MesopotamianChroniclesDataType : GrammarDrivenDataTypeBase
	{
		public MesopotamianChroniclesDataType(string strName) : base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			MesopotamianChroniclesDataType result = new MesopotamianChroniclesDataType(strName);
			result.Initialize();

			return result;
		}

		protected override string[] StartHierarchy => new string[] { "start-field1" };

		protected override string[] EndHierarchy => new string[] { "end-field1" };

	}
}
