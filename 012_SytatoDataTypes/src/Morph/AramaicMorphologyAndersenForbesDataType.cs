/*
 * Defines the Aramaic ("arc") morphology data type named "af-morph+x-arc" as fixed lookup tables
 * of single-character codes. Create is the only way in from outside: it checks the requested name
 * and then calls the private constructor. The constructor passes the name, the tag "af" and the
 * language to the base class. It then hands over two ordered tables: seven parts of speech, and
 * eighteen field kinds with their allowed values. Last it calls base.Initialize. Each instance
 * builds its own arrays, and nothing in the shown code changes them afterwards.
 */
using System;

namespace Sytato.DataTypes.Morph
{
    /// <summary>
    /// Sealed leaf of MorphDataType whose whole behaviour comes from the tables given to the base
    /// class. Instances come only from Create, because the constructor is private. All eighteen
    /// field kinds are used by at least one part of speech. Number, gender, state and definiteness
    /// are shared by noun, pronoun and verb, and person is shared by pronoun and verb. Changing one
    /// of those shared kinds therefore changes all three parts of speech.
    /// </summary>
    sealed class AramaicMorphologyAndersenForbesDataType : MorphDataType
    {
        /// <summary>
        /// Factory for this data type, keyed by name. It builds the type only when strName is
        /// exactly "af-morph+x-arc" and otherwise throws. The comparison uses the string !=
        /// operator, which is ordinal and case-sensitive. So "AF-MORPH+x-arc" is rejected, and so
        /// is null, because null never equals the literal. Each successful call returns a new
        /// instance with freshly built tables rather than a cached one.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // This literal must stay identical to the first argument passed to base in the
            // constructor, because the two are separate copies. If only one is edited, Create will
            // accept a name that differs from the name the built type reports, or reject the name
            // the type actually has. The exception carries the text "strName" as its message.
            const string c_strName = "af-morph+x-arc"; if (strName != c_strName) throw new ArgumentException("strName"); return new AramaicMorphologyAndersenForbesDataType();
        }

