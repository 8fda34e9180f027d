using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.SearchEngine.LocalizedResources;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.SearchEngine.Parser
{
	/// <summary>
	/// Contains static functions relating to parsing.
	/// </summary>
	[ObjectiveCVisibleAttribute]
	public sealed class QueryParser
	{
		/// <summary>
		/// Parses a string to a query node.
		/// </summary>
		/// <param name="strQuery"></param>
		/// <returns></returns>
		public static QueryNode Parse(string strQuery)
		{
			return Parse(strQuery, QueryParserSettings.Default);
		}

		/// <summary>
		/// Parses a string to a query node.
		/// </summary>
		/// <param name="strQuery">The query string.</param>
		/// <param name="settings">Parse settings.</param>
		/// <returns>The node result.</returns>
		public static QueryNode Parse(string strQuery, QueryParserSettings settings)
		{
			// Settings must be non-null; only a null culture is recovered from, by falling back to
			// the current culture.
			if(settings == null)
			{
				throw new ArgumentNullException("settings");
			}

			if(settings.Culture == null)
			{
				// The clone keeps the caller's settings object unchanged when the culture is
				// filled in.
				settings = settings.Clone();
				settings.Culture = Culture.Current;
			}

			if(strQuery != null)
			{
				// Normalization happens before tokenizing, so every segment offset refers to the
				// normalized text, not the caller's original string.
				strQuery = StringUtility.NormalizeString(strQuery);
			}

			QueryExpression exp = ParseToExpression(strQuery, settings.ParseKind, settings.CustomDataTypeFormatInfos, settings.Culture);

			// A null or empty query yields no expression and therefore a null node rather than an
			// exception.
			if(exp == null)
			{
				return null;
			}

			return exp.ConvertToQueryNode(settings);
		}

		/// <summary>
		/// Retrieves completer contexts for a query.
		/// </summary>
		/// <param name="query">The query.</param>
		/// <param name="settings">Settings.</param>
		/// <returns>Completer contexts.</returns>
		public static ReadOnlyCollection<CompleterContext> GetCompleterContexts(string query, QueryParserSettings settings)
		{
			if(settings == null)
			{
				throw new ArgumentNullException("settings");
			}

			if(settings.Culture == null)
			{
				settings = settings.Clone();
				settings.Culture = Culture.Current;
			}

			// A converter parse is swapped for a completer parse here so that unterminated groups,
			// phrases and attributes are kept as implied-end tokens instead of being dropped.
			QueryExpression exp = ParseToExpression(query, (settings.ParseKind == ParseKind.QueryConverter ? ParseKind.QueryCompleter : settings.ParseKind), settings.CustomDataTypeFormatInfos, settings.Culture);
			if(exp == null)
			{
				// Empty or null input gives an empty collection, never null.
				return ListUtility.CreateReadOnlyCollection<CompleterContext>();
			}

			return exp.GetCompleterContexts(settings);
		}

		/// <summary>
		/// Returns whether or not a string is an operator for queries in a particular culture.
		/// </summary>
		/// <param name="text">The string.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>True if it's an operator, false if not.</returns>
		public static bool IsQueryOperator(string text, Culture culture)
		{
			if(text == null)
			{
				throw new ArgumentNullException("text");
			}

			if(culture == null)
			{
				throw new ArgumentNullException("culture");
			}

			// Both the invariant names (for example "AND") and their localized names for the
			// culture count as operators, so a lookup costs one resource fetch per known operator.
			return s_operatorNames.ContainsKey(text) || s_operatorNames.Any(x => OurResources.ResourceManager.GetString(x.Value, culture.ResourceCultureInfo) == text);
		}

		/// <summary>
		/// Returns the localized name for the operator with a given name.
		/// </summary>
		/// <remarks>If the operator is not known, the name will be returned unchanged.</remarks>
		/// <param name="name">The name.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>The localized name.</returns>
		public static string GetLocalizedOperatorName(string name, Culture culture)
		{
			if(name == null)
			{
				throw new ArgumentNullException("name");
			}

			if(culture == null)
			{
				throw new ArgumentNullException("culture");
			}

			string strName = name;

			string strResourceName;
			if(s_operatorNames.TryGetValue(name, out strResourceName))
			{
				// If the resource lookup returns null for this culture, null is returned rather
				// than the original name.
				strName = OurResources.ResourceManager.GetString(strResourceName, culture.ResourceCultureInfo);
			}

			return strName;
		}

		/// <summary>
		/// "Escapes," or quotes, a query operator so that it will not be interpreted as a query operator.
		/// </summary>
		/// <remarks>If the text is not a query operator, the text will be returned unescaped.</remarks>
		/// <param name="text">The text to escape.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>The escaped string.</returns>
		public static string EscapeQueryOperator(string text, Culture culture)
		{
			if(!IsQueryOperator(text, culture))
			{
				return text;
			}

			// Wrapping the text in quotation marks turns it into a phrase, which the tokenizer
			// does not treat as an operator.
			return '\"' + text + '\"';
		}

		/// <summary>
		/// Determines the best parsed reference of a set of data types for a certain text.
		/// </summary>
		/// <param name="dataTypes">The data types.</param>
		/// <param name="culture">The culture.</param>
		/// <param name="text">The text.</param>
		/// <returns>A data type reference, or null if none could be parsed.</returns>
		public static DataTypeReference GetBestParsedReference(IEnumerable<DataType> dataTypes, Culture culture, string text)
		{
			if(dataTypes == null)
			{
				throw new ArgumentNullException("dataTypes");
			}

			if(culture == null)
			{
				throw new ArgumentNullException("culture");
			}

			if(text == null)
			{
				throw new ArgumentNullException("text");
			}

			// Every data type is tried, and types that cannot parse the text are dropped before
			// the scores are compared.
			ReadOnlyCollection<ScoredReference> listPossible = dataTypes.Select(x => TryParseReference(new SearchDataTypeFormatInfo(x), text, culture)).WhereNotNull().ToReadOnlyCollection();

			ScoredReference sc = null;
			if(listPossible.Count != 0)
			{
				// The highest score wins. When scores are equal, which reference is picked depends
				// on how Max orders ties.
				sc = listPossible.Max((left, right) => left.Score.CompareTo(right.Score));
			}

			if(sc != null)
			{
				return sc.Reference;
			}

			return null;
		}

		internal QueryParser()
		{
		}

		/// <summary>
		/// These are the tokenizer states. None is returned from GetNextState to mean that the
		/// current token or group ends at this character.
		/// </summary>
		internal enum ParseState
		{
			None,
			Group,
			Phrase,
			DataTypeReference,
			Attribute,
			Text,
			Operator,
			RegEx,
			RegExOptions,
			Extension,
		}

		internal static QueryExpression ParseToExpression(string strQuery, ParseKind parseKind, ReadOnlyCollection<ISearchDataTypeFormatInfo> formatInfos, Culture culture)
		{
			if(string.IsNullOrEmpty(strQuery))
			{
				return null;
			}

			// Tokenizing always yields a grouped token at the root, even for a single word.
			QueryToken tokenFirst = TokenizeQuery(strQuery, parseKind);

			bool bCompletion = (parseKind == ParseKind.QueryCompleter || parseKind == ParseKind.TermCompleter);

			GroupedQueryToken gqt = tokenFirst as GroupedQueryToken;
			// Field aliases are merged into tokens only while completing, so that suggestions can
			// see a field name next to its value.
			if(gqt != null && bCompletion)
			{
				if(formatInfos != null)
				{
					gqt.GroupQueryTokensWithFields(formatInfos.SelectMany(x => x.GetAliases(culture)).ToSet(culture.StringComparerIgnoreCase));
				}
			}

			TermAttributes attributesEnd;
			// Attributes have to be propagated through the token tree before conversion, because
			// ConvertToExpression reads the Attributes each token stores.
			tokenFirst.ProcessAttributes(null, out attributesEnd);

			return tokenFirst.ConvertToExpression(TokenPosition.None, TokenPosition.None, culture);
		}

		internal static ScoredReference TryParseReference(ISearchDataTypeFormatInfo formatInfo, string text, Culture culture)
		{
			int nScore;
			DataTypeReference nodeRef = formatInfo.ParseReference(text, culture, out nScore);
			if(nodeRef != null)
			{
				return new ScoredReference()
				{
					Reference = nodeRef,
					Score = nScore
				};
			}
			return null;
		}

		/// <summary>
		/// Maps each invariant operator keyword to its resource name. The keys are compared
		/// case-sensitively, so only upper-case keywords match directly.
		/// </summary>
		private static readonly Dictionary<string, string> s_operatorNames = new Dictionary<string, string>()
		{
			{ "AFTER", "QueryTokenOperatorAfter" },
			{ "AND", "QueryTokenOperatorAnd" },
			{ "ANDEQUAL", "QueryTokenOperatorAndEqual" },
			{ "ANDEQUALS", "QueryTokenOperatorAndEquals" },
			{ "ANDNOT", "QueryTokenOperatorAndNot" },
			{ "BEFORE", "QueryTokenOperatorBefore" },
			{ "EQUAL", "QueryTokenOperatorEqual" },
			{ "EQUALS", "QueryTokenOperatorEquals" },
			{ "INTERSECT", "QueryTokenOperatorIntersect" },
			{ "INTERSECTS", "QueryTokenOperatorIntersects" },
			{ "NEAR", "QueryTokenOperatorNear" },
			{ "NOT", "QueryTokenOperatorNot" },
			{ "NOTEQUAL", "QueryTokenOperatorNotEqual" },
			{ "NOTEQUALS", "QueryTokenOperatorNotEquals" },
			{ "OR", "QueryTokenOperatorOr" },
			{ "WITHIN", "QueryTokenOperatorWithin" },
		};

		private static QueryToken TokenizeQuery(string strQuery, ParseKind parseKind)
		{
			List<QueryToken> tokens = new List<QueryToken>();

			StringSegment segToParse = new StringSegment(strQuery);

			QueryToken tokenNext;
			// Each token's segment is contiguous with the next scan start, so the loop always
			// advances and stops when no non-whitespace text remains.
			while((tokenNext = GetNextToken(ParseState.None, segToParse, parseKind)) != null)
			{
				segToParse = tokenNext.QuerySegment.After();

				tokens.Add(tokenNext);
			}

			// Only the last token decides whether the whole query has an implied end. An empty
			// token list gives false.
			bool bHasImpliedEnd = tokens.InReverse().Select(x => x.HasImpliedEnd).FirstOrDefault(false);

			return new GroupedQueryToken(strQuery, tokens, bHasImpliedEnd);
		}

		internal static QueryToken Test_GetNextToken(ParseState state, StringSegment segQuery, ParseKind parseKind)
		{
			return GetNextToken(state, segQuery, parseKind);
		}

		private static QueryToken GetNextToken(ParseState state, StringSegment segQuery, ParseKind parseKind)
		{
			// Offsets are absolute positions in the owner string, not positions relative to the
			// segment.
			string strQuery = segQuery.Owner;
			int nStart = segQuery.Offset;
			int nEnd = segQuery.Offset + segQuery.Length;

			// First, find the start of the next segment and advance the pointer to it--skip over any whitespace since whitespace is ignored.
			while(nStart < nEnd)
			{
				if(UnicodeUtility.GetCharacterClass(strQuery, nStart) != UnicodeCharacterClass.Whitespace)
				{
					break;
				}

				nStart += UnicodeUtility.GetCharacterLength(strQuery, nStart);
			}

			// Then walk through the string until we find the next state change
			int nChar = nStart;
			QueryToken tokenNext = null;

			while(tokenNext == null && nChar < nEnd)
			{
				ParseState? nextState = GetNextState(state, strQuery, nChar, parseKind);
				if(nextState != null)
				{
					// Any text gathered before a state change is emitted first, as a separate
					// token. The delimiter is then seen again on the next call, which starts at
					// the end of that text. RegExOptions is excluded so that the options stay
					// attached to the regex.
					if(nChar > nStart && nextState != ParseState.RegExOptions)
					{
						tokenNext = new TextQueryToken(new StringSegment(strQuery, nStart, nChar - nStart));
					}
					else
					{
						switch(nextState.Value)
						{
							case ParseState.None:
							{
								if(state == ParseState.Text || state == ParseState.Operator)
								{
									// This is indicative of a parse state right after a text state, but with the same starting position.  This is reason for an assert.
									Verify.IsTrue(false);
									break;
								}
								else
								{
									// A closing delimiter becomes a one-character end token, which
									// the enclosing recursive call uses to close its group.
									tokenNext = new GroupEndQueryToken(segQuery.Substring(nChar - segQuery.Offset, 1));

									break;
								}
							}
							case ParseState.Text:
							case ParseState.Operator:
							case ParseState.RegEx:
							case ParseState.RegExOptions:
							{
								// Text, operator and regex states do not recurse. The scan
								// continues in the same call with the new state until a
								// terminating character is reached.
								state = nextState.Value;
								break;
							}
							default:
							{
								List<QueryToken> listTokens = new List<QueryToken>();

								// Skips the single opening delimiter character; the nested scan
								// begins just after it.
								StringSegment segSub = segQuery.Substring(nStart - segQuery.Offset + 1);

								while(true)
								{
									QueryToken tokenSub = GetNextToken(nextState.Value, segSub, parseKind);
									if(tokenSub == null)
									{
										// Completers can imply continuation like impicit ends of attributes, or to the end of a group

										if(parseKind == ParseKind.QueryConverter && nextState.Value == ParseState.DataTypeReference && strQuery[nChar] == CharacterUtility.LessThan )
										{
											// If we are in a data type reference for a converter query and we bail out because we found '<', then that's not
											// the end; that's the beginning of a range operator.

											state = ParseState.Operator;
											break;
										}

										// Outside completion, an unterminated group produces no
										// token here. The fallback after the loop may then emit
										// the remaining text as plain text.
										if(parseKind != ParseKind.QueryCompleter && parseKind != ParseKind.TermCompleter)
										{
											break;
										}

										StringSegment segContinue = segQuery.Substring(nStart - segQuery.Offset);

										if(listTokens.Count == 0)
										{
											// For example, the input "(abc" with nothing after it
											// leaves a zero-length continuation at the end of the
											// query, which gives a blank token to complete
											// against.
											if(nextState.Value == ParseState.Group || nextState.Value == ParseState.Phrase)
											{
												// In case of a group or phrase, the end of the query means there is an implied blank group token at the end
												// of the grouping.
												segContinue = new StringSegment(segQuery.Owner, segQuery.Offset + segQuery.Length, 0);
											}

											// Roll the sub-scanner segment off of the end
											segSub = segContinue.After();

											// Pretend there's a token so the below code doesn't roll off the ending token, but is aware of the condition
											listTokens.Add(new TextQueryToken(new StringSegment(segQuery.Owner, segQuery.Offset + segQuery.Length - 1, 0)));
										}

										tokenNext = new GroupedQueryToken(nextState.Value, segContinue, segSub, listTokens, true);

										break;
									}

									segSub = tokenSub.QuerySegment.After();

									if(tokenSub is GroupEndQueryToken)
									{
										// The token spans from the opening delimiter to the query
										// end, and the end token's segment records where the group
										// closes.
										tokenNext = new GroupedQueryToken(nextState.Value, segQuery.Substring(nStart - segQuery.Offset), tokenSub.QuerySegment, listTokens, false);

										break;
									}

									listTokens.Add(tokenSub);
								}

								break;
							}
						}
					}
				}

				// Steps by the full Unicode character length, so that surrogate pairs are never
				// split.
				nChar += UnicodeUtility.GetCharacterLength(strQuery, nChar);
			}

			// Text that runs to the end of the segment without a state change becomes the final
			// text token.
			if(tokenNext == null && nChar > nStart)
			{
				tokenNext = new TextQueryToken(new StringSegment(strQuery, nStart, nChar - nStart));
			}

			return tokenNext;
		}

		#region Private Methods

		/// <summary>
		/// Returns null when this character causes no state change. The bForceState flag blocks the
		/// generic character-class fallback, so characters such as a comma inside a number stay
		/// part of the text.
		/// </summary>
		private static ParseState? GetNextState(ParseState state, string strQuery, int nChar, ParseKind parseKind)
		{
			ParseState? retVal = null;
			bool bForceState = false;

			switch(strQuery[nChar])
			{
				case CharacterUtility.LeftParenthesis:
				{
					// Inside attributes, references and regexes a parenthesis is literal text.
					// Term completion never opens groups.
					if(state != ParseState.Attribute && state != ParseState.DataTypeReference && state != ParseState.RegEx && parseKind != ParseKind.TermCompleter)
					{
						retVal = ParseState.Group;
					}
					break;
				}
				case CharacterUtility.RightParenthesis:
				{
					// A right parenthesis only terminates a text sequence, because the delimiter is used to terminate
					// the group rather than just being a regular delimiter.

					if(state == ParseState.Group || state == ParseState.Text)
					{
						retVal = ParseState.None;
					}
					break;
				}
				case CharacterUtility.QuotationMark:
				case CharacterUtility.FrenchOpenDoubleAngleQuote:
				case CharacterUtility.FrenchCloseDoubleAngleQuote:
				case CharacterUtility.ChineseOpenDoubleQuote:
				case CharacterUtility.ChineseCloseDoubleQuote:
				case CharacterUtility.GermanOpenDoubleQuote:
				case '\u201F':
				{
					if(state != ParseState.Attribute && state != ParseState.DataTypeReference && state != ParseState.RegEx)
					{
						// The same quote characters both open and close a phrase, so a closing
						// quote style is accepted as an opener too.
						retVal = state == ParseState.Phrase ? ParseState.None : ParseState.Phrase;
					}
					break;
				}
				case CharacterUtility.PercentageSign:
				case CharacterUtility.LeftSquareBracket:
				case CharacterUtility.RightSquareBracket:
				{
					if(state == ParseState.DataTypeReference || state == ParseState.RegEx)
					{
						// There's no need to do anything really special with these states while we're in a data type reference or a regex, because they don't
						// have any implication of end.
						break;
					}

					if(state == ParseState.Attribute)
					{
						//% or ] is the ending specifier of an attribute
						if(strQuery[nChar] == CharacterUtility.PercentageSign ||
							strQuery[nChar] == CharacterUtility.RightSquareBracket)
						{
							retVal = ParseState.None;

							break;
						}
					}

					if(state != ParseState.Attribute && strQuery[nChar] == CharacterUtility.PercentageSign)
					{
						retVal = ParseState.Attribute;
					}
					else if(state != ParseState.Attribute && state != ParseState.Text && state != ParseState.Operator && strQuery[nChar] == CharacterUtility.LeftSquareBracket)
					{
						// '[' does not open an attribute right after text or an operator, so a
						// word like "a[1]" stays as text.
						retVal = ParseState.Attribute;
					}

					break;
				}
				case CharacterUtility.LessThan:
				{
					if(state == ParseState.Operator)
					{
						if(nChar > 0)
						{
							//<< or <>>> both in a row signify a no-match plain text query
							if(strQuery[nChar-1] == CharacterUtility.LessThan || strQuery[nChar-1] == CharacterUtility.GreaterThan)
							{
								bForceState = true;

								break;
							}
						}
					}

					if(state != ParseState.Attribute && state != ParseState.DataTypeReference && state != ParseState.RegEx)
					{
						//If we have two in a row, we're entering an operator state.  
						//After the spaces, the group will be ended.  Detect the case where we enter the reference state again...
						if(nChar < strQuery.Length-1)
						{
							// A '<' followed by '<' or '>' begins an operator such as "<>" or "<<"
							// rather than a reference.
							if(strQuery[nChar+1] == CharacterUtility.GreaterThan || strQuery[nChar+1] == CharacterUtility.LessThan)
							{
								retVal = ParseState.Operator;

								break;
							}
						}

						retVal = ParseState.DataTypeReference;
					}

					break;
				}
				case CharacterUtility.GreaterThan:
				{
					if(state == ParseState.DataTypeReference)
					{
						// Look ahead to see whether this is a range operator
						bool bEndReference = true;

						if(nChar < strQuery.Length-1)
						{
							// After a reference closes, '>' followed by '>', '<', '=' or an
							// opening group is read as a range operator. Any other character ends
							// the reference.
							if(strQuery[nChar+1] == CharacterUtility.GreaterThan || strQuery[nChar+1] == CharacterUtility.LessThan || strQuery[nChar+1] == CharacterUtility.EqualsSign)
							{
								bEndReference = false;
							}
							else
							{
								for(int nChar2 = nChar + 1; nChar2 < strQuery.Length; nChar2++)
								{
									UnicodeCharacterClass charClass = UnicodeUtility.GetCharacterClass(strQuery, nChar2);
									if(charClass != UnicodeCharacterClass.Whitespace)
									{
										if(charClass != UnicodeCharacterClass.OpenGroup)
										{
											break;
										}
										
										bEndReference = false;
										break;
									}
								}
							}
						}

						retVal = (bEndReference ? ParseState.None : ParseState.Operator);
					}
					else if(state == ParseState.None || state == ParseState.Group || state == ParseState.Text)
					{
						retVal = ParseState.Operator;
					}
					else if(state == ParseState.Operator)
					{
						//<< or <>>> both in a row signify a no-match plain text query
						if(nChar > 0)
						{
							if(strQuery[nChar - 1] == CharacterUtility.LessThan || strQuery[nChar - 1] == CharacterUtility.GreaterThan)
							{
								bForceState = true;
							}
						}
					}

					break;
				}
				case CharacterUtility.Comma:
				{
					// A comma between two decimal digits, as in "1,000", is part of the number.
					// Otherwise the comma behaves like a colon.
					if((state == ParseState.Text || state == ParseState.Phrase) && nChar > 0 &&
						CharUnicodeInfo.GetUnicodeCategory(strQuery[nChar - 1]) == UnicodeCategory.DecimalDigitNumber &&
						nChar < strQuery.Length - 1 &&
						CharUnicodeInfo.GetUnicodeCategory(strQuery[nChar + 1]) == UnicodeCategory.DecimalDigitNumber)
					{
						// This is just part of a number, so treat it as text!
						bForceState = true;
					}
					else
					{
						goto case CharacterUtility.Colon;
					}

					break;
				}
				case CharacterUtility.Exclamation:
				case CharacterUtility.Colon:
				case CharacterUtility.CommercialAt:
				{
					if(state == ParseState.Text)
					{
						retVal = ParseState.None;
					}
					else if(state == ParseState.None || state == ParseState.Group || state == ParseState.Phrase)
					{
						retVal = ParseState.Operator;
					}

					break;
				}
				case CharacterUtility.EqualsSign:
				{
					if(state == ParseState.Operator)
					{
						//<< or <>>> both in a row signify a no-match plain text query
						if(nChar > 0)
						{
							if(strQuery[nChar-1] == CharacterUtility.LessThan || strQuery[nChar-1] == CharacterUtility.GreaterThan)
							{
								bForceState = true;
								break;
							}
						}

						retVal = ParseState.Operator;
					}
					else if(state == ParseState.None || state == ParseState.Group)
					{
						retVal = ParseState.Operator;
					}
					break;
				}
				case CharacterUtility.Plus:
				case CharacterUtility.Hyphen:
				{
					if(state == ParseState.None || state == ParseState.Group)
					{
						retVal = ParseState.Operator;
					}
					break;
				}
				case CharacterUtility.NumberSign:
				{
					if(state == ParseState.None || state == ParseState.Group || state == ParseState.Operator)
					{
						retVal = ParseState.Text;
					}
					break;
				}
				case CharacterUtility.Slash:
				{
					//A regular expression can only appear at the beginning of a group, after an operator, or after a phrase starting delimiter.

					if(state == ParseState.None || state == ParseState.Group || state == ParseState.Operator)
					{
						retVal = ParseState.RegEx;
					}
					else if(state == ParseState.Phrase)
					{
						// The check nChar - 1 is always in range here, because Phrase state can
						// only be entered after an opening quote.
						switch(strQuery[nChar - 1])
						{
							case CharacterUtility.QuotationMark:
							case CharacterUtility.ChineseOpenDoubleQuote:
							case CharacterUtility.ChineseCloseDoubleQuote:
							case CharacterUtility.GermanOpenDoubleQuote:
							case '\u201F':
							case CharacterUtility.FrenchOpenDoubleAngleQuote:
							case CharacterUtility.FrenchCloseDoubleAngleQuote:
							{
								retVal = ParseState.RegEx;
								break;
							}
							default:
							{
								if(UnicodeUtility.GetCharacterClass(strQuery, nChar-1) == UnicodeCharacterClass.Whitespace)
								{
									retVal = ParseState.RegEx;
								}
								break;
							}
						}
					}
					else if(state == ParseState.RegEx)
					{
						retVal = ParseState.RegExOptions;
					}
					break;
				}
				case CharacterUtility.LeftCurlyBracket:
				{
					if(state != ParseState.Attribute && state != ParseState.DataTypeReference && state != ParseState.RegEx)
					{
						retVal = ParseState.Extension;
					}
					break;
				}
				case CharacterUtility.RightCurlyBracket:
				{
					if(state == ParseState.Extension)
					{
						retVal = ParseState.None;
					}
					break;
				}
			}

			//When we're in states where we're collecting stuff mindlessly (None for the first token, or Group)
			//If we come upon a character we recognize naturally in another state
			//end this state and start a new one.

			if(!bForceState && retVal == null)
			{
				if(state == ParseState.None || state == ParseState.Group || state == ParseState.Text || state == ParseState.Operator || state == ParseState.RegExOptions || state == ParseState.Phrase)
				{
					UnicodeCharacterClass cc = UnicodeUtility.GetCharacterClass(strQuery, nChar);

					if(cc == UnicodeCharacterClass.Wildcard)
					{
						// '?' and '*' are counted as word characters so that wildcards stay inside
						// a text token.
						if(strQuery[nChar] == CharacterUtility.QuestionMark || strQuery[nChar] == CharacterUtility.Asterisk)
						{
							cc = UnicodeCharacterClass.Combining;
						}
					}

					// Word characters are letters and digits (Normal names only letters in Sytato.Utility's classes).
					if(cc == UnicodeCharacterClass.Normal || cc == UnicodeCharacterClass.Number || cc == UnicodeCharacterClass.OpenGroup || cc == UnicodeCharacterClass.Combining)
					{
						if(state == ParseState.Operator)
						{
							retVal = ParseState.None;
						}
						else if(state == ParseState.None || state == ParseState.Group)
						{
							retVal = ParseState.Text;
						}
					}
					else if(cc == UnicodeCharacterClass.Whitespace || cc == UnicodeCharacterClass.CloseGroup)
					{
						if(state == ParseState.Operator || state == ParseState.Text || state == ParseState.RegExOptions)
						{
							retVal = ParseState.None;
						}
						else if(state == ParseState.Phrase)
						{
							retVal = ParseState.Text;
						}
					}
				}
			}

			return retVal;
		}
		#endregion
	}
}
