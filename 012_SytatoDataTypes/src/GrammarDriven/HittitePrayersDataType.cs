/*
 * Defines a grammar-driven data type whose reference points have up to three numeric levels: a
 * text number, an optional sub-letter and an optional section number. String data such as "n",
 * "n.a", "n.n" or "n.a.n" is read into a values array by a regular expression and written back by
 * PointToStringData, with zero levels left out so that the two directions agree. GenerateGrammar
 * builds a dictionary of named grammar elements for one culture and parse type, joining
 * separators, field-tagging rules, ranges and lists into entry non-terminals such as detect,
 * parse-data-type and parse-level0 to parse-level3. Parsed pieces are tagged with the names listed
 * by StartHierarchy and EndHierarchy, which line up by index with the three levels of the values
 * array. Create constructs an instance and runs Initialize before handing it out.
 */
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility.With;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Overrides the grammar, the hierarchy names and the string-data conversions of
	/// GrammarDrivenDataTypeBase for the three-level text number, sub-letter and section scheme.
	/// </summary>
	public sealed class HittitePrayersDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Converts stored string data into level values: index 0 is the text number, index 1 the
		/// sub-letter value and index 2 the section, after which trailing zero levels are dropped.
		/// Input that does not match the whole pattern throws FormatException, and a digit run too
		/// large for int makes int.Parse throw OverflowException instead.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			// Levels that are not filled stay 0, which is what lets the final trim shorten the
			// array for references without a sub-letter or section.
			var arrValues = new int[3];
			// The pattern is anchored with ^ and $ and matched case-insensitively, so "12.B" is
			// accepted like "12.b", while "12.b." or "12 b" fails.
			Match match = s_reStringFormatFreference.Match(segData.ToString());
			// Any mismatch ends the conversion here; no partial values are returned.
			if (false == match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			// Because the pattern uses ExplicitCapture, only the named groups text, subLetter and
			// section capture; the parentheses that hold the dots do not.
			Group textGroup = match.Groups["text"];
			if (true == textGroup.Success)
			{
				// The text group is one or more ASCII digits, so int.Parse can fail here only on
				// overflow.
				arrValues[0] = int.Parse(textGroup.Value);

				Group subLetterGroup = match.Groups["subLetter"];
				Group sectionGroup = match.Groups["section"];
				// The sub-letter can only come before the section, so "7.3" leaves subLetter
				// unmatched and sets section, producing [7, 0, 3].
				if (true == subLetterGroup.Success)
					arrValues[1] = AlphabeticNumerals.ToInteger(subLetterGroup.Value);
				else
					arrValues[1] = 0;
				// When the section group is absent, index 2 keeps its initial 0.
				if (true == sectionGroup.Success)
					arrValues[2] = int.Parse(sectionGroup.Value);
			}

			// The predicate matches zero, so trailing zero levels are removed while inner zeros
			// remain: "7" becomes [7] and "7.3" stays [7, 0, 3], keeping the section at index 2. A
			// section written as 0 is trimmed just like an absent one.
			return arrValues.TrimEndWhere(nValue => 0 == nValue).ToArray();
		}

		/// <summary>
		/// Field names for the start of a range, indexed like the values array: field1 is the text
		/// number, field2 the sub-letter and field3 the section, and the AsField transforms in
		/// GenerateGrammar tag results with these same strings.
		/// </summary>
		protected override String[] StartHierarchy
		{
			// A new array is returned on each read, so changing a returned array does not affect
			// later reads.
			get { return new String[] { "start-field1", "start-field2", "start-field3" }; }
		}

		/// <summary>
		/// The same three levels as StartHierarchy, for the end of a range; the end-* rules in
		/// GenerateGrammar attach these names.
		/// </summary>
		protected override String[] EndHierarchy
		{
			get { return new String[] { "end-field1", "end-field2", "end-field3" }; }
		}

		/// <summary>
		/// Only forwards the name; construction alone does not call Initialize, Create does that
		/// afterwards.
		/// </summary>
		public HittitePrayersDataType(string strName) : base(strName)
		{
		}

		/// <summary>
		/// Builds the data type from strName and runs Initialize on it before returning, so callers
		/// receive an initialized instance.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dt = new HittitePrayersDataType(strName);
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// Inverse of PointValuesFromStringData: writes the text number, then "." and the lowercase
		/// alphabetic numeral for a non-zero sub-letter, then "." and the section if a third value
		/// exists. Example: values [7, 0, 3] give "7.3", which parses back to [7, 0, 3]; [7] gives
		/// "7"; a point with no values gives an empty string.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder();
			var points = point.Values;
			var nPointCount = points.Count;
			if (nPointCount > 0)
			{
				sb.Append(points[0].ToString());
				// A zero sub-letter is skipped rather than written, because the string pattern has
				// no way to express it; the section then follows the text number directly.
				if (nPointCount > 1 && 0 != points[1])
				{
					sb.Append('.');
					// Written in lowercase to fit the [a-z] form of the string pattern, although
					// IgnoreCase would also accept uppercase when reading back.
					sb.Append(AlphabeticNumerals.ToLowerCaseString(points[1]));
				}
				// Unlike the sub-letter, the section is written even when its value is 0; only the
				// count decides.
				if (nPointCount > 2)
				{
					sb.Append('.');
					sb.Append(points[2].ToString());
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Builds the grammar for one culture and parse type as a dictionary from element name to
		/// element. Non-terminals are created on first mention, so a rule can refer to a name whose
		/// productions are only added further down, and repeated AddProduction calls on one name
		/// give that non-terminal several alternatives. The dictionary returned holds every named
		/// element, including the entry points detect, parse-none, parse-data-type and parse-level0
		/// to parse-level3.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// GetOrAddValue returns the element stored under the name or stores a new NonTerminal
			// with that name, so all mentions of one name share the same object and forward
			// references such as SectionWord-ending resolve once their productions are added
			// later.
			var fnGetElement = new Func<string, IProductionElement<string, GrammarParsingResult>>(str =>
				dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str)));
			// The as cast yields null if the name is bound to a prebuilt element of another type,
			// so this helper is used only for names that are not among the prebuilt elements.
			var fnGetNonTerminal = new Func<string, NonTerminal<string, GrammarParsingResult>>(str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>);

			// add implicit elements
			dictElements.Add("ws", Whitespace);
			// These prebuilt elements, like ws above, must be added before any fnGetElement call
			// on the same names: a lazily created NonTerminal would already occupy the key, and
			// Dictionary.Add throws ArgumentException on a duplicate.
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);

			#region Create "long-arabic" element
			// long-arabic is one production of three parts: a digit token, a culture-aware comma
			// and a second digit token, each terminal testing its token with Regex.IsMatch before
			// int.Parse. The result concatenates the Original text of all three parts and computes
			// list[0] * 1000 + list[2], so "12,345" yields 12 * 1000 + 345 = 12345; the comma at
			// list[1] adds only text.
			var longArabic = new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
				nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
					list =>
						new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
						{
							// The combined value keeps the Arabic style of its two digit parts.
							NumberStyle = NumberStyle.Arabic,
							NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
						},
					new Terminal<string, GrammarParsingResult>(
						str => 
							new GrammarParsingResult(str) 
							{ 
								NumberStyle = NumberStyle.Arabic, 
								NumericValue = int.Parse(str) 
							},
						str => Regex.IsMatch(str, @"[0-9]{1,2}")),
					MatchString(",", culture, parseType),
					new Terminal<string, GrammarParsingResult>(
						str =>
							new GrammarParsingResult(str)
							{
								NumberStyle = NumberStyle.Arabic,
								NumericValue = int.Parse(str)
							},
						str => Regex.IsMatch(str, @"[0-9]{3}"))
					))
			);
			dictElements.Add("long-arabic", longArabic);
			#endregion // Create "long-arabic" element

			#region Create "Title-table" element
			// Built by ValuesFromTitleTable from the named table for this culture and parse type;
			// Title-default and SectionWord-default wrap these word forms.
			dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
			#endregion // Create "Title-table" element

			#region Create "section-table" element
			dictElements.Add("section-table", ValuesFromTitleTable(culture, parseType, "section-table", "section"));
			#endregion // Create "section-table" element

			/// Dash
			var prodDash = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchRegex(@"\p{Pd}"),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				);
			// The dash is any Unicode dash punctuation (\p{Pd}), such as a hyphen or an en dash,
			// with optional whitespace on either side; it is the only form of range-separator.
			fnGetNonTerminal("dash").AddProduction(prodDash);

			/// ; whitespace
			var prodSemicolon_ws = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(";",culture, parseType),
				fnGetElement("ws")
				);
			// Unlike colon, period and dash, the semicolon and comma separators end with a
			// required ws element rather than an optional one.
			fnGetNonTerminal("semicolon-ws").AddProduction(prodSemicolon_ws);

			/// : whitespace
			var prodColon = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(":",culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("colon").AddProduction(prodColon);

			/// . whitespace
			var prodPeriod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(".",culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("period").AddProduction(prodPeriod);

			/// , whitespace
			var prodComma_ws = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(",",culture, parseType),
				fnGetElement("ws")
				);
			fnGetNonTerminal("comma-ws").AddProduction(prodComma_ws);

			/// whitespace*
			var prodOptionalWs = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				);
			// optional-ws lets X-SubLetter-separator and XWord-Y-separator accept whitespace or
			// nothing at all.
			fnGetNonTerminal("optional-ws").AddProduction(prodOptionalWs);

			// end-field3
			var prodEndSection_default = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))
				);
			// Each field rule wraps one level's token and tags its result through
			// GrammarParsingResult.AsField with the matching StartHierarchy or EndHierarchy name;
			// text numbers and sections are Arabic numbers, sub-letters are upper- or lower-case
			// letter numbers.
			fnGetNonTerminal("end-Section-default").AddProduction(prodEndSection_default);

			// start-field3
			var prodStartSection_default = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))
				);
			fnGetNonTerminal("start-Section-default").AddProduction(prodStartSection_default);

			// SectionWord-default
			var prodSectionWord_default = CreateProduction(
				fnGetElement("section-table")
				);
			// SectionWord-default is the section table word with no field tag, so it stands as a
			// label before the section number rather than as a level value.
			fnGetNonTerminal("SectionWord-default").AddProduction(prodSectionWord_default);

			// end-field2
			var prodEndSubLetter_default_upper = CreateProduction(
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field2"))
				);
			fnGetNonTerminal("end-SubLetter-default").AddProduction(prodEndSubLetter_default_upper);
			var prodEndSubLetter_default_lower = CreateProduction(
				fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field2"))
				);
			// The two productions give end-SubLetter-default a choice between upper- and
			// lower-case letters; both tag end-field2, as the start pair below tags start-field2.
			fnGetNonTerminal("end-SubLetter-default").AddProduction(prodEndSubLetter_default_lower);

			// start-field2
			var prodStartSubLetter_default_upper = CreateProduction(
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field2"))
				);
			fnGetNonTerminal("start-SubLetter-default").AddProduction(prodStartSubLetter_default_upper);
			var prodStartSubLetter_default_lower = CreateProduction(
				fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field2"))
				);
			fnGetNonTerminal("start-SubLetter-default").AddProduction(prodStartSubLetter_default_lower);

			// end-field1
			var prodEndOuter_default = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))
				);
			fnGetNonTerminal("end-TextNumber-default").AddProduction(prodEndOuter_default);

			// start-field1
			var prodStartOuter_default = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))
				);
			fnGetNonTerminal("start-TextNumber-default").AddProduction(prodStartOuter_default);

			// Title-default
			var prodTitle_default = CreateProduction(
				fnGetElement("Title-table")
				);
			// Title-default is the title table word; Title-range places it before a text-number
			// range as the outer anchor of a reference.
			fnGetNonTerminal("Title-default").AddProduction(prodTitle_default);

			/// list-separator
			var prodListSeparator_semicolon = CreateProduction(
				fnGetElement("semicolon-ws")
				);
			fnGetNonTerminal("list-separator").AddProduction(prodListSeparator_semicolon);
			var prodListSeparator_comma = CreateProduction(
				fnGetElement("comma-ws")
				);
			// list-separator has the alternatives semicolon-ws and comma-ws, and it is referenced
			// only by the list continuations that are not added in Check mode.
			fnGetNonTerminal("list-separator").AddProduction(prodListSeparator_comma);
			/// range-separator
			var prodRangeSeparator = CreateProduction(
				fnGetElement("dash")
				);
			fnGetNonTerminal("range-separator").AddProduction(prodRangeSeparator);

			/// X-SubLetter-separator
			var prodXSubLetterSeparator_ws = CreateProduction(
				fnGetElement("optional-ws")
				);
			// X-SubLetter-separator joins a text number to its sub-letter with nothing,
			// whitespace, a colon or a period.
			fnGetNonTerminal("X-SubLetter-separator").AddProduction(prodXSubLetterSeparator_ws);
			var prodXSubLetterSeparator_colon = CreateProduction(
				fnGetElement("colon")
				);
			fnGetNonTerminal("X-SubLetter-separator").AddProduction(prodXSubLetterSeparator_colon);
			var prodXSubLetterSeparator_period = CreateProduction(
				fnGetElement("period")
				);
			fnGetNonTerminal("X-SubLetter-separator").AddProduction(prodXSubLetterSeparator_period);
			/// X-Y-separator
			var prodXYSeparator_ws = CreateProduction(
				fnGetElement("ws")
				);
			// X-Y-separator, used before a lower numeric level, needs whitespace, a colon or a
			// period; unlike X-SubLetter-separator it has no empty alternative.
			fnGetNonTerminal("X-Y-separator").AddProduction(prodXYSeparator_ws);
			var prodXYSeparator_colon = CreateProduction(
				fnGetElement("colon")
				);
			fnGetNonTerminal("X-Y-separator").AddProduction(prodXYSeparator_colon);
			var prodXYSeparator_period = CreateProduction(
				fnGetElement("period")
				);
			fnGetNonTerminal("X-Y-separator").AddProduction(prodXYSeparator_period);
			/// X-YWord-separator
			var prodXYWordSeparator_ws = CreateProduction(
				fnGetElement("ws")
				);
			// X-YWord-separator stands between a number and a following section word, and between
			// a title word and its text number; it accepts whitespace or a comma followed by
			// whitespace.
			fnGetNonTerminal("X-YWord-separator").AddProduction(prodXYWordSeparator_ws);
			var prodXYWordSeparator_comma = CreateProduction(
				fnGetElement("comma-ws")
				);
			fnGetNonTerminal("X-YWord-separator").AddProduction(prodXYWordSeparator_comma);
			/// XWord-Y-separator
			var prodXWordYSeparator_ws = CreateProduction(
				fnGetElement("optional-ws")
				);
			// XWord-Y-separator sits between a section word and its number and may be empty.
			fnGetNonTerminal("XWord-Y-separator").AddProduction(prodXWordYSeparator_ws);

			/// internal-anchored-ending
			var prodInternalAnchoredEnding_SectionWord = CreateProduction(
				fnGetElement("SectionWord-ending")
				);
			// Internal anchored forms start from a section word or a sub-letter, while the
			// external ones below are the title forms.
			fnGetNonTerminal("internal-anchored-ending").AddProduction(prodInternalAnchoredEnding_SectionWord);
			var prodInternalAnchoredEnding_SubLetter = CreateProduction(
				fnGetElement("SubLetter-ending")
				);
			fnGetNonTerminal("internal-anchored-ending").AddProduction(prodInternalAnchoredEnding_SubLetter);

			/// internal-anchored-range
			var prodInternalAnchoredRange_SectionWord = CreateProduction(
				fnGetElement("SectionWord-range")
				);
			fnGetNonTerminal("internal-anchored-range").AddProduction(prodInternalAnchoredRange_SectionWord);
			var prodInternalAnchoredRange_SubLetter = CreateProduction(
				fnGetElement("SubLetter-range")
				);
			fnGetNonTerminal("internal-anchored-range").AddProduction(prodInternalAnchoredRange_SubLetter);

			/// external-anchored-ending
			var prodExternalAnchoredEnding = CreateProduction(
				fnGetElement("Title-ending")
				);
			fnGetNonTerminal("external-anchored-ending").AddProduction(prodExternalAnchoredEnding);

			/// external-anchored-range
			var prodExternalAnchoredRange = CreateProduction(
				fnGetElement("Title-range")
				);
			fnGetNonTerminal("external-anchored-range").AddProduction(prodExternalAnchoredRange);

			/// anchored-ending
			var prodAnchoredEnd_Internal = CreateProduction(
				fnGetElement("internal-anchored-ending")
				);
			// anchored-ending and anchored-range offer both internal and external forms, so a
			// range can end in, and a list item can be, any anchored form.
			fnGetNonTerminal("anchored-ending").AddProduction(prodAnchoredEnd_Internal);
			var prodAnchoredEnd_External = CreateProduction(
				fnGetElement("external-anchored-ending")
				);
			fnGetNonTerminal("anchored-ending").AddProduction(prodAnchoredEnd_External);

			/// anchored-range
			var prodAnchoredRange_Internal = CreateProduction(
				fnGetElement("internal-anchored-range")
				);
			fnGetNonTerminal("anchored-range").AddProduction(prodAnchoredRange_Internal);
			var prodAnchoredRange_External = CreateProduction(
				fnGetElement("external-anchored-range")
				);
			fnGetNonTerminal("anchored-range").AddProduction(prodAnchoredRange_External);

			/// next-Section
			var prodNextSection_Title = CreateProduction(
				fnGetElement("anchored-range")
				);
			// A list item following a section may be an anchored range or another section range,
			// which may carry its own leading text number.
			fnGetNonTerminal("next-Section").AddProduction(prodNextSection_Title);
			var prodNextSection_Section = CreateProduction(
				fnGetElement("Section-range")
				);
			fnGetNonTerminal("next-Section").AddProduction(prodNextSection_Section);

			// In Check mode the list continuation is not added, so more-Section-ending keeps only
			// its empty alternative and a section cannot be followed by a ; or , list item; the
			// same guard is repeated for sub-letters and text numbers.
			if (parseType != ParseType.Check)
			{
				/// more-Section-ending
				var prodMoreSectionEnding_Section = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)
					);
				// Only the item after the separator passes through GrammarParsingResult.AsNext;
				// the separator result is not transformed.
				fnGetNonTerminal("more-Section-ending").AddProduction(prodMoreSectionEnding_Section);
			}

			var prodMoreSectionEnding_Nothing = CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
				);
			// The name undefined receives no productions in this method and is wrapped in
			// AsOptional with GrammarParsingResult.Empty, so this alternative relies on the
			// optional's empty result.
			fnGetNonTerminal("more-Section-ending").AddProduction(prodMoreSectionEnding_Nothing);

			/// Section-ending-cont
			var prodSectionEndingCont_NextSection = CreateProduction(
				fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("Section-ending-cont").AddProduction(prodSectionEndingCont_NextSection);

			/// Section-default-ending-cont
			var prodSectionDefaultEndingCont_SectionEndingCont = CreateProduction(
				fnGetElement("Section-ending-cont")
				);
			fnGetNonTerminal("Section-default-ending-cont").AddProduction(prodSectionDefaultEndingCont_SectionEndingCont);

			/// desc-from-Section-ending
			var prodDescFromSectionEnding_TextNumber = CreateProduction(
				fnGetElement("end-TextNumber-default"),
				fnGetElement("X-Y-separator")
				);
			// End-side counterpart of desc-from-Section: an optional text number and separator
			// before the end section, tagged end-field1.
			fnGetNonTerminal("desc-from-Section-ending").AddProduction(prodDescFromSectionEnding_TextNumber);

			/// Section-ending-asc
			var prodSectionEndingAsc_Section = CreateProduction(
				fnGetElement("end-Section-default"),
				fnGetElement("Section-default-ending-cont")
				);
			// An end section is followed only by an optional list continuation; no further range
			// can start from an end point.
			fnGetNonTerminal("Section-ending-asc").AddProduction(prodSectionEndingAsc_Section);

			/// Section-ending
			var prodSectionEnding_SectionDefault = CreateProduction(
				fnGetElement("anchored-ending")
				);
			fnGetNonTerminal("Section-ending").AddProduction(prodSectionEnding_SectionDefault);
			var prodSectionEnding_ActualSection = CreateProduction(
				fnGetElement("desc-from-Section-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("Section-ending-asc")
				);
			// A range end after a section is either an anchored form or an end section with an
			// optional leading text number, as in "4:7-9" or "4:7-5:2".
			fnGetNonTerminal("Section-ending").AddProduction(prodSectionEnding_ActualSection);

			if (parseType != ParseType.Check)
			{
				/// more-Section
				var prodMoreSection_Section = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)
					);
				fnGetNonTerminal("more-Section").AddProduction(prodMoreSection_Section);
			}

			var prodMoreSection_Ending = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
				);
			fnGetNonTerminal("more-Section").AddProduction(prodMoreSection_Ending);

			var prodMoreSection_AnchorRange = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Section-ending")
				);
			// Both range alternatives for more-Section are added in every parse type:
			// range-separator followed by an anchored ending or by a section ending.
			fnGetNonTerminal("more-Section").AddProduction(prodMoreSection_AnchorRange);


			/// Section-cont
			var prodSectionCont_MoreSection = CreateProduction(
				fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("Section-cont").AddProduction(prodSectionCont_MoreSection);

			/// Section-default-cont
			var prodSectionDefaultCont_SectionCont = CreateProduction(
				fnGetElement("Section-cont")
				);
			fnGetNonTerminal("Section-default-cont").AddProduction(prodSectionDefaultCont_SectionCont);

			/// desc-from-Section
			var prodDescFromSection_TextNumber = CreateProduction(
				fnGetElement("start-TextNumber-default"),
				fnGetElement("X-Y-separator")
				);
			// Lets a section range carry its text number in front: "4:7" gives start-field1 4 and
			// start-field3 7 with no sub-letter.
			fnGetNonTerminal("desc-from-Section").AddProduction(prodDescFromSection_TextNumber);

			/// Section-asc
			var prodSectionAsc_Section = CreateProduction(
				fnGetElement("start-Section-default"),
				fnGetElement("Section-default-cont")
				);
			fnGetNonTerminal("Section-asc").AddProduction(prodSectionAsc_Section);

			/// Section-range
			var prodSectionRange_SectionDefault = CreateProduction(
				fnGetElement("desc-from-Section").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("Section-asc")
				);
			fnGetNonTerminal("Section-range").AddProduction(prodSectionRange_SectionDefault);


			/// SectionWord-default-ending-cont
			var prodSectionWordDefaultEndingCont_Section = CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Section-ending-asc")
				);
			// Section-word endings reuse Section-ending-asc for the number that follows the word.
			fnGetNonTerminal("SectionWord-default-ending-cont").AddProduction(prodSectionWordDefaultEndingCont_Section);

			/// desc-from-SectionWord-ending
			var prodDescFromSectionWordEnding_TextNumberDefault = CreateProduction(
				fnGetElement("end-TextNumber-default"),
				fnGetElement("X-YWord-separator")
				);
			fnGetNonTerminal("desc-from-SectionWord-ending").AddProduction(prodDescFromSectionWordEnding_TextNumberDefault);
			
			/// SectionWord-ending-asc
			var prodSectionWordEndingAsc_SectionWordDefaultEndingCont = CreateProduction(
				fnGetElement("SectionWord-default"),
				fnGetElement("SectionWord-default-ending-cont")
				);
			fnGetNonTerminal("SectionWord-ending-asc").AddProduction(prodSectionWordEndingAsc_SectionWordDefaultEndingCont);

			/// SectionWord-ending
			var prodSectionWordEnding_DescFromSectionWord = CreateProduction(
				fnGetElement("desc-from-SectionWord-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SectionWord-ending-asc")
				);
			fnGetNonTerminal("SectionWord-ending").AddProduction(prodSectionWordEnding_DescFromSectionWord);

			/// SectionWord-default-cont
			var prodSectionWordDefaultCont_SectionAsc = CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Section-asc")
				);
			fnGetNonTerminal("SectionWord-default-cont").AddProduction(prodSectionWordDefaultCont_SectionAsc);

			/// desc-from-SectionWord
			var prodDescFromSectionWord_TextNumberDefault = CreateProduction(
				fnGetElement("start-TextNumber-default"),
				fnGetElement("X-YWord-separator")
				);
			fnGetNonTerminal("desc-from-SectionWord").AddProduction(prodDescFromSectionWord_TextNumberDefault);

			/// SectionWord-asc
			var prodSectionWordAsc_SectionWordDefaultEndingCont = CreateProduction(
				fnGetElement("SectionWord-default"),
				fnGetElement("SectionWord-default-cont")
				);
			fnGetNonTerminal("SectionWord-asc").AddProduction(prodSectionWordAsc_SectionWordDefaultEndingCont);

			/// SectionWord-range
			var prodSectionWordRange_DescFromSectionWord = CreateProduction(
				fnGetElement("desc-from-SectionWord").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SectionWord-asc")
				);
			// Section-word ranges mirror the plain section ranges but put the section table word
			// before the number: an optional text number with X-YWord-separator, then the word,
			// XWord-Y-separator and Section-asc.
			fnGetNonTerminal("SectionWord-range").AddProduction(prodSectionWordRange_DescFromSectionWord);


			/// next-SubLetter
			var prodNextSubLetter_AnchoredRange = CreateProduction(
				fnGetElement("anchored-range")
				);
			// A list item after a sub-letter can only be an anchored range, while sections and
			// text numbers also accept their own plain range.
			fnGetNonTerminal("next-SubLetter").AddProduction(prodNextSubLetter_AnchoredRange);

			if (parseType != ParseType.Check)
			{
				/// more-SubLetter-ending
				var prodMoreSubLetterEnding_SubLetter = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-SubLetter").Transform(GrammarParsingResult.AsNext)
					);
				fnGetNonTerminal("more-SubLetter-ending").AddProduction(prodMoreSubLetterEnding_SubLetter);
			}
			var prodMoreSubLetterEnding_Nothing = CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("more-SubLetter-ending").AddProduction(prodMoreSubLetterEnding_Nothing);

			/// SubLetter-ending-cont
			var prodSubLetterEndingCont_NextSubLetter = CreateProduction(
				fnGetElement("more-SubLetter-ending").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("SubLetter-ending-cont").AddProduction(prodSubLetterEndingCont_NextSubLetter);

			/// SubLetter-default-ending-cont
			var prodSubLetterDefaultEndingCont_SubLetterEndingCont = CreateProduction(
				fnGetElement("SubLetter-ending-cont")
				);
			fnGetNonTerminal("SubLetter-default-ending-cont").AddProduction(prodSubLetterDefaultEndingCont_SubLetterEndingCont);
			var prodSubLetterDefaultEndingCont_Section = CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Section-ending-asc")
				);
			// After an end sub-letter, the end may go on to a section number through X-Y-separator
			// or to a section word through X-YWord-separator.
			fnGetNonTerminal("SubLetter-default-ending-cont").AddProduction(prodSubLetterDefaultEndingCont_Section);
			var prodSubLetterDefaultEndingCont_SectionWord = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("SectionWord-ending-asc")
				);
			fnGetNonTerminal("SubLetter-default-ending-cont").AddProduction(prodSubLetterDefaultEndingCont_SectionWord);


			/// desc-from-SubLetter-ending
			var prodDescFromSubLetterEnding_TextNumberDefault = CreateProduction(
				fnGetElement("end-TextNumber-default"),
				fnGetElement("X-SubLetter-separator")
				);
			fnGetNonTerminal("desc-from-SubLetter-ending").AddProduction(prodDescFromSubLetterEnding_TextNumberDefault);

			/// SubLetter-ending-asc
			var prodSubLetterEndingAsc_SubLetterDefaultEndingCont = CreateProduction(
				fnGetElement("end-SubLetter-default"),
				fnGetElement("SubLetter-default-ending-cont")
				);
			fnGetNonTerminal("SubLetter-ending-asc").AddProduction(prodSubLetterEndingAsc_SubLetterDefaultEndingCont);

			/// SubLetter-ending
			var prodSubLetterEnding_SubLetterDefault = CreateProduction(
				fnGetElement("desc-from-SubLetter-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SubLetter-ending-asc")
				);
			fnGetNonTerminal("SubLetter-ending").AddProduction(prodSubLetterEnding_SubLetterDefault);
			

			if (parseType != ParseType.Check)
			{

				/// more-SubLetter
				var prodMoreSubLetter_SubLetter = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-SubLetter").Transform(GrammarParsingResult.AsNext)
					);
				fnGetNonTerminal("more-SubLetter").AddProduction(prodMoreSubLetter_SubLetter);
			}
			var prodMoreSubLetter_Ending = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
				);
			// A range after a sub-letter ends in an anchored ending, which covers SubLetter-ending
			// and SectionWord-ending as well as title endings.
			fnGetNonTerminal("more-SubLetter").AddProduction(prodMoreSubLetter_Ending);


			/// SubLetter-cont
			var prodSubLetterCont_MoreSubLetter = CreateProduction(
				fnGetElement("more-SubLetter").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("SubLetter-cont").AddProduction(prodSubLetterCont_MoreSubLetter);

			/// SubLetter-default-cont
			var prodSubLetterDefaultCont_SubLetterCont = CreateProduction(
				fnGetElement("SubLetter-cont")
				);
			fnGetNonTerminal("SubLetter-default-cont").AddProduction(prodSubLetterDefaultCont_SubLetterCont);
			var prodSubLetterDefaultCont_Section = CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Section-asc")
				);
			// After a start sub-letter the reference may go on to a section number or a section
			// word, besides the plain range or list continuation.
			fnGetNonTerminal("SubLetter-default-cont").AddProduction(prodSubLetterDefaultCont_Section);
			var prodSubLetterDefaultCont_SectionWord = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("SectionWord-asc")
				);
			fnGetNonTerminal("SubLetter-default-cont").AddProduction(prodSubLetterDefaultCont_SectionWord);

			/// desc-from-SubLetter
			var prodDescFromSubLetter_TextNumberDefault = CreateProduction(
				fnGetElement("start-TextNumber-default"),
				fnGetElement("X-SubLetter-separator")
				);
			// desc-from-SubLetter lets a text number come before the letter, so "12.a" or "12 a"
			// gives start-field1 12 and the letter's value in start-field2.
			fnGetNonTerminal("desc-from-SubLetter").AddProduction(prodDescFromSubLetter_TextNumberDefault);

			/// SubLetter-asc
			var prodSubLetterAsc_SubLetterDefaultCont = CreateProduction(
				fnGetElement("start-SubLetter-default"),
				fnGetElement("SubLetter-default-cont")
				);
			fnGetNonTerminal("SubLetter-asc").AddProduction(prodSubLetterAsc_SubLetterDefaultCont);

			/// SubLetter-range
			var prodSubLetterRange_DescFromSubLetter = CreateProduction(
				fnGetElement("desc-from-SubLetter").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SubLetter-asc")
				);
			fnGetNonTerminal("SubLetter-range").AddProduction(prodSubLetterRange_DescFromSubLetter);

			


			/// next-TextNumber
			var prodNextTextNumber_AnchoredRange = CreateProduction(
				fnGetElement("anchored-range")
				);
			fnGetNonTerminal("next-TextNumber").AddProduction(prodNextTextNumber_AnchoredRange);
			var prodNextTextNumber_TextNumberRange = CreateProduction(
				fnGetElement("TextNumber-range")
				);
			// next-TextNumber accepts an anchored range or another text-number range as the next
			// list item.
			fnGetNonTerminal("next-TextNumber").AddProduction(prodNextTextNumber_TextNumberRange);

			if (parseType != ParseType.Check)
			{
				/// more-TextNumber-ending
				var prodMoreTextNumberEnding_TextNumber = CreateProduction(fnGetElement("list-separator"),
					fnGetElement("next-TextNumber").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-TextNumber-ending").AddProduction(prodMoreTextNumberEnding_TextNumber);
			}
			var prodMoreTextNumberEnding_Nothing = CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("more-TextNumber-ending").AddProduction(prodMoreTextNumberEnding_Nothing);

			/// TextNumber-ending-cont
			var prodTextNumberEndingCont_NextTextNumber = CreateProduction(
				fnGetElement("more-TextNumber-ending").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("TextNumber-ending-cont").AddProduction(prodTextNumberEndingCont_NextTextNumber);

			/// TextNumber-default-ending-cont
			var prodTextNumberDefaultEndingCont_TextNumberEndingCont = CreateProduction(
				fnGetElement("TextNumber-ending-cont")
				);
			fnGetNonTerminal("TextNumber-default-ending-cont").AddProduction(prodTextNumberDefaultEndingCont_TextNumberEndingCont);
			var prodTextNumberDefaultEndingCont_Section = CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Section-ending-asc")
				);
			fnGetNonTerminal("TextNumber-default-ending-cont").AddProduction(prodTextNumberDefaultEndingCont_Section);
			var prodTextNumberDefaultEndingCont_SectionWord = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("SectionWord-ending-asc")
				);
			fnGetNonTerminal("TextNumber-default-ending-cont").AddProduction(prodTextNumberDefaultEndingCont_SectionWord);
			var prodTextNumberDefaultEndingCont_SubLetter = CreateProduction(
				fnGetElement("X-SubLetter-separator"),
				fnGetElement("SubLetter-ending-asc")
				);
			// An end text number can go on to a section, a section word or a sub-letter, each with
			// its own separator, or stop with an optional list continuation.
			fnGetNonTerminal("TextNumber-default-ending-cont").AddProduction(prodTextNumberDefaultEndingCont_SubLetter);

			/// TextNumber-ending-asc
			var prodTextNumberEndingAsc_TextNumberDefaultEndingCont = CreateProduction(
				fnGetElement("end-TextNumber-default"),
				fnGetElement("TextNumber-default-ending-cont")
				);
			fnGetNonTerminal("TextNumber-ending-asc").AddProduction(prodTextNumberEndingAsc_TextNumberDefaultEndingCont);

			/// 1-2:
			var prodTextNumbering_TextNumberEndingAsc_AndAllForms = CreateProduction(
				fnGetElement("TextNumber-ending-asc")
				);
			fnGetNonTerminal("TextNumber-ending").AddProduction(prodTextNumbering_TextNumberEndingAsc_AndAllForms);

			if (parseType != ParseType.Check)
			{
				/// more-TextNumber
				var prodMoreTextNumber_TextNumber = CreateProduction(fnGetElement("list-separator"),
					fnGetElement("next-TextNumber").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-TextNumber").AddProduction(prodMoreTextNumber_TextNumber);
			}

			var prodMoreTextNumber_Ending = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
				);
			fnGetNonTerminal("more-TextNumber").AddProduction(prodMoreTextNumber_Ending);

			var prodMoreTextNumber_TextNumberAscRange = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("TextNumber-ending")
				);
			// A text-number range may end in an anchored form or in another text number with its
			// own lower levels, as in "3-5" or "3-5:1", the latter tagging end-field1 5 and
			// end-field3 1.
			fnGetNonTerminal("more-TextNumber").AddProduction(prodMoreTextNumber_TextNumberAscRange);

			
			/// TextNumber-cont
			var prodTextNumberCont_MoreTextNumber = CreateProduction(
				fnGetElement("more-TextNumber").AsOptional(GrammarParsingResult.Empty)
				);
			fnGetNonTerminal("TextNumber-cont").AddProduction(prodTextNumberCont_MoreTextNumber);

			/// TextNumber-default-cont
			var prodTextNumberDefaultCont_TextNumberCont = CreateProduction(
				fnGetElement("TextNumber-cont")
				);
			fnGetNonTerminal("TextNumber-default-cont").AddProduction(prodTextNumberDefaultCont_TextNumberCont);
			var prodTextNumberDefaultCont_Section = CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Section-asc")
				);
			fnGetNonTerminal("TextNumber-default-cont").AddProduction(prodTextNumberDefaultCont_Section);
			var prodTextNumberDefaultCont_SectionWord = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("SectionWord-asc")
				);
			fnGetNonTerminal("TextNumber-default-cont").AddProduction(prodTextNumberDefaultCont_SectionWord);
			var prodTextNumberDefaultCont_SubLetter = CreateProduction(
				fnGetElement("X-SubLetter-separator"),
				fnGetElement("SubLetter-asc")
				);
			// A start text number may continue with its range or list, or go down to a section, a
			// section word or a sub-letter, whose rules carry their own continuations.
			fnGetNonTerminal("TextNumber-default-cont").AddProduction(prodTextNumberDefaultCont_SubLetter);

			/// TextNumber-asc
			var prodTextNumberAsc_TextNumberDefaultCont = CreateProduction(
				fnGetElement("start-TextNumber-default"),
				fnGetElement("TextNumber-default-cont")
				);
			fnGetNonTerminal("TextNumber-asc").AddProduction(prodTextNumberAsc_TextNumberDefaultCont);

			/// 1-2:
			var prodTextNumbering_TextNumberAscProds_AndAllForms = CreateProduction(fnGetElement("TextNumber-asc"));
			fnGetNonTerminal("TextNumber-range").AddProduction(prodTextNumbering_TextNumberAscProds_AndAllForms);



			/// Title-default-ending-cont
			var prodTitleDefaultEndingCont_TextNumberEnding = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("TextNumber-ending-asc")
				);
			// Title endings are the title word, X-YWord-separator and an end text number, so the
			// end of a range can name a title.
			fnGetNonTerminal("Title-default-ending-cont").AddProduction(prodTitleDefaultEndingCont_TextNumberEnding);

			/// Title-ending-asc
			var prodTitleEndingAsc_TitleDefaultEndingCont = CreateProduction(
				fnGetElement("Title-default"),
				fnGetElement("Title-default-ending-cont")
				);
			fnGetNonTerminal("Title-ending-asc").AddProduction(prodTitleEndingAsc_TitleDefaultEndingCont);

			/// Title
			var prodTitle_TitleEndingAsc = CreateProduction(
				fnGetElement("Title-ending-asc")
				);
			fnGetNonTerminal("Title-ending").AddProduction(prodTitle_TitleEndingAsc);

			/// Title-default-cont
			var prodTitleDefaultCont_TextNumberAsc = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("TextNumber-asc")
				);
			fnGetNonTerminal("Title-default-cont").AddProduction(prodTitleDefaultCont_TextNumberAsc);

			/// Title-asc
			var prodTitleAsc_TitleDefaultCont = CreateProduction(
				fnGetElement("Title-default"),
				fnGetElement("Title-default-cont")
				);
			// Title-asc is the title table word followed by X-YWord-separator and a text-number
			// range.
			fnGetNonTerminal("Title-asc").AddProduction(prodTitleAsc_TitleDefaultCont);

			/// Title-range
			var prodTitleRange_TitleAsc = CreateProduction(
				fnGetElement("Title-asc")
				);
			fnGetNonTerminal("Title-range").AddProduction(prodTitleRange_TitleAsc);


			/// detect
			var prodDetect_SectionDefault = CreateProduction(parseType, 80, 80,
				null,
				fnGetElement("TextNumber-range")
				);
			// This CreateProduction overload takes the parse type and two numeric arguments and
			// may return null; in that case bare text-number ranges are left out of detect and
			// only titled forms remain.
			if (null != prodDetect_SectionDefault)
				fnGetNonTerminal("detect").AddProduction(prodDetect_SectionDefault);

			var prodDetect_ExternalAnchoredRange = CreateProduction(
				fnGetElement("external-anchored-range")
				);
			fnGetNonTerminal("detect").AddProduction(prodDetect_ExternalAnchoredRange);

			/// parse-none
			var prodParseNone_Forms = CreateProduction(
				fnGetElement("detect")
				);
			// parse-none goes through detect, while parse-data-type below accepts titled forms and
			// bare text-number ranges in every parse type.
			fnGetNonTerminal("parse-none").AddProduction(prodParseNone_Forms);
			/// parse-data-type
			var prodParseDataType_Anchors = CreateProduction(
				fnGetElement("external-anchored-range")
				);
			fnGetNonTerminal("parse-data-type").AddProduction(prodParseDataType_Anchors);
			var prodParseDataType_Forms = CreateProduction(
				fnGetElement("TextNumber-range")
				);
			fnGetNonTerminal("parse-data-type").AddProduction(prodParseDataType_Forms);
			/// parse-level0-anchors
			var prodParseLevel0_Anchors = CreateProduction(
				fnGetElement("external-anchored-range")
				);
			fnGetNonTerminal("parse-level0-anchors").AddProduction(prodParseLevel0_Anchors);
			/// parse-level0
			var prodParseLevel0_Anchors0 = CreateProduction(
				fnGetElement("parse-level0-anchors")
				);
			// The level anchors build on each other: level0 has titled forms, level1 adds
			// SubLetter-range, level2 adds SectionWord-range and level3 reuses level2's anchors.
			fnGetNonTerminal("parse-level0").AddProduction(prodParseLevel0_Anchors0);
			/// parse-level1-anchors
			var prodParseLevel1_Anchors0 = CreateProduction(
				fnGetElement("parse-level0-anchors")
				);
			fnGetNonTerminal("parse-level1-anchors").AddProduction(prodParseLevel1_Anchors0);
			var prodParseLevel1_Anchors1 = CreateProduction(
				fnGetElement("SubLetter-range")
				);
			fnGetNonTerminal("parse-level1-anchors").AddProduction(prodParseLevel1_Anchors1);
			/// parse-level1
			var prodParseLevel1_Anchors = CreateProduction(
				fnGetElement("parse-level1-anchors")
				);
			fnGetNonTerminal("parse-level1").AddProduction(prodParseLevel1_Anchors);
			var prodParseLevel1_Forms = CreateProduction(
				fnGetElement("TextNumber-range")
				);
			// parse-level1 also accepts bare text-number ranges, while parse-level0 and
			// parse-level2 accept anchored forms only.
			fnGetNonTerminal("parse-level1").AddProduction(prodParseLevel1_Forms);
			/// parse-level2-anchors
			var prodParseLevel2_Anchors0 = CreateProduction(
				fnGetElement("parse-level1-anchors")
				);
			fnGetNonTerminal("parse-level2-anchors").AddProduction(prodParseLevel2_Anchors0);
			var prodParseLevel2_Anchors1 = CreateProduction(
				fnGetElement("SectionWord-range")
				);
			fnGetNonTerminal("parse-level2-anchors").AddProduction(prodParseLevel2_Anchors1);
			/// parse-level2
			var prodParseLevel2_Anchors = CreateProduction(
				fnGetElement("parse-level2-anchors")
				);
			fnGetNonTerminal("parse-level2").AddProduction(prodParseLevel2_Anchors);
			/// parse-level3-anchors
			var prodParseLevel3_Anchors0 = CreateProduction(fnGetElement("parse-level2-anchors"));
			fnGetNonTerminal("parse-level3-anchors").AddProduction(prodParseLevel3_Anchors0);
			/// parse-level3
			var prodParseLevel3_Anchors = CreateProduction(
				fnGetElement("parse-level3-anchors")
				);
			fnGetNonTerminal("parse-level3").AddProduction(prodParseLevel3_Anchors);
			var prodParseLevel3_Forms = CreateProduction(
				fnGetElement("Section-range")
				);
			// parse-level3 also accepts bare section ranges, which may carry a leading text
			// number.
			fnGetNonTerminal("parse-level3").AddProduction(prodParseLevel3_Forms);
			// Every name mentioned through fnGetElement is in the dictionary now, including
			// non-terminals such as undefined that never received productions.
			return dictElements;
		}

		/// <summary>
		/// Regular expression for parsing string data of the form "n", "n.a", "n.n" and "n.a.n".
		/// </summary>
		static readonly Regex s_reStringFormatFreference = new Regex(@"^(?'text'[0-9]+)(\.(?'subLetter'[a-z]+))?(\.(?'section'[0-9]+))?$",
				RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
	}
}
