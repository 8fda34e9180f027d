using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.SearchEngine;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// Adds fields to a query.
	/// </summary>
	/// <remarks>
	/// For text query terms, if they already specify fields then the new fields are intersected with the old fields. For example if
	/// the query term originally used the "title" and "abbreviation" fields and we add the "description" field then the new query
	/// term will match only when one of the original fields plus the "description" field are matched.
	/// </remarks>
	public sealed class FieldApplier : QueryTreeTransformerBase
	{
		private readonly IEnumerable<string> m_seqFields;
		private readonly QueryTermFieldMatch m_matchTermField;

		public FieldApplier(string strField)
		{
			m_seqFields = strField.Enumerate();
			m_matchTermField = QueryTermFieldMatch.All;
		}

		public FieldApplier(IEnumerable<string> seqFields, QueryTermFieldMatch matchTermField)
		{
			// The fields are copied here so that later changes to the caller's sequence do not
			// affect the fields added to terms.
			m_seqFields = seqFields.ToList();
			m_matchTermField = matchTermField;
		}

		protected override QueryTerm TransformTextTerm(TextQueryTerm termOriginal, IEnumerable<QueryTerm> seqAncestors) =>
			AddField(termOriginal, (t, f) => new TextQueryTerm(t, f, t.Markup));

		protected override QueryTerm TransformDataTypeReferenceTerm(DataTypeReferenceQueryTerm termOriginal,
			IEnumerable<QueryTerm> seqAncestors) =>
				AddField(termOriginal, (t, f) => new DataTypeReferenceQueryTerm(t.Reference, t.Match, t.MatchEquivalentReferences, f, t.Markup));

		protected override QueryTerm TransformExtensionTerm(ExtensionQueryTerm termOriginal, IEnumerable<QueryTerm> seqAncestors)
		{
			if (termOriginal is RawExtensionQueryTerm rawExtensionTerm)
				return AddField(rawExtensionTerm, (t, f) => new RawExtensionQueryTerm(t.NameTerm, t.Data, t.Terms, f, t.Markup));
			if (termOriginal is LabelExtensionQueryTerm labelExtensionTerm)
				return AddField(labelExtensionTerm, (t, f) => new LabelExtensionQueryTerm(t.Name, t.Data, t.Pattern, f, t.Markup));
			// Extension terms of any other kind pass through unchanged, because only these two
			// kinds can be rebuilt with new fields.
			return termOriginal;
		}

		private T AddField<T>(T term, Func<T, IEnumerable<QueryTermFields>, T> fnCreateTerm)
			where T : PostingQueryTerm
		{
			// A term is left unchanged only when this applier matches All and every new field
			// already appears in an existing All-match field group; otherwise a new group is
			// appended, which narrows the term further.
			if (term.Fields == null || m_matchTermField != QueryTermFieldMatch.All || !m_seqFields.All(strField =>
				term.Fields.Any(f => f.Match == QueryTermFieldMatch.All && f.FieldNames.Contains(strField))))
			{
				// Existing field groups are kept and the new group is added after them, so the
				// term must satisfy both the old and the new fields; a null Fields list starts
				// empty.
				var fieldList = new List<QueryTermFields>(term.Fields.EmptyIfNull()) { new QueryTermFields(m_seqFields, m_matchTermField) };
				// QueryTerm.Replace is given the rebuilt term, which keeps every property except
				// Fields from the original.
				return (T)QueryTerm.Replace(term, fnCreateTerm(term, fieldList).Enumerate());
			}
			return term;
		}
	}
}
