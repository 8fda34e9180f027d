/*
 * Builds a numeric comparison term from an operator expression followed by a text term. TryCreate
 * parses the term's text as a floating-point number and returns null when the text isn't a number.
 * The private constructor maps the operator to a DataTypeReferenceMatch. Conversion produces a
 * number reference query term that uses the fields and markup from the attributes.
 */
using System;
using System.Globalization;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Utility;

namespace Sytato.SearchEngine.Parser
{
	#region Class ComparisonTermQueryExpression
	internal sealed class ComparisonTermQueryExpression : TermQueryExpression
	{
		private readonly DataTypeReferenceMatch m_match;
		private readonly double m_fValue;

		public static ComparisonTermQueryExpression TryCreate(
			OperatorQueryExpression exprOperator, TextTermQueryExpression exprTerm, bool hasImpliedEnd)
		{
			double fValue;
			// The invariant culture fixes the decimal separator, so "2.5" parses as 2.5 whatever
			// the locale; NumberStyles.Float also accepts exponent forms such as "1e3".
			return double.TryParse(exprTerm.QuerySegment.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out fValue)
				? new ComparisonTermQueryExpression(exprOperator, exprTerm, fValue, hasImpliedEnd)
				: null;
		}

		public override QueryTerm ConvertToQueryTerm(QueryParserSettings settings)
		{
			return new DataTypeReferenceQueryTerm(
				CommonCoreDataTypes.Number.CreateReference(m_fValue),
				m_match,
				settings.MatchEquivalentReferences,
				GetFieldsFromAttributes(),
				GetMarkupFromAttributes());
		}

		private ComparisonTermQueryExpression(
			OperatorQueryExpression exprOperator, TextTermQueryExpression exprTerm, double fValue, bool hasImpliedEnd)
			: base(exprOperator.QuerySegment.Union(exprTerm.QuerySegment), null, hasImpliedEnd)
		{
			m_match = ConvertOperatorToMatch(exprOperator.Name, "exprOperator");
			m_fValue = fValue;
		}

		private static DataTypeReferenceMatch ConvertOperatorToMatch(OperatorName opName, string strParameterName)
		{
			switch (opName)
			{
				case OperatorName.LessThan:
					return DataTypeReferenceMatch.LessThan;
				case OperatorName.LessThanEqual:
					return DataTypeReferenceMatch.LessThanEqual;
				case OperatorName.GreaterThan:
					return DataTypeReferenceMatch.GreaterThan;
				case OperatorName.GreaterThanEqual:
					return DataTypeReferenceMatch.GreaterThanEqual;
				case OperatorName.Equal:
					return DataTypeReferenceMatch.Equal;
				// Any operator other than the five comparisons throws, naming the constructor's
				// operator parameter.
				default:
					throw new ArgumentOutOfRangeException(strParameterName);
			}
		}
	}
	#endregion
}
