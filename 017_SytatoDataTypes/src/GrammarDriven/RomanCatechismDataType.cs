/*
 * A grammar-driven data type whose references have up to three hierarchy levels. It relies
 * entirely on the base class for parsing, formatting and render cases.
 */
namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class RomanCatechismDataType : GrammarDrivenDataTypeBase
	{
		public RomanCatechismDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Returns a new instance that has already been initialized.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			RomanCatechismDataType rv = new RomanCatechismDataType(strName);
			rv.Initialize();
			return rv;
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
