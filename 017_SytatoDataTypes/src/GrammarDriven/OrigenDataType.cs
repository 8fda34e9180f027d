namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// A data type for Origen references. The format is very loosely 
	/// based on the common format used to express verse references in this
	/// collection of documents. Each text in this collection has been
	/// divided into numbered sections; a typical reference format would
	/// be "20.3.20.1.4" to mean book 20, page 3, section 20, paragraph 1,
	/// point 4.
	/// </summary>
	public sealed class OrigenDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Uses the base behaviour throughout, with four hierarchy levels and no custom parsing or
		/// rendering.
		/// </summary>
		public OrigenDataType (string strName) : base (strName) {}
		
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
		/// The new instance of <see cref="OrigenDataType" />.
		/// </returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			OrigenDataType dataType = new OrigenDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		/// <inheritdoc />
		protected override string[] StartHierarchy
		{
			// The order of these names sets the level order; it must stay in step with
			// EndHierarchy.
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
