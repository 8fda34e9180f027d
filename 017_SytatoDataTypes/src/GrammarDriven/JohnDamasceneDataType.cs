namespace Sytato.DataTypes.GrammarDriven
{
	using Sytato.DataTypes;

	/// <summary>
	/// Data type for John Damscene
	/// </summary>
	public sealed class JohnDamasceneDataType : GrammarDrivenDataTypeBase
	{
		#region Construction and Initialization
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="strName"></param>
		public JohnDamasceneDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Factory method.
		/// </summary>
		/// <param name="dtm"></param>
		/// <param name="strName"></param>
		public new static DataType Create(DataTypeManager dtm, string strName)
		{
			// Initialize has to run before the instance is returned, because the factory is the
			// path used to create the type.
			var dt = new JohnDamasceneDataType(strName);
			dt.Initialize();
			return dt;
		}
		#endregion

		#region GrammarDrivenDataTypeBase Overrides
		/// <summary>
		/// Start hierarchy.
		/// </summary>
		protected override string[] StartHierarchy => new[] {
			"start-field1",
			"start-field2",
			"start-field3"
		};

		/// <summary>
		/// End hierarchy.
		/// </summary>
		protected override string[] EndHierarchy => new[] {
			"end-field1",
			"end-field2",
			"end-field3"
		};
		#endregion
	}
}
