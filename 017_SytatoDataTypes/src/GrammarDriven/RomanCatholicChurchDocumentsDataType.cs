/*
 * A grammar-driven data type with two hierarchy levels. All parsing, formatting and rendering
 * behaviour comes from the base class.
 */
namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class RomanCatholicChurchDocumentsDataType : GrammarDrivenDataTypeBase
	{
		public RomanCatholicChurchDocumentsDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Runs Initialize on the new instance before returning it to the caller.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			RomanCatholicChurchDocumentsDataType rv = new RomanCatholicChurchDocumentsDataType(strName);
			rv.Initialize();
			return rv;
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
