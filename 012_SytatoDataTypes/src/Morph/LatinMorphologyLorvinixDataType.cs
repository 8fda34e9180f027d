/*
 * Defines the Latin morphology data type named "lbs-morph+la". A Create factory builds it only for
 * that exact name. A private constructor passes the name, the tag "lbs" and the language "la" to
 * MorphDataType, fills its part-of-speech and field-kind tables, and then calls Initialize. Each
 * part of speech lists by name the field kinds it carries, and each field kind lists its coded
 * values. The strings stored as Code are the quoted literals, not the letters in the inline
 * comments beside them.
 */
namespace Sytato.DataTypes.Morph
{
	internal sealed class LatinMorphologyLorvinixDataType : MorphDataType
	{
		const string c_strName = "lbs-morph+la";

		/// <summary>
		/// Has the same (DataTypeManager, string) shape as the Syriac type's Create, and returns a
		/// new instance on every call.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// The comparison is exact and case-sensitive, so a differently cased name or a null
			// name both throw ArgumentException.
			if (strName != c_strName)
				throw new System.ArgumentException("strName");
			return new LatinMorphologyLorvinixDataType();
		}

		/// <summary>
		/// Private, so outside code must go through Create and its name check.
		/// </summary>
		LatinMorphologyLorvinixDataType()
			: base(c_strName, "lbs", new Sytato.Utility.LanguageName("la"))
		{
			// Each part-of-speech code is one distinct upper-case letter. Every FieldKinds entry
			// names a FieldKindInfo defined in the second array. Conjunction, interjection,
			// preposition and particle carry no fields. Verb lists seven kinds, including case and
			// gender.
			SetPartsOfSpeechAndFieldKinds(new PartOfSpeechInfo[] {
				new PartOfSpeechInfo { Code = /*A*/ "B", Name = "adverb", FieldKinds = new string[]{"degree"} },
				new PartOfSpeechInfo { Code = /*C*/ "C", Name = "conjunction", FieldKinds = new string[0] },
				new PartOfSpeechInfo { Code = /*ER*/ "I", Name = "interjection", FieldKinds = new string[0] },
				new PartOfSpeechInfo { Code = /*T*/ "J", Name = "adjective", FieldKinds = new string[]{"case", "number", "gender", "degree"} },
				new PartOfSpeechInfo { Code = /*N*/ "M", Name = "numeral", FieldKinds = new string[]{"numeral-type", "case", "number", "gender"} },
				new PartOfSpeechInfo { Code = /*S*/ "N", Name = "noun", FieldKinds = new string[]{"noun-type", "case", "number", "gender"} },
				new PartOfSpeechInfo { Code = /*PP*/ "P", Name = "preposition", FieldKinds = new string[0] },
				new PartOfSpeechInfo { Code = /*D*/ "R", Name = "pronoun", FieldKinds = new string[]{"pronoun-type", "person", "case", "number", "gender"} },
				new PartOfSpeechInfo { Code = /*O*/ "T", Name = "particle", FieldKinds = new string[0] },
				new PartOfSpeechInfo { Code = /*V*/ "V", Name = "verb", FieldKinds = new string[]{"tense", "voice", "mood", "person", "number", "case", "gender"} },
				new PartOfSpeechInfo { Code = /*I*/ "X", Name = "indeclinable", FieldKinds = new string[]{"indecl-type"} },
			},
			new FieldKindInfo[] {
				new FieldKindInfo {
					// Value codes are unique only within their field kind. "N" is nominative here
					// but neuter under gender, and "P" recurs under number, degree, noun-type,
					// pronoun-type, tense, voice and mood. A code therefore cannot be read without
					// knowing its field kind.
					Name = "case",
					Values = new FieldValueInfo[] {
						new FieldValueInfo{ Code = /*a*/ "A", Name = "accusative" },
						new FieldValueInfo{ Code = /*b*/ "B", Name = "ablative" },
						new FieldValueInfo{ Code = /*d*/ "D", Name = "dative" },
						new FieldValueInfo{ Code = /*g*/ "G", Name = "genitive" },
						new FieldValueInfo{ Code = /*l*/ "L", Name = "locative" },
						new FieldValueInfo{ Code = /*n*/ "N", Name = "nominative" },
						new FieldValueInfo{ Code = /*v*/ "V", Name = "vocative" },
					},
				},
				new FieldKindInfo {
					Name = "number",
					Values = new FieldValueInfo[] {
						new FieldValueInfo{ Code = /*p*/ "P", Name = "plural" },
						new FieldValueInfo{ Code = /*s*/ "S", Name = "singular" },
					},
				},
				new FieldKindInfo {
					Name = "gender",
					Values = new FieldValueInfo[] {
						new FieldValueInfo{ Code = /*f*/ "F", Name = "feminine" },
						new FieldValueInfo{ Code = /*m*/ "M", Name = "masculine" },
						new FieldValueInfo{ Code = /*n*/ "N", Name = "neuter" },
					},
				},
				new FieldKindInfo {
					Name = "degree",
					Values = new FieldValueInfo[] {
						new FieldValueInfo{ Code = /*c*/ "C", Name = "comparative" },
						new FieldValueInfo{ Code = /*x*/ "O", Name = "other" },
						new FieldValueInfo{ Code = /*p*/ "P", Name = "positive" },
						new FieldValueInfo{ Code = /*s*/ "S", Name = "superlative" },
					},
				},
				new FieldKindInfo {
					Name = "numeral-type",
					Values = new FieldValueInfo[] {
						new FieldValueInfo{ Code = /*a*/ "B", Name = "adverb" },
						new FieldValueInfo{ Code = /*c*/ "C", Name = "cardinal" },
						new FieldValueInfo{ Code = /*d*/ "D", Name = "distributive" },
						new FieldValueInfo{ Code = /*o*/ "O", Name = "ordinal" },
					},
				},
				new FieldKindInfo {
					Name = "noun-type",
					Values = new FieldValueInfo[] {
						new FieldValueInfo{ Code = /*c*/ "C", Name = "common" },
						new FieldValueInfo{ Code = /*p*/ "P", Name = "proper" },
					},
				},
				new FieldKindInfo {
					Name = "pronoun-type",
					Values = new FieldValueInfo[] {
						new FieldValueInfo{ Code = /*d*/ "D", Name = "demonstrative" },
						new FieldValueInfo{ Code = /*r*/ "F", Name = "reflexive" },
						new FieldValueInfo{ Code = /*i*/ "I", Name = "interrogative" },
						new FieldValueInfo{ Code = /*p*/ "P", Name = "personal" },
						new FieldValueInfo{ Code = /*r*/ "R", Name = "relative" },
						new FieldValueInfo{ Code = /*s*/ "S", Name = "possessive" },
						new FieldValueInfo{ Code = /*x*/ "X", Name = "indefinite" },
					},
				},
				new FieldKindInfo {
					Name = "person",
					Values = new FieldValueInfo[] {
						new FieldValueInfo{ Code = /*1*/ "1", Name = "first-person" },
						new FieldValueInfo{ Code = /*2*/ "2", Name = "second-person" },
						new FieldValueInfo{ Code = /*3*/ "3", Name = "third-person" },
					},
				},
				new FieldKindInfo {
					Name = "tense",
					Values = new FieldValueInfo[] {
						new FieldValueInfo{ Code = /*f*/ "F", Name = "future" },
						new FieldValueInfo{ Code = /*i*/ "I", Name = "imperfect" },
						new FieldValueInfo{ Code = /*l*/ "L", Name = "pluperfect" },
						new FieldValueInfo{ Code = /*p*/ "P", Name = "present" },
						new FieldValueInfo{ Code = /*r*/ "R", Name = "perfect" },
						new FieldValueInfo{ Code = /*t*/ "T", Name = "future-perfect" },
					},
				},
				new FieldKindInfo {
					Name = "voice",
					Values = new FieldValueInfo[] {
						new FieldValueInfo{ Code = /*a*/ "A", Name = "active" },
						new FieldValueInfo{ Code = /*p*/ "P", Name = "passive" },
					},
				},
				new FieldKindInfo {
					Name = "mood",
					Values = new FieldValueInfo[] {
						new FieldValueInfo{ Code = /*d*/ "D", Name = "gerund" },
						new FieldValueInfo{ Code = /*g*/ "G", Name = "gerundive" },
						new FieldValueInfo{ Code = /*i*/ "I", Name = "indicative" },
						new FieldValueInfo{ Code = /*m*/ "M", Name = "imperative" },
						new FieldValueInfo{ Code = /*n*/ "N", Name = "infinitive" },
						new FieldValueInfo{ Code = /*p*/ "P", Name = "participle" },
						new FieldValueInfo{ Code = /*s*/ "S", Name = "subjunctive" },
						new FieldValueInfo{ Code = /*u*/ "U", Name = "supine" },
					},
				},
				new FieldKindInfo {
					Name = "indecl-type",
					Values = new FieldValueInfo[] {
						new FieldValueInfo{ Code = /*f*/ "F", Name = "foreign-word" },
						new FieldValueInfo{ Code = /*l*/ "L", Name = "letter" },
						new FieldValueInfo{ Code = /*o*/ "O", Name = "other" },
					},
				},
			});

			// Runs last, after both tables have been handed to the base, so it works on the
			// complete lists.
			Initialize();
		}
	}
}
