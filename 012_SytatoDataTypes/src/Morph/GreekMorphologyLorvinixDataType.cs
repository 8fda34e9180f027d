/*
 * Defines the Greek ("el") morphology data type registered under the name "lbs-morph+el" and tag
 * "lbs". The static Create factory accepts only that exact name and builds a fresh instance
 * through the private constructor. The constructor fills two parallel tables: eleven parts of
 * speech, each naming the field kinds it carries in order, and thirteen field kinds, each listing
 * its allowed codes. Every field kind named by a part of speech has an entry in the field-kind
 * table. The tables are handed to SetPartsOfSpeechAndFieldKinds, and only then is Initialize
 * called.
 */
using System;
using Sytato.Utility;
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;

namespace Sytato.DataTypes.Morph
{
    sealed class GreekMorphologyLorvinixDataType : MorphDataType
    {
        /// <summary>
        /// The only name Create accepts. The constructor passes the same text to the base as a
        /// separate literal, so a rename has to change both places.
        /// </summary>
        const string c_strName = ("lbs-morph+el");
        /// <summary>
        /// Returns a new instance on every call. Any other name, including null, throws
        /// ArgumentException. The string != operator compares ordinally and case-sensitively, so
        /// "LBS-MORPH+EL" is rejected.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            if (strName != c_strName)
            {
                throw new System.ArgumentException("strName");
            }

            return (new GreekMorphologyLorvinixDataType());
        }

