
namespace Sytato.DataTypes.GrammarDriven {
	/// <summary>
	/// Contains methods to parse BDF
	/// </summary>

	public sealed partial class BDFDataType : GrammarDrivenDataTypeBase 
	{
		/// <summary>
		/// Constructor takes the name of the data type.
		/// </summary>
		/// <param name="strName">The name of the data type.</param>

		public BDFDataType(string strName) : base(strName) {}

		/// <summary>
		/// Grammar-driven detection of hierarchy . 
		/// </summary>

		protected override string[] StartHierarchy { get { return new string[] { 
			"start-field1", 
			"start-field2", 
			"start-field3", 
			"start-field4", 
			"start-field5" 
		}; } }

		/// <summary>
		/// Grammar-driven detection of hierarchy
		/// </summary>

		protected override string[] EndHierarchy { get { return new string[] { 
			"end-field1", 
			"end-field2", 
			"end-field3", 
			"end-field4", 
			"end-field5" 
		}; } }
		/// <summary>
		/// Creates and initializes a BDF data type with the specified name.
		/// </summary>
		/// <param name="dtm">The data type manager.</param>
		/// <param name="strName">The name of the data type.</param>
		/// <returns>The initialized data type.</returns>

		public static DataType Create(DataTypeManager dtm, string strName) {
			// The name goes unchanged to the base constructor, with no check for null or empty.
			BDFDataType dt = new BDFDataType(strName);
			// Initialize runs before the instance is returned, so callers of Create never get an
			// uninitialized data type; calling the constructor directly skips this step.
			dt.Initialize();
			return dt;
		}
	}
}
