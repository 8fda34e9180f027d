namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// A data type for Philo Yonge references. The format is identical
	/// to the PhiloDataType, except in that the first and second 
	/// fields are merged.
	/// </summary>
	public sealed class PhiloYongeDataType : GrammarDrivenDataTypeBase
	{
		/// <inheritdoc />
		protected override string DeterminePointRenderCase(
			NumericHierarchyReferencePoint point)
		{
			// Exactly two values with 51 first gets its own case, "app2", in place of the base
			// case.
			if (point.Values.Count == 2 && point.Values[0] == 51)
				return "app2";

			return base.DeterminePointRenderCase (point);
		}

		/// <inheritdoc />
		protected override int ScoreDetectResult(GrammarParsingResult result)
		{
			// A fixed score, whatever the parse result, sets how this type ranks against others
			// when detecting the format.
			return 80;
		}
		
		public PhiloYongeDataType (string strName) : base (strName) {}
		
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
		/// The new instance of <see cref="PhiloYongeDataType" />.
		/// </returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			PhiloYongeDataType dataType = new PhiloYongeDataType(strName);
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
			// Only the third level is linked, since the first two are merged.
			get { return new string[] { "start-field3", "end-field3"}; }
		}

		/// <inheritdoc />
		protected override string[] ConsistentFields
		{
			get { return new string[] {"book-par"}; }
		}
	}
}
