namespace Sytato.DataTypes.GrammarDriven
{
	using Sytato.DataTypes;
	using System.Collections.Generic;

	/// <summary>
	/// Data type for Josephus Loeb.
	/// </summary>
	public sealed class JosephusLoebDataType : GrammarDrivenDataTypeBase
	{
		#region Construction and Initialization
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="strName"></param>
		public JosephusLoebDataType(string strName) : base(strName)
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
			var dt = new JosephusLoebDataType(strName);
			dt.Initialize();
			return dt;
		}
		#endregion

		#region GrammarDrivenDataTypeBase Overrides
		/// <summary>
		/// Start hierarchy.
		/// </summary>
		protected override string[] StartHierarchy => new string[] { "start-field1", "start-field2", "start-field3" };

		/// <summary>
		/// End hierarchy.
		/// </summary>
		protected override string[] EndHierarchy => new string[] { "end-field1", "end-field2", "end-field3" };

		/// <summary>
		/// Linked fields.
		/// </summary>
		protected override string[] LinkedFields => new string[] { "start-field2", "end-field2", "start-field3", "end-field3" };

		/// <summary>
		/// Determines names of fields that must have the same index values.
		/// </summary>
		protected override string[] ConsistentFields => new string[] { "book-par" };

		/// <summary>
		/// Determines the render case for the given point.
		/// </summary>
		/// <param name="point">Point.</param>
		/// <returns>Render case for the given point.</returns>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			// A full three-value point whose first value is 1 is rendered with the "life" case.
			// Shorter points fall back to the base case.
			if (point.Values.Count == 3 && point.Values[0] == 1)
				return "life";
			return base.DeterminePointRenderCase(point);
		}

		/// <summary>
		/// Scores a detect result.
		/// </summary>
		/// <param name="result">Detect result.</param>
		/// <returns>Result score.</returns>
		protected override int ScoreDetectResult(GrammarParsingResult result)
		{
			Dictionary<string, GrammarParsingResult> fields = result.Fields;
			int nScore = 100;

			// The citation is scored down to 80 when the work is typed as "Life" and the last
			// level is an Arabic 1, on either end. This lets a competing parse outrank it. The
			// match on "Life" is exact and case-sensitive.
			if (fields.ContainsKey("start-field1") && (fields["start-field1"].Original == "Life") &&
				fields.ContainsKey("start-field3"))
			{
				GrammarParsingResult spgpr = fields["start-field3"];
				if ((spgpr.NumericValue == 1) && (spgpr.NumberStyle == NumberStyle.Arabic))
				{
					nScore = 80;
				}
			}

			// This check is separate from the start check and sets the same score, so matching
			// both ends still gives 80, not a lower score.
			if (fields.ContainsKey("end-field1") && (fields["end-field1"].Original == "Life") &&
				fields.ContainsKey("end-field3"))
			{
				GrammarParsingResult spgpr = fields["end-field3"];
				if ((spgpr.NumericValue == 1) && (spgpr.NumberStyle == NumberStyle.Arabic))
				{
					nScore = 80;
				}
			}

			return nScore;
		}
		#endregion
	}
}
