/*
 * Defines a morph inscriptions data type that exists only under the name "in-morph+se", with
 * language "he", and is described entirely by static tables. The constructor passes eight parts of
 * speech and fifteen field kinds to SetPartsOfSpeechAndFieldKinds and then calls Initialize. Each
 * part of speech names the field kinds it uses by the kinds' Name strings, and each field kind
 * lists its values as short Code plus Name pairs. These names are what MorphFieldDataType
 * references carry, such as "noun" or "gender.masculine".
 */
#region Using Directives

using System;
using Sytato.Utility;

#endregion

namespace Sytato.DataTypes.Morph
{

    internal sealed class SemiticMorphologyInscriptionsDataType : MorphInscriptionsDataTypeBase
    {

        /// <summary>
        /// Hides the base class's c_strName; both Create and the constructor use this value.
        /// </summary>
        new private const string c_strName = "in-morph+se";

        /// <summary>
        /// The manager argument is unused; the name check below is the only input handling.
        /// </summary>
        new public static DataType Create(DataTypeManager dtm, string strName)
        {
            if (strName != c_strName)
            {
                // Any other name is refused, so this factory cannot build the type under a
                // different name.
                throw new ArgumentException("strName");
            }
            // Unlike MorphFieldDataType.Create, no Initialize call is made here, because the
            // constructor already makes it.
            return new SemiticMorphologyInscriptionsDataType();
        }

