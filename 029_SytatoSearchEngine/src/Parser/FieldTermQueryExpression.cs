namespace Sytato.SearchEngine.Parser
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Text.RegularExpressions;
	using DataTypes;
	using DataTypes.Morph;
	using Globalization;
	using JetBrains.Annotations;
	using Utility;

	/// <summary>
	/// Represents a non-extension term that can have a single character property applied to it.
	/// Ex.: lemma:epi
	/// </summary>
	internal sealed class FieldTermQueryExpression : TermQueryExpression
	{
		private const string c_strLemma = "lemma";
		private const string c_strRoot = "root";

		private readonly TermQueryExpression m_exprTerm;
		private List<string> m_listFieldNames;

		/// <summary>
		/// This is set only by DoConvertToQueryTerm, so GetCompleterContexts must convert before it
		/// reads it.
		/// </summary>
		private TermQueryExpression m_preparedExpression; // cached value of query expression with applied attributes
		private QueryTerm m_termConverted;

		public FieldTermQueryExpression(FieldTermQueryExpression exprField, TextTermQueryExpression exprText, bool hasImpliedEnd) : base(exprField.QuerySegment.Union(exprText.QuerySegment), null, true)
		{
			m_listFieldNames = exprField.m_listFieldNames.ToList();
			// The text part's segment is widened to include the appended text, while the field
			// names and attributes stay those of the earlier field expression.
			m_exprTerm = new TextTermQueryExpression(exprField.m_exprTerm.QuerySegment.Union(exprText.QuerySegment), exprField.m_exprTerm.Attributes, hasImpliedEnd);
		}

		/// <summary>
		/// "field:term" as the colon operator joins them; a term that already has fields ("a:b:term")
		/// keeps them after this one.
		/// </summary>
		public FieldTermQueryExpression(TextTermQueryExpression exprField, TermQueryExpression exprTerm, bool isColon) : base(exprField.QuerySegment.Union(exprTerm.QuerySegment), null, exprTerm.HasImpliedEnd)
		{
			var exprFieldTerm = exprTerm as FieldTermQueryExpression;
			m_listFieldNames = new List<string> { exprField.QuerySegment.ToString() };
			if (exprFieldTerm != null)
				m_listFieldNames.AddRange(exprFieldTerm.m_listFieldNames);
			m_exprTerm = exprFieldTerm != null ? exprFieldTerm.m_exprTerm : exprTerm;
		}

		public override ReadOnlyCollection<CompleterContext> GetCompleterContexts(QueryParserSettings settings)
		{
			// Apply attributes to the query term
			ConvertToQueryTerm(settings);

			return ListUtility.CreateReadOnlyCollection(new CompleterContext[] { new TextCompleterContext(m_listFieldNames, m_preparedExpression.QuerySegment.ToString(), m_preparedExpression.QuerySegment, QuerySegment) });
		}

		public override QueryTerm ConvertToQueryTerm(QueryParserSettings settings)
		{
			// Conversion changes state: it resolves field names and adds attributes to m_exprTerm.
			// Caching keeps a second call from adding them again.
			return m_termConverted ?? (m_termConverted = DoConvertToQueryTerm(settings));
		}

		/// <summary>
		/// Converts non-wildcard reference fields into reference query terms.
		/// </summary>
		/// <param name="assumedMorphology">The assumed morphology to use for converting morphologies labeled xx.</param>
		/// <param name="matchEquivalentReferences">Whether or not to include equivalent references.</param>
		/// <param name="culture">The culture used to parse the reference.</param>
		/// <returns>A DataTypeReferenceQueryTerm or null.</returns>
		internal DataTypeReferenceQueryTerm TryConvertToReference([CanBeNull] AssumedMorphology assumedMorphology, bool matchEquivalentReferences, Culture culture)
		{
			MorphDataType actualMorphology;
			return TryConvertToReference(assumedMorphology, matchEquivalentReferences, culture, out actualMorphology);
		}

		/// <summary>
		/// Converts non-wildcard reference fields into reference query terms.
		/// </summary>
		/// <param name="assumedMorphology">The assumed morphology to use for converting morphologies labeled xx.</param>
		/// <param name="matchEquivalentReferences">Whether or not to include equivalent references.</param>
		/// <param name="culture">The culture used to parse the reference.</param>
		/// <param name="actualMorphology">The actualMorphology that was found to match, if any.
		/// <remarks>This is to get around the fact that there may be multiple matching morphologies, but we only return one.
		/// For example, if the client assumes Hebrew and this is a Greek referencez, we should pick the Greek morphology. Because
		/// we only return one, there is no way to tell which one.</remarks>
		/// </param>
		/// <returns>A DataTypeReferenceQueryTerm or null.</returns>
		internal DataTypeReferenceQueryTerm TryConvertToReference([CanBeNull] AssumedMorphology assumedMorphology, bool matchEquivalentReferences, Culture culture, out MorphDataType actualMorphology)
		{
			actualMorphology = null;
			if (assumedMorphology == null)
				return null;

			var localizedStrings = LocalizedStrings.Create(culture);
			// The localized keyword is tried before the invariant one. "lemma" takes precedence
			// over "root" when both are present.
			int intKeywordIndex = m_listFieldNames.IndexOf(localizedStrings.QueryExpressionLemma);
			if (intKeywordIndex == -1) intKeywordIndex = m_listFieldNames.IndexOf(c_strLemma);

			bool blnIsLemma = intKeywordIndex != -1;

			if (!blnIsLemma)
			{
				intKeywordIndex = m_listFieldNames.IndexOf(localizedStrings.QueryExpressionRoot);
				if (intKeywordIndex == -1) intKeywordIndex = m_listFieldNames.IndexOf(c_strRoot);
			}

			if (intKeywordIndex != -1)
			{
				// Field names after the keyword are treated as part of the reference. For
				// "lemma:g:lorvinix", "g" is rejoined to give "g:lorvinix".
				string strPrefixReference = m_listFieldNames.Skip(intKeywordIndex + 1).Join(":");
				string strText = m_exprTerm.QuerySegment.ToString();
				string strReferenceFormatted = strPrefixReference.Length == 0 ? strText : strPrefixReference + ":" + strText;
				// A value wrapped in quotes is unquoted, but only when there is content between
				// the quotes. A lone pair of quotes stays as it is.
				if (strReferenceFormatted.Length > 2 && strReferenceFormatted[0] == '"' && strReferenceFormatted.EndsWith('"'))
					strReferenceFormatted = strReferenceFormatted.Substring(1, strReferenceFormatted.Length - 2);

				TextScript scriptInfo = TextScriptUtility.GetTextScript(strReferenceFormatted);
				// The morphology comes from the script of the text, so the assumed morphology only
				// supplies candidates.
				actualMorphology = assumedMorphology.GetMorphologyForTextScript(scriptInfo);
				if (actualMorphology != null)
				{
					DataType kind = blnIsLemma ? CommonGenericDataTypes.Lemma : CommonGenericDataTypes.Root;
					DataTypeReference reference = kind.GetFormatInfo(culture).ParseReference(strReferenceFormatted, new ParseReferenceSettings { Context = actualMorphology });

					if (reference != null)
					{
						IEnumerable<QueryTermFields> fieldsFromAttributes = null;

						// Field names before the keyword become required fields of the reference
						// term.
						var prefixFieldNames = m_listFieldNames.Take(intKeywordIndex).ToList();
						if (prefixFieldNames.Count > 0)
							fieldsFromAttributes = new[] { new QueryTermFields(prefixFieldNames, QueryTermFieldMatch.RequireAll) };

						// A wildcard reference matches generally; otherwise the match is specific.
						return new DataTypeReferenceQueryTerm(reference, reference.HasWildcard ? DataTypeReferenceMatch.General : DataTypeReferenceMatch.Specific, matchEquivalentReferences, fieldsFromAttributes, GetMarkupFromAttributes());
					}
				}
			}

			return null;
		}

		public bool HasNumericTextTerm()
		{
			// Any field name made only of digits marks this as plain text, since such a prefix is
			// not a real field.
			return m_exprTerm is TextTermQueryExpression && m_listFieldNames.Any(strFieldName => Regex.IsMatch(strFieldName, "^\\d+$"));
		}

		private QueryTerm DoConvertToQueryTerm(QueryParserSettings settings)
		{
			if (settings.FieldNameResolver != null)
				m_listFieldNames = m_listFieldNames.Select(x => settings.FieldNameResolver.ResolveField(x)).ToList();

			if (HasNumericTextTerm())
			{
				// Numeric prefixes are searched as plain text over the whole segment, colon
				// included.
				TextTermQueryExpression expression = new TextTermQueryExpression(QuerySegment, Attributes, true);
				m_preparedExpression = expression;
				return expression.ConvertToQueryTerm(settings);
			}
			
			m_preparedExpression = m_exprTerm;

			{
				DataTypeReferenceQueryTerm query = TryConvertToReference(settings.AssumedMorphology, settings.MatchEquivalentReferences, settings.Culture);
				if (query != null)
					return query;
			}

			{
				// Now try to match a language alias
				var enumFieldNames = m_listFieldNames.AsEnumerable();
				foreach (string strFieldName in enumFieldNames)
				{
					string strLanguageName = LanguageAliases.ConvertAliasToLanguage(strFieldName, settings.Culture);
					if (strLanguageName != null)
					{
						// Only the first alias found is used as a language. Any other aliases stay
						// in the list and become ordinary fields.
						enumFieldNames = enumFieldNames.Where(x => x != strFieldName);
						m_exprTerm.AddAttributes(TermAttributes.CreateLanguage(strLanguageName));
						break;
					}
				}

				// At this point, any remaining fields are actual fields
				if (enumFieldNames.Any())
					m_exprTerm.AddAttributes(TermAttributes.CreateField(new QueryTermFields(enumFieldNames, QueryTermFieldMatch.RequireAll)));
			}

			return m_exprTerm.ConvertToQueryTerm(settings);
		}

		protected override void OnAddAttributes(TermAttributes taNew)
		{
			// Attributes are forwarded to the inner term, because that term produces the final
			// query term.
			m_exprTerm.AddAttributes(taNew);
		}
	}
}
