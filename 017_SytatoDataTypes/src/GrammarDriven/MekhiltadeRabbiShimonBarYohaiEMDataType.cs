/*
 * Declares a one-level reference with a single start field and a single end field. The two are
 * listed together as a linked pair. Formatting, parsing and render case come from the base class.
 */
using Sytato.Utility;
using Sytato.DataTypes;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class MekhiltadeRabbiShimonBarYohaiEMDataType : GrammarDrivenDataTypeBase
	{
		public MekhiltadeRabbiShimonBarYohaiEMDataType(string strName) : base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			MekhiltadeRabbiShimonBarYohaiEMDataType result = new MekhiltadeRabbiShimonBarYohaiEMDataType(strName);
			result.Initialize();

			return result;
		}

		protected override string[] StartHierarchy => new string[] { "start-field1" };

		protected override string[] EndHierarchy => new string[] { "end-field1" };

		protected override string[] LinkedFields => new string[] { "start-field1", "end-field1" };

	}
}
