/*
 * Declares a two-level grammar-driven reference type, inheriting all parsing and formatting and
 * supplying only the start and end field names.
 */
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class HammurabiLouvreDataType : GrammarDrivenDataTypeBase
	{
		public HammurabiLouvreDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dataType = new HammurabiLouvreDataType(strName);
			// Initialize is called before returning, so the instance is set up before callers use
			// it.
			dataType.Initialize();
			return dataType;
		}

		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2" }; }
		}

		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2" }; }
		}
	}
}
