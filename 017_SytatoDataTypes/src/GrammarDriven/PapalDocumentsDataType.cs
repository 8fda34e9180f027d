namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// A data type for papal document references. The structure is composed
	/// of four fields; the first is letters only, and the rest are a
	/// combination of letters, numerals and dashes.
	/// </summary>
	public sealed class PapalDocumentsDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Only the four hierarchy levels are set here; parsing and display come from the base
		/// class.
		/// </summary>
		public PapalDocumentsDataType (string strName) : base (strName) {}
		
		/// <summary>
		/// Creates an instance of the same name with the specified type
		/// manager.
		/// </summary>
		/// <param name="dtm">
		/// The datatype manager to contain the new instance.
		/// </param>
		/// <param name="strName">
		/// The name of the new instance.
		/// </param>
		/// <returns>
		/// The new instance of <see cref="PapalDocumentsDataType" />.
		/// </returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			PapalDocumentsDataType dataType = new PapalDocumentsDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		/// <inheritdoc />
		protected override string[] StartHierarchy
		{
			// The start and end lists must hold the same number of levels in the same order.
			get { return new string[] { "start-field1", "start-field2", 
										  "start-field3", "start-field4" }; }
		}

		/// <inheritdoc />
		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", 
										  "end-field3", "end-field4" }; }
		}
	}
}
