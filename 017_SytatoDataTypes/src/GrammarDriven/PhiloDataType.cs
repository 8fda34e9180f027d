namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// A data type for Philo references. The format is very loosely 
	/// based on the common format used to express verse references in this
	/// collection of documents. Each text in this collection has been
	/// divided into numbered sections; a typical reference format would
	/// be "20.3.20.1.4" to mean book 20, page 3, section 20, paragraph 1,
	/// point 4.
	/// </summary>
	public sealed class PhiloDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Three levels with linked second and third fields, and a book-par consistency field.
		/// </summary>
		public PhiloDataType (string strName) : base (strName) {}
		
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
		/// The new instance of <see cref="PhiloDataType" />.
		/// </returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			PhiloDataType dataType = new PhiloDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		/// <inheritdoc />
		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2", "start-field3" }; }
		}

		/// <inheritdoc />
		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3" }; }
		}

		/// <inheritdoc />
		protected override string[] LinkedFields
		{
			// Only the second and third levels are linked; the first level is free.
			get { return new string[] { "start-field2", "end-field2", 
										  "start-field3", "end-field3"}; }
		}

		/// <inheritdoc />
		protected override string[] ConsistentFields
		{
			get { return new string[] {"book-par"}; }
		}
	}
}
