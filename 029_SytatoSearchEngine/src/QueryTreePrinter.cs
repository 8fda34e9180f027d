/*
 * Renders a parsed query tree back into query-language text. The printer visits the node tree and
 * the terms inside term nodes. Each composite node or term pushes a fresh State on entry, and its
 * children append their rendered strings to that top State. On leave the State is popped, its
 * pieces are joined with operator text and parentheses, and the result is appended to the parent's
 * State. Construction seeds one root State and runs the whole visit, so DoPrint only reads the
 * single remaining State; the pretty flag matters only when rendering a text term's language.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Globalization;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
	public sealed class QueryTreePrinter : IQueryNodeVisitor, IQueryTermVisitor
	{
		/// <summary>
		/// Output buffers, one per open composite node or term; the bottom entry collects the final
		/// text and must be the only one left after the visit.
		/// </summary>
		private readonly Stack<State> m_stackState;
		/// <summary>
		/// Supplies the culture for escaping, alias lookup and data type rendering; when the
		/// supplied culture is null, the constructor sets it on a clone rather than on the caller's
		/// settings.
		/// </summary>
		private readonly QueryParserSettings m_settings;
		private readonly bool m_bPretty;

		public static string Print(QueryNode node) { return Print(node, QueryParserSettings.Default); }
		public static string Print(QueryNode node, QueryParserSettings settings) { return DoPrint(node, settings, false); }
		public static string PrettyPrint(QueryNode node) { return DoPrint(node, QueryParserSettings.Default, true); }

		/// <summary>
		/// Only the nine listed match kinds have a rendering; any other value throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static string RenderDataTypeReferenceMatch(Culture culture, DataTypeReferenceMatch match)
		{
			switch (match)
			{
				case DataTypeReferenceMatch.Equal:              return "=";
				case DataTypeReferenceMatch.GreaterThan:        return "greater-than";
				case DataTypeReferenceMatch.GreaterThanEqual:   return "greater-than-equal";
				case DataTypeReferenceMatch.Intersect:          return "intersect";
				case DataTypeReferenceMatch.LessThan:           return "less-than";
				case DataTypeReferenceMatch.LessThanEqual:      return "less-than-equal";
				case DataTypeReferenceMatch.NarrowIntersect:    return "~";
				case DataTypeReferenceMatch.Subset:             return "subset";
				case DataTypeReferenceMatch.Superset:           return "superset";
			}

			throw new ArgumentOutOfRangeException("match");
		}

		/// <summary>
		/// Accumulator for one nesting level: Output holds the rendered children in visit order,
		/// and IsPhrase marks a phrase so that numeric words directly inside it are not quoted.
		/// </summary>
		private class State
		{
			public State()
			{
				Output = new List<string>();
			}

			public List<string> Output { get; private set; }
			public bool IsPhrase { get; set; }
		}

		/// <summary>
		/// A null node yields an empty string; otherwise the constructor performs the whole
		/// traversal, and the check confirms every push was matched by a pop, leaving only the root
		/// State whose pieces are joined.
		/// </summary>
		private static string DoPrint(QueryNode node, QueryParserSettings settings, bool bPretty)
		{
			if (node == null)
				return "";

			var printer = new QueryTreePrinter(node, settings, bPretty);

			Verify.IsTrue(printer.m_stackState.Count == 1);
			return printer.m_stackState.Peek().Output.Join();
		}

		/// <summary>
		/// Order matters: the culture fix-up must come before the visit because escaping and
		/// rendering read m_settings.Culture, and the root State must exist before Accept so the
		/// top-level node's SetOutput has somewhere to write.
		/// </summary>
		private QueryTreePrinter(QueryNode node, QueryParserSettings settings, bool bPretty)
		{
			m_stackState = new Stack<State>();
			m_settings = settings;
			m_bPretty = bPretty;

			if (m_settings.Culture == null)
			{
				m_settings = m_settings.Clone();
				m_settings.Culture = Culture.Current;
			}

			PushState();
			node.Accept(this);
		}

		#region Implementation of IQueryNodeVisitor

		/// <summary>
		/// Each composite node opens its own State so its children's text is collected apart from
		/// its siblings'.
		/// </summary>
		bool IQueryNodeVisitor.VisitEnter(AndQueryNode node)                        { PushState(); return true; }
		bool IQueryNodeVisitor.VisitEnter(NotAndQueryNode node)						{ PushState(); return true; }
        bool IQueryNodeVisitor.VisitEnter(IntersectsQueryNode node)                 { PushState(); return true; }
        bool IQueryNodeVisitor.VisitEnter(NotIntersectsQueryNode node)              { PushState(); return true; }
		bool IQueryNodeVisitor.VisitEnter(OrQueryNode node)                         { PushState(); return true; }
		bool IQueryNodeVisitor.VisitEnter(ProximityQueryNode node)                  { PushState(); return true; }
		bool IQueryNodeVisitor.VisitEnter(NotProximityQueryNode node)               { PushState(); return true; }
		bool IQueryNodeVisitor.VisitEnter(WithinQueryNode node)                     { PushState(); return true; }
		bool IQueryNodeVisitor.VisitEnter(NotWithinQueryNode node)                  { PushState(); return true; }

		/// <summary>
		/// Parentheses are added only when more than one child was rendered, so an AND with a
		/// single child prints as that child alone.
		/// </summary>
		bool IQueryNodeVisitor.VisitLeave(AndQueryNode node)
		{
			PopStateAndSetOutput("(", " AND ", ")", false);
			return true;
		}

		bool IQueryNodeVisitor.VisitLeave(NotAndQueryNode node)
		{
			PopStateAndSetOutput("(", " ANDNOT ", ")", false);
			return true;
		}

		bool IQueryNodeVisitor.VisitLeave(IntersectsQueryNode node)
        {
            PopStateAndSetOutput("(", " INTERSECTS ", ")", false);
            return true;
        }

        bool IQueryNodeVisitor.VisitLeave(NotIntersectsQueryNode node)
        {
            PopStateAndSetOutput("(", " NOT INTERSECTS ", ")", false);
            return true;
        }

		bool IQueryNodeVisitor.VisitLeave(OrQueryNode node)
		{
			PopStateAndSetOutput("(", " OR ", ")", false);
			return true;
		}

		/// <summary>
		/// Proximity nodes format their own operator text because each gap between operands can
		/// carry its own distance.
		/// </summary>
		bool IQueryNodeVisitor.VisitLeave(ProximityQueryNode node)
		{
			SetOutput(ProximityNodeToString(node.Distances, node.Direction, false));
			return true;
		}

		bool IQueryNodeVisitor.VisitLeave(NotProximityQueryNode node)
		{
			SetOutput(ProximityNodeToString(node.Distances, node.Direction, true));
			return true;
		}

		/// <summary>
		/// Pops the node's State and interleaves operator and distance text between operands.
		/// Example: operands a and b, direction Before, a word distance with Minimum 2 and Maximum
		/// 5, gives "(a BEFORE 2-5 WORDS b)"; with isNot each operator is preceded by " NOT".
		/// </summary>
		private string ProximityNodeToString(
			ReadOnlyCollection<ProximityDistance?> distances,
			ProximityDirection direction,
			bool isNot
		)
		{
			var output = PopState().Output;

			// The pretty-printer gives us back the node that was paired with the distances (the
			// second node), so the number of output clauses must be one greater than the number of
			// distances.
			Verify.IsTrue(distances.Count == (output.Count - 1));

			// A single operand has no operator to print and is returned without parentheses.
			if (output.Count == 1)
				return output[0];

			string operatorText;
			// Both is checked before Before and After, so a direction matching Both prints WITHIN;
			// a direction matching none of the three throws.
			if ((direction & ProximityDirection.Both) == ProximityDirection.Both)
				operatorText = " WITHIN ";
            else if ((direction & ProximityDirection.Before) == ProximityDirection.Before)
				operatorText = " BEFORE ";
            else if ((direction & ProximityDirection.After) == ProximityDirection.After)
				operatorText = " AFTER ";
			else
				throw new InvalidOperationException("Invalid proximity direction.");


			var builder = new StringBuilder("(");

			builder.Append(output[0]);

			for (int i = 1; i < output.Count; ++i)
			{
				if (isNot)
					builder.Append(" NOT");

				builder.Append(operatorText);

				if (distances[i - 1].HasValue)
				{
					var proximityDistance = distances[i - 1].Value;

					// Minimum is omitted when it is 1 or when the range is 0 to 0, and a Maximum
					// of int.MaxValue counts as unbounded. Examples: 1 to 3 prints "3", 3 to
					// int.MaxValue prints "3+", 0 to 0 prints "0".
					if (proximityDistance.Minimum != 1
					 && (proximityDistance.Minimum != 0 || proximityDistance.Maximum != 0))
					{
						builder
							.AppendInvariant(proximityDistance.Minimum)
							.Append(proximityDistance.Maximum == int.MaxValue ? "+" : "-");
					}

					if (proximityDistance.Maximum < int.MaxValue)
						builder.AppendInvariant(proximityDistance.Maximum);

					switch (proximityDistance.Unit)
					{
						case ProximityUnit.Character:
							builder.Append(" CHARS ");
							break;

						case ProximityUnit.Word:
							builder.Append(" WORDS ");
							break;
					}
				}

				builder.Append(output[i]);
			}

			builder.Append(')');

			return builder.ToString();
		}

		bool IQueryNodeVisitor.VisitLeave(WithinQueryNode node)
		{
			PopStateAndSetOutput("(", " WITHIN ", ")", false);
			return true;
		}

		bool IQueryNodeVisitor.VisitLeave(NotWithinQueryNode node)
		{
			PopStateAndSetOutput("(", " NOT WITHIN ", ")", false);
			return true;
		}

		/// <summary>
		/// The term tree is rendered into a State of its own, then the joined text is passed
		/// through QueryParser.EscapeQueryOperator with the active culture before being added to
		/// the parent.
		/// </summary>
		bool IQueryNodeVisitor.Visit(TermQueryNode node)
		{
			PushState();
			node.Term.Accept(this);
			SetOutput(QueryParser.EscapeQueryOperator(PopState().Output.Join(), m_settings.Culture));
			return true;
		}

		bool IQueryNodeVisitor.Visit(CustomQueryNode node)
		{
			SetOutput("{custom}");
			return true;
		}

		#endregion

		#region Implementation of IQueryTermVisitor

		/// <summary>
		/// Term composites, like node composites, collect their children in a State of their own.
		/// </summary>
		bool IQueryTermVisitor.VisitEnter(MultiQueryTerm term)			{ PushState(); return true; }
		bool IQueryTermVisitor.VisitEnter(AndQueryTerm term)			{ PushState(); return true; }
		bool IQueryTermVisitor.VisitEnter(IntersectsQueryTerm term)		{ PushState(); return true; }

		/// <summary>
		/// The flag lives on the phrase's own State, so only text terms that are its direct
		/// children see it; a composite nested inside pushes a State with IsPhrase false.
		/// </summary>
		bool IQueryTermVisitor.VisitEnter(PhraseQueryTerm term)
		{
			PushState();
			m_stackState.Peek().IsPhrase = true;
			return true;
		}

		bool IQueryTermVisitor.VisitEnter(AndEqualsQueryTerm term)      { PushState(); return true; }
		bool IQueryTermVisitor.VisitEnter(NotEqualsQueryTerm term)		{ PushState(); return true; }

		/// <summary>
		/// Either lists the alternatives as "(a, b)" or discards the children's text and prints the
		/// original query text; the State is popped in both branches to keep the stack balanced.
		/// </summary>
		bool IQueryTermVisitor.VisitLeave(MultiQueryTerm term)
		{
			if (!term.ShouldPrintOriginalQueryText)
			{
				PopStateAndSetOutput("(", ", ", ")", false);
			}
			else
			{
				PopState();
				SetOutput(term.OriginalQueryText.ToString());
			}

			return true;
		}

		/// <summary>
		/// The children's text is always dropped; unless the original text is to be printed, this
		/// term adds nothing to its parent.
		/// </summary>
		bool IQueryTermVisitor.VisitLeave(AndQueryTerm term)
		{
			PopState();

			if (term.ShouldPrintOriginalQueryText)
				SetOutput(term.OriginalQueryText.ToString());

			return true;
		}

		bool IQueryTermVisitor.VisitLeave(IntersectsQueryTerm term)
		{
			PopState();

			if (term.ShouldPrintOriginalQueryText)
				SetOutput(term.OriginalQueryText.ToString());

			return true;
		}

		/// <summary>
		/// Phrases are quoted even with a single word because wrapping is forced; an empty phrase
		/// still yields an empty string without quotes.
		/// </summary>
		bool IQueryTermVisitor.VisitLeave(PhraseQueryTerm term)
		{
			PopStateAndSetOutput("\"", " ", "\"", true);
			return true;
		}

		bool IQueryTermVisitor.VisitLeave(AndEqualsQueryTerm term)
        {
            PopStateAndSetOutput("(", " ANDEQUALS ", ")", false);
            return true;
        }

		bool IQueryTermVisitor.VisitLeave(NotEqualsQueryTerm term)
        {
            PopStateAndSetOutput("(", " NOTEQUALS ", ")", false);
            return true;
        }

		/// <summary>
		/// Decorates the text by match kind first. Example: prefix term lov gives "lov*"; regex
		/// term a b gives "/a b/", which then contains a space and becomes "«/a b/»".
		/// </summary>
		bool IQueryTermVisitor.Visit(TextQueryTerm term)
		{
			string strRenderedTerm = term.Text;

			if (term.Match == TextMatch.Prefix)
				strRenderedTerm += "*";
			else if (term.Match == TextMatch.Regex)
				strRenderedTerm = "/" + strRenderedTerm + "/";

			// Escape terms that contain spaces with guillemets «...» for now.
			if (strRenderedTerm.IndexOf(' ') != -1)
				strRenderedTerm = "«" + strRenderedTerm + "»";

			// The numeric check runs on the already decorated text, after the prefix, regex and
			// guillemet changes.
			double dummy;
			if (!m_stackState.Peek().IsPhrase &&
				TextTermQueryExpression.IsNumericTerm(strRenderedTerm, out dummy))
			{
				// Quotes are required around numerals so the parser doesn't try to parse them as
				// versification references.
				strRenderedTerm = '"' + strRenderedTerm + '"';
			}

			var seqAttributes = new List<string>();

			// In pretty mode a culture alias becomes a prefix, as alias:term; otherwise, or when
			// no alias exists, the language goes into a [lang ...] attribute.
			if (term.Language.HasValue)
			{
				var strAlias = m_bPretty ?
					LanguageAliases.ConvertLanguageToAlias(term.Language.Value.ToString(), m_settings.Culture) :
					null;

				if (strAlias != null)
					strRenderedTerm = strAlias + ":" + strRenderedTerm;
				else
					seqAttributes.Add("[lang " + term.Language.Value + "]");
			}

			// Match filters are listed in sorted order after a localized label.
			if (term.MatchFilters.Count > 0)
			{
				seqAttributes.Add(StringUtility.FormatInvariant(
					"[{0} {1}]",
					LocalizedResources.OurResources.TermMatch,
					term.MatchFilters.Order().Join(", ")
				));
			}

			SetOutput(AddAttributes(term, strRenderedTerm, seqAttributes));
			return true;
		}

		bool IQueryTermVisitor.Visit(DataTypeReferenceQueryTerm term)
		{
			if (term.ShouldPrintOriginalQueryText)
			{
				SetOutput(term.OriginalQueryText.ToString());
			}
			else
			{
				// Candidates are the custom format infos for the term's data type followed by a
				// default SearchDataTypeFormatInfo; the first one whose rendering is not null
				// wins.
				var dataTypeRenderInfo = m_settings.CustomDataTypeFormatInfos
					.EmptyIfNull()
					.Where(x => x.DataType == term.Reference.DataType)
					.Append(new SearchDataTypeFormatInfo(term.Reference.DataType))
					.Select(x => new { FormatInfo = x, Rendered = x.RenderReference(term.Reference, m_settings.Culture, DataTypeRenderStyle.SearchQuery) })
					.FirstOrDefault(x => x.Rendered != null);

				// Without a usable format info the reference is written in saved form as "<match
				// #saved>"; otherwise as "<alias match rendered>" using the first alias of the
				// chosen format info.
				var strRenderedTerm = (dataTypeRenderInfo == null)
					? StringUtility.FormatInvariant(
							"<{0} #{1}>",
							RenderDataTypeReferenceMatch(m_settings.Culture, term.Match),
							term.Reference.SaveToString()
						)
					: m_settings.Culture.Format(
							"<{0} {1} {2}>",
							dataTypeRenderInfo.FormatInfo.GetAliases(m_settings.Culture).First(),
							RenderDataTypeReferenceMatch(m_settings.Culture, term.Match),
							dataTypeRenderInfo.Rendered
						);

				SetOutput(AddAttributes(term, strRenderedTerm, null));
			}

			return true;
		}

		bool IQueryTermVisitor.Visit(DataTypeReferencePatternQueryTerm term)
        {
			SetOutput(AddAttributes(term, "{pattern}", null));
            return true;
        }

		bool IQueryTermVisitor.Visit(CustomQueryTerm term)
		{
			SetOutput("{custom}");
			return true;
		}

		bool IQueryTermVisitor.Visit(ExtensionQueryTerm term)
		{
			// Doubled braces in the format string are literal, so name N with data D prints "{N
			// D}".
			SetOutput(StringUtility.FormatInvariant("{{{0} {1}}}", term.Name, term.Data));
			return true;
		}

		#endregion

		/// <summary>
		/// Collects caller attributes, then one [field ...] per field group and one [markup ...]
		/// per markup group. A DenyAny group of x and y becomes "[field !x !y]", a RequireAny group
		/// "[field x, y]", and any other match kind "[field x y]".
		/// </summary>
		private static string AddAttributes(
			PostingQueryTerm term,
			string strRenderedTerm,
			IEnumerable<string> seqAttributes
		)
		{
			var seqFinalAttributes = new List<string>();

			if (seqAttributes != null)
				seqFinalAttributes.AddRange(seqAttributes);

			if (term.Fields != null)
			{
				foreach (var queryTermFields in term.Fields)
				{
					var strPrefix = "";
					var strSeparator = " ";

					if (queryTermFields.Match == QueryTermFieldMatch.RequireAny)
					{
						strSeparator = ", ";
					}
					else if (queryTermFields.Match == QueryTermFieldMatch.DenyAny)
					{
						strSeparator = " !";
						strPrefix = "!";
					}

					seqFinalAttributes.Add("[field " + strPrefix + queryTermFields.FieldNames.Join(strSeparator) + "]");
				}
			}

			if (term.Markup != null)
			{
				foreach (var queryTermMarkup in term.Markup)
				{
					var strPrefix = "";
					var strSeparator = " ";

					if (queryTermMarkup.Match == QueryTermFieldMatch.RequireAny)
					{
						strSeparator = ", ";
					}
					else if (queryTermMarkup.Match == QueryTermFieldMatch.DenyAny)
					{
						strSeparator = " !";
						strPrefix = "!";
					}

					seqFinalAttributes.Add("[markup " + strPrefix + queryTermMarkup.MarkupNames.Join(strSeparator) + "]");
				}
			}

			// With no attributes the term is returned bare; otherwise the result looks like
			// "([lang X] [field a] term)".
			if (seqFinalAttributes.Count > 0)
				strRenderedTerm = "(" + seqFinalAttributes.Join(" ") + " " + strRenderedTerm + ")";

			return strRenderedTerm;
		}

		private void PushState()
		{
			m_stackState.Push(new State());
		}

		private State PopState()
		{
			return m_stackState.Pop();
		}

		/// <summary>
		/// Example: children a and b with " OR " give "(a OR b)"; a single child or an empty join
		/// gets no prefix or suffix unless forced, and the result is appended to the parent even
		/// when empty.
		/// </summary>
		private void PopStateAndSetOutput(string strPrefix, string strJoin, string strSuffix, bool bForcePrefixSuffix)
		{
			var seqOutput = PopState().Output;

			var strFinalOutput = seqOutput.Join(strJoin);

			if (strFinalOutput.Length > 0 && (seqOutput.Count > 1 || bForcePrefixSuffix))
				strFinalOutput = strPrefix + strFinalOutput + strSuffix;

			SetOutput(strFinalOutput);
		}

		/// <summary>
		/// Writes to the current top State; at the top level that is the root State pushed in the
		/// constructor.
		/// </summary>
		private void SetOutput(string strOutput)
		{
			m_stackState.Peek().Output.Add(strOutput);
		}
	}
}