        /// <summary>
        /// The base call fixes the type's name, the short tag "af" and the language "arc", all
        /// before any table exists. The tables are supplied afterwards in the constructor body.
        /// </summary>
        private AramaicMorphologyAndersenForbesDataType()
            : base("af-morph+x-arc", "af", new Sytato.Utility.LanguageName("arc"))
        {
            base.SetPartsOfSpeechAndFieldKinds(new[] // the order is very important, because the index is used indirectly by the morph parsing code
            {
                /* 0 */ new PartOfSpeechInfo { Code = "A", Name = "adverbial", FieldKinds = new string[] { "adverbial_family", "adverbial_subclass", }, SimilarValues = new int[] { 0, } },
                /* 1 */ new PartOfSpeechInfo { Code = "C", Name = "conjunction", FieldKinds = new string[] { "conjunction_subclass", "conjunction_sub_subclass", }, SimilarValues = new int[] { 3, } },
                /* 2 */ new PartOfSpeechInfo { Code = "N", Name = "noun", FieldKinds = new string[] { "noun_subclass", "noun_family", "number", "gender", "state", "definiteness", "derivational_suffix", }, SimilarValues = new int[] { 5, } },
                /* 3 */ new PartOfSpeechInfo { Code = "P", Name = "preposition", FieldKinds = new string[] { "preposition_subclass", }, SimilarValues = new int[] { 22, } },
                /* 4 */ new PartOfSpeechInfo { Code = "R", Name = "pronoun", FieldKinds = new string[] { "pronoun_subclass", "number", "gender", "person", "state", "definiteness", }, SimilarValues = new int[] { 24, } },
                /* 5 */ new PartOfSpeechInfo { Code = "V", Name = "verb", FieldKinds = new string[] { "stem", "voice", "verb_family", "number", "gender", "person", "state", "definiteness", }, SimilarValues = new int[] { 31, } },
                /* 6 */ new PartOfSpeechInfo { Code = "X", Name = "miscellany", FieldKinds = new string[] { "miscellany_subclass", }, SimilarValues = new int[] { 59, } },
            }
            ,
            new[] // the order is very important, because the index is used indirectly by the morph parsing code
            {
                /* 0 */ new FieldKindInfo { Name = "noun_subclass", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "C", Name = "common", SimilarValues = new int[] { 6, }, },
                                                                            /* 1 */ new FieldValueInfo { Code = "P", Name = "proper", SimilarValues = new int[] { 7, }, },
                                                                        },
                                                    },
                /* 1 */ new FieldKindInfo { Name = "noun_family", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "A", Name = "noun_all", },
                                                                            /* 1 */ new FieldValueInfo { Code = "c", IsCodeCaseSensitive=true, Name = "actual_common_noun", SimilarValues = new int[] { 6, }, },
                                                                            /* 2 */ new FieldValueInfo { Code = "C", IsCodeCaseSensitive=true, Name = "city", },
                                                                            /* 3 */ new FieldValueInfo { Code = "D", Name = "divine", },
                                                                            /* 4 */ new FieldValueInfo { Code = "E", Name = "ethnic", SimilarValues = new int[] { 8, }, },
                                                                            /* 5 */ new FieldValueInfo { Code = "G", Name = "geographic", },
                                                                            /* 6 */ new FieldValueInfo { Code = "H", Name = "human", },
                                                                            /* 7 */ new FieldValueInfo { Code = "J", Name = "adjective", SimilarValues = new int[] { 9, }, },
                                                                            /* 8 */ new FieldValueInfo { Code = "L", Name = "land", },
                                                                            /* 9 */ new FieldValueInfo { Code = "M", Name = "mountain", },
                                                                            /* 10 */ new FieldValueInfo { Code = "N", Name = "numeral", },
                                                                            /* 11 */ new FieldValueInfo { Code = "O", Name = "ordinal", },
                                                                            /* 12 */ new FieldValueInfo { Code = "R", Name = "river", },
                                                                        },
                                                    },
                /* 2 */ new FieldKindInfo { Name = "number", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "C", Name = "collective", SimilarValues = new int[] { 10, }, },
                                                                            /* 1 */ new FieldValueInfo { Code = "d", IsCodeCaseSensitive=true, Name = "distributive", SimilarValues = new int[] { 11, }, },
                                                                            /* 2 */ new FieldValueInfo { Code = "D", IsCodeCaseSensitive=true, Name = "dual", SimilarValues = new int[] { 12, }, },
                                                                            /* 3 */ new FieldValueInfo { Code = "P", Name = "plural", SimilarValues = new int[] { 13, }, },
                                                                            /* 4 */ new FieldValueInfo { Code = "S", Name = "singular", SimilarValues = new int[] { 14, }, },
                                                                        },
                                                    },
                /* 3 */ new FieldKindInfo { Name = "gender", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "C", Name = "common_gender", SimilarValues = new int[] { 15, }, },
                                                                            /* 1 */ new FieldValueInfo { Code = "F", Name = "feminine", SimilarValues = new int[] { 16, }, },
                                                                            /* 2 */ new FieldValueInfo { Code = "M", Name = "masculine", SimilarValues = new int[] { 17, }, },
                                                                        },
                                                    },
                /* 4 */ new FieldKindInfo { Name = "state", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "c", IsCodeCaseSensitive=true, Name = "construct_discontinuous", SimilarValues = new int[] { 18, }, },
                                                                            /* 1 */ new FieldValueInfo { Code = "C", IsCodeCaseSensitive=true, Name = "construct", SimilarValues = new int[] { 18, }, },
                                                                            /* 2 */ new FieldValueInfo { Code = "D", Name = "determined", },
                                                                            /* 3 */ new FieldValueInfo { Code = "N", Name = "normal", SimilarValues = new int[] { 19, }, },
                                                                            /* 4 */ new FieldValueInfo { Code = "P", Name = "pausal", SimilarValues = new int[] { 20, }, },
                                                                            /* 5 */ new FieldValueInfo { Code = "S", Name = "suffixed", },
                                                                        },
                                                    },
                /* 5 */ new FieldKindInfo { Name = "definiteness", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "h", IsCodeCaseSensitive=true, Name = "definite_without_H", },
                                                                            /* 1 */ new FieldValueInfo { Code = "H", IsCodeCaseSensitive=true, Name = "definite_with_H", },
                                                                            /* 2 */ new FieldValueInfo { Code = "I", Name = "indefinite", },
                                                                        },
                                                    },
                /* 6 */ new FieldKindInfo { Name = "derivational_suffix", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "A", Name = "adverb_derived", },
                                                                            /* 1 */ new FieldValueInfo { Code = "H", Name = "locative_H", SimilarValues = new int[] { 21, }, },
                                                                        },
                                                    },
                /* 7 */ new FieldKindInfo { Name = "pronoun_subclass", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "B", Name = "bound", SimilarValues = new int[] { 25, }, },
                                                                            /* 1 */ new FieldValueInfo { Code = "D", Name = "demonstrative", SimilarValues = new int[] { 26, }, },
                                                                            /* 2 */ new FieldValueInfo { Code = "F", Name = "free", SimilarValues = new int[] { 27, }, },
                                                                        },
                                                    },
                /* 8 */ new FieldKindInfo { Name = "person", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "1", Name = "first_person", SimilarValues = new int[] { 28, }, },
                                                                            /* 1 */ new FieldValueInfo { Code = "2", Name = "second_person", SimilarValues = new int[] { 29, }, },
                                                                            /* 2 */ new FieldValueInfo { Code = "3", Name = "third_person", SimilarValues = new int[] { 30, }, },
                                                                        },
                                                    },
                /* 9 */ new FieldKindInfo { Name = "stem", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "q", IsCodeCaseSensitive=true, Name = "qal", SimilarValues = new int[] { 32, }, },
                                                                            /* 1 */ new FieldValueInfo { Code = "Q", IsCodeCaseSensitive=true, Name = "qal_passive", SimilarValues = new int[] { 33, }, },
                                                                            /* 2 */ new FieldValueInfo { Code = "n", Name = "nifal", SimilarValues = new int[] { 34, }, },
                                                                            /* 3 */ new FieldValueInfo { Code = "p", IsCodeCaseSensitive=true, Name = "piel", SimilarValues = new int[] { 35, }, },
                                                                            /* 4 */ new FieldValueInfo { Code = "P", IsCodeCaseSensitive=true, Name = "pual", SimilarValues = new int[] { 36, }, },
                                                                            /* 5 */ new FieldValueInfo { Code = "h", IsCodeCaseSensitive=true, Name = "hifil", SimilarValues = new int[] { 37, }, },
                                                                            /* 6 */ new FieldValueInfo { Code = "H", IsCodeCaseSensitive=true, Name = "hofal", SimilarValues = new int[] { 38, }, },
                                                                            /* 7 */ new FieldValueInfo { Code = "t", IsCodeCaseSensitive=true, Name = "hitpael", SimilarValues = new int[] { 39, }, },
                                                                            /* 8 */ new FieldValueInfo { Code = "A", Name = "afal", SimilarValues = new int[] { 40, }, },
                                                                            /* 9 */ new FieldValueInfo { Code = "S", Name = "safal", SimilarValues = new int[] { 41, }, },
                                                                            /* 10 */ new FieldValueInfo { Code = "T", IsCodeCaseSensitive=true, Name = "tafal", SimilarValues = new int[] { 42, }, },
                                                                            /* 11 */ new FieldValueInfo { Code = "I", Name = "itpael", SimilarValues = new int[] { 43, }, },
                                                                        },
                                                    },
                /* 10 */ new FieldKindInfo { Name = "voice", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "A", Name = "active", SimilarValues = new int[] { 44, }, },
                                                                            /* 1 */ new FieldValueInfo { Code = "M", Name = "middle", SimilarValues = new int[] { 45, }, },
                                                                            /* 2 */ new FieldValueInfo { Code = "P", Name = "passive", SimilarValues = new int[] { 46, }, },
                                                                            /* 3 */ new FieldValueInfo { Code = "T", Name = "reflexive", SimilarValues = new int[] { 47, }, },
                                                                        },
                                                    },
                /* 11 */ new FieldKindInfo { Name = "verb_family", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "s", Name = "suffixed_perfect", SimilarValues = new int[] { 48, }, },
                                                                            /* 1 */ new FieldValueInfo { Code = "M", IsCodeCaseSensitive=true, Name = "imperfect", SimilarValues = new int[] { 49, }, },
                                                                            /* 2 */ new FieldValueInfo { Code = "P", IsCodeCaseSensitive=true, Name = "preterit", SimilarValues = new int[] { 50, }, },
                                                                            /* 3 */ new FieldValueInfo { Code = "f", Name = "perfect_sequential", SimilarValues = new int[] { 51, }, },
                                                                            /* 4 */ new FieldValueInfo { Code = "m", IsCodeCaseSensitive=true, Name = "imperfect_sequential", SimilarValues = new int[] { 52, }, },
                                                                            /* 5 */ new FieldValueInfo { Code = "c", IsCodeCaseSensitive=true, Name = "cohortative_sequential", SimilarValues = new int[] { 53, }, },
                                                                            /* 6 */ new FieldValueInfo { Code = "I", IsCodeCaseSensitive=true, Name = "imperative", SimilarValues = new int[] { 54, }, },
                                                                            /* 7 */ new FieldValueInfo { Code = "i", IsCodeCaseSensitive=true, Name = "insistent_imperative", SimilarValues = new int[] { 54, }, },
                                                                            /* 8 */ new FieldValueInfo { Code = "J", Name = "jussive", SimilarValues = new int[] { 55, }, },
                                                                            /* 9 */ new FieldValueInfo { Code = "C", IsCodeCaseSensitive=true, Name = "cohortative", SimilarValues = new int[] { 53, }, },
                                                                            /* 10 */ new FieldValueInfo { Code = "a", Name = "infinitive_absolute", SimilarValues = new int[] { 56, }, },
                                                                            /* 11 */ new FieldValueInfo { Code = "v", Name = "pure_verb_participle", SimilarValues = new int[] { 57, }, },
                                                                            /* 12 */ new FieldValueInfo { Code = "p", IsCodeCaseSensitive=true, Name = "noun_verb_participle", SimilarValues = new int[] { 57, }, },
                                                                            /* 13 */ new FieldValueInfo { Code = "n", Name = "noun_verb_noun_participle", SimilarValues = new int[] { 57, }, },
                                                                            /* 14 */ new FieldValueInfo { Code = "T", IsCodeCaseSensitive=true, Name = "infinitive_construct", SimilarValues = new int[] { 58, }, },
                                                                            /* 15 */ new FieldValueInfo { Code = "t", IsCodeCaseSensitive=true, Name = "pure_noun_participle", SimilarValues = new int[] { 57, }, },
                                                                        },
                                                    },
                /* 12 */ new FieldKindInfo { Name = "miscellany_subclass", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "D", Name = "definite_article", SimilarValues = new int[] { 60, }, },
                                                                            /* 1 */ new FieldValueInfo { Code = "E", Name = "exclamation", SimilarValues = new int[] { 61, }, },
                                                                            /* 2 */ new FieldValueInfo { Code = "K", Name = "kwlq", },
                                                                            /* 3 */ new FieldValueInfo { Code = "L", Name = "lapsus_calami", },
                                                                            /* 4 */ new FieldValueInfo { Code = "N", Name = "nominalizer", SimilarValues = new int[] { 4, }, },
                                                                            /* 5 */ new FieldValueInfo { Code = "Q", Name = "qwlk", },
                                                                        },
                                                    },
                /* 13 */ new FieldKindInfo { Name = "conjunction_subclass", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "a", IsCodeCaseSensitive=true, Name = "conjunction_also", },
                                                                            /* 1 */ new FieldValueInfo { Code = "A", IsCodeCaseSensitive=true, Name = "adverbial_conjunction", },
                                                                            /* 2 */ new FieldValueInfo { Code = "b", Name = "conjunction_but_indeed", },
                                                                            /* 3 */ new FieldValueInfo { Code = "c", IsCodeCaseSensitive=true, Name = "consecutive_W", },
                                                                            /* 4 */ new FieldValueInfo { Code = "C", IsCodeCaseSensitive=true, Name = "coordinating_W", },
                                                                            /* 5 */ new FieldValueInfo { Code = "G", Name = "also_gam", },
                                                                            /* 6 */ new FieldValueInfo { Code = "I", Name = "if_im", },
                                                                            /* 7 */ new FieldValueInfo { Code = "K", Name = "because_kiy", },
                                                                            /* 8 */ new FieldValueInfo { Code = "O", Name = "or_o", },
                                                                            /* 9 */ new FieldValueInfo { Code = "R", Name = "relativizer", SimilarValues = new int[] { 4, }, },
                                                                            /* 10 */ new FieldValueInfo { Code = "t", Name = "temporal_conjunction", },
                                                                            /* 11 */ new FieldValueInfo { Code = "X", Name = "other_conjunction", },
                                                                        },
                                                    },
                /* 14 */ new FieldKindInfo { Name = "conjunction_sub_subclass", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "A", Name = "conj_kiy_concessive", },
                                                                            /* 1 */ new FieldValueInfo { Code = "B", Name = "conj_kiy_because", },
                                                                            /* 2 */ new FieldValueInfo { Code = "E", Name = "conj_kiy_adversative", },
                                                                            /* 3 */ new FieldValueInfo { Code = "I", Name = "conj_kiy_if", },
                                                                            /* 4 */ new FieldValueInfo { Code = "S", Name = "conj_kiy_asseverative", },
                                                                            /* 5 */ new FieldValueInfo { Code = "T", Name = "conj_kiy_that", },
                                                                            /* 6 */ new FieldValueInfo { Code = "W", Name = "conj_kiy_when", },
                                                                        },
                                                    },
                /* 15 */ new FieldKindInfo { Name = "preposition_subclass", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "a", IsCodeCaseSensitive=true, Name = "above_ela", },
                                                                            /* 1 */ new FieldValueInfo { Code = "A", IsCodeCaseSensitive=true, Name = "accusative", SimilarValues = new int[] { 23, }, },
                                                                            /* 2 */ new FieldValueInfo { Code = "b", IsCodeCaseSensitive=true, Name = "between_ben", },
                                                                            /* 3 */ new FieldValueInfo { Code = "B", IsCodeCaseSensitive=true, Name = "in_b", },
                                                                            /* 4 */ new FieldValueInfo { Code = "d", IsCodeCaseSensitive=true, Name = "of_diy", },
                                                                            /* 5 */ new FieldValueInfo { Code = "D", IsCodeCaseSensitive=true, Name = "until_ad", },
                                                                            /* 6 */ new FieldValueInfo { Code = "e", IsCodeCaseSensitive=true, Name = "except_bilet", },
                                                                            /* 7 */ new FieldValueInfo { Code = "E", IsCodeCaseSensitive=true, Name = "except_lebad", },
                                                                            /* 8 */ new FieldValueInfo { Code = "f", IsCodeCaseSensitive=true, Name = "for_lemaan", },
                                                                            /* 9 */ new FieldValueInfo { Code = "F", IsCodeCaseSensitive=true, Name = "after_achar", },
                                                                            /* 10 */ new FieldValueInfo { Code = "h", IsCodeCaseSensitive=true, Name = "without_balad", },
                                                                            /* 11 */ new FieldValueInfo { Code = "H", IsCodeCaseSensitive=true, Name = "though_bead", },
                                                                            /* 12 */ new FieldValueInfo { Code = "K", Name = "like_k", },
                                                                            /* 13 */ new FieldValueInfo { Code = "l", IsCodeCaseSensitive=true, Name = "at_lewat", },
                                                                            /* 14 */ new FieldValueInfo { Code = "L", IsCodeCaseSensitive=true, Name = "to_l", },
                                                                            /* 15 */ new FieldValueInfo { Code = "M", Name = "from_min", },
                                                                            /* 16 */ new FieldValueInfo { Code = "N", Name = "near_etsel", },
                                                                            /* 17 */ new FieldValueInfo { Code = "O", Name = "on_account_of_biglal", },
                                                                            /* 18 */ new FieldValueInfo { Code = "q", IsCodeCaseSensitive=true, Name = "before_qadam", },
                                                                            /* 19 */ new FieldValueInfo { Code = "Q", IsCodeCaseSensitive=true, Name = "before_qabel", },
                                                                            /* 20 */ new FieldValueInfo { Code = "S", Name = "for_sake_of_baavur", },
                                                                            /* 21 */ new FieldValueInfo { Code = "t", IsCodeCaseSensitive=true, Name = "under_tachat", },
                                                                            /* 22 */ new FieldValueInfo { Code = "T", IsCodeCaseSensitive=true, Name = "inside_tok", },
                                                                            /* 23 */ new FieldValueInfo { Code = "u", IsCodeCaseSensitive=true, Name = "upon_al", },
                                                                            /* 24 */ new FieldValueInfo { Code = "U", IsCodeCaseSensitive=true, Name = "unto_al", },
                                                                            /* 25 */ new FieldValueInfo { Code = "w", IsCodeCaseSensitive=true, Name = "with_im", },
                                                                            /* 26 */ new FieldValueInfo { Code = "W", IsCodeCaseSensitive=true, Name = "with_et", },
                                                                            /* 27 */ new FieldValueInfo { Code = "X", Name = "other_prep", },
                                                                            /* 28 */ new FieldValueInfo { Code = "Y", Name = "because_yaan", },
                                                                            /* 29 */ new FieldValueInfo { Code = "Z", Name = "except_zulat", },
                                                                        },
                                                    },
                /* 16 */ new FieldKindInfo { Name = "adverbial_family", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "c", Name = "above_achar", },
                                                                            /* 1 */ new FieldValueInfo { Code = "b", Name = "afterwards_maal", },
                                                                            /* 2 */ new FieldValueInfo { Code = "z", Name = "again_od", },
                                                                            /* 3 */ new FieldValueInfo { Code = "r", IsCodeCaseSensitive=true, Name = "already_kebar", },
                                                                            /* 4 */ new FieldValueInfo { Code = "x", Name = "apart_lbad", },
                                                                            /* 5 */ new FieldValueInfo { Code = "k", IsCodeCaseSensitive=true, Name = "back_achowr", },
                                                                            /* 6 */ new FieldValueInfo { Code = "p", Name = "certainly_lo", },
                                                                            /* 7 */ new FieldValueInfo { Code = "d", Name = "eagerly_asprna", },
                                                                            /* 8 */ new FieldValueInfo { Code = "f", Name = "farther_halah", },
                                                                            /* 9 */ new FieldValueInfo { Code = "h", Name = "here_tineh", },
                                                                            /* 10 */ new FieldValueInfo { Code = "i", IsCodeCaseSensitive=true, Name = "inadvertently_hatsda", },
                                                                            /* 11 */ new FieldValueInfo { Code = "Y", IsCodeCaseSensitive=true, Name = "not_yet_terem", },
                                                                            /* 12 */ new FieldValueInfo { Code = "T", IsCodeCaseSensitive=true, Name = "now_terem", },
                                                                            /* 13 */ new FieldValueInfo { Code = "n", IsCodeCaseSensitive=true, Name = "now_atah", },
                                                                            /* 14 */ new FieldValueInfo { Code = "O", IsCodeCaseSensitive=true, Name = "restrictive_ak", },
                                                                            /* 15 */ new FieldValueInfo { Code = "R", IsCodeCaseSensitive=true, Name = "restrictive_raq", },
                                                                            /* 16 */ new FieldValueInfo { Code = "l", Name = "positively_aptim", },
                                                                            /* 17 */ new FieldValueInfo { Code = "K", IsCodeCaseSensitive=true, Name = "query", },
                                                                            /* 18 */ new FieldValueInfo { Code = "q", IsCodeCaseSensitive=true, Name = "quickly_hiysh", },
                                                                            /* 19 */ new FieldValueInfo { Code = "s", Name = "still_od", },
                                                                            /* 20 */ new FieldValueInfo { Code = "e", IsCodeCaseSensitive=true, Name = "suddenly_pitim", },
                                                                            /* 21 */ new FieldValueInfo { Code = "o", IsCodeCaseSensitive=true, Name = "then_epo", },
                                                                            /* 22 */ new FieldValueInfo { Code = "g", Name = "then_az_and_adayin", },
                                                                            /* 23 */ new FieldValueInfo { Code = "t", IsCodeCaseSensitive=true, Name = "there_sham", },
                                                                            /* 24 */ new FieldValueInfo { Code = "j", Name = "thither_shamah", },
                                                                            /* 25 */ new FieldValueInfo { Code = "m", IsCodeCaseSensitive=true, Name = "thus_koh_and_ken", },
                                                                            /* 26 */ new FieldValueInfo { Code = "a", Name = "together_yachdaw", },
                                                                            /* 27 */ new FieldValueInfo { Code = "w", Name = "underneath_matah_and_tachat", },
                                                                            /* 28 */ new FieldValueInfo { Code = "u", Name = "upwards_malah", },
                                                                            /* 29 */ new FieldValueInfo { Code = "v", Name = "very_mod", },
                                                                            /* 30 */ new FieldValueInfo { Code = "y", IsCodeCaseSensitive=true, Name = "yet_aden", },
                                                                            /* 31 */ new FieldValueInfo { Code = "E", IsCodeCaseSensitive=true, Name = "emphatic", },
                                                                            /* 32 */ new FieldValueInfo { Code = "I", IsCodeCaseSensitive=true, Name = "interrogative", SimilarValues = new int[] { 1, }, },
                                                                            /* 33 */ new FieldValueInfo { Code = "M", IsCodeCaseSensitive=true, Name = "modal", },
                                                                            /* 34 */ new FieldValueInfo { Code = "N", IsCodeCaseSensitive=true, Name = "negative", SimilarValues = new int[] { 2, }, },
                                                                            /* 35 */ new FieldValueInfo { Code = "Q", IsCodeCaseSensitive=true, Name = "quasiverbal", },
                                                                        },
                                                    },
                /* 17 */ new FieldKindInfo { Name = "adverbial_subclass", Values = new FieldValueInfo[]
                                                                        {
                                                                            /* 0 */ new FieldValueInfo { Code = "B", IsCodeCaseSensitive=true, Name = "behold_hineh", },
                                                                            /* 1 */ new FieldValueInfo { Code = "D", IsCodeCaseSensitive=true, Name = "do_not_al", },
                                                                            /* 2 */ new FieldValueInfo { Code = "E", IsCodeCaseSensitive=true, Name = "exists_yish", },
                                                                            /* 3 */ new FieldValueInfo { Code = "d", IsCodeCaseSensitive=true, Name = "how_eyk", },
                                                                            /* 4 */ new FieldValueInfo { Code = "G", IsCodeCaseSensitive=true, Name = "negation_beliy", },
                                                                            /* 5 */ new FieldValueInfo { Code = "N", IsCodeCaseSensitive=true, Name = "not_lo", },
                                                                            /* 6 */ new FieldValueInfo { Code = "n", IsCodeCaseSensitive=true, Name = "not_exists_en", },
                                                                            /* 7 */ new FieldValueInfo { Code = "S", Name = "still_owd", },
                                                                            /* 8 */ new FieldValueInfo { Code = "c", Name = "what_meh", },
                                                                            /* 9 */ new FieldValueInfo { Code = "e", IsCodeCaseSensitive=true, Name = "when_matay", },
                                                                            /* 10 */ new FieldValueInfo { Code = "g", IsCodeCaseSensitive=true, Name = "whence_meayin", },
                                                                            /* 11 */ new FieldValueInfo { Code = "i", Name = "where_ayeh", },
                                                                            /* 12 */ new FieldValueInfo { Code = "f", Name = "where_anah", },
                                                                            /* 13 */ new FieldValueInfo { Code = "b", IsCodeCaseSensitive=true, Name = "who_miy", },
                                                                            /* 14 */ new FieldValueInfo { Code = "h", Name = "why_madoa", },
                                                                            /* 15 */ new FieldValueInfo { Code = "a", Name = "yes_no_ha", },
                                                                            /* 16 */ new FieldValueInfo { Code = "T", Name = "temporal", },
                                                                        },
                                                    },
            });

            // Runs only after both tables have been passed to the base class. Whatever it does
            // therefore sees the complete set of seven parts of speech and eighteen field kinds.
            // It is the last step of construction, so Create returns an instance that has already
            // been initialized.
            base.Initialize();
        }
    }
}
