/*
 * Defines a Greek morphology data type whose whole content is a fixed catalogue of twelve parts of
 * speech and twelve field kinds, built in the private constructor. Callers get instances only
 * through Create, which accepts just the one registered name. The constructor hands both tables to
 * SetPartsOfSpeechAndFieldKinds in a single call and only then calls Initialize, so Initialize
 * runs against the finished catalogue. Parts of speech refer to field kinds by name, and every
 * name they use is defined in the second table.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes.Morph
{
    /// <summary>
    /// Sealed, with a private constructor, so the factory method below is the only way to obtain an
    /// instance.
    /// </summary>
    internal sealed class GreekMorphologyRobinsonDataType : MorphDataType
    {
        /// <summary>
        /// Factory that returns a fresh instance on each successful call; it exists to check the
        /// requested name against the single name this type answers to.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // The comparison is exact and case-sensitive, so "MR-MORPH+EL" or a name with extra
            // whitespace is rejected, and so is null. The exception carries the text "strName" as
            // its message rather than as a parameter name.
            if (strName != c_strName)
                throw new ArgumentException("strName");
            // Nothing is cached here, so two calls with the same valid name yield two separate
            // objects.
            return new GreekMorphologyRobinsonDataType();
        }

        /// <summary>
        /// The single accepted name, passed to the base together with the short name "mr" and the
        /// language "el". Create and the constructor both use this constant, so changing it changes
        /// the accepted name and the registered name together.
        /// </summary>
        const string c_strName = "mr-morph+el";
        /// <summary>
        /// Private so construction cannot bypass the name check in Create; the base receives the
        /// name, "mr" and a LanguageName built from "el".
        /// </summary>
        private GreekMorphologyRobinsonDataType()
            : base(c_strName, "mr", new LanguageName("el"))
        {
            // Part-of-speech entries give a code, a name, the field kinds the part takes, and a
            // SimilarValues array. The field kinds are listed by name, and each must match a Name
            // in the second array. Conjunction, interjection and preposition pass empty arrays
            // rather than null. Verb lists case and gender after number, and pronoun puts
            // pronoun-type and person before case. Conjunction and conjunction2 share
            // SimilarValues 3.
            SetPartsOfSpeechAndFieldKinds(
                new PartOfSpeechInfo[]
                    {
                        new PartOfSpeechInfo { Code = "A", Name = "adjective", FieldKinds = new[] { "case", "number", "gender", "adj-type", }, SimilarValues=new[]{9}},
                        new PartOfSpeechInfo { Code = "B", Name = "adverb", FieldKinds=new[]{ "adj-type"}, SimilarValues=new[]{0}},
                        new PartOfSpeechInfo { Code = "C", Name = "conjunction", FieldKinds=new string[]{}, SimilarValues=new[]{3}},
                        new PartOfSpeechInfo { Code = "I", Name = "interjection", FieldKinds=new string[]{}, SimilarValues=new[]{61}},
                        new PartOfSpeechInfo { Code = "L", Name = "particle", FieldKinds=new[]{ "adj-type"}, SimilarValues=new[]{59}},
                        new PartOfSpeechInfo { Code = "N", Name = "noun", FieldKinds = new[] { "case", "number", "gender", }, SimilarValues=new[]{5}},
                        new PartOfSpeechInfo { Code = "P", Name = "preposition", FieldKinds=new string[]{}, SimilarValues=new[]{22}},
                        new PartOfSpeechInfo { Code = "Q", Name = "conjunction2", FieldKinds=new[]{ "conj-type"}, SimilarValues=new[]{3}},
                        new PartOfSpeechInfo { Code = "R", Name = "pronoun", FieldKinds = new[] { "pronoun-type", "person", "case", "number", "gender", }, SimilarValues=new[]{24}},
                        new PartOfSpeechInfo { Code = "T", Name = "definite-article", FieldKinds = new[] { "case", "number", "gender", }, SimilarValues=new[]{60}},
                        new PartOfSpeechInfo { Code = "V", Name = "verb", FieldKinds = new[] { "tense", "tense-type", "voice", "mood", "person", "number", "case", "gender", }, SimilarValues=new[]{31}},
                        new PartOfSpeechInfo { Code = "Z", Name = "indeclinable", FieldKinds=new[]{ "indec-type"}, SimilarValues=new[]{134}}
                    },
                new FieldKindInfo[]
                    {
                        new FieldKindInfo
                        {
                            // Case is the most widely shared kind: adjective, noun, pronoun,
                            // definite-article and verb all list it. Letters repeat across kinds,
                            // so a code only has meaning together with its kind. For example, "N"
                            // is nominative here, neuter under gender and negative under adj-type.
                            // Within each kind in these tables no code repeats. Some SimilarValues
                            // numbers recur across kinds: interrogative carries 1 in both adj-type
                            // and pronoun-type. Codes are not always one letter: person uses the
                            // digits 1 to 3, tense has the two-character codes A2, F2, L2 and R2,
                            // and tense-type has only "2". Each numbered tense variant shares its
                            // SimilarValues number with its base tense, for example aorist and
                            // aorist2 both carry 93, and participle and imper-participle both
                            // carry 57 under mood. Several values have no SimilarValues at all:
                            // contracted, correlative-interrogative, adverbial-imperative,
                            // no-tense, tense-second and no-voice. Anything that reads
                            // SimilarValues must therefore cope with it being unset.
                            Name = "case", Values = new[]
                                {
                                    new FieldValueInfo { Code = "A", Name = "accusative", SimilarValues=new[]{75}},
                                    new FieldValueInfo { Code = "D", Name = "dative", SimilarValues=new[]{76}},
                                    new FieldValueInfo { Code = "G", Name = "genitive", SimilarValues=new[]{77}},
                                    new FieldValueInfo { Code = "N", Name = "nominative", SimilarValues=new[]{78}},
                                    new FieldValueInfo { Code = "V", Name = "vocative", SimilarValues=new[]{79}}
                                }
                        },
                        new FieldKindInfo
                        {
                            Name = "number", Values = new[]
                                {
                                    new FieldValueInfo { Code = "P", Name = "plural", SimilarValues=new[]{86}},
                                    new FieldValueInfo { Code = "S", Name = "singular", SimilarValues=new[]{87}}
                                }
                        },
                        new FieldKindInfo
                        {
                            Name = "gender", Values = new[]
                                {
                                    new FieldValueInfo { Code = "F", Name = "feminine", SimilarValues=new[]{80}},
                                    new FieldValueInfo { Code = "M", Name = "masculine", SimilarValues=new[]{81}},
                                    new FieldValueInfo { Code = "N", Name = "neuter", SimilarValues=new[]{82}}
                                }
                        },
                        new FieldKindInfo
                        {
                            Name = "adj-type", Values = new[]
                                {
                                    new FieldValueInfo { Code = "C", Name = "comparative", SimilarValues=new[]{71}},
                                    new FieldValueInfo { Code = "I", Name = "interrogative", SimilarValues=new[]{1}},
                                    new FieldValueInfo { Code = "N", Name = "negative", SimilarValues=new[]{88}},
                                    new FieldValueInfo { Code = "S", Name = "superlative", SimilarValues=new[]{74}}
                                }
                        },
                        new FieldKindInfo
                        {
                            Name = "conj-type", Values = new[]
                                {
                                    new FieldValueInfo { Code = "C", Name = "contracted"}
                                }
                        },
                        new FieldKindInfo
                        {
                            Name = "pronoun-type", Values = new[]
                                {
                                    new FieldValueInfo { Code = "C", Name = "reciprocal", SimilarValues=new[]{109}},
                                    new FieldValueInfo { Code = "D", Name = "demonstrative", SimilarValues=new[]{69}},
                                    new FieldValueInfo { Code = "F", Name = "reflexive", SimilarValues=new[]{111}},
                                    new FieldValueInfo { Code = "I", Name = "interrogative", SimilarValues=new[]{1}},
                                    new FieldValueInfo { Code = "K", Name = "correlative", SimilarValues=new[]{125}},
                                    new FieldValueInfo { Code = "P", Name = "personal", SimilarValues=new[]{110}},
                                    new FieldValueInfo { Code = "Q", Name = "correlative-interrogative"},
                                    new FieldValueInfo { Code = "R", Name = "relative", SimilarValues=new[]{73}},
                                    new FieldValueInfo { Code = "S", Name = "possessive", SimilarValues=new[]{133}},
                                    new FieldValueInfo { Code = "X", Name = "indefinite", SimilarValues=new[]{70}},
                                }
                        },
                        new FieldKindInfo
                        {
                            Name = "person", Values = new[]
                                {
                                    new FieldValueInfo { Code = "1", Name = "first-person", SimilarValues=new[]{83}},
                                    new FieldValueInfo { Code = "2", Name = "second-person", SimilarValues=new[]{84}},
                                    new FieldValueInfo { Code = "3", Name = "third-person", SimilarValues=new[]{85}},
                                }
                        },
                        new FieldKindInfo
                        {
                            Name = "tense", Values = new[]
                                {
                                    new FieldValueInfo { Code = "A", Name = "aorist", SimilarValues=new[]{93}},
                                    new FieldValueInfo { Code = "A2", Name = "aorist2", SimilarValues=new[]{93}},
                                    new FieldValueInfo { Code = "F", Name = "future", SimilarValues=new[]{94}},
                                    new FieldValueInfo { Code = "F2", Name = "future2", SimilarValues=new[]{94}},
                                    new FieldValueInfo { Code = "I", Name = "imperfect", SimilarValues=new[]{49}},
                                    new FieldValueInfo { Code = "L", Name = "pluperfect", SimilarValues=new[]{95}},
                                    new FieldValueInfo { Code = "L2", Name = "pluperfect2", SimilarValues=new[]{95}},
                                    new FieldValueInfo { Code = "P", Name = "present", SimilarValues=new[]{96}},
                                    new FieldValueInfo { Code = "R", Name = "perfect", SimilarValues=new[]{97}},
                                    new FieldValueInfo { Code = "R2", Name = "perfect2", SimilarValues=new[]{97}},
                                    new FieldValueInfo { Code = "V", Name = "adverbial-imperative"},
                                    new FieldValueInfo { Code = "X", Name = "no-tense"},
                                }
                        },
                        new FieldKindInfo
                        {
                            Name = "tense-type", Values = new[]
                                {
                                    new FieldValueInfo { Code = "2", Name = "tense-second"}
                                }
                        },
                        new FieldKindInfo
                        {
                            Name = "voice", Values = new[]
                                {
                                    new FieldValueInfo { Code = "A", Name = "active", SimilarValues=new[]{98}},
                                    new FieldValueInfo { Code = "D", Name = "middle-deponent", SimilarValues=new[]{99}},
                                    new FieldValueInfo { Code = "E", Name = "middle-passive", SimilarValues=new[]{100}},
                                    new FieldValueInfo { Code = "M", Name = "middle", SimilarValues=new[]{101}},
                                    new FieldValueInfo { Code = "N", Name = "middle-passive-deponent", SimilarValues=new[]{102}},
                                    new FieldValueInfo { Code = "O", Name = "passive-deponent", SimilarValues=new[]{103}},
                                    new FieldValueInfo { Code = "P", Name = "passive", SimilarValues=new[]{104}},
                                    new FieldValueInfo { Code = "Q", Name = "impersonal-active", SimilarValues=new[]{113}},
                                    new FieldValueInfo { Code = "X", Name = "no-voice"},
                                }
                        },
                        new FieldKindInfo
                        {
                            Name = "mood", Values = new[]
                                {
                                    new FieldValueInfo { Code = "I", Name = "indicative", SimilarValues=new[]{89}},
                                    new FieldValueInfo { Code = "M", Name = "imperative", SimilarValues=new[]{54}},
                                    new FieldValueInfo { Code = "N", Name = "infinitive", SimilarValues=new[]{90}},
                                    new FieldValueInfo { Code = "O", Name = "optative", SimilarValues=new[]{91}},
                                    new FieldValueInfo { Code = "P", Name = "participle", SimilarValues=new[]{57}},
                                    new FieldValueInfo { Code = "R", Name = "imper-participle", SimilarValues=new[]{57}},
                                    new FieldValueInfo { Code = "S", Name = "subjunctive", SimilarValues=new[]{92}}
                                }
                        },
                        new FieldKindInfo
                        {
                            Name = "indec-type", Values = new[]
                                {
                                    new FieldValueInfo { Code = "A", Name = "aramaic", SimilarValues=new[]{150}},
                                    new FieldValueInfo { Code = "H", Name = "hebrew", SimilarValues=new[]{151}},
                                    new FieldValueInfo { Code = "L", Name = "indec-let", SimilarValues=new[]{135}},
                                    new FieldValueInfo { Code = "N", Name = "indec-num", SimilarValues=new[]{63}},
                                    new FieldValueInfo { Code = "O", Name = "indec-other", SimilarValues=new[]{132}},
                                    new FieldValueInfo { Code = "P", Name = "indec-proper-noun", SimilarValues=new[]{136}}
                                }
                        },
                    });
            // Called last, after the catalogue has been handed to the base. Moving it above
            // SetPartsOfSpeechAndFieldKinds would run it before any parts of speech or field kinds
            // are set.
            Initialize();
        }
    }
}
