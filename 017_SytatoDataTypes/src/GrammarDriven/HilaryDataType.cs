/*
 * Declares a three-level grammar-driven reference type, inheriting all parsing and formatting and
 * supplying only the start and end field names.
 */
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class HilaryDataType : GrammarDrivenDataTypeBase
	{
		public HilaryDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dataType = new HilaryDataType(strName);	
			// Initialize runs before the instance is returned, so callers receive a ready data
			// type.
			dataType.Initialize();
			return dataType;
		}

		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2", "start-field3" }; }
		}

		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3" }; }
		}
	}
}
