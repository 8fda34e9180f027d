/*
 * Defines the Hebrew morphology data type named "wivu-morph+he", built on MorphWivuDataTypeBase
 * with language "he". The private constructor builds two tables and passes them to the base class.
 * The first table lists parts of speech, each with a one-letter code, a name, the field kinds it
 * uses and one SimilarValues number. The second lists field kinds, each with its allowed value
 * codes and names. Create is the only way to get an instance from outside, and it accepts only the
 * exact type name.
 */
using System;
using Sytato.DataTypes;

namespace Sytato.DataTypes.Morph
{
    // Wivu morph+he
    //
    // This implementation of MorphDataType defines Hebrew Wivu morphology.
    // We define parts of speech for each of the 11 codes, and define enumerations for
    // the different field kinds (e.g. gender, number).
    internal sealed class HebrewMorphologyWivuDataType : MorphWivuDataTypeBase
    {
        /// <summary>
        /// The same constant goes to the base constructor and is the only name Create accepts, so
        /// changing it changes both at once.
        /// </summary>
        private const string c_strName = "wivu-morph+he";

        /// <summary>
        /// Returns a new instance on every call once the requested name passes the check below;
        /// nothing is cached or shared between callers.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // String inequality here is ordinal and case-sensitive, so "Wivu-Morph+He" or a name
            // with a trailing space is rejected. A null name is rejected too, because null !=
            // "wivu-morph+he" is true.
            if (strName != c_strName)
            {
                // The single-string ArgumentException constructor sets Message to "strName";
                // ParamName stays unset.
                throw new System.ArgumentException("strName");
            }
            return new HebrewMorphologyWivuDataType();
        }