        /// <summary>
        /// Private, so instances come only from Create. The base receives the data type name, the
        /// "lbs" tag and the Greek language name.
        /// </summary>
        GreekMorphologyLorvinixDataType()
            : base("lbs-morph+el", "lbs", new LanguageName("el"))
        {
            // The array length of 11 must equal the number of assigned slots below; a slot left
            // unassigned would stay null. Entries are ordered by their one-letter code, B through
            // X. Each FieldKinds list gives that part of speech's fields in order: a verb (V)
            // carries tense, voice, mood, person, number, case and gender in that sequence.
            PartOfSpeechInfo[] rgPartOfSpeechInfos = new PartOfSpeechInfo[11];
            // Adverb and particle (T) both use the single adv-type field, so they share one set of
            // value codes.
            rgPartOfSpeechInfos[0] = new PartOfSpeechInfo { Code = "B", Name = "adverb", FieldKinds = new string[] { "adv-type" }, SimilarValues = new int[] { 0 } };
            // Conjunctions carry one field, conj-subtype, whose codes are two characters long.
            rgPartOfSpeechInfos[1] = new PartOfSpeechInfo { Code = "C", Name = "conjunction", FieldKinds = new string[] { "conj-subtype" }, SimilarValues = new int[] { 3 } };
            // Article, adjective, noun and pronoun all draw on the same case, number and gender
            // kinds defined below; adjective and noun add degree.
            rgPartOfSpeechInfos[2] = new PartOfSpeechInfo { Code = "D", Name = "article", FieldKinds = new string[] { "case", "number", "gender" }, SimilarValues = new int[] { 60 } };
            // Interjection and preposition (P) have empty FieldKinds, so they carry no fields
            // beyond the part-of-speech code itself.
            rgPartOfSpeechInfos[3] = new PartOfSpeechInfo { Code = "I", Name = "interjection", FieldKinds = new string[] { }, SimilarValues = new int[] { 61 } };
            rgPartOfSpeechInfos[4] = new PartOfSpeechInfo { Code = "J", Name = "adjective", FieldKinds = new string[] { "case", "number", "gender", "degree" }, SimilarValues = new int[] { 9 } };
            rgPartOfSpeechInfos[5] = new PartOfSpeechInfo { Code = "N", Name = "noun", FieldKinds = new string[] { "case", "number", "gender", "degree" }, SimilarValues = new int[] { 5 } };
            rgPartOfSpeechInfos[6] = new PartOfSpeechInfo { Code = "P", Name = "preposition", FieldKinds = new string[] { }, SimilarValues = new int[] { 22 } };
            // Pronoun has the longest noun-like list: pronoun-type and person come before case,
            // number and gender, and pronoun-subtype comes last.
            rgPartOfSpeechInfos[7] = new PartOfSpeechInfo { Code = "R", Name = "pronoun", FieldKinds = new string[] { "pronoun-type", "person", "case", "number", "gender", "pronoun-subtype" }, SimilarValues = new int[] { 24 } };
            rgPartOfSpeechInfos[8] = new PartOfSpeechInfo { Code = "T", Name = "particle", FieldKinds = new string[] { "adv-type" }, SimilarValues = new int[] { 59 } };
            // Verb reuses person, number, case and gender from the nominal kinds, so changing one
            // of those value lists also affects verbs.
            rgPartOfSpeechInfos[9] = new PartOfSpeechInfo { Code = "V", Name = "verb", FieldKinds = new string[] { "tense", "voice", "mood", "person", "number", "case", "gender" }, SimilarValues = new int[] { 31 } };
            // Indeclinable words carry only indecl-type.
            rgPartOfSpeechInfos[10] = new PartOfSpeechInfo { Code = "X", Name = "indeclinable", FieldKinds = new string[] { "indecl-type" }, SimilarValues = new int[] { 134 } };
            // Thirteen field kinds, matched to parts of speech by Name. A misspelled name on
            // either side would leave the two tables out of step. Codes are unique within one kind
            // but repeat across kinds: "A" is accusative here, aorist in tense and active in
            // voice, so a code can be read only together with its kind.
            FieldKindInfo[] rgFieldKindInfos = new FieldKindInfo[13];
            rgFieldKindInfos[0] = new FieldKindInfo { Name = "case", Values = new FieldValueInfo[] {
                new FieldValueInfo { Code = "A", Name = "accusative", SimilarValues = new int[] { 75 } },
                new FieldValueInfo { Code = "D", Name = "dative", SimilarValues = new int[] { 76 } },
                new FieldValueInfo { Code = "G", Name = "genitive", SimilarValues = new int[] { 77 } },
                new FieldValueInfo { Code = "N", Name = "nominative", SimilarValues = new int[] { 78 } },
                new FieldValueInfo { Code = "V", Name = "vocative", SimilarValues = new int[] { 79 } },
            } };
            // Number includes dual alongside singular and plural.
            rgFieldKindInfos[1] = new FieldKindInfo { Name = "number", Values = new FieldValueInfo[] {
                new FieldValueInfo { Code = "D", Name = "dual", SimilarValues = new int[] { 131 } },
                new FieldValueInfo { Code = "P", Name = "plural", SimilarValues = new int[] { 86 } },
                new FieldValueInfo { Code = "S", Name = "singular", SimilarValues = new int[] { 87 } },
            } };
            rgFieldKindInfos[2] = new FieldKindInfo { Name = "gender", Values = new FieldValueInfo[] {
                new FieldValueInfo { Code = "F", Name = "feminine", SimilarValues = new int[] { 80 } },
                new FieldValueInfo { Code = "M", Name = "masculine", SimilarValues = new int[] { 81 } },
                new FieldValueInfo { Code = "N", Name = "neuter", SimilarValues = new int[] { 82 } },
            } };
            // "positive" is the only degree value that gives no SimilarValues. The same is true of
            // the pronoun-subtype values, future-perfect and several conj-subtype values.
            rgFieldKindInfos[3] = new FieldKindInfo { Name = "degree", Values = new FieldValueInfo[] {
                new FieldValueInfo { Code = "C", Name = "comparative", SimilarValues = new int[] { 71 } },
                new FieldValueInfo { Code = "O", Name = "other", SimilarValues = new int[] { 132 } },
                new FieldValueInfo { Code = "P", Name = "positive" },
                new FieldValueInfo { Code = "S", Name = "superlative", SimilarValues = new int[] { 74 } },
            } };
            // Five of these values share a SimilarValues number with an adv-type value:
            // interrogative 1, correlative 125, negative 88 and indefinite 70 are identical in
            // both kinds.
            rgFieldKindInfos[4] = new FieldKindInfo { Name = "pronoun-type", Values = new FieldValueInfo[] {
                new FieldValueInfo { Code = "C", Name = "reciprocal", SimilarValues = new int[] { 109 } },
                new FieldValueInfo { Code = "D", Name = "demonstrative", SimilarValues = new int[] { 69 } },
                new FieldValueInfo { Code = "F", Name = "reflexive", SimilarValues = new int[] { 111 } },
                new FieldValueInfo { Code = "I", Name = "interrogative", SimilarValues = new int[] { 1 } },
                new FieldValueInfo { Code = "K", Name = "correlative", SimilarValues = new int[] { 125 } },
                new FieldValueInfo { Code = "N", Name = "negative", SimilarValues = new int[] { 88 } },
                new FieldValueInfo { Code = "P", Name = "personal", SimilarValues = new int[] { 110 } },
                new FieldValueInfo { Code = "R", Name = "relative", SimilarValues = new int[] { 73 } },
                new FieldValueInfo { Code = "S", Name = "possessive", SimilarValues = new int[] { 133 } },
                new FieldValueInfo { Code = "X", Name = "indefinite", SimilarValues = new int[] { 70 } },
            } };
            // Person codes are the digits 1 to 3, not letters.
            rgFieldKindInfos[5] = new FieldKindInfo { Name = "person", Values = new FieldValueInfo[] {
                new FieldValueInfo { Code = "1", Name = "first-person", SimilarValues = new int[] { 83 } },
                new FieldValueInfo { Code = "2", Name = "second-person", SimilarValues = new int[] { 84 } },
                new FieldValueInfo { Code = "3", Name = "third-person", SimilarValues = new int[] { 85 } },
            } };
            // The two intensive subtypes are the last field in the pronoun list.
            rgFieldKindInfos[6] = new FieldKindInfo { Name = "pronoun-subtype", Values = new FieldValueInfo[] {
                new FieldValueInfo { Code = "A", Name = "intensive-attributive" },
                new FieldValueInfo { Code = "P", Name = "intensive-predicative" },
            } };
            // Seven tense codes; future-perfect (T) has no SimilarValues.
            rgFieldKindInfos[7] = new FieldKindInfo { Name = "tense", Values = new FieldValueInfo[] {
                new FieldValueInfo { Code = "A", Name = "aorist", SimilarValues = new int[] { 93 } },
                new FieldValueInfo { Code = "F", Name = "future", SimilarValues = new int[] { 94 } },
                new FieldValueInfo { Code = "I", Name = "imperfect", SimilarValues = new int[] { 49 } },
                new FieldValueInfo { Code = "L", Name = "pluperfect", SimilarValues = new int[] { 95 } },
                new FieldValueInfo { Code = "P", Name = "present", SimilarValues = new int[] { 96 } },
                new FieldValueInfo { Code = "R", Name = "perfect", SimilarValues = new int[] { 97 } },
                new FieldValueInfo { Code = "T", Name = "future-perfect" },
            } };
            // Middle-passive uses the code "U", separate from the plain middle (M) and passive (P)
            // codes.
            rgFieldKindInfos[8] = new FieldKindInfo { Name = "voice", Values = new FieldValueInfo[] {
                new FieldValueInfo { Code = "A", Name = "active", SimilarValues = new int[] { 98 } },
                new FieldValueInfo { Code = "M", Name = "middle", SimilarValues = new int[] { 101 } },
                new FieldValueInfo { Code = "P", Name = "passive", SimilarValues = new int[] { 104 } },
                new FieldValueInfo { Code = "U", Name = "middle-passive", SimilarValues = new int[] { 100 } },
            } };
            // Participle shares the code "P" with the verb-list entries for other kinds, such as
            // present in tense and passive in voice. Which one is meant depends on the field's
            // position in the verb's FieldKinds list.
            rgFieldKindInfos[9] = new FieldKindInfo { Name = "mood", Values = new FieldValueInfo[] {
                new FieldValueInfo { Code = "I", Name = "indicative", SimilarValues = new int[] { 89 } },
                new FieldValueInfo { Code = "M", Name = "imperative", SimilarValues = new int[] { 54 } },
                new FieldValueInfo { Code = "N", Name = "infinitive", SimilarValues = new int[] { 90 } },
                new FieldValueInfo { Code = "O", Name = "optative", SimilarValues = new int[] { 91 } },
                new FieldValueInfo { Code = "P", Name = "participle", SimilarValues = new int[] { 57 } },
                new FieldValueInfo { Code = "S", Name = "subjunctive", SimilarValues = new int[] { 92 } },
            } };
            // "other" (O) carries SimilarValues 132, the same number as the degree value "other".
            rgFieldKindInfos[10] = new FieldKindInfo { Name = "indecl-type", Values = new FieldValueInfo[] {
                new FieldValueInfo { Code = "F", Name = "foreign-word", SimilarValues = new int[] { 108 } },
                new FieldValueInfo { Code = "L", Name = "letter", SimilarValues = new int[] { 135 } },
                new FieldValueInfo { Code = "N", Name = "numeral", SimilarValues = new int[] { 63 } },
                new FieldValueInfo { Code = "O", Name = "other", SimilarValues = new int[] { 132 } },
                new FieldValueInfo { Code = "P", Name = "proper-noun", SimilarValues = new int[] { 136 } },
            } };
            // These are the only two-character codes in the tables, and they are ordered
            // alphabetically. Emphatic (LM) shares 124 with the adv-type emphatic.
            rgFieldKindInfos[11] = new FieldKindInfo { Name = "conj-subtype", Values = new FieldValueInfo[] {
                new FieldValueInfo { Code = "AC", Name = "conditional" },
                new FieldValueInfo { Code = "AD", Name = "declarative" },
                new FieldValueInfo { Code = "AL", Name = "local" },
                new FieldValueInfo { Code = "AM", Name = "comparative" },
                new FieldValueInfo { Code = "AN", Name = "concessive", SimilarValues = new int[] { 126 } },
                new FieldValueInfo { Code = "AP", Name = "purpose" },
                new FieldValueInfo { Code = "AR", Name = "result", SimilarValues = new int[] { 127 } },
                new FieldValueInfo { Code = "AT", Name = "temporal", SimilarValues = new int[] { 106 } },
                new FieldValueInfo { Code = "AZ", Name = "causal", SimilarValues = new int[] { 128 } },
                new FieldValueInfo { Code = "LA", Name = "ascensive" },
                new FieldValueInfo { Code = "LC", Name = "contrastive" },
                new FieldValueInfo { Code = "LD", Name = "disjunctive", SimilarValues = new int[] { 105 } },
                new FieldValueInfo { Code = "LI", Name = "inferential", SimilarValues = new int[] { 129 } },
                new FieldValueInfo { Code = "LK", Name = "correlative" },
                new FieldValueInfo { Code = "LM", Name = "emphatic", SimilarValues = new int[] { 124 } },
                new FieldValueInfo { Code = "LN", Name = "connective" },
                new FieldValueInfo { Code = "LT", Name = "transitional" },
                new FieldValueInfo { Code = "LX", Name = "explanatory", SimilarValues = new int[] { 130 } },
                new FieldValueInfo { Code = "SC", Name = "content" },
                new FieldValueInfo { Code = "SE", Name = "epexegetical" },
            } };
            // Superlative here shares 74 with the degree superlative, so adverbs and adjectives
            // are tied to the same number for that value.
            rgFieldKindInfos[12] = new FieldKindInfo { Name = "adv-type", Values = new FieldValueInfo[] {
                new FieldValueInfo { Code = "C", Name = "conditional", SimilarValues = new int[] { 112 } },
                new FieldValueInfo { Code = "E", Name = "emphatic", SimilarValues = new int[] { 124 } },
                new FieldValueInfo { Code = "I", Name = "interrogative", SimilarValues = new int[] { 1 } },
                new FieldValueInfo { Code = "K", Name = "correlative", SimilarValues = new int[] { 125 } },
                new FieldValueInfo { Code = "N", Name = "negative", SimilarValues = new int[] { 88 } },
                new FieldValueInfo { Code = "P", Name = "place", SimilarValues = new int[] { 107 } },
                new FieldValueInfo { Code = "S", Name = "superlative", SimilarValues = new int[] { 74 } },
                new FieldValueInfo { Code = "X", Name = "indefinite", SimilarValues = new int[] { 70 } },
            } };
            // The tables are registered before Initialize runs, so that call sees the complete
            // part-of-speech and field-kind sets.
            SetPartsOfSpeechAndFieldKinds(rgPartOfSpeechInfos, rgFieldKindInfos);
            Initialize();
        }
    }
}
