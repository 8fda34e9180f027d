namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// A data type for Papias references, composed of two linked fields.
	/// </summary>
	public sealed class PapiasDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Start and end are linked at both levels via LinkedFields.
		/// </summary>
		public PapiasDataType (string strName) : base (strName) {}
		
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
		/// The new instance of <see cref="PapiasDataType" />.
		/// </returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			PapiasDataType dataType = new PapiasDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		/// <inheritdoc />
		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2" }; }
		}

		/// <inheritdoc />
		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2" }; }
		}

		/// <inheritdoc />
		protected override string[] LinkedFields
		{
			// Each start field is listed next to its matching end field, covering both levels.
			get { return new string[] { 
										  "start-field1", "end-field1", 
										  "start-field2", "end-field2"}; }
		}
	}
}