        /// <summary>
        /// Private, so Create is the only way in. All configuration happens in this body in a fixed
        /// order: build the part-of-speech table, build the field-kind table, hand both to the
        /// base, then call Initialize.
        /// </summary>
        private HebrewMorphologyWivuDataType() : base(c_strName, new Sytato.Utility.LanguageName("he"))
        {
            #region Parts of Speech

            // There are 11 part-of-speech entries, in alphabetical order of code (A, C, D, G, I,
            // J, N, P, R, V, X). Each FieldKinds string must match the Name of an entry in rgfki
            // below, and each list keeps its own order; the verb, for example, lists seven kinds
            // from "stem" through "mood". Article, adverb, negative, interrogative and
            // interjection list no field kinds.
            MorphDataType.PartOfSpeechInfo[] rgpospi = new MorphDataType.PartOfSpeechInfo[]
            {
                // Article:
                new MorphDataType.PartOfSpeechInfo()
                {
                    // Codes are single uppercase letters. The names noun, verb, adjective, adverb,
                    // pronoun, conjunction and preposition are the same strings that
                    // MorphDataTypeUtility.GetPartOfSpeech asks for by name, so renaming one
                    // changes what that lookup finds. Each SimilarValues array holds exactly one
                    // number, which this class passes on unchanged.
                    Code = "A",
                    Name = "article",
                    FieldKinds = new string[] { },
                    SimilarValues = new int[] { 60 },
                },

                // Conjunction:
                new MorphDataType.PartOfSpeechInfo()
                {
                    Code = "C",
                    Name = "conjunction",
                    FieldKinds = new string[] { "conjunction-type" },
                    SimilarValues = new int[] { 3 },
                },

                // Adverb:
                new MorphDataType.PartOfSpeechInfo()
                {
                    Code = "D",
                    Name = "adverb",
                    FieldKinds = new string[] { },
                    SimilarValues = new int[] { 0 },
                },

                // Negative:
                new MorphDataType.PartOfSpeechInfo()
                {
                    Code = "G",
                    Name = "negative",
                    FieldKinds = new string[] { },
                    SimilarValues = new int[] { 2 },
                },

                // Interrogative:
                new MorphDataType.PartOfSpeechInfo()
                {
                    Code = "I",
                    Name = "interrogative",
                    FieldKinds = new string[] { },
                    SimilarValues = new int[] { 1 },
                },

                // Adjective:
                new MorphDataType.PartOfSpeechInfo()
                {
                    Code = "J",
                    Name = "adjective",
                    FieldKinds = new string[] { "gender", "number", "state" },
                    SimilarValues = new int[] { 9 },
                },

                // Noun:
                new MorphDataType.PartOfSpeechInfo()
                {
                    Code = "N",
                    Name = "noun",
                    FieldKinds = new string[] { "noun-type", "gender", "number", "state" },
                    SimilarValues = new int[] { 5 },
                },

                // Preposition:
                new MorphDataType.PartOfSpeechInfo()
                {
                    Code = "P",
                    Name = "preposition",
                    FieldKinds = new string[] { "preposition-type" },
                    SimilarValues = new int[] { 22 },
                },

                // Pronoun:
                new MorphDataType.PartOfSpeechInfo()
                {
                    Code = "R",
                    Name = "pronoun",
                    FieldKinds = new string[] { "pronoun-type", "person", "gender", "number", "state" },
                    SimilarValues = new int[] { 24 },
                },

                // Verb:
                new MorphDataType.PartOfSpeechInfo()
                {
                    Code = "V",
                    Name = "verb",
                    FieldKinds = new string[] { "stem", "tense", "person", "gender", "number", "state", "mood"},
                    SimilarValues = new int[] { 31 },
                },

                // Interjection:
                new MorphDataType.PartOfSpeechInfo()
                {
                    Code = "X",
                    Name = "interjection",
                    FieldKinds = new string[] { },
                    SimilarValues = new int[] { 61 },
                },
            };

            #endregion

            #region Part of speech field kinds

            // There are 11 field kinds. Every name used in a FieldKinds list above appears here
            // exactly once, and every kind here is used by at least one part of speech. A kind
            // added to a part of speech needs an entry here with identical spelling.
            MorphDataType.FieldKindInfo[] rgfki = new MorphDataType.FieldKindInfo[]
            {
                // Noun Type field kind (only used by nouns):
                new MorphDataType.FieldKindInfo()
                {
                    // Value codes are unique only within one field kind. "C" means common here,
                    // construct under state and cohortative under mood, and it is also the
                    // conjunction part-of-speech code. A code therefore means something only
                    // together with its field kind.
                    Name = "noun-type",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo()
                        {
                            // Within each kind, values are listed in alphabetical order of code.
                            // Noun-type has two: C, then P.
                            Code = "C",
                            Name = "common",
                            SimilarValues = new int[] { 6 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "P",
                            Name = "proper",
                            SimilarValues = new int[] { 7 },
                        },
                    },
                },

                // Gender field kind (nouns, adjectives, pronouns, verbs):
                new MorphDataType.FieldKindInfo()
                {
                    Name = "gender",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo()
                        {
                            // Gender defines only F and M; no other letter is a gender value in
                            // this type.
                            Code = "F",
                            Name = "feminine",
                            SimilarValues = new int[] { 16 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "M",
                            Name = "masculine",
                            SimilarValues = new int[] { 17 },
                        },
                    },
                },

                // Number field kind (nouns, adjectives, pronouns, verbs):
                new MorphDataType.FieldKindInfo()
                {
                    Name = "number",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo()
                        {
                            // Number has three values: D, P and S. "P" also stands for proper in
                            // noun-type, personal in pronoun-type and perfect in tense, and it is
                            // the preposition part-of-speech code.
                            Code = "D",
                            Name = "dual",
                            SimilarValues = new int[] { 12 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "P",
                            Name = "plural",
                            SimilarValues = new int[] { 13 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "S",
                            Name = "singular",
                            SimilarValues = new int[] { 14 },
                        },
                    },
                },

                // State field kind (nouns, adjectives, pronouns, verbs):
                new MorphDataType.FieldKindInfo()
                {
                    Name = "state",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo()
                        {
                            // State has three values: A, C and D. "D" is also dual under number
                            // and demonstrative under pronoun-type.
                            Code = "A",
                            Name = "absolute",
                            SimilarValues = new int[] { 19 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "C",
                            Name = "construct",
                            SimilarValues = new int[] { 18 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "D",
                            Name = "determined",
                            SimilarValues = new int[] { 62 },
                        },
                    },
                },

                // Pronoun Type field kind (only used by pronouns):
                new MorphDataType.FieldKindInfo()
                {
                    Name = "pronoun-type",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo()
                        {
                            // The interrogative value "I" carries SimilarValues 1, the same number
                            // as the interrogative part of speech "I" above.
                            Code = "D",
                            Name = "demonstrative",
                            SimilarValues = new int[] { 26 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "I",
                            Name = "interrogative",
                            SimilarValues = new int[] { 1 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "P",
                            Name = "personal",
                            SimilarValues = new int[] { 27 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "S",
                            Name = "suffixed",
                            SimilarValues = new int[] { 25 },
                        },
                    },
                },

                // Person field kind (pronouns, verbs):
                new MorphDataType.FieldKindInfo()
                {
                    Name = "person",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo()
                        {
                            // Person uses the digits 1 to 3; these are the only numeric codes in
                            // the type, and every other code is a letter.
                            Code = "1",
                            Name = "first-person",
                            SimilarValues = new int[] { 28 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "2",
                            Name = "second-person",
                            SimilarValues = new int[] { 29 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "3",
                            Name = "third-person",
                            SimilarValues = new int[] { 30 },
                        },
                    },
                },

                // Stem field kind (only used by verbs):
                new MorphDataType.FieldKindInfo()
                {
                    Name = "stem",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo()
                        {
                            // Stem has 21 values with lowercase codes a to v, and the letter j is
                            // not used. None of these entries sets IsCodeCaseSensitive.
                            Code = "a",
                            Name = "qal",
                            SimilarValues = new int[] { 32 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "b",
                            Name = "piel",
                            SimilarValues = new int[] { 35 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "c",
                            Name = "hifil",
                            SimilarValues = new int[] { 37 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "d",
                            Name = "nifal",
                            SimilarValues = new int[] { 34 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "e",
                            Name = "pual",
                            SimilarValues = new int[] { 36 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "f",
                            Name = "hafel",
                            SimilarValues = new int[] { 66 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "g",
                            Name = "hitpael",
                            SimilarValues = new int[] { 39 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "h",
                            Name = "hitpeel",
                            SimilarValues = new int[] { 116 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "i",
                            Name = "hofal",
                            SimilarValues = new int[] { 38 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "k",
                            Name = "hishtafel",
                            SimilarValues = new int[] { 121 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "l",
                            Name = "hotpaal",
                            SimilarValues = new int[] { 149 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "m",
                            Name = "nitpael",
                            SimilarValues = new int[] { 142 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "n",
                            Name = "etpaal",
                            SimilarValues = new int[] { 43 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "o",
                            Name = "tifal",
                            SimilarValues = new int[] { 42 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "p",
                            Name = "afel",
                            SimilarValues = new int[] { 40 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "q",
                            Name = "shafel",
                            SimilarValues = new int[] { 41 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "r",
                            Name = "peal",
                            SimilarValues = new int[] { 64 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "s",
                            Name = "pael",
                            SimilarValues = new int[] { 65 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "t",
                            Name = "peil",
                            SimilarValues = new int[] { 114 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "u",
                            Name = "hitpaal",
                            SimilarValues = new int[] { 118 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "v",
                            Name = "etpeel",
                            SimilarValues = new int[] { 67 },
                        },
                    },
                },

                // Tense field kind (only used by verbs):
                new MorphDataType.FieldKindInfo()
                {
                    Name = "tense",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo()
                        {
                            // Tense has eight values. Six codes are uppercase; "w" and "W" differ
                            // only in case, so both set IsCodeCaseSensitive to true. Clearing the
                            // flag on either would leave two tense values whose codes match when
                            // case is ignored. The other tense values leave the flag at its
                            // default.
                            Code = "F",
                            Name = "infinitive",
                            SimilarValues = new int[] { 90 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "I",
                            Name = "imperfect",
                            SimilarValues = new int[] { 49 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "M",
                            Name = "imperative",
                            SimilarValues = new int[] { 54 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "P",
                            Name = "perfect",
                            SimilarValues = new int[] { 97 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "R",
                            Name = "participle",
                            SimilarValues = new int[] { 57 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "S",
                            Name = "passive-participle",
                            SimilarValues = new int[] { 122 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "w",
                            IsCodeCaseSensitive = true,   // has same (insensitive) code as next
                            Name = "weyiqtol",
                            SimilarValues = new int[] { 52 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "W",
                            IsCodeCaseSensitive = true,
                            Name = "wayyiqtol",
                            SimilarValues = new int[] { 123 },
                        },
                    },
                },

                // Mood field kind (only used by verbs):
                new MorphDataType.FieldKindInfo()
                {
                    Name = "mood",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo()
                        {
                            // Mood has two values, C and J.
                            Code = "C",
                            Name = "cohortative",
                            SimilarValues = new int[] { 53 },
                        },
                        new MorphDataType.FieldValueInfo()
                        {
                            Code = "J",
                            Name = "jussive",
                            SimilarValues = new int[] { 55 },
                        },
                    },
                },

                // Preposition Type field kind (only used by prepositions):
                new MorphDataType.FieldKindInfo()
                {
                    Name = "preposition-type",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo()
                        {
                            // Preposition-type has a single value, O.
                            Code = "O",
                            Name = "object-marker",
                            SimilarValues = new int[] { 23 },
                        },
                    },
                },

                // Conjunction Type field kind (only used by conjunctions):
                new MorphDataType.FieldKindInfo()
                {
                    Name = "conjunction-type",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo()
                        {
                            // Conjunction-type has a single value, R.
                            Code = "R",
                            Name = "relative",
                            SimilarValues = new int[] { 4 },
                        },
                    },
                },
            };
            #endregion

            // Both tables go to the base in one call, since the FieldKinds strings in rgpospi name
            // entries of rgfki.
            SetPartsOfSpeechAndFieldKinds(rgpospi, rgfki);

            // Runs only after SetPartsOfSpeechAndFieldKinds, so the tables are in place when it
            // runs; moving it earlier would run it before they are set.
            Initialize();
        }
    }
}
