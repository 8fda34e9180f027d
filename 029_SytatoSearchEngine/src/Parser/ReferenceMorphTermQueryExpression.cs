/*
 * Builds a query term from an optional reference expression followed by text expressions that may
 * be readings in a morph data type. With an assumed morphology only that one is tried; otherwise
 * every morph data type is tried and each one yielding a term is kept, joined through
 * MultiQueryTerm. When nothing yields a term, the expressions are turned back into plain text
 * terms.
 */
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.SearchEngine.Parser
{
	internal sealed class ReferenceMorphTermQueryExpression : TermQueryExpression
	{
		/// <summary>
		/// The segment is the union of the reference's and the morph's segments, and the attributes
		/// come from the reference; with no reference, the morph's segment alone and null
		/// attributes are used.
		/// </summary>
		public ReferenceMorphTermQueryExpression(FieldTermQueryExpression exprReference, TextTermQueryExpression exprMorph, bool hasImpliedEnd)
			: base(exprReference == null ? exprMorph.QuerySegment : exprReference.QuerySegment.Union(exprMorph.QuerySegment), exprReference == null ? null : exprReference.Attributes, hasImpliedEnd)
		{
			m_exprReference = exprReference;
			m_listMorphExpressions = new List<TextTermQueryExpression>() { exprMorph };
		}

		public ReferenceMorphTermQueryExpression(FieldTermQueryExpression exprReference, MultiTermQueryExpression exprMultiMorph, bool hasImpliedEnd)
			: base(exprReference == null ? exprMultiMorph.QuerySegment : exprReference.QuerySegment.Union(exprMultiMorph.QuerySegment), exprReference == null ? null : exprReference.Attributes, hasImpliedEnd)
		{
			m_exprReference = exprReference;
			m_listMorphExpressions = new List<TextTermQueryExpression>();

			m_listMorphExpressions.AddRange(exprMultiMorph.Expressions.Cast<TextTermQueryExpression>());
		}

		public override QueryTerm ConvertToQueryTerm(QueryParserSettings settings)
		{
			// An assumed morphology was specified, so use that
			if(settings.AssumedMorphology != null)
			{
				// In the case with an assumed morphology, do not ignore the morphs the user may have forced us to specify
				return TryParseReferenceTermForMorph(settings, settings.AssumedMorphology, false);
			}

            // Otherwise, hunt for the successful morph to apply to the terms.
            List<QueryTerm> listTerms = new List<QueryTerm>(DataTypes.DataTypeUtility.GetMorphDataTypes().Select(dt => TryParseReferenceTermForMorph(settings, AssumedMorphology.Create(dt), true)).WhereNotNull());

            // No matches found, so all that we had was text
            if(listTerms.Count == 0)
            {
                // Reached when, for every morph data type, the reference failed to parse or no
                // term came out.
                return ConvertToQueryTermAsText(settings);
            }

            return ConvertListToTerm(listTerms, l => new MultiQueryTerm(l));
        }

		/// <summary>
		/// With bRequireSuccessfulParse this returns null instead of a fallback, so the caller's
		/// search over morph types drops this morph; without it, a failed reference falls back to
		/// text and a reference with no morph matches is returned alone.
		/// </summary>
		private QueryTerm TryParseReferenceTermForMorph(QueryParserSettings settings, AssumedMorphology overrideAssumedMorphology, bool bRequireSuccessfulParse)
		{
			QueryTerm termReference = null;

			MorphDataType foundMorph = null;
			if(m_exprReference != null)
			{
				termReference = m_exprReference.TryConvertToReference(overrideAssumedMorphology, settings.MatchEquivalentReferences, settings.Culture, out foundMorph);
			}

			// Morphing text that looks like a reference, it will be pruned away if it doesn't have a match
			if(m_exprReference != null && termReference == null)
			{
				if(bRequireSuccessfulParse)
				{
					return null;
				}

				return ConvertToQueryTermAsText(settings);
			}

			List<QueryTerm> listTerms = new List<QueryTerm>();

			// A morph found while parsing the reference wins over the assumed one; if neither
			// gives a morph, no morph terms are built.
			MorphDataType morph = foundMorph ?? overrideAssumedMorphology.GetSingleMorphologyOrDefault();
			if(morph != null)
			{
				DataTypeFormatInfo infoMorph = morph.GetFormatInfo(settings.Culture);

				// Each text expression is parsed greedily on its own; ones that don't parse are
				// skipped rather than failing the whole term.
				listTerms.AddRange(m_listMorphExpressions.Select(e => ((MorphDataTypeFormatInfo)infoMorph).ParseReferenceGreedy(e.QuerySegment.ToString())).WhereNotNull().Select(r => (QueryTerm)new DataTypeReferenceQueryTerm(r, DataTypeReferenceMatch.NarrowIntersect, settings.MatchEquivalentReferences, GetFieldsFromAttributes(), GetMarkupFromAttributes())));
			}

			QueryTerm termMorphed = ConvertListToTerm(listTerms, l => new MultiQueryTerm(l));

			if(termReference != null)
			{
				if(termMorphed != null)
				{
					// Both parts matched, so the reference and morph terms are joined with
					// AndEquals.
					return new AndEqualsQueryTerm(termReference, termMorphed);
				}
				else if(!bRequireSuccessfulParse)
				{
					return termReference;
				}
				return null;
			}

			return termMorphed;
		}

		private QueryTerm ConvertToQueryTermAsText(QueryParserSettings settings)
		{
			IEnumerable<TermQueryExpression> exprList = m_listMorphExpressions;
			if(m_exprReference != null)
			{
				// The reference and the first morph text merge back into one field term, and the
				// remaining texts follow unchanged.
				exprList = exprList.Skip(1).Prepend(new FieldTermQueryExpression(m_exprReference, m_listMorphExpressions.First(), true));
			}

			return MultiTermQueryExpression.ConvertToQueryTerm(exprList, settings);
		}

		private readonly FieldTermQueryExpression m_exprReference;
		private readonly List<TextTermQueryExpression> m_listMorphExpressions;
	}
}
