/*
 * Turns a lemma expression paired with one or more morphology expressions into a query term.
 * ConvertToQueryTerm either uses the morphology set in the settings or tries every morph data
 * type, and for each it calls TryParseLemmaMorph. When nothing parses, ConvertToQueryTermAsText
 * treats the pieces as ordinary text terms. The lemma expression may be null, and then only the
 * morph expressions are parsed.
 */
namespace Sytato.SearchEngine.Parser
{
    using System.Collections.Generic;
    using System.Linq;

    using Sytato.DataTypes;
    using Sytato.DataTypes.Morph;
    using Sytato.Utility;

    internal sealed class LemmaMorphTermQueryExpression : TermQueryExpression
    {
        private readonly FieldTermQueryExpression m_exprLemma;
        /// <summary>
        /// Holds one element when built from a single text expression, or every element of a
        /// multi-term expression.
        /// </summary>
        private readonly List<TextTermQueryExpression> m_listMorphExpressions;

        public LemmaMorphTermQueryExpression(FieldTermQueryExpression exprLemma, TextTermQueryExpression exprMorph)
            : base(
                exprLemma == null ? exprMorph.QuerySegment : exprLemma.QuerySegment.Union(exprMorph.QuerySegment),
                exprLemma == null ? null : exprLemma.Attributes)
        {
            m_exprLemma = exprLemma;
            m_listMorphExpressions = new List<TextTermQueryExpression> { exprMorph };
        }

        public LemmaMorphTermQueryExpression(FieldTermQueryExpression exprLemma, MultiTermQueryExpression exprMultiMorph)
            : base(
                exprLemma == null ? exprMultiMorph.QuerySegment : exprLemma.QuerySegment.Union(exprMultiMorph.QuerySegment),
                exprLemma == null ? null : exprLemma.Attributes)
        {
            m_exprLemma = exprLemma;
            m_listMorphExpressions = new List<TextTermQueryExpression>();
            // Cast is enumerated by AddRange, so any element that is not a TextTermQueryExpression
            // throws InvalidCastException here.
            m_listMorphExpressions.AddRange(exprMultiMorph.Expressions.Cast<TextTermQueryExpression>());
        }

        public override QueryTerm ConvertToQueryTerm(QueryParserSettings settings)
        {
            if (settings.Morphology != null)
            {
                // The call runs in lenient mode, so an unresolvable lemma already falls back to
                // text inside it. A null result, meaning no lemma and no parsed morph text, falls
                // back here as well.
                return TryParseLemmaMorph(settings, settings.Morphology, false) ?? ConvertToQueryTermAsText(settings);
            }
            else
            {
                var listMorphDts = DataTypeUtility.GetMorphDataTypes();

                // With no configured morphology, each morph data type is tried in strict mode and
                // only the ones that parse contribute. For example, if two of them parse, the
                // result combines both terms.
                var listTerms = new List<QueryTerm>(
                    listMorphDts.Select(dt => TryParseLemmaMorph(settings, dt, true)).WhereNotNull());

                if (listTerms.Count == 0)
                {
                    return ConvertToQueryTermAsText(settings);
                }
                else
                {
                    return ConvertListToTerm(listTerms, l => new MultiQueryTerm(l));
                }
            }
        }

        private QueryTerm TryParseLemmaMorph(QueryParserSettings settings, MorphDataType dtMorph, bool bRequireSuccessfulParse)
        {
            QueryTerm termLemmaRef = null;
            if (m_exprLemma != null)
            {
                termLemmaRef = m_exprLemma.TryConvertToLemmaReference(dtMorph);
            }

            // A lemma was given but does not resolve for this data type.
            if (m_exprLemma != null && termLemmaRef == null)
            {
                if (bRequireSuccessfulParse)
                {
                    return null;
                }
                else
                {
                    return ConvertToQueryTermAsText(settings);
                }
            }

            var infoMorph = dtMorph.GetFormatInfo(Globalization.Culture.Current);

            // Each morph text is parsed greedily, and text that does not parse is dropped. Each
            // match becomes a NarrowIntersect reference that carries the fields and markup from
            // the attributes.
            var listLemmaMorphRefs = new List<QueryTerm>(
                m_listMorphExpressions
                    .Select(e => ((MorphDataTypeFormatInfo) infoMorph).ParseReferenceGreedy(e.QuerySegment.ToString()))
                        .WhereNotNull()
                            .Select(r => new DataTypeReferenceQueryTerm(r, DataTypeReferenceMatch.NarrowIntersect, GetFieldsFromAttributes(), GetMarkupFromAttributes())));

            // This can be null, and the branches below handle that case.
            var termLemmaMorphRefs = ConvertListToTerm(listLemmaMorphRefs, l => new MultiQueryTerm(l));

            if (termLemmaRef != null)
            {
                if (termLemmaMorphRefs != null)
                {
                    return new AndEqualsQueryTerm(termLemmaRef, termLemmaMorphRefs);
                }
                else
                {
                    // The lemma resolved but no morph text parsed. Lenient mode keeps the lemma
                    // alone, while strict mode rejects this data type.
                    if (!bRequireSuccessfulParse)
                    {
                        return termLemmaRef;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            else
            {
                // Without a lemma, the morph references are the whole result, which may be null.
                return termLemmaMorphRefs;
            }
        }

        private QueryTerm ConvertToQueryTermAsText(QueryParserSettings settings)
        {
            var listExprs = m_listMorphExpressions.Cast<TermQueryExpression>();

            IEnumerable<TermQueryExpression> listTerms;

            if (m_exprLemma != null)
            {
                // The lemma is fused with the first morph expression, and the rest follow. For
                // example, lemma L with morphs A and B gives [Field(L, A), B].
                listTerms = listExprs.Skip(1)
                    .Prepend(new FieldTermQueryExpression(m_exprLemma, m_listMorphExpressions.First()));
            }
            else
            {
                listTerms = listExprs;
            }

            return MultiTermQueryExpression.ConvertToQueryTerm(listTerms, settings);
        }
    }
}
