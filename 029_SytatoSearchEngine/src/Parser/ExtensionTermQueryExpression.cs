namespace Sytato.SearchEngine.Parser
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using DataTypes;
	using DataTypes.Specific;
	using Utility;

	/// <summary>Represents an extension term in a sytato: link or LQL query.</summary>
	internal sealed class ExtensionTermQueryExpression : TermQueryExpression
	{
		private readonly List<QueryExpression> m_expressions;

		public ExtensionTermQueryExpression(GroupedQueryToken token, List<QueryExpression> expressions) : base(token)
		{
			m_expressions = expressions;
		}

		public override ReadOnlyCollection<CompleterContext> GetCompleterContexts(QueryParserSettings settings)
		{
			var list = new List<CompleterContext>();
			if (!HasImpliedEnd)
				return list.ToReadOnlyCollection();

			// There must be at least one term in the extension term
			if (m_expressions.Count == 0)
				return list.ToReadOnlyCollection();
			
			// If there's more than one term in the extension term then simply return completions for the last one
			if (m_expressions.Count > 1)
				return m_expressions.Last().GetCompleterContexts(settings);

			// There's a single term in the extension term so we can show completions for either
			// the extension name, or extension body (but not both). If there's no opening brace
			// then show the current token for the extension name, otherwise show the rest of the
			// token for the extension body.
			var terms = ConvertExpressionsToTerms(settings);
			if (terms.Count == 0)
				return list.ToReadOnlyCollection();
			
			// Only a plain text first term can serve as an extension name. Any other kind of term
			// yields no completions.
			if (!(terms[0] is TextQueryTerm))
				return list.ToReadOnlyCollection();

			// The segment is expected to start with the first term's text, so whatever follows
			// that length is the part typed after the name.
			string strText = ((TextQueryTerm) terms[0]).Text;
			var segment = m_expressions[0].QuerySegment;
			int intIndexOfText = segment.IndexOf(strText, StringComparison.Ordinal);
			var remainder = segment.Substring(strText.Length);

			// Complete the extension name if the suffix is empty
			if (terms.Count == 1 && remainder.Length == 0)
				list.Add(new ExtensionNameCompleterContext(strText, segment));
			else
			{
				// The body is measured from where the name was actually found, so any leading
				// characters before the name are skipped before trimming.
				var body = segment.Substring(intIndexOfText + strText.Length).TrimStart();
				if (body.Length > 0)
					list.Add(new TextCompleterContext(body.ToString(), body));
			}
			
			return list.ToReadOnlyCollection();
		}

		public override QueryTerm ConvertToQueryTerm(QueryParserSettings settings)
		{
			// We are able to detect date labels; for all others
			// we need to create an extension query term that will be evaluated later by the configuration
			var terms = ConvertExpressionsToTerms(settings);
			if (terms.Count >= 2 && terms[0] is TextQueryTerm)
			{
				var term = (TextQueryTerm) terms[0];

				string strQuerySegment = QuerySegment.ToString();
				string strLeftBracePrefix = "{" + term.Text;
				// Completers accept a segment without the closing brace, because completion adds
				// the braces itself. Plain searches need the trailing '}' before the term becomes
				// an extension.
				bool completeBracesOnly =
					settings.ParseKind == ParseKind.QueryCompleter ||
					settings.ParseKind == ParseKind.TermCompleter ||
					strQuerySegment[strQuerySegment.Length - 1] == '}';

				// Make sure we're only converting to a placeholder when {} are provided. For comletions we'll formally
				// complete the {} to make the behavior correct, which means QuerySegment may be missing the closing
				// brace if the completer was applied eagerly. Basically we need this to always be true for completions.
				if (strQuerySegment.StartsWithOrdinal(strLeftBracePrefix) && completeBracesOnly)
				{
					string strName = term.Text;
					// The body starts after "{" plus the name and drops a trailing '}' when there
					// is one. For "{Label 2020}" the prefix is 6 characters, so the length is 12 -
					// 6 - 1 = 5, and trimming leaves "2020".
					int intLength = strQuerySegment.Length - strLeftBracePrefix.Length - (strQuerySegment[strQuerySegment.Length - 1] == '}' ? 1 : 0);
					string strBody = strQuerySegment.Substring(strLeftBracePrefix.Length, intLength).Trim();

					var fields = GetFieldsFromAttributes();
					var markup = GetMarkupFromAttributes();

					// Special-case for date labels will return a simple cached instance
					if (strName == "Label" || strName == LocalizedStrings.Create(settings.Culture).QueryExtensionLabel)
					{
						var constraints = LabelPatternParser.ParseConstraints(strBody, settings);
						// A body that does not parse as label constraints falls through to a raw
						// extension term, which keeps the remaining terms for later evaluation.
						if (constraints != null)
							return new LabelExtensionQueryTerm(strName, strBody, CommonGenericDataTypes.Label.CreatePattern(constraints), fields, markup);
					}

					return new RawExtensionQueryTerm(term, strBody, terms.Skip(1), fields, markup);
				}
			}

			// Anything that is not a braced extension with a name and at least one more term is
			// searched as ordinary text covering the whole segment.
			return new TextTermQueryExpression(QuerySegment, Attributes, true).ConvertToQueryTerm(settings);
		}

		private List<QueryTerm> ConvertExpressionsToTerms(QueryParserSettings settings)
		{
			if (m_expressions.Count > 0)
			{
				// Special-case for (referencex)Book:GEN.1{el}i(/referencex): when the text contains a space at the
				// beginning, we get a term that starts with a space, and a lot of places get confused by this.
				// It would be better to handle this at the query expression level, but they delegate to the
				// query term's QuerySegment, which we can't preserve. This is fine for now.

				// Note that this also means we lose prefix/suffix semantics in extensions since we don't process the query
				// expressions as a "complete" term. That's fine for now, but not ideal. If we need that, we should probably
				// just forbid implicit AND semantics in extension (which is probably ambiguous anyway).
				var textQueryExpression = m_expressions[0] as TextTermQueryExpression;
				if (textQueryExpression != null)
				{
					var segment = textQueryExpression.QuerySegment;
					string strText = segment.ToString();

					// The first word becomes the extension name. Everything after the first space
					// is parsed again as its own text expression, with the leading whitespace
					// removed.
					var indexOfSpace = strText.IndexOf(' ');
					if (!strText.IsNullOrEmpty())
					{
						var termList = new List<QueryTerm>
						{
							new TextQueryTerm(
								indexOfSpace < 0 ? strText : strText.Substring(0, indexOfSpace),
								settings.Culture.LanguageName,
								settings.TextMatch,
								settings.CaseSensitivity,
								GetFieldsFromAttributes(),
								GetMarkupFromAttributes(),
								GetMatchFiltersFromAttributes()
							)
						};

						// When the first expression has no space, the other expressions follow
						// unchanged after the name term.
						var expressions = m_expressions.Skip(1);
						if (indexOfSpace >= 0)
							expressions = new[] { new TextTermQueryExpression(segment.Substring(indexOfSpace).TrimStart(), textQueryExpression.Attributes, textQueryExpression.HasImpliedEnd) }.Concat(expressions);

						termList.AddRange(ConvertExpressionsToTerms(expressions, settings));
						return termList;
					}
				}
			}

			return ConvertExpressionsToTerms(m_expressions, settings);
		}
	}
}
