/*
 * Defines Aramaic morphology data types: one for the "cal" analysis, one for the "in" inscriptions
 * analysis, and abstract bases for the "wivu" and "sesb" analyses. Each concrete type has a static
 * Create factory that accepts only its own exact name and calls a private constructor. That
 * constructor registers the parts of speech and field kinds with SetPartsOfSpeechAndFieldKinds and
 * only then calls Initialize. The FixCodes overrides rewrite incoming code strings in place
 * through ref parameters, either by table lookup, by inserting an empty pronoun field, or by
 * prefixing the secondary code.
 */
using System;
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.DataTypes.Morph
{
	/// <summary>
	/// Cal analysis of Aramaic, whose incoming numbered or starred codes are mapped by
	/// s_dictConversions onto the single-letter field codes declared in the constructor.
	/// </summary>
	sealed class AramaicMorphologyCalDataType : MorphDataType
	{
		/// <summary>
		/// Serves both as the registered name and as the only value Create accepts.
		/// </summary>
		private const string c_strName = "cal-morph+x-arc";

		/// <summary>
		/// Rewrites strData only when it exactly matches a key in s_dictConversions, for example
		/// "N03" becomes "Npa", which is noun, then number p (plural), then state a (absolute).
		/// Keys are compared case-sensitively with the dictionary's default comparer, so "A01" and
		/// "a01" are separate entries, and any code not in the table is left unchanged. strError is
		/// never written here.
		/// </summary>
		protected override void FixCodes(ref string strData, ref string strSecondary, ref string strError)
		{
			// Cal codes have no secondary part, so strSecondary must be null or empty.
			Verify.IsTrue(string.IsNullOrEmpty(strSecondary));

			// A null strData makes ContainsKey throw ArgumentNullException, so callers must pass a
			// non-null code.
			if (s_dictConversions.ContainsKey(strData))
			{
				strData = s_dictConversions[strData];
			}
		}

		/// <summary>
		/// The comparison is ordinal and case-sensitive, so "CAL-MORPH+X-ARC" is rejected with an
		/// ArgumentException.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			if (strName != c_strName)
			{
				throw new ArgumentException("strName");
			}

			return new AramaicMorphologyCalDataType();
		}

		/// <summary>
		/// Fixes the analysis to "cal" and the language to "arc".
		/// </summary>
		private AramaicMorphologyCalDataType() : base(c_strName, "cal", new LanguageName("arc"))
		{
			// Each part of speech lists, in order, the field kinds whose value codes follow its
			// letter, so "Vc" reads as verb with verb-type c (h-aphel) and "pp" as preposition
			// with prep-type p (proclitic). The same letter means different things in different
			// kinds, for example "a" is absolute in state but peal in verb-type, so only the
			// position decides. The pairs a/A, n/N and p/P are different parts of speech, and
			// those entries are flagged IsCodeCaseSensitive.
			SetPartsOfSpeechAndFieldKinds(new PartOfSpeechInfo[] { new PartOfSpeechInfo() { Code = "a", Name = "adverb", IsCodeCaseSensitive = true, FieldKinds = new string[] { }, SimilarValues = new int[] { 0 }},
			                                               new PartOfSpeechInfo() { Code = "A", Name = "adjective", IsCodeCaseSensitive = true, FieldKinds = new string[] { "number", "state" }, SimilarValues = new int[] { 9 }},
														   new PartOfSpeechInfo() { Code = "c", Name = "conjunction", FieldKinds = new string[] { }, SimilarValues = new int[] { 3 }},
														   new PartOfSpeechInfo() { Code = "d", Name = "divine-name", FieldKinds = new string[] { "number", "state" }},
														   new PartOfSpeechInfo() { Code = "g", Name = "geographic-name", FieldKinds = new string[] { }},
														   new PartOfSpeechInfo() { Code = "I", Name = "interjection", FieldKinds = new string[] { }, SimilarValues = new int[] { 61 }},
														   new PartOfSpeechInfo() { Code = "n", Name = "numeral", IsCodeCaseSensitive = true, FieldKinds = new string[] { }, SimilarValues = new int[] { 63 }},
														   new PartOfSpeechInfo() { Code = "N", Name = "noun", IsCodeCaseSensitive = true, FieldKinds = new string[] { "number", "state" }, SimilarValues = new int[] { 5 }},
														   new PartOfSpeechInfo() { Code = "p", Name = "preposition", IsCodeCaseSensitive = true, FieldKinds = new string[] { "prep-type" }, SimilarValues = new int[] { 22 }},
														   new PartOfSpeechInfo() { Code = "P", Name = "pronoun", IsCodeCaseSensitive = true, FieldKinds = new string[] { "number", "state" }, SimilarValues = new int[] { 24 }},
														   new PartOfSpeechInfo() { Code = "R", Name = "personal-name", FieldKinds = new string[] { }, SimilarValues = new int[] { 7 } },
														   new PartOfSpeechInfo() { Code = "s", Name = "symbol", FieldKinds = new string[] { }},
														   new PartOfSpeechInfo() { Code = "V", Name = "verb", FieldKinds = new string[] { "verb-type" }, SimilarValues = new int[] { 31 }}},
		                          new FieldKindInfo[] { new FieldKindInfo() { Name = "number", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "p", Name = "plural", SimilarValues = new int[] { 13 }},
		                                            new FieldValueInfo() { Code = "s", Name = "singular", SimilarValues = new int[] { 14 }}}},	
		                                 new FieldKindInfo() { Name = "state", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "a", Name = "absolute", SimilarValues = new int[] { 19 }},
		                                            new FieldValueInfo() { Code = "b", Name = "absolute-construct" },
		                                            new FieldValueInfo() { Code = "c", Name = "construct", SimilarValues = new int[] { 18 }},
		                                            new FieldValueInfo() { Code = "d", Name = "determined", SimilarValues = new int[] { 62 }},
		                                            new FieldValueInfo() { Code = "e", Name = "emphatic" }}},
		                                 new FieldKindInfo() { Name = "prep-type", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "a", Name = "prep-type1" },
		                                            new FieldValueInfo() { Code = "b", Name = "prep-type2" },
		                                            new FieldValueInfo() { Code = "c", Name = "prep-type3" },
		                                            new FieldValueInfo() { Code = "d", Name = "prep-type4" },
		                                            new FieldValueInfo() { Code = "p", Name = "proclitic" }}},
		                                 new FieldKindInfo() { Name = "verb-type", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "a", Name = "peal", SimilarValues = new int[] { 64 }},
		                                            new FieldValueInfo() { Code = "b", Name = "pael", SimilarValues = new int[] { 65 }},
		                                            new FieldValueInfo() { Code = "c", Name = "h-aphel", SimilarValues = new int[] { 66 }},
		                                            new FieldValueInfo() { Code = "d", Name = "ethpeel", SimilarValues = new int[] { 67 }},
		                                            new FieldValueInfo() { Code = "e", Name = "ethpaal", SimilarValues = new int[] { 43 }},
		                                            new FieldValueInfo() { Code = "f", Name = "ettaphal" },
		                                            new FieldValueInfo() { Code = "g", Name = "pay-w-el" },
		                                            new FieldValueInfo() { Code = "h", Name = "reduplicated" },
		                                            new FieldValueInfo() { Code = "i", Name = "quadriliteral" },
		                                            new FieldValueInfo() { Code = "j", Name = "ethpaiel" },
		                                            new FieldValueInfo() { Code = "k", Name = "reflexive-reduplicate" },
		                                            new FieldValueInfo() { Code = "l", Name = "reflexive-quadriliteral" }}}});
			// Runs after the tables are set, so Initialize sees the full part-of-speech and
			// field-kind lists.
			Initialize();
		}

		/// <summary>
		/// Maps legacy cal codes to this type's codes. A starred or bare letter maps to the bare
		/// part of speech. For parts of speech without fields (a, c, I, n, s) every numbered
		/// variant collapses to that bare letter. For the others the number selects full field
		/// values, for example "V07" becomes "Vg" (pay-w-el) and "P03" becomes "Ppa" (plural,
		/// absolute). "GN" and "PN" map to g and R. "d01" becomes "d-a", with a hyphen in the
		/// number position and state a.
		/// </summary>
		private static readonly Dictionary<string, string> s_dictConversions = new Dictionary<string, string>() {
	{"A*", "A"},
	{"A", "A"},
	{"A01", "Asb"},
	{"A02", "Asd"},
	{"A03", "Apa"},
	{"A04", "Apc"},
	{"A05", "Apd"},
	{"a*", "a"},
	{"a", "a"},
	{"a01", "a"},
	{"a02", "a"},
	{"a03", "a"},
	{"a04", "a"},
	{"a05", "a"},
	{"c*", "c"},
	{"c", "c"},
	{"c01", "c"},
	{"c02", "c"},
	{"c03", "c"},
	{"c04", "c"},
	{"d*", "d"},
	{"d", "d"},
	{"d01", "d-a"},
	{"d02", "d-d"},
	{"d05", "dpe"},
	{"GN", "g"},
	{"I*", "I"},
	{"I", "I"},
	{"I01", "I"},
	{"I02", "I"},
	{"I03", "I"},
	{"N*", "N"},
	{"N", "N"},
	{"N01", "Nsb"},
	{"N02", "Nsd"},
	{"N03", "Npa"},
	{"N04", "Npc"},
	{"N05", "Npd"},
	{"n*", "n"},
	{"n", "n"},
	{"n01", "n"},
	{"n02", "n"},
	{"n03", "n"},
	{"n04", "n"},
	{"n05", "n"},
	{"P*", "P"},
	{"P", "P"},
	{"P01", "Psa"},
	{"P02", "Psd"},
	{"P03", "Ppa"},
	{"P05", "Ppe"},
	{"p*", "p"},
	{"p", "p"},
	{"p01", "pa"},
	{"p02", "pb"},
	{"p03", "pp"},
	{"p04", "pc"},
	{"p05", "pd"},
	{"PN", "R"},
	{"s*", "s"},
	{"s", "s"},
	{"s01", "s"},
	{"V*", "V"},
	{"V", "V"},
	{"V01", "Va"},
	{"V02", "Vb"},
	{"V03", "Vc"},
	{"V04", "Vd"},
	{"V05", "Ve"},
	{"V06", "Vf"},
	{"V07", "Vg"},
	{"V08", "Vh"},
	{"V09", "Vi"},
	{"V10", "Vj"},
	{"V11", "Vk"},
	{"V12", "Vl"},
			};
	}

	/// <summary>
	/// Common base for inscription morphology types, fixing the analysis name to "in" so subclasses
	/// supply only their name and language.
	/// </summary>
	abstract class MorphInscriptionsDataTypeBase : MorphDataType
	{
		internal MorphInscriptionsDataTypeBase(string strName, LanguageName language)
			: base(strName, "in", language)
		{ }
	}

	/// <summary>
	/// Inscriptions analysis of Aramaic. It does not override FixCodes, so incoming codes get no
	/// conversion at this level.
	/// </summary>
	sealed class AramaicMorphologyInscriptionsDataType : MorphInscriptionsDataTypeBase
	{
		/// <summary>
		/// Serves both as the registered name and as the only value Create accepts.
		/// </summary>
		private const string c_strName = "in-morph+x-arc";

		/// <summary>
		/// The comparison is ordinal and case-sensitive, and any other name throws
		/// ArgumentException.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			if (strName != c_strName)
			{
				throw new ArgumentException("strName");
			}

			return new AramaicMorphologyInscriptionsDataType();
		}

		/// <summary>
		/// Passes the name and the "arc" language up to the base, which supplies the "in" analysis.
		/// </summary>
		private AramaicMorphologyInscriptionsDataType() : base(c_strName, new LanguageName("arc"))
		{
			// Field kinds are read in the order each part of speech lists them, so a verb's fields
			// run stem, conjugation, person, gender, number, state and then the suffix and ending
			// kinds. With one character per field, "Vgs3ms" would be stem G, suffix-conjugation,
			// third-person, masculine, singular. The suffix and ending parts of speech (S, G) and
			// the suffix-person, suffix-gender, suffix-number and ending-type field kinds are
			// marked IsSecondary. Letters repeat across kinds, such as "c" for common gender and
			// for construct state.
			SetPartsOfSpeechAndFieldKinds(new PartOfSpeechInfo[] { new PartOfSpeechInfo() { Code = "A", Name = "adjective", FieldKinds = new string[] { "gender", "number", "state", "suffix-person", "suffix-gender", "suffix-number", "ending-type" }},
		                                               new PartOfSpeechInfo() { Code = "G", Name = "ending", FieldKinds = new string[] { "ending-type" }, IsSecondary = true},
		                                               new PartOfSpeechInfo() { Code = "N", Name = "noun", FieldKinds = new string[] { "noun-type", "gender", "number", "state", "suffix-person", "suffix-gender", "suffix-number", "ending-type" }},
										               new PartOfSpeechInfo() { Code = "P", Name = "particle", FieldKinds = new string[] { "particle-type", "suffix-person", "suffix-gender", "suffix-number", "ending-type" }},
		                                               new PartOfSpeechInfo() { Code = "R", Name = "pronoun", FieldKinds = new string[] { "pronoun-type", "person", "gender", "number", "suffix-person", "suffix-gender", "suffix-number", "ending-type" }},
										               new PartOfSpeechInfo() { Code = "S", Name = "suffix", FieldKinds = new string[] { "suffix-person", "suffix-gender", "suffix-number" }, IsSecondary = true},
										               new PartOfSpeechInfo() { Code = "U", Name = "unknown", FieldKinds = new string[] { "suffix-person", "suffix-gender", "suffix-number", "ending-type" }},
										               new PartOfSpeechInfo() { Code = "V", Name = "verb", FieldKinds = new string[] { "stem", "conjugation", "person", "gender", "number", "state", "suffix-person", "suffix-gender", "suffix-number", "ending-type" }}},
		                          new FieldKindInfo[] { new FieldKindInfo() { Name = "gender", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "b", Name = "both" },
		                                            new FieldValueInfo() { Code = "c", Name = "common" },
		                                            new FieldValueInfo() { Code = "f", Name = "feminine" },
		                                            new FieldValueInfo() { Code = "m", Name = "masculine" }}},
		                          new FieldKindInfo() { Name = "number", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "d", Name = "dual" },
		                                            new FieldValueInfo() { Code = "p", Name = "plural" },
		                                            new FieldValueInfo() { Code = "s", Name = "singular" }}},
		                          new FieldKindInfo() { Name = "state", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "a", Name = "absolute" },
		                                            new FieldValueInfo() { Code = "c", Name = "construct" },
		                                            new FieldValueInfo() { Code = "d", Name = "determined" },
		                                            new FieldValueInfo() { Code = "p", Name = "pronominal" }}},
									  new FieldKindInfo() { Name = "noun-type", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "c", Name = "common" },
		                                            new FieldValueInfo() { Code = "g", Name = "gentilic" },
		                                            new FieldValueInfo() { Code = "p", Name = "proper" }}},
									  new FieldKindInfo() { Name = "particle-type", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "a", Name = "adverb" },
		                                            new FieldValueInfo() { Code = "c", Name = "conjunction" },
		                                            new FieldValueInfo() { Code = "d", Name = "nota-accusativa" },
		                                            new FieldValueInfo() { Code = "e", Name = "existence" },
		                                            new FieldValueInfo() { Code = "i", Name = "interrogation" },
		                                            new FieldValueInfo() { Code = "j", Name = "interjection" },
		                                            new FieldValueInfo() { Code = "n", Name = "negative" },
		                                            new FieldValueInfo() { Code = "p", Name = "preposition" },
		                                            new FieldValueInfo() { Code = "r", Name = "relative" }}},
									  new FieldKindInfo() { Name = "pronoun-type", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "d", Name = "demonstrative" },
		                                            new FieldValueInfo() { Code = "g", Name = "interrogative" },
		                                            new FieldValueInfo() { Code = "i", Name = "independent" },
		                                            new FieldValueInfo() { Code = "r", Name = "relative" }}},
									  new FieldKindInfo() { Name = "person", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "1", Name = "first-person" },
		                                            new FieldValueInfo() { Code = "2", Name = "second-person" },
		                                            new FieldValueInfo() { Code = "3", Name = "third-person" }}},
									  new FieldKindInfo() { Name = "stem", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "a", Name = "palel" },
		                                            new FieldValueInfo() { Code = "c", Name = "C" },
		                                            new FieldValueInfo() { Code = "d", Name = "D" },
		                                            new FieldValueInfo() { Code = "e", Name = "Dt" },
		                                            new FieldValueInfo() { Code = "f", Name = "Dp" },
		                                            new FieldValueInfo() { Code = "g", Name = "G" },
		                                            new FieldValueInfo() { Code = "h", Name = "Gt" },
		                                            new FieldValueInfo() { Code = "i", Name = "Gp" },
		                                            new FieldValueInfo() { Code = "n", Name = "niphal" },
		                                            new FieldValueInfo() { Code = "p", Name = "Cp" },
		                                            new FieldValueInfo() { Code = "t", Name = "Ct" }}},
									  new FieldKindInfo() { Name = "conjugation", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "a", Name = "active-participle" },
		                                            new FieldValueInfo() { Code = "f", Name = "infinitive" },
		                                            new FieldValueInfo() { Code = "h", Name = "short-prefix-conjugation" },
		                                            new FieldValueInfo() { Code = "l", Name = "long-prefix-conjugation" },
		                                            new FieldValueInfo() { Code = "p", Name = "passive-participle" },
		                                            new FieldValueInfo() { Code = "s", Name = "suffix-conjugation" },
		                                            new FieldValueInfo() { Code = "v", Name = "imperative" }}},
									  new FieldKindInfo() { Name = "suffix-person", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "1", Name = "suffix-first-person" },
		                                            new FieldValueInfo() { Code = "2", Name = "suffix-second-person" },
		                                            new FieldValueInfo() { Code = "3", Name = "suffix-third-person" }}, IsSecondary = true},
									  new FieldKindInfo() { Name = "suffix-gender", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "c", Name = "suffix-common" },
		                                            new FieldValueInfo() { Code = "f", Name = "suffix-feminine" },
		                                            new FieldValueInfo() { Code = "m", Name = "suffix-masculine" }}, IsSecondary = true},
								      new FieldKindInfo() { Name = "suffix-number", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "p", Name = "suffix-plural" },
		                                            new FieldValueInfo() { Code = "s", Name = "suffix-singular" }}, IsSecondary = true},
								      new FieldKindInfo() { Name = "ending-type", Values = new FieldValueInfo[]
		                                          { new FieldValueInfo() { Code = "a", Name = "adverbial-he" },
		                                            new FieldValueInfo() { Code = "h", Name = "paragogic-he" },
		                                            new FieldValueInfo() { Code = "m", Name = "enclitic-mem" },
		                                            new FieldValueInfo() { Code = "n", Name = "paragogic-nun" }}, IsSecondary = true}});
			// Called only after SetPartsOfSpeechAndFieldKinds, so the tables are complete when
			// Initialize runs.
			Initialize();
		}
	}

	/// <summary>
	/// Base for wivu-style morphology types whose FixCodes widens the short personal-pronoun code.
	/// </summary>
	abstract class MorphWivuDataTypeBase : MorphDataType
	{
		/// <summary>
		/// Defaults the analysis name to "wivu".
		/// </summary>
		protected MorphWivuDataTypeBase(string strName, LanguageName language) : this(strName, "wivu", language) { }
		/// <summary>
		/// Lets subclasses such as MorphSesbDataTypeBase supply a different analysis name while
		/// keeping the wivu behaviour.
		/// </summary>
		protected MorphWivuDataTypeBase(string strName, string strAnalysis, LanguageName language) : base(strName, strAnalysis, language) { }
		/// <summary>
		/// Only codes whose first character is 'R' are touched, and all other codes pass through
		/// unchanged. strCodes must be non-null and non-empty, because reading strCodes[0] throws
		/// on an empty string. strSecondary must be null or empty.
		/// </summary>
		protected override void FixCodes(ref string strCodes, ref string strSecondary, ref string strError)
		{
			Verify.IsTrue(string.IsNullOrEmpty(strSecondary));

			if (strCodes[0] == 'R')
			{
				// Handle the "short" form personal pronoun code.
				// The new pronoun code contains 5 fields instead of 4, so insert an empty third field here.
				List<MorphDataTypeUtility.ParsedMorphField> rgUCode = MorphDataTypeUtility.ShortFormParse(strCodes, ref strError);
				// If parsing fails and returns null, or yields any count other than four, strCodes
				// is left as it was. strError is passed by ref so the parser can report into it.
				if (rgUCode != null && rgUCode.Count == 4)
				{
					// Index 2 puts the empty field third, so four parsed fields R, x, y, z become
					// R, x, none, y, z before they are joined back into a string.
					rgUCode.Insert(2, MorphDataTypeUtility.ParsedMorphFieldNone);

					strCodes = MorphDataTypeUtility.ConvertToCodes(rgUCode);
				}
			}
		}
	}

	/// <summary>
	/// Sesb variant of the wivu base, using the "sesb" analysis name.
	/// </summary>
	abstract class MorphSesbDataTypeBase : MorphWivuDataTypeBase
	{
		/// <summary>
		/// Forwards to the three-argument wivu constructor with "sesb" as the analysis.
		/// </summary>
		internal MorphSesbDataTypeBase(string strName, LanguageName language) : base(strName, "sesb", language) { }

		/// <summary>
		/// Replaces the wivu FixCodes without calling it, so for sesb types the pronoun-field
		/// insertion and the empty-secondary check do not run. strCodes is left as it is.
		/// </summary>
		protected override void FixCodes(ref string strCodes, ref string strSecondary, ref string strError)
		{
			// Prefixes "S" only to a non-empty secondary code that lacks it, so "3ms" becomes
			// "S3ms", "S3ms" stays as is, and null or empty stays unchanged.
			if (!string.IsNullOrEmpty(strSecondary) && strSecondary[0] != 'S')
			{
				strSecondary = "S" + strSecondary;
			}
		}
	}
}
