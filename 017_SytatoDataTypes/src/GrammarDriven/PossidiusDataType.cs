namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// A data type for the Possidius references. Reference format is
	/// exactly similar to the PhiloDataType.
	/// </summary>
	public sealed class PossidiusDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Same three levels as PhiloDataType, without the linked or consistent fields.
		/// </summary>
		public PossidiusDataType (string strName) : base (strName) {}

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
		/// The new instance of <see cref="PossidiusDataType" />.
		/// </returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			PossidiusDataType dataType = new PossidiusDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		/// <inheritdoc />
		protected override string[] StartHierarchy
		{
			// The end list must mirror these levels.
			get { return new string[] { "start-field1", "start-field2", "start-field3" }; }
		}

		/// <inheritdoc />
		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3" }; }
		}
	}
}
