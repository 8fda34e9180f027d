namespace Sytato.DataTypes.GrammarDriven
{
	using System;
	using Sytato.DataTypes;
	using System.Collections.Generic;

	/// <summary>
	/// Data type for JosephusWhisonDataType.
	/// </summary>
	public sealed class JosephusWhistonDataType : GrammarDrivenDataTypeBase
	{
		#region Construction and Initialization
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="strName"></param>
		public JosephusWhistonDataType(string strName)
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
			var dt = new JosephusWhistonDataType(strName);
			dt.Initialize();
			return dt;
		}
		#endregion

		#region GrammarDrivenDataTypeBase Overrides
		/// <summary>
		/// Start hierarchy.
		/// </summary>
		protected override string[] StartHierarchy => new string[] { "start-field1", "start-field2", "start-field3", "start-field4" };

		/// <summary>
		/// End hierarchy.
		/// </summary>
		protected override string[] EndHierarchy => new string[] { "end-field1", "end-field2", "end-field3", "end-field4" };

		/// <summary>
		/// Linked fields.
		/// </summary>
		protected override string[] LinkedFields => new string[] { "start-field3", "end-field3", "start-field4", "end-field4" };

		/// <summary>
		/// Determines names of fields that must have the same index values.
		/// </summary>
		protected override string[] ConsistentFields => new string[] { "book-chap", "chap-par", "book-par", "preface-par" };

		/// <summary>
		/// Determines the render case for the given point.
		/// </summary>
		/// <param name="point">Point.</param>
		/// <returns>Render case for the given point.</returns>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			// Only the full four-value point of work 1 gets the "life" render case. Shorter points
			// use the base case.
			if (point.Values.Count == 4 && point.Values[0] == 1)
				return "life";
			return base.DeterminePointRenderCase(point);
		}

		/// <summary>
		/// Determines the content type of the parse context.
		/// </summary>
		/// <remarks>
		/// Primarily used to detect passages within Life and Apion
		/// as special cases.  These cases exist for parsing and
		/// cross references.
		/// </remarks>
		/// <param name="context">Parse context.</param>
		/// <returns>Type of parse context.</returns>
		protected override string DetermineParseContextType(Object context)
		{
			NumericHierarchyReference nhr = context as NumericHierarchyReference;
			if (null == nhr)
				return base.DetermineParseContextType(context);

			// Attempt to base the suffix off of the book portion of the EndPoint so
			// that we only end up translating full book selections.
			NumericHierarchyReferencePointValueCollection phrpvc = nhr.EndPoint.Values;
			// Any point whose first value is 4 is treated as Apion, except when the end point has
			// exactly three values. An empty end point skips both checks, which keeps the index
			// read from failing.
			if ((0 != phrpvc.Count) && (3 != phrpvc.Count) && (4 == phrpvc.ToArray()[0]))
			{
				// Apion
				return "apion-" + base.DetermineParseContextType(context);
			}
			else if ((1 == phrpvc.Count || 4 == phrpvc.Count) && 1 == phrpvc.ToArray()[0])
			{
				// If we find Life explicitly/implicitly, prepend that onto the context
				// type suffix.  Helps with parsing.
				return "life-" + base.DetermineParseContextType(context);
			}

			// All done.
			return base.DetermineParseContextType(context);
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

			// Same rule as the Loeb type, but applied to the fourth level: a Life citation ending
			// in an Arabic 1 scores 80 instead of 100.
			if (fields.ContainsKey("start-field1") && (fields["start-field1"].Original == "Life") &&
				fields.ContainsKey("start-field4"))
			{
				GrammarParsingResult spgpr = fields["start-field4"];
				if ((spgpr.NumericValue == 1) && (spgpr.NumberStyle == NumberStyle.Arabic))
				{
					nScore = 80;
				}
			}

			// The end point is checked on its own. Either end matching gives 80, and both matching
			// still gives 80.
			if (fields.ContainsKey("end-field1") && (fields["end-field1"].Original == "Life") &&
				fields.ContainsKey("end-field4"))
			{
				GrammarParsingResult spgpr = fields["end-field4"];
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