        /// <summary>
        /// Private, so instances come only through Create.
        /// </summary>
        private SemiticMorphologyInscriptionsDataType()
            : base(c_strName, new LanguageName("he"))
        {
            // Parts of speech come first, then field kinds; every FieldKinds entry in the first
            // array matches the Name of a field kind defined in the second.
            SetPartsOfSpeechAndFieldKinds(
                new MorphDataType.PartOfSpeechInfo[] {
					new MorphDataType.PartOfSpeechInfo {
						// Parts of speech are listed in ascending Code order, A through V; every
						// one not marked IsSecondary ends its FieldKinds with the three suffix
						// kinds and ending-type in the same order, and verb has the longest list,
						// eleven kinds.
						Code = "A",
						Name = "adjective",
						FieldKinds = new string[] {
							"gender",
							"number",
							"state",
							"suffix-person",
							"suffix-gender",
							"suffix-number",
							"ending-type",
						},
					},
					new MorphDataType.PartOfSpeechInfo {
						Code = "G",
						Name = "ending",
						IsSecondary = true,
						FieldKinds = new string[] {
							"ending-type",
						},
					},
					new MorphDataType.PartOfSpeechInfo {
						Code = "N",
						Name = "noun",
						FieldKinds = new string[] {
							"noun-type",
							"gender",
							"number",
							"state",
							"suffix-person",
							"suffix-gender",
							"suffix-number",
							"ending-type",
						},
					},
					new MorphDataType.PartOfSpeechInfo {
						Code = "P",
						Name = "particle",
						FieldKinds = new string[] {
							"particle-type",
							"conjunction-type",
							"suffix-person",
							"suffix-gender",
							"suffix-number",
							"ending-type",
						},
					},
					new MorphDataType.PartOfSpeechInfo {
						Code = "R",
						Name = "pronoun",
						FieldKinds = new string[] {
							"pronoun-type",
							"person",
							"gender",
							"number",
							"suffix-person",
							"suffix-gender",
							"suffix-number",
							"ending-type",
						},
					},
					new MorphDataType.PartOfSpeechInfo {
						Code = "S",
						Name = "suffix",
						IsSecondary = true,
						FieldKinds = new string[] {
							"suffix-person",
							"suffix-gender",
							"suffix-number",
						},
					},
					new MorphDataType.PartOfSpeechInfo {
						Code = "U",
						Name = "unknown",
						FieldKinds = new string[] {
							"suffix-person",
							"suffix-gender",
							"suffix-number",
							"ending-type",
						},
					},
					new MorphDataType.PartOfSpeechInfo {
						Code = "V",
						Name = "verb",
						FieldKinds = new string[] {
							"stem",
							"conjugation",
							"inflected-options",
							"person",
							"gender",
							"number",
							"state",
							"suffix-person",
							"suffix-gender",
							"suffix-number",
							"ending-type",
						},
					},
				},
                new MorphDataType.FieldKindInfo[] {
					new MorphDataType.FieldKindInfo {
						// Field kinds follow; within each kind the values are in ascending Code
						// order, and a value is identified by kind plus Name, e.g. "gender.common"
						// versus "noun-type.common".
						Name = "gender",
						Values = new MorphDataType.FieldValueInfo[] {
							new MorphDataType.FieldValueInfo {
								// Codes are unique only within a kind: "c" is common here but
								// construct in state.
								Code = "b",
								Name = "both",
							},
							new MorphDataType.FieldValueInfo {
								Code = "c",
								Name = "common",
							},
							new MorphDataType.FieldValueInfo {
								Code = "f",
								Name = "feminine",
							},
							new MorphDataType.FieldValueInfo {
								Code = "m",
								Name = "masculine",
							},
						},
					},
					new MorphDataType.FieldKindInfo {
						Name = "number",
						Values = new MorphDataType.FieldValueInfo[] {
							new MorphDataType.FieldValueInfo {
								// gender, number and state appear together in adjective, noun and
								// verb; pronoun uses gender and number without state.
								Code = "d",
								Name = "dual",
							},
							new MorphDataType.FieldValueInfo {
								Code = "p",
								Name = "plural",
							},
							new MorphDataType.FieldValueInfo {
								Code = "s",
								Name = "singular",
							},
						},
					},
					new MorphDataType.FieldKindInfo {
						Name = "state",
						Values = new MorphDataType.FieldValueInfo[] {
							new MorphDataType.FieldValueInfo {
								// state has only two values and is absent from particle, pronoun,
								// unknown and both secondary parts of speech.
								Code = "a",
								Name = "absolute",
							},
							new MorphDataType.FieldValueInfo {
								Code = "c",
								Name = "construct",
							},
						},
					},
					new MorphDataType.FieldKindInfo {
						Name = "noun-type",
						Values = new MorphDataType.FieldValueInfo[] {
							new MorphDataType.FieldValueInfo {
								// noun-type is used only by the noun part of speech.
								Code = "c",
								Name = "common",
							},
							new MorphDataType.FieldValueInfo {
								Code = "d",
								Name = "deity-name",
							},
							new MorphDataType.FieldValueInfo {
								Code = "g",
								Name = "gentilic",
							},
							new MorphDataType.FieldValueInfo {
								Code = "n",
								Name = "numeral",
							},
							new MorphDataType.FieldValueInfo {
								Code = "p",
								Name = "personal-name",
							},
							new MorphDataType.FieldValueInfo {
								Code = "t",
								Name = "geographical-name",
							},
						},
					},
					new MorphDataType.FieldKindInfo {
						Name = "particle-type",
						Values = new MorphDataType.FieldValueInfo[] {
							new MorphDataType.FieldValueInfo {
								// particle-type has twelve values and is used only by particle,
								// alongside conjunction-type.
								Code = "a",
								Name = "article",
							},
							new MorphDataType.FieldValueInfo {
								Code = "c",
								Name = "conjunction",
							},
							new MorphDataType.FieldValueInfo {
								Code = "d",
								Name = "conditional",
							},
							new MorphDataType.FieldValueInfo {
								Code = "e",
								Name = "existence",
							},
							new MorphDataType.FieldValueInfo {
								Code = "g",
								Name = "non-existence",
							},
							new MorphDataType.FieldValueInfo {
								Code = "i",
								Name = "interrogation",
							},
							new MorphDataType.FieldValueInfo {
								Code = "j",
								Name = "interjection",
							},
							new MorphDataType.FieldValueInfo {
								Code = "n",
								Name = "negative",
							},
							new MorphDataType.FieldValueInfo {
								Code = "p",
								Name = "preposition",
							},
							new MorphDataType.FieldValueInfo {
								Code = "r",
								Name = "relative",
							},
							new MorphDataType.FieldValueInfo {
								Code = "t",
								Name = "nota-accusativa",
							},
							new MorphDataType.FieldValueInfo {
								Code = "v",
								Name = "adverb",
							},
						},
					},
					new MorphDataType.FieldKindInfo {
						Name = "conjunction-type",
						Values = new MorphDataType.FieldValueInfo[] {
							new MorphDataType.FieldValueInfo {
								// conjunction-type reuses letters such as "d" and "j" that mean
								// other values in particle-type; the kind keeps them apart.
								Code = "d",
								Name = "waw-disjunctive",
							},
							new MorphDataType.FieldValueInfo {
								Code = "j",
								Name = "waw-conjunctive",
							},
							new MorphDataType.FieldValueInfo {
								Code = "o",
								Name = "other-conjunction",
							},
							new MorphDataType.FieldValueInfo {
								Code = "s",
								Name = "waw-consecutive",
							},
						},
					},
					new MorphDataType.FieldKindInfo {
						Name = "pronoun-type",
						Values = new MorphDataType.FieldValueInfo[] {
							new MorphDataType.FieldValueInfo {
								// "relative" also names a particle-type value; references tell
								// them apart as "pronoun-type.relative" and
								// "particle-type.relative".
								Code = "d",
								Name = "demonstrative",
							},
							new MorphDataType.FieldValueInfo {
								Code = "f",
								Name = "indefinite",
							},
							new MorphDataType.FieldValueInfo {
								Code = "g",
								Name = "interrogative",
							},
							new MorphDataType.FieldValueInfo {
								Code = "i",
								Name = "independent",
							},
							new MorphDataType.FieldValueInfo {
								Code = "r",
								Name = "relative",
							},
						},
					},
					new MorphDataType.FieldKindInfo {
						Name = "person",
						Values = new MorphDataType.FieldValueInfo[] {
							new MorphDataType.FieldValueInfo {
								// person uses digit codes and is used by pronoun and verb;
								// suffix-person below repeats the digits under different names.
								Code = "1",
								Name = "first-person",
							},
							new MorphDataType.FieldValueInfo {
								Code = "2",
								Name = "second-person",
							},
							new MorphDataType.FieldValueInfo {
								Code = "3",
								Name = "third-person",
							},
						},
					},
					new MorphDataType.FieldKindInfo {
						Name = "stem",
						Values = new MorphDataType.FieldValueInfo[] {
							new MorphDataType.FieldValueInfo {
								// stem has thirteen values, the most of any kind here, and is used
								// only by verb.
								Code = "d",
								Name = "piel",
							},
							new MorphDataType.FieldValueInfo {
								Code = "g",
								Name = "grund",
							},
							new MorphDataType.FieldValueInfo {
								Code = "h",
								Name = "hiphil",
							},
							new MorphDataType.FieldValueInfo {
								Code = "j",
								Name = "grund-passive",
							},
							new MorphDataType.FieldValueInfo {
								Code = "k",
								Name = "hophal",
							},
							new MorphDataType.FieldValueInfo {
								Code = "m",
								Name = "doubled-reflexive",
							},
							new MorphDataType.FieldValueInfo {
								Code = "n",
								Name = "niphal",
							},
							new MorphDataType.FieldValueInfo {
								Code = "p",
								Name = "polel",
							},
							new MorphDataType.FieldValueInfo {
								Code = "r",
								Name = "grund-reflexive",
							},
							new MorphDataType.FieldValueInfo {
								Code = "t",
								Name = "pual",
							},
							new MorphDataType.FieldValueInfo {
								Code = "w",
								Name = "yophal",
							},
							new MorphDataType.FieldValueInfo {
								Code = "y",
								Name = "yiphil",
							},
							new MorphDataType.FieldValueInfo {
								Code = "z",
								Name = "yiphil-reflexive",
							},
						},
					},
					new MorphDataType.FieldKindInfo {
						Name = "conjugation",
						Values = new MorphDataType.FieldValueInfo[] {
							new MorphDataType.FieldValueInfo {
								// conjugation and inflected-options are verb-only too, listed in
								// that order right after stem in the verb's FieldKinds.
								Code = "a",
								Name = "active-participle",
							},
							new MorphDataType.FieldValueInfo {
								Code = "f",
								Name = "infinitive",
							},
							new MorphDataType.FieldValueInfo {
								Code = "i",
								Name = "imperfect",
							},
							new MorphDataType.FieldValueInfo {
								Code = "p",
								Name = "passive-participle",
							},
							new MorphDataType.FieldValueInfo {
								Code = "r",
								Name = "perfect",
							},
							new MorphDataType.FieldValueInfo {
								Code = "v",
								Name = "imperative",
							},
						},
					},
					new MorphDataType.FieldKindInfo {
						Name = "inflected-options",
						Values = new MorphDataType.FieldValueInfo[] {
							new MorphDataType.FieldValueInfo {
								// Seven values; codes such as "p" and "w" also occur in stem but
								// belong to this kind only.
								Code = "b",
								Name = "perfect-with-waw-consecutive",
							},
							new MorphDataType.FieldValueInfo {
								Code = "c",
								Name = "cohortative",
							},
							new MorphDataType.FieldValueInfo {
								Code = "j",
								Name = "jussive",
							},
							new MorphDataType.FieldValueInfo {
								Code = "n",
								Name = "yaqtul",
							},
							new MorphDataType.FieldValueInfo {
								Code = "p",
								Name = "non-consecutive-perfect",
							},
							new MorphDataType.FieldValueInfo {
								Code = "w",
								Name = "imperfect-with-waw-consecutive",
							},
							new MorphDataType.FieldValueInfo {
								Code = "y",
								Name = "yiqtol",
							},
						},
					},
					new MorphDataType.FieldKindInfo {
						Name = "suffix-person",
						IsSecondary = true,
						Values = new MorphDataType.FieldValueInfo[] {
							new MorphDataType.FieldValueInfo {
								// The four kinds from here on are marked IsSecondary; they are the
								// same kinds every primary part of speech lists last, and the
								// suffix part of speech lists the first three.
								Code = "1",
								Name = "suffix-first-person",
							},
							new MorphDataType.FieldValueInfo {
								Code = "2",
								Name = "suffix-second-person",
							},
							new MorphDataType.FieldValueInfo {
								Code = "3",
								Name = "suffix-third-person",
							},
						},
					},
					new MorphDataType.FieldKindInfo {
						Name = "suffix-gender",
						IsSecondary = true,
						Values = new MorphDataType.FieldValueInfo[] {
							new MorphDataType.FieldValueInfo {
								// Value names carry a "suffix-" prefix, so they never coincide
								// with the gender value names.
								Code = "c",
								Name = "suffix-common",
							},
							new MorphDataType.FieldValueInfo {
								Code = "f",
								Name = "suffix-feminine",
							},
							new MorphDataType.FieldValueInfo {
								Code = "m",
								Name = "suffix-masculine",
							},
						},
					},
					new MorphDataType.FieldKindInfo {
						Name = "suffix-number",
						IsSecondary = true,
						Values = new MorphDataType.FieldValueInfo[] {
							new MorphDataType.FieldValueInfo {
								// Only singular and plural, with no dual as in number.
								Code = "p",
								Name = "suffix-plural",
							},
							new MorphDataType.FieldValueInfo {
								Code = "s",
								Name = "suffix-singular",
							},
						},
					},
					new MorphDataType.FieldKindInfo {
						Name = "ending-type",
						IsSecondary = true,
						Values = new MorphDataType.FieldValueInfo[] {
							new MorphDataType.FieldValueInfo {
								// ending-type is the only kind of the secondary ending part of
								// speech, and the suffix part of speech leaves it out.
								Code = "a",
								Name = "adverbial-he",
							},
							new MorphDataType.FieldValueInfo {
								Code = "h",
								Name = "paragogic-he",
							},
							new MorphDataType.FieldValueInfo {
								Code = "n",
								Name = "paragogic-nun",
							},
						},
					},
				});
            // Called last, after the tables are set; MorphFieldDataType makes the same call from
            // its Create factory instead of its constructor.
            Initialize();
        }

    }

}
