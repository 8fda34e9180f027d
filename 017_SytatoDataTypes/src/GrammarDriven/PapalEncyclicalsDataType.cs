namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// A data type for papal encyclical references. The structure is composed
	/// of two fields; each field is a combination of letters, numerals and 
	/// dashes.
	/// </summary>
	/// <remarks>
	/// This data type is exactly similar in structure to the PapiasDataType, 
	/// but with the linkedness removed.
	/// </remarks>
	public sealed class PapalEncyclicalsDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Same two levels as PapiasDataType but declares no LinkedFields.
		/// </summary>
		public PapalEncyclicalsDataType (string strName) : base (strName) {}
		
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
		/// The new instance of <see cref="PapalEncyclicalsDataType" />.
		/// </returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			PapalEncyclicalsDataType dataType = new PapalEncyclicalsDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		/// <inheritdoc />
		protected override string[] StartHierarchy
		{
			// Two levels; the end list must mirror this one.
			get { return new string[] { "start-field1", "start-field2" }; }
		}

		/// <inheritdoc />
		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2" }; }
		}
	}
}
