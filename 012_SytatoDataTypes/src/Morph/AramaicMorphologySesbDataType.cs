/*
 * Defines the Aramaic morphology data type registered under the name "sesb-morph+x-arc". A static
 * factory accepts only that exact name and returns a fresh instance. The private constructor
 * passes the name and the language code "arc" to MorphSesbDataTypeBase. It then hands the base two
 * tables: twelve parts of speech, and twelve field kinds with their coded values. Initialize is
 * called last. Each part of speech lists its field kinds by name string, so the names in the first
 * table must match the Name entries in the second.
 */
using System;

namespace Sytato.DataTypes.Morph {
	/// <summary>
	/// Sealed and internal, with a private constructor, so Create is the only way code outside this
	/// class can obtain an instance. All data lives in the base class once the constructor has
	/// filled it.
	/// </summary>
	internal sealed class AramaicMorphologySesbDataType : MorphSesbDataTypeBase {

		/// <summary>
		/// Create checks requested names against this constant. The constructor passes the same
		/// text to the base as a separate literal, so renaming the type means editing both places.
		/// </summary>
		private const string c_strName = "sesb-morph+x-arc";

		/// <summary>
		/// Factory with the shape the data type manager expects: it takes the requested name and
		/// either throws or returns a new instance. It caches nothing, so every successful call
		/// builds and initialises a full set of tables again.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName) {
			// The != operator on strings compares ordinally and is case sensitive.
			// "SESB-MORPH+x-arc" is rejected, as is a null strName, because null never equals the
			// constant.
			if (c_strName != strName) {
				// The single-argument ArgumentException constructor takes the text "strName" as
				// the exception message.
				throw new ArgumentException("strName");
			}
			// Reached only when the name matched exactly.
			return new AramaicMorphologySesbDataType();
		}
		/// <summary>
		/// The base receives the type name, the same text as c_strName, and a LanguageName built
		/// from the code "arc". The constructor body runs only after the base constructor has
		/// finished.
		/// </summary>
		private AramaicMorphologySesbDataType()
			: base("sesb-morph+x-arc", new Sytato.Utility.LanguageName("arc")) {
				// First array: parts of speech. Article, conjunction, adverb and negative have
				// empty FieldKinds and carry only their code. Verb has the longest list: stem,
				// tense, person, gender, number, state, mood, then the three suffix kinds. "S"
				// (suffix) is the only part of speech marked IsSecondary and the only one without
				// SimilarValues. Second array: field kinds. Codes repeat across kinds, and "D"
				// means dual, determined or demonstrative depending on the kind, so a code is read
				// only within its kind. The three suffix kinds are IsSecondary. Only tense "w" and
				// "W" set IsCodeCaseSensitive, since they differ solely by case.
				SetPartsOfSpeechAndFieldKinds(new[] {
					new MorphDataType.PartOfSpeechInfo { Code = "A", Name = "article", FieldKinds = new string[] {
					}, SimilarValues = new int[] { 60 }},
					new MorphDataType.PartOfSpeechInfo { Code = "C", Name = "conjunction", FieldKinds = new string[] {
					}, SimilarValues = new int[] { 3 }},
					new MorphDataType.PartOfSpeechInfo { Code = "D", Name = "adverb", FieldKinds = new string[] {
					}, SimilarValues = new int[] { 0 }},
					new MorphDataType.PartOfSpeechInfo { Code = "G", Name = "negative", FieldKinds = new string[] {
					}, SimilarValues = new int[] { 2 }},
					new MorphDataType.PartOfSpeechInfo { Code = "I", Name = "interrogative", FieldKinds = new string[] {
						"suffix-person",
						"suffix-gender",
						"suffix-number",
					}, SimilarValues = new int[] { 1 }},
					new MorphDataType.PartOfSpeechInfo { Code = "J", Name = "adjective", FieldKinds = new string[] {
						"gender",
						"number",
						"state",
						"suffix-person",
						"suffix-gender",
						"suffix-number",
					}, SimilarValues = new int[] { 9 }},
					new MorphDataType.PartOfSpeechInfo { Code = "N", Name = "noun", FieldKinds = new string[] {
						"noun-type",
						"gender",
						"number",
						"state",
						"suffix-person",
						"suffix-gender",
						"suffix-number",
					}, SimilarValues = new int[] { 5 }},
					new MorphDataType.PartOfSpeechInfo { Code = "P", Name = "preposition", FieldKinds = new string[] {
						"suffix-person",
						"suffix-gender",
						"suffix-number",
					}, SimilarValues = new int[] { 22 }},
					new MorphDataType.PartOfSpeechInfo { Code = "R", Name = "pronoun", FieldKinds = new string[] {
						"pronoun-type",
						"person",
						"gender",
						"number",
						"state",
						"suffix-person",
						"suffix-gender",
						"suffix-number",
					}, SimilarValues = new int[] { 24 }},
					new MorphDataType.PartOfSpeechInfo { Code = "S", Name = "suffix", FieldKinds = new string[] {
						"suffix-person",
						"suffix-gender",
						"suffix-number",
					}, IsSecondary = true},
					new MorphDataType.PartOfSpeechInfo { Code = "V", Name = "verb", FieldKinds = new string[] {
						"stem",
						"tense",
						"person",
						"gender",
						"number",
						"state",
						"mood",
						"suffix-person",
						"suffix-gender",
						"suffix-number",
					}, SimilarValues = new int[] { 31 }},
					new MorphDataType.PartOfSpeechInfo { Code = "X", Name = "interjection", FieldKinds = new string[] {
						"suffix-person",
						"suffix-gender",
						"suffix-number",
					}, SimilarValues = new int[] { 61 }},
				}, new[] {
					new MorphDataType.FieldKindInfo { Name = "noun-type", 
						Values = new [] { new MorphDataType.FieldValueInfo { Code = "C", Name = "common", SimilarValues = new int[] { 6 }},
						new MorphDataType.FieldValueInfo { Code = "P", Name = "proper", SimilarValues = new int[] { 7 }}}},
					new MorphDataType.FieldKindInfo { Name = "gender", 
						Values = new [] { new MorphDataType.FieldValueInfo { Code = "F", Name = "feminine", SimilarValues = new int[] { 16 }},
						new MorphDataType.FieldValueInfo { Code = "M", Name = "masculine", SimilarValues = new int[] { 17 }},
						new MorphDataType.FieldValueInfo { Code = "U", Name = "unmarked-gender", SimilarValues = new int[] { 153 }}}},
					new MorphDataType.FieldKindInfo { Name = "number", 
						Values = new [] { new MorphDataType.FieldValueInfo { Code = "D", Name = "dual", SimilarValues = new int[] { 12 }},
						new MorphDataType.FieldValueInfo { Code = "P", Name = "plural", SimilarValues = new int[] { 13 }},
						new MorphDataType.FieldValueInfo { Code = "S", Name = "singular", SimilarValues = new int[] { 14 }},
						new MorphDataType.FieldValueInfo { Code = "U", Name = "unmarked-number" }}},
					new MorphDataType.FieldKindInfo { Name = "state", 
						Values = new [] { new MorphDataType.FieldValueInfo { Code = "A", Name = "absolute", SimilarValues = new int[] { 19 }},
						new MorphDataType.FieldValueInfo { Code = "C", Name = "construct", SimilarValues = new int[] { 18 }},
						new MorphDataType.FieldValueInfo { Code = "D", Name = "determined", SimilarValues = new int[] { 62 }}}},
					new MorphDataType.FieldKindInfo { Name = "pronoun-type", 
						Values = new [] { new MorphDataType.FieldValueInfo { Code = "D", Name = "demonstrative", SimilarValues = new int[] { 26 }},
						new MorphDataType.FieldValueInfo { Code = "I", Name = "interrogative", SimilarValues = new int[] { 1 }},
						new MorphDataType.FieldValueInfo { Code = "P", Name = "personal", SimilarValues = new int[] { 27 }},
						new MorphDataType.FieldValueInfo { Code = "S", Name = "suffixed", SimilarValues = new int[] { 25 }}}},
					new MorphDataType.FieldKindInfo { Name = "person", 
						Values = new [] { new MorphDataType.FieldValueInfo { Code = "1", Name = "first-person", SimilarValues = new int[] { 28 }},
						new MorphDataType.FieldValueInfo { Code = "2", Name = "second-person", SimilarValues = new int[] { 29 }},
						new MorphDataType.FieldValueInfo { Code = "3", Name = "third-person", SimilarValues = new int[] { 30 }},
						new MorphDataType.FieldValueInfo { Code = "U", Name = "unmarked-person" }}},
					new MorphDataType.FieldKindInfo { Name = "stem", 
						Values = new [] { new MorphDataType.FieldValueInfo { Code = "a", Name = "qal", SimilarValues = new int[] { 32 }},
						new MorphDataType.FieldValueInfo { Code = "b", Name = "piel", SimilarValues = new int[] { 35 }},
						new MorphDataType.FieldValueInfo { Code = "c", Name = "hifil", SimilarValues = new int[] { 37 }},
						new MorphDataType.FieldValueInfo { Code = "d", Name = "nifal", SimilarValues = new int[] { 34 }},
						new MorphDataType.FieldValueInfo { Code = "e", Name = "pual", SimilarValues = new int[] { 36 }},
						new MorphDataType.FieldValueInfo { Code = "f", Name = "hafel", SimilarValues = new int[] { 66 }},
						new MorphDataType.FieldValueInfo { Code = "g", Name = "hitpael", SimilarValues = new int[] { 39 }},
						new MorphDataType.FieldValueInfo { Code = "h", Name = "hitpeel", SimilarValues = new int[] { 116 }},
						new MorphDataType.FieldValueInfo { Code = "i", Name = "hofal", SimilarValues = new int[] { 38 }},
						new MorphDataType.FieldValueInfo { Code = "k", Name = "hishtafel", SimilarValues = new int[] { 121 }},
						new MorphDataType.FieldValueInfo { Code = "l", Name = "hotpaal", SimilarValues = new int[] { 149 }},
						new MorphDataType.FieldValueInfo { Code = "m", Name = "nitpael", SimilarValues = new int[] { 142 }},
						new MorphDataType.FieldValueInfo { Code = "n", Name = "etpaal", SimilarValues = new int[] { 43 }},
						new MorphDataType.FieldValueInfo { Code = "o", Name = "tifal", SimilarValues = new int[] { 42 }},
						new MorphDataType.FieldValueInfo { Code = "p", Name = "afel", SimilarValues = new int[] { 40 }},
						new MorphDataType.FieldValueInfo { Code = "q", Name = "shafel", SimilarValues = new int[] { 41 }},
						new MorphDataType.FieldValueInfo { Code = "r", Name = "peal", SimilarValues = new int[] { 64 }},
						new MorphDataType.FieldValueInfo { Code = "s", Name = "pael", SimilarValues = new int[] { 65 }},
						new MorphDataType.FieldValueInfo { Code = "t", Name = "peil", SimilarValues = new int[] { 114 }},
						new MorphDataType.FieldValueInfo { Code = "u", Name = "hitpaal", SimilarValues = new int[] { 118 }},
						new MorphDataType.FieldValueInfo { Code = "v", Name = "etpeel", SimilarValues = new int[] { 67 }}}},
					new MorphDataType.FieldKindInfo { Name = "tense", 
						Values = new [] { new MorphDataType.FieldValueInfo { Code = "a", Name = "infinitive-absolute", SimilarValues = new int[] { 56 }},
						new MorphDataType.FieldValueInfo { Code = "c", Name = "infinitive-construct", SimilarValues = new int[] { 58 }},
						new MorphDataType.FieldValueInfo { Code = "I", Name = "imperfect", SimilarValues = new int[] { 49 }},
						new MorphDataType.FieldValueInfo { Code = "M", Name = "imperative", SimilarValues = new int[] { 54 }},
						new MorphDataType.FieldValueInfo { Code = "P", Name = "perfect", SimilarValues = new int[] { 97 }},
						new MorphDataType.FieldValueInfo { Code = "R", Name = "participle", SimilarValues = new int[] { 57 }},
						new MorphDataType.FieldValueInfo { Code = "S", Name = "passive-participle", SimilarValues = new int[] { 122 }},
						new MorphDataType.FieldValueInfo { Code = "w", Name = "weyiqtol", SimilarValues = new int[] { 52 }, IsCodeCaseSensitive = true},
						new MorphDataType.FieldValueInfo { Code = "W", Name = "wayyiqtol", SimilarValues = new int[] { 123 }, IsCodeCaseSensitive = true}}},
					new MorphDataType.FieldKindInfo { Name = "mood", 
						Values = new [] { new MorphDataType.FieldValueInfo { Code = "c", Name = "cohortative", SimilarValues = new int[] { 53 }},
						new MorphDataType.FieldValueInfo { Code = "j", Name = "jussive", SimilarValues = new int[] { 55 }}}},
					new MorphDataType.FieldKindInfo { Name = "suffix-person", IsSecondary = true,
						Values = new [] { new MorphDataType.FieldValueInfo { Code = "1", Name = "suffix-first-person", SimilarValues = new int[] { 154 }},
						new MorphDataType.FieldValueInfo { Code = "2", Name = "suffix-second-person", SimilarValues = new int[] { 155 }},
						new MorphDataType.FieldValueInfo { Code = "3", Name = "suffix-third-person", SimilarValues = new int[] { 156 }},
						new MorphDataType.FieldValueInfo { Code = "U", Name = "suffix-unmarked-person", SimilarValues = new int[] { 164 }}}},
					new MorphDataType.FieldKindInfo { Name = "suffix-gender", IsSecondary = true,
						Values = new [] { new MorphDataType.FieldValueInfo { Code = "F", Name = "suffix-feminine", SimilarValues = new int[] { 159 }},
						new MorphDataType.FieldValueInfo { Code = "M", Name = "suffix-masculine", SimilarValues = new int[] { 160 }},
						new MorphDataType.FieldValueInfo { Code = "U", Name = "suffix-unmarked-gender", SimilarValues = new int[] { 157 }}}},
					new MorphDataType.FieldKindInfo { Name = "suffix-number", IsSecondary = true,
						Values = new [] { new MorphDataType.FieldValueInfo { Code = "D", Name = "suffix-dual", SimilarValues = new int[] { 161 }},
						new MorphDataType.FieldValueInfo { Code = "P", Name = "suffix-plural", SimilarValues = new int[] { 162 }},
						new MorphDataType.FieldValueInfo { Code = "S", Name = "suffix-singular", SimilarValues = new int[] { 163 }},
						new MorphDataType.FieldValueInfo { Code = "U", Name = "suffix-unmarked-number" }}},
				});

				// Runs only once both tables have been handed to the base through
				// SetPartsOfSpeechAndFieldKinds. Any reordering that moves it earlier would run it
				// before those tables were supplied.
				Initialize();
			}
	}
}
