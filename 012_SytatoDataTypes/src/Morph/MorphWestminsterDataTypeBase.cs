/*
 * Normalizes morphology code strings in two forms: a labelled text form split into base codes and
 * a secondary tail, and a positional code string. SeparateBaseAndSecondaryData turns zeros into
 * '-', rewrites brace and X markers in the tail, and falls back to the base split when no tail is
 * found. FixCodes reparses noun, pronoun and verb fields to insert or drop placeholder fields,
 * then fills in the ending after 'E' and, for verbs, the 'A' value. FixCodesLoadedFromBytes
 * applies matching ending rules to the positional string, using CountCodes and the
 * per-part-of-speech table to find the ending code.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DataTypes.Morph
{
	abstract internal class MorphWestminsterDataTypeBase : MorphDataType
	{
		internal MorphWestminsterDataTypeBase(string strName, LanguageName language)
			: base(strName, "lls", language)
		{
		}

		protected override void SeparateBaseAndSecondaryData(ref string strData, ref string strSecondary)
		{
			// Every '0' becomes '-' before the split, so zeros never reach either part.
			strData = s_ZeroToNone.Replace(strData, "-");
			strSecondary = string.Empty;

			// The first X, '{' or '}' starts the secondary part; e.g. "nXa" splits into data "n"
			// and secondary "Xa".
			int i = strData.IndexOfAny(new[] { 'X', '{', '}' });
			if (i != -1)
			{
				strSecondary = strData.Substring(i);
				strData = strData.Substring(0, i);
				if (strSecondary.IndexOf('{') != -1)
				{
					// A trailing "{2}" becomes "Vv" and a "{1}" followed by exactly two more
					// characters becomes "I"; e.g. "{1}ab" becomes "Iab".
					strSecondary = s_OldStyleImperfect.Replace(s_OldStylePerfect.Replace(strSecondary, "Vv"), "I");
				}
				if (strSecondary.IndexOf('X') != -1)
				{
					// X before a lowercase letter or '-' becomes "E" first, then X before 1 to 3
					// becomes "S"; e.g. "Xa" becomes "Ea" and "X2" becomes "S2".
					strSecondary = s_OldStyleSuffix.Replace(s_OldStyleEnding.Replace(strSecondary, "E"), "S");
				}
			}

			if (strData == "Pp+Pa")
			{
				strData = "Pb";
			}

			// The base split runs only when none of the markers produced a secondary part.
			if (StringUtility.IsNullOrEmpty(strSecondary))
			{
				base.SeparateBaseAndSecondaryData(ref strData, ref strSecondary);
			}
		}

		protected override void FixCodes(ref string strData, ref string strSecondary, ref string strError)
		{
			// Index 0 is read without a length check, so strData must not be empty here.
			char chPartOfSpeech = strData[0];
			if (chPartOfSpeech == 'n' || chPartOfSpeech == 'p' || chPartOfSpeech == 'v')
			{
				// Only nouns, pronouns and verbs are reparsed; when parsing returns null, strData
				// is left unchanged.
				var parsedMorphFields = MorphDataTypeUtility.ShortFormParse(strData, ref strError);
				if (parsedMorphFields != null)
				{
					bool fNeedToReorder = false;
					int nInitialCount = parsedMorphFields.Count;

					switch (chPartOfSpeech)
					{
					case 'n':
						// When field 1 is the single code 'g' and field 2 is missing or holds none
						// of m, f, b, c, M, F or '-', a None field is inserted at index 2,
						// shifting the old field 2 right.
						if (nInitialCount > 1 &&
							parsedMorphFields[1].chars.Length == 1 &&
							parsedMorphFields[1].chars[0] == 'g' &&
							(nInitialCount <= 2 ||
							(parsedMorphFields[2].type == MorphDataTypeUtility.MorphFieldType.Normal &&
							ListUtility.FindIndex(parsedMorphFields[2].chars, c => "mfbcMF".IndexOf(c) != -1 || c == '-') == -1)))
						{
							parsedMorphFields.Insert(2, MorphDataTypeUtility.ParsedMorphFieldNone);
						}
						break;

					case 'p':
						// A field 1 of exactly 'i' is dropped unless the whole data is "pi".
						if (strData != "pi" &&
							nInitialCount >= 2 &&
							parsedMorphFields[1].chars.Length == 1 &&
							parsedMorphFields[1].chars[0] == 'i')
						{
							parsedMorphFields.RemoveAt(1);
						}
						break;

					case 'v':
						if (strSecondary.IndexOf('I') == -1)
						{
							// The lookahead match is zero-width, so Replace inserts an 'I' before
							// every C or J, and only when no 'I' is present yet.
							strSecondary = s_NeedImperfectTypeLetter.Replace(strSecondary, "I");
						}

						int nCount = parsedMorphFields.Count;
						if (parsedMorphFields.Count > 5)
						{
							char[] achForm = parsedMorphFields[nCount - 1].chars;
							char chForm = achForm.Length > 0 ? achForm[0] : '\0';
							// A last field starting with 'h' or 'j' moves into the secondary part
							// as "ICf" or "Ea" and is removed from the fields.
							if (chForm == 'h' || chForm == 'j')
							{
								strSecondary += chForm == 'h' ? "ICf" : "Ea";
								parsedMorphFields.RemoveAt(nCount - 1);
								--nCount;
								fNeedToReorder = true;
							}
						}
						// When field 2 starts with P, v or s and field 3 is a Normal field with no
						// digit 1 to 3 and no '-', a None field is inserted at index 3.
						if (nCount == 5 || nCount == 6)
						{
							if (parsedMorphFields[2].chars.Length > 0)
							{
								switch (parsedMorphFields[2].chars[0])
								{
								case 'P':
								case 'v':
								case 's':
									if (parsedMorphFields[3].type == MorphDataTypeUtility.MorphFieldType.Normal &&
										ListUtility.FindIndex(parsedMorphFields[3].chars, c => '1' <= c && c <= '3' || c == '-') == -1)
									{
										parsedMorphFields.Insert(3, MorphDataTypeUtility.ParsedMorphFieldNone);
									}
									break;
								}
							}
						}
						break;
					}

					// fNeedToReorder covers a removal followed by an insertion, which leaves the
					// count equal to nInitialCount although the fields changed.
					if (nInitialCount != parsedMorphFields.Count || fNeedToReorder)
					{
						strData = MorphDataTypeUtility.ConvertToCodes(parsedMorphFields);
					}
				}
			}

			if (chPartOfSpeech != 'x')
			{
				bool fVerb = chPartOfSpeech == 'v';
				if (!fVerb || strSecondary.IndexOf('A') == -1) // skip if present
				{
					int nEndingStart = strSecondary.IndexOf('E');
					if (nEndingStart != -1 && strSecondary.Length != nEndingStart + 1) // skip if missing
					{
						char chEnding = strSecondary[nEndingStart + 1];
						if (chEnding == '[') // ending is a character set
						{
							if (strSecondary.Length != nEndingStart + 2)
							{
								int nSetEnd = strSecondary.IndexOf(']', nEndingStart + 2);
								if (nSetEnd != -1) // skip if set end bracket is missing
								{
									bool fNegatedCharacterSet = strSecondary[nEndingStart + 2] == '^';
									// The search for 'a' runs past the set, so a match after ']'
									// is treated as outside the set by the check below.
									int nSetHyphen = strSecondary.IndexOf('a', nEndingStart + 2);
									if (nSetHyphen == -1)
									{
										if (fVerb)
										{
											// Check if ending character set should be the default for verbs
											bool fIsDefault = nSetEnd - nEndingStart - (fNegatedCharacterSet ? 1 : 0) == 6;
											if (fIsDefault)
											{
												// ending character set is the full set
												if (fNegatedCharacterSet)
												{
													// negated really means empty - which is the default for verbs
													strSecondary = strSecondary.Insert(nSetEnd + 1, "Aa");
													return;
												}
											}
											// Any other verb set gets "A?" after ']', but only
											// when more text follows the set.
											if (strSecondary.Length != nSetEnd + 1)
											{
												strSecondary = strSecondary.Insert(nSetEnd + 1, "A?");
												return;
											}
										}
									}
									else if (nSetHyphen < nSetEnd)
									{
										string strAprefix = fVerb ? (fNegatedCharacterSet ? "A-" : "Aa") : "";
										string strAtail = strSecondary.Substring(nSetEnd + 1);
										// A set holding only 'a' collapses: "E[a]" becomes "E?"
										// for verbs or "E-" otherwise, and "E[^a]" becomes
										// "E[dehn]"; a larger set just loses its 'a', e.g. verb
										// "E[ab]" becomes "E[b]Aa".
										strSecondary = strSecondary.Substring(0, nEndingStart) +
											(nSetHyphen == nEndingStart + (fNegatedCharacterSet ? 3 : 2) &&
											nSetHyphen == nSetEnd - 1 ?
											(fNegatedCharacterSet ? "E[dehn]" : (fVerb ? "E?" : "E-")) :
											strSecondary.Substring(nEndingStart, nSetHyphen - nEndingStart) +
											strSecondary.Substring(nSetHyphen + 1, nSetEnd - nSetHyphen)) +
											strAprefix + strAtail;
										return;
									}
								}
							}
						}
						else if (chEnding == 'a') // empty ending
						{
							// Verbs keep the 'a' after an inserted "-A", so "Ea" becomes "E-Aa";
							// other parts of speech get "E-".
							if (fVerb)
							{
								strSecondary = strSecondary.Insert(nEndingStart + 1,"-A");
							}
							else
							{
								strSecondary = strSecondary.Substring(0, nEndingStart + 1) + '-' + strSecondary.Substring(nEndingStart + 2);
							}
							return;
						}
						else if (fVerb && strSecondary.Length != nEndingStart + 2) // fill in dyslexia attribute if missing and needed
						{
							// Inserted after the ending character, e.g. "E?I" becomes "E?A?I";
							// nothing is added when the secondary part ends right after that
							// character.
							strSecondary = strSecondary.Insert(nEndingStart + 2,
								((chEnding == '?' || chEnding == '*') ? "A?" : "A-"));
						}
					}
				}
			}
		}

		/// <summary>
		/// Called when the codes are completely loaded into <code>strCodes</code>.
		/// Redundant codes in the codes should be removed and missing codes added.
		/// </summary>
		/// <param name="strCodes">The code string.</param>
		protected override void FixCodesLoadedFromBytes(ref string strCodes)
		{
			if (strCodes[0] == 'x') // skip transliteration codes
			{
				return;
			}

			int nEndingCodeIndex, nEndingCodeGroupEndIndex;
			// A bracketed group counts as one code; the ending index stays -1 when the string
			// holds no more codes than the table value.
			int nCodeCount = CountCodes(strCodes, out nEndingCodeIndex, out nEndingCodeGroupEndIndex);
			if (nEndingCodeIndex < 0)
			{
				return;
			}

			bool fVerb = strCodes[0] == 'v';
			// A verb with 15 codes is returned unchanged.
			if (fVerb && nCodeCount == 15)
			{
				return;
			}

			char chEnding = strCodes[nEndingCodeIndex];
			if (chEnding == '[')
			{
				bool fNegatedCharacterSet = strCodes[nEndingCodeIndex + 1] == '^';
				int nSetHyphen = strCodes.IndexOf('a', nEndingCodeIndex + 1);
				if (nSetHyphen == -1)
				{
					if (fVerb)
					{
						// The full-set test of FixCodes, measured from '[' instead of 'E': four
						// characters put ']' at offset 5.
						bool fIsDefault = nEndingCodeGroupEndIndex - nEndingCodeIndex - (fNegatedCharacterSet ? 1 : 0) == 5;
						if (fIsDefault)
						{
							if (fNegatedCharacterSet)
							{
								strCodes = strCodes.Insert(nEndingCodeGroupEndIndex + 1, "a");
								return;
							}
						}
						// The "?" is added even when the group is the last code.
						strCodes = strCodes.Insert(nEndingCodeGroupEndIndex + 1, "?");
						return;
					}
				}
				else if (nSetHyphen < nEndingCodeGroupEndIndex)
				{
					string strAprefix = fVerb ? (fNegatedCharacterSet ? "-" : "a") : "";
					string strAtail = strCodes.Substring(nEndingCodeGroupEndIndex + 1);
					// Counts set members excluding '^'; e.g. "[ab]" gives 3 - 1 = 2.
					int nCharsInSet = (nEndingCodeGroupEndIndex - nEndingCodeIndex - (fNegatedCharacterSet ? 1 : 0)) - 1;
					// One member: "[a]" becomes "?" for verbs or "-" otherwise, and "[^a]" becomes
					// "[dehn]"; two members without '^' lose the brackets, so "[ab]" becomes "b";
					// otherwise only the 'a' goes, e.g. "[abc]" becomes "[bc]". Verbs then get
					// "a", or "-" when negated.
					strCodes = strCodes.Substring(0, nEndingCodeIndex) +
						(nCharsInSet == 1 ? (fNegatedCharacterSet ? "[dehn]" : (fVerb ? "?" : "-")) :
						(nCharsInSet == 2 && !fNegatedCharacterSet ? strCodes.Substring(nEndingCodeIndex + 1, nSetHyphen - nEndingCodeIndex - 1) +
						strCodes.Substring(nSetHyphen + 1, nEndingCodeGroupEndIndex - nSetHyphen - 1) :
						strCodes.Substring(nEndingCodeIndex, nSetHyphen - nEndingCodeIndex) +
						strCodes.Substring(nSetHyphen + 1, nEndingCodeGroupEndIndex - nSetHyphen))) +
						strAprefix + strAtail;
					return;
				}
			}
			else
			{
				if (chEnding == 'a') // empty ending
				{
					if (fVerb)
					{
						// Verbs get '-' inserted before the 'a', so "a" becomes "-a"; other parts
						// of speech have the 'a' replaced by '-'.
						strCodes = strCodes.Insert(nEndingCodeIndex, "-");
					}
					else
					{
						strCodes = strCodes.Substring(0, nEndingCodeIndex) + "-" + strCodes.Substring(nEndingCodeIndex + 1);
					}
					return;
				}
				if (fVerb) // fill in dyslexia attribute if missing and needed
				{
					// Only '?' carries over as "?"; any other ending, '*' included, gets "-".
					strCodes = strCodes.Insert(nEndingCodeIndex + 1, chEnding == '?' ? "?" : "-");
				}
			}
		}

		private static int CountCodes(string strCodes, out int nEndingCodeIndex, out int nEndingCodeGroupEndIndex)
		{
			// The indexer throws for a first character missing from the table;
			// FixCodesLoadedFromBytes returns on 'x' before calling this.
			int nPartOfSpeechCodeCount = s_partOfSpeechToCodesBeforeEndingCodeCount[strCodes[0]];
			nEndingCodeIndex = -1;
			nEndingCodeGroupEndIndex = -1;
			// Starts at 1 so the part-of-speech character at index 0 counts as the first code.
			int nCodeCount = 1;
			for (int i = 1; i < strCodes.Length; i++)
			{
				if (nCodeCount == nPartOfSpeechCodeCount)
				{
					nEndingCodeIndex = i;
				}
				if (strCodes[i] == '[')
				{
					// Jumps i to the closing ']' so the whole group counts as one code and the
					// loop resumes after it.
					i = strCodes.IndexOf(']', i + 1);
					if (nCodeCount == nPartOfSpeechCodeCount)
					{
						nEndingCodeGroupEndIndex = i;
					}
				}
				++nCodeCount;
			}
			return nCodeCount;
		}

		private static readonly System.Text.RegularExpressions.Regex s_ZeroToNone = new System.Text.RegularExpressions.Regex("0", System.Text.RegularExpressions.RegexOptions.CultureInvariant);
		private static readonly System.Text.RegularExpressions.Regex s_NeedImperfectTypeLetter = new System.Text.RegularExpressions.Regex("(?=[CJ])", System.Text.RegularExpressions.RegexOptions.CultureInvariant);
		private static readonly System.Text.RegularExpressions.Regex s_OldStylePerfect = new System.Text.RegularExpressions.Regex("\\{2\\}$", System.Text.RegularExpressions.RegexOptions.CultureInvariant);
		private static readonly System.Text.RegularExpressions.Regex s_OldStyleImperfect = new System.Text.RegularExpressions.Regex("\\{1\\}(?=..$)", System.Text.RegularExpressions.RegexOptions.CultureInvariant);
		private static readonly System.Text.RegularExpressions.Regex s_OldStyleSuffix = new System.Text.RegularExpressions.Regex("X(?=[1-3])", System.Text.RegularExpressions.RegexOptions.CultureInvariant);
		private static readonly System.Text.RegularExpressions.Regex s_OldStyleEnding = new System.Text.RegularExpressions.Regex("X(?=[-a-z])", System.Text.RegularExpressions.RegexOptions.CultureInvariant);

		/// <summary>
		/// Number of codes, including the part-of-speech character, that come before the ending
		/// code; for 'v' ten codes precede it, so the ending is the eleventh.
		/// </summary>
		private static readonly ReadOnlyDictionary<char, int> s_partOfSpeechToCodesBeforeEndingCodeCount = DictionaryUtility.AsReadOnly<char, int>(new Dictionary<char, int>
		{
			{ 'a', 7 }, // adjective
			{ 'f', 7 }, // adverb
			{ 'n', 8 }, // noun
			{ 'p', 7 }, // pronoun
			{ 'P', 5 }, // preposition
			{ 'u', 8 }, // suffix
			{ 'v', 10 }, // verb
		});
	}
}
