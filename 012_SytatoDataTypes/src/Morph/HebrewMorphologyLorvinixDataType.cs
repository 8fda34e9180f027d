/*
 * Defines a Hebrew morphology data type named lbs-morph+he. The private constructor builds two
 * tables and hands both to the MorphDataType base: part-of-speech codes, each with an ordered list
 * of field kinds, and field kinds, each with its value codes. Instances come only from the static
 * Create factory. FixCodesLoadedFromBytes routes into FixCodes, which parses the short form and,
 * for nouns, pronouns, adjectives, adverbs and verbs, pads a missing last ending field with a none
 * placeholder. It then writes the codes back into the data string.
 */
using System;
using System.Collections.Generic;
using Sytato.Utility;
using Sytato.DataTypes;

namespace Sytato.DataTypes.Morph
{
    /// <summary>
    /// Sealed, and its only constructor is private, so Create is the single way to get an instance;
    /// all behavior beyond the tables and the padding in FixCodes comes from MorphDataType.
    /// </summary>
    internal sealed class HebrewMorphologyLorvinixDataType : MorphDataType
    {
        /// <summary>
        /// Normalizes the code string in place. strData is replaced only when parsing succeeds;
        /// strError is only written by ShortFormParse; strSecondary must arrive null or empty and
        /// is never changed here.
        /// </summary>
        protected override void FixCodes(ref string strData, ref string strSecondary, ref string strError)
        {
            // This type carries no secondary data, so the precondition is that strSecondary is
            // null or empty; FixCodesLoadedFromBytes satisfies it by passing null.
            Verify.IsTrue(String.IsNullOrEmpty(strSecondary));

            // A null result means the short form could not be parsed; any message is left in
            // strError by the parser, and this method adds none of its own.
            List<MorphDataTypeUtility.ParsedMorphField> parsedFields = MorphDataTypeUtility.ShortFormParse(strData, ref strError);
            // On a failed parse strData is returned untouched, so the caller still sees the
            // original text alongside the error.
            if (parsedFields != null)
            {
                // The first character of the raw data selects the part of speech; the letters
                // tested below are Code values from the part-of-speech table built in the
                // constructor.
                char chPos = strData[0];
                // N, R, J and D are grouped because each one's FieldKinds list in the constructor
                // ends with ending-type. The target lengths are one more than that list's length:
                // noun 5 kinds to 6, pronoun 6 to 7, adjective 4 to 5, adverb 1 to 2. Padding a
                // list that is exactly one short therefore lines the placeholder up with the
                // ending-type slot.
                if (chPos == 'N' || chPos == 'R' || chPos == 'J' || chPos == 'D')
                {                    
                    // Each branch pads only when the list is exactly one entry short; longer,
                    // shorter or already complete lists pass through unchanged. Inserting at index
                    // Count appends at the end. Example: a noun that parses to 5 fields gets the
                    // none field at index 5 and becomes 6 long, while one that parses to 4 stays
                    // at 4.
                    if (chPos == 'N')
                    {
                        // length needs to be 6
                        if (parsedFields.Count == 5)
                            parsedFields.Insert(5, MorphDataTypeUtility.ParsedMorphFieldNone);
                    }
                    else if (chPos == 'R')
                    {
                        // has to be 7
                        if (parsedFields.Count == 6)
                            parsedFields.Insert(6, MorphDataTypeUtility.ParsedMorphFieldNone);
                    }
                    else if (chPos == 'J')
                    {
                        // has to be 5
                        if (parsedFields.Count == 4)
                            parsedFields.Insert(4, MorphDataTypeUtility.ParsedMorphFieldNone);
                    }
                    else if (chPos == 'D')
                    {
                        // has to be 2
                        if (parsedFields.Count == 1)
                            parsedFields.Insert(1, MorphDataTypeUtility.ParsedMorphFieldNone);
                    }
                }
                else if (chPos == 'V')
                {
                    if (parsedFields.Count == 8)
                        parsedFields.Insert(8, MorphDataTypeUtility.ParsedMorphFieldNone);
                }

                // Runs for every successful parse, padded or not, so strData is always rebuilt
                // from the parsed fields rather than kept as typed.
                strData = MorphDataTypeUtility.ConvertToCodes(parsedFields);
            }
        }

        /// <summary>
        /// Bytes-loaded codes go through the same normalization as any other codes. A fresh null
        /// secondary meets the precondition in FixCodes, and any parse error written to the local
        /// strError is discarded, so a failed parse leaves strCodes unchanged with no signal to the
        /// caller.
        /// </summary>
        protected override void FixCodesLoadedFromBytes(ref string strCodes)
        {
            String strSecondary = null;
            String strError = null;
            FixCodes(ref strCodes, ref strSecondary, ref strError);
        }

        /// <summary>
        /// Factory taking a DataTypeManager and a name. dtm is not used here. Only the exact string
        /// c_strName is accepted; the comparison is ordinal and case-sensitive, so a name differing
        /// only in case is rejected.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, String strName)
        {
            if (strName != c_strName)
            {
                // The exception message is the literal parameter name, not a description of the
                // mismatch.
                throw new ArgumentException("strName");
            }

            // Each call builds a new instance, and with it a full new set of part-of-speech and
            // field-kind tables.
            return new HebrewMorphologyLorvinixDataType();
        }

        /// <summary>
        /// Single source for the type name, used both by the Create check and by the base
        /// constructor call, so the accepted name and the constructed name cannot drift apart.
        /// </summary>
        const String c_strName = "lbs-morph+he";

        /// <summary>
        /// Passes the type name, the string "lbs" and a LanguageName for "he" to the base. The body
        /// then builds the two tables and registers them before calling Initialize.
        /// </summary>
        private HebrewMorphologyLorvinixDataType()
            : base(c_strName, "lbs", new LanguageName("he"))
        {
            // One entry per part of speech. Code is the first character of a code string, as
            // FixCodes reads it. FieldKinds gives, in order, the field kinds that follow it, and
            // its length sets the expected field counts that FixCodes pads to. Every name in these
            // lists must match a Name in the field-kind table below.
            PartOfSpeechInfo[] posi = new PartOfSpeechInfo[]
            {
                new PartOfSpeechInfo()
                {
                    // Article, like negative, interrogative and interjection, has an empty
                    // FieldKinds list, so its code is the part-of-speech letter alone and FixCodes
                    // never pads it. Numeral is the only entry here without SimilarValues.
                    Code = "A", Name = "article", 
                    FieldKinds = new String[] { },
                    SimilarValues = new int[] { 60, }
                },
                new PartOfSpeechInfo()
                {
                    Code = "C", Name = "conjunction", 
                    FieldKinds = new String[] { "conjunction-type", }, 
                    SimilarValues = new int[] { 3, }
                },
                new PartOfSpeechInfo()
                {
                    Code = "D", Name = "adverb",
                    FieldKinds = new String[] { "ending-type", },
                    SimilarValues = new int[] { 0, }
                
                },
                new PartOfSpeechInfo()
                {
                    Code = "G", Name = "negative",
                    FieldKinds = new String[] { },
                    SimilarValues = new int[] { 2, }
                },
                new PartOfSpeechInfo()
                {
                    Code = "I", Name = "interrogative",
                    FieldKinds = new String[] { },
                    SimilarValues = new int[] { 1, }
                },
                new PartOfSpeechInfo()
                {
                    Code = "J", Name = "adjective", 
                    FieldKinds = new String[] { "gender", "number", "state", "ending-type", },
                    SimilarValues = new int[] { 9, }
                
                },
                new PartOfSpeechInfo()
                {
                    Code = "N", Name = "noun", 
                    FieldKinds = new String[] { "noun-type", "gender", "number", "state", "ending-type", },
                    SimilarValues = new int[] { 5, }
                
                },
                new PartOfSpeechInfo()
                {
                    Code = "P", Name = "preposition",
                    FieldKinds = new String[] { "preposition-type", },
                    SimilarValues = new int[] { 22, }
                },
                new PartOfSpeechInfo()
                {
                    Code = "R", Name = "pronoun", 
                    FieldKinds = new String[] { "pronoun-type", "person", "gender", "number", "state", "ending-type", },
                    SimilarValues = new int[] { 24, }
                },
                new PartOfSpeechInfo()
                {
                    Code = "U", Name = "numeral", 
                    FieldKinds = new String[] { "numeral-type", "gender", "number", "state", },
                },
                new PartOfSpeechInfo()
                {
                    Code = "V", Name = "verb", 
                    FieldKinds = new String[] { "stem", "tense", "person", "gender", "number", "state", "mood", "verb-ending-type", },
                    SimilarValues = new int[] { 31, }
                },
                new PartOfSpeechInfo()
                {
                    Code = "X", Name = "interjection", 
                    FieldKinds = new String[] { },
                    SimilarValues = new int[] { 61, }
                },
            };

            // Field kinds referenced by name from the FieldKinds lists above. Each name used there
            // has exactly one entry here. Value codes only need to be distinct within a kind; C,
            // for instance, appears in noun-type, state, stem, mood, conjunction-type and
            // numeral-type.
            FieldKindInfo[] fldKinds = new FieldKindInfo[]
            {
                new FieldKindInfo()
                {
                    // ending-type is the last field for adverb, adjective, noun and pronoun, the
                    // slot FixCodes fills with the none placeholder when it is missing. Its only
                    // value here is H.
                    Name = "ending-type",
                    Values = new FieldValueInfo[]
                    {
                        new FieldValueInfo() { Code = "H", Name = "locative-heh" },
                    },
                },
                new FieldKindInfo()
                {
                    Name = "noun-type",
                    Values = new FieldValueInfo[]
                    {
                        new FieldValueInfo() { Code = "C", Name = "common",
                            SimilarValues = new int[] { 6 } },
                        new FieldValueInfo() { Code = "P", Name = "proper",
                            SimilarValues = new int[] { 7 } }
                    }
                },
                new FieldKindInfo()
                {
                    Name = "gender",
                    Values = new FieldValueInfo[]
                    {
                        new FieldValueInfo() { Code = "F", Name = "feminine",
                            SimilarValues = new int[] { 16 } },
                        new FieldValueInfo() { Code = "M", Name = "masculine",
                            SimilarValues = new int[] { 17 } }
                    }
                },
                new FieldKindInfo()
                {
                    Name = "number",
                    Values = new FieldValueInfo[]
                    {
                        new FieldValueInfo() { Code = "D", Name = "dual", 
                            SimilarValues = new int[] { 12 } },
                        new FieldValueInfo() { Code = "P", Name = "plural",
                            SimilarValues = new int[] { 13 } },
                        new FieldValueInfo() { Code = "S", Name = "singular",
                            SimilarValues = new int[] { 14 } }
                    }
                },
                new FieldKindInfo()
                {
                    Name = "state",
                    Values = new FieldValueInfo[]
                    {
                        new FieldValueInfo() { Code = "A", Name = "absolute",
                            SimilarValues = new int[] { 19 } },
                        new FieldValueInfo() { Code = "C", Name = "construct",
                            SimilarValues = new int[] { 18 } },
                        new FieldValueInfo() { Code = "D", Name = "determined",
                            SimilarValues = new int[] { 62 } },
                    }
                },
                new FieldKindInfo()
                {
                    Name = "pronoun-type",
                    Values = new FieldValueInfo[]
                    {
                        new FieldValueInfo() { Code = "D", Name = "demonstrative",
                            SimilarValues = new int[] { 26 } },
                        new FieldValueInfo() { Code = "I", Name = "interrogative",
                            SimilarValues = new int[] { 1 } },
                        new FieldValueInfo() { Code = "P", Name = "personal",
                            SimilarValues = new int[] { 27 } },
                        new FieldValueInfo() { Code = "S", Name = "suffixed",
                            SimilarValues = new int[] { 25 } }
                    }
                },
                new FieldKindInfo()
                {
                    Name = "person",
                    Values = new FieldValueInfo[]
                    {
                        new FieldValueInfo() { Code = "1", Name = "first-person",
                            SimilarValues = new int[] { 28 } },
                        new FieldValueInfo() { Code = "2", Name = "second-person",
                            SimilarValues = new int[] { 29 } },
                        new FieldValueInfo() { Code = "3", Name = "third-person",
                            SimilarValues = new int[] { 30 } }
                    }
                },
                new FieldKindInfo()
                {
                    Name = "stem",
                    Values = new FieldValueInfo[]
                    {
                        new FieldValueInfo() { Code = "a", Name = "qal",
                            IsCodeCaseSensitive = true, 
                            SimilarValues = new int[] { 32 } },
                        new FieldValueInfo() { Code = "Z", Name = "qalpassive",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 33 } },
                        new FieldValueInfo() { Code = "d", Name = "nifal",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 34 } },
                        new FieldValueInfo() { Code = "c", Name = "hifil",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 37 } },
                        new FieldValueInfo() { Code = "i", Name = "hofal",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 38 } },
                        new FieldValueInfo() { Code = "b", Name = "piel",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 35 } },
                        new FieldValueInfo() { Code = "C", Name = "poel",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 137 } },
                        new FieldValueInfo() { Code = "x", Name = "polel",
                            SimilarValues = new int[] { 115 } },
                        new FieldValueInfo() { Code = "R", Name = "palal",
                            SimilarValues = new int[] { 138 } },
                        new FieldValueInfo() { Code = "y", Name = "pilel",
                            SimilarValues = new int[] { 139 } },
                        new FieldValueInfo() { Code = "N", Name = "pilal", 
                            IsCodeCaseSensitive = true },
                        new FieldValueInfo() { Code = "G", Name = "pealal",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 140 } },
                        new FieldValueInfo() { Code = "z", Name = "pilpel",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 141 } },
                        new FieldValueInfo() { Code = "Q", Name = "palpel" },
                        new FieldValueInfo() { Code = "m", Name = "nitpael",
                            SimilarValues = new int[] { 142 } },
                        new FieldValueInfo() { Code = "e", Name = "pual",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 36 } },
                        new FieldValueInfo() { Code = "F", Name = "poal",
                            SimilarValues = new int[] { 143 } },
                        new FieldValueInfo() { Code = "A", Name = "polal",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 144 } },
                        new FieldValueInfo() { Code = "w", Name = "pulal",
                            SimilarValues = new int[] { 145 } },
                        new FieldValueInfo() { Code = "I", Name = "poalal",
                            IsCodeCaseSensitive = true },
                        new FieldValueInfo() { Code = "K", Name = "pualal" },
                        new FieldValueInfo() { Code = "L", Name = "polpal",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 146 } },
                        new FieldValueInfo() { Code = "g", Name = "hitpael",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 39 } },
                        new FieldValueInfo() { Code = "T", Name = "hitpoel",
                            SimilarValues = new int[] { 147 } },
                        new FieldValueInfo() { Code = "O", Name = "hitpaael",
                            IsCodeCaseSensitive = true },
                        new FieldValueInfo() { Code = "B", Name = "hitpolel",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 117 } },
                        new FieldValueInfo() { Code = "D", Name = "hitpolal",
                            IsCodeCaseSensitive = true },
                        new FieldValueInfo() { Code = "S", Name = "hitpilpel" },
                        new FieldValueInfo() { Code = "E", Name = "hitpalpel",
                            IsCodeCaseSensitive = true ,
                            SimilarValues = new int[] { 148 } },
                        new FieldValueInfo() { Code = "H", Name = "eshtafel" },
                        new FieldValueInfo() { Code = "n", Name = "etpaal",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 43 } },
                        new FieldValueInfo() { Code = "U", Name = "etpoel" },
                        new FieldValueInfo() { Code = "o", Name = "tifal",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 42 } },
                        new FieldValueInfo() { Code = "P", Name = "hotpaael" },
                        new FieldValueInfo() { Code = "l", Name = "hotpaal",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 149 } }
                    }
                },
                new FieldKindInfo()
                {
                    Name = "tense",
                    Values = new FieldValueInfo[]
                    {
                        new FieldValueInfo() { Code = "P", Name = "perfect",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 97 } },
                        new FieldValueInfo() { Code = "p", Name = "weqatal",
                            IsCodeCaseSensitive = true },
                        new FieldValueInfo() { Code = "I", Name = "imperfect",
                            SimilarValues = new int[] { 49 } },
                        new FieldValueInfo() { Code = "W", Name = "wayyiqtol",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 123 } },
                        new FieldValueInfo() { Code = "w", Name = "weyiqtol",
                            IsCodeCaseSensitive = true,
                            SimilarValues = new int[] { 52 } },
                        new FieldValueInfo() { Code = "M", Name = "imperative",
                            SimilarValues = new int[] { 54 } },
                        new FieldValueInfo() { Code = "F", Name = "infinitive",
                            SimilarValues = new int[] { 90 } },
                        new FieldValueInfo() { Code = "R", Name = "participle",
                            SimilarValues = new int[] { 57 } },
                        new FieldValueInfo() { Code = "S", Name = "passive-participle",
                            SimilarValues = new int[] { 122 } }
                    }
                },
                new FieldKindInfo()
                {
                    Name = "mood",
                    Values = new FieldValueInfo[]
                    {
                        new FieldValueInfo() { Code = "C", Name = "cohortative",
                            SimilarValues = new int[] { 53 } },
                        new FieldValueInfo() { Code = "J", Name = "jussive",
                            SimilarValues = new int[] { 55 } }
                    }
                },
                new FieldKindInfo()
                {
                    Name = "verb-ending-type",
                    Values = new FieldValueInfo[]
                    {
                        new FieldValueInfo() { Code = "E", Name = "energic-nun" },
                        new FieldValueInfo() { Code = "H", Name = "paragogic-heh" },
                        new FieldValueInfo() { Code = "N", Name = "paragogic-nun" }
                    }
                },
                new FieldKindInfo()
                {
                    Name = "preposition-type",
                    Values = new FieldValueInfo[]
                    {
                        new FieldValueInfo() { Code = "O", Name = "object-marker",
                            SimilarValues = new int[] { 23 } },
                    }
                },
                new FieldKindInfo()
                {
                    Name = "conjunction-type",
                    Values = new FieldValueInfo[]
                    {
                        new FieldValueInfo() { Code = "R", Name = "relative",
                            SimilarValues = new int[] { 4 } },
                    }
                },
                new FieldKindInfo()
                {
                    Name = "numeral-type",
                    Values = new FieldValueInfo[]
                    {
                        new FieldValueInfo() { Code = "C", Name = "cardinal" },
                        new FieldValueInfo() { Code = "O", Name = "ordinal" }
                    }
                },
            };

            // Both tables must be fully built before this call, and it must precede Initialize.
            // Within stem and tense, every code whose opposite-case letter is also used in the
            // same kind is marked IsCodeCaseSensitive: tense P and p, W and w, and stem pairs such
            // as a and A, c and C, d and D. Codes with no such twin, like stem x or tense I, are
            // left unmarked. A new code that shares a letter with an existing one should follow
            // the same pattern.
            SetPartsOfSpeechAndFieldKinds(posi, fldKinds);
            Initialize();
        }
    }
}
