/*
 * Defines one morphology data type whose parts of speech, field kinds and allowed codes are fixed
 * in tables built by the private constructor. Instances come only from Create, which accepts just
 * the one name held in c_strName. The constructor hands that name and a language to the base,
 * supplies both tables through SetPartsOfSpeechAndFieldKinds and then calls Initialize. FixCodes
 * rewrites incoming short-form code strings: it parses them, adds a trailing none field to verb
 * parses that have exactly eight fields, and writes them back out. FixCodesLoadedFromBytes sends
 * codes read from bytes through the same path.
 */
namespace Sytato.DataTypes.Morph
{
    using Sytato.DataTypes;
    using Sytato.Utility;
    using System;

    /// <summary>
    /// Sealed, with a private constructor, so the static Create factory is the only way to get an
    /// instance from outside the class.
    /// </summary>
    internal sealed class AramaicMorphologyLorvinixDataType : MorphDataType
    {
        /// <summary>
        /// Create compares against this name with an exact, case-sensitive match, and the
        /// constructor passes it to the base, so both always agree on the registered name.
        /// </summary>
        private const string c_strName = "lbs-morph+arc";

        /// <summary>
        /// Rewrites strData in place. If ShortFormParse returns null, strData is left as it was,
        /// and strError keeps whatever the parse wrote into it. If the parse succeeds, strData is
        /// replaced by the reserialized fields, so callers get back the form ConvertToCodes
        /// produces, not their raw input.
        /// </summary>
        protected override void FixCodes(ref string strData, ref string strSecondary, ref string strError)
        {
            // This type uses no secondary data, so only a null or empty strSecondary is accepted.
            Verify.IsTrue(string.IsNullOrEmpty(strSecondary));

            // A null result means the short form could not be parsed, and the block below is
            // skipped.
            var parsedMorphFields = MorphDataTypeUtility.ShortFormParse(strData, ref strError);
            if (parsedMorphFields != null)
            {
                // The first character of the code is the part-of-speech code, matching the Code
                // column of the first table. Only verbs need adjusting here. Every other part of
                // speech goes straight to reserialization.
                switch (strData[0])
                {
                    case 'V':
                        {
                            // Inserting at index 8 into a list of 8 appends at the end. For
                            // example, a verb parse of 8 entries becomes 9, with
                            // ParsedMorphFieldNone last. Parses with any other count are not
                            // changed.
                            if (parsedMorphFields.Count == 8)
                            {
                                parsedMorphFields.Insert(8, MorphDataTypeUtility.ParsedMorphFieldNone);
                            }
                            break;
                        }
                }
                // This runs for every part of speech, not only verbs, so every successfully parsed
                // input comes out in the same serialized form.
                strData = MorphDataTypeUtility.ConvertToCodes(parsedMorphFields);
            }
        }

        /// <summary>
        /// Codes loaded from bytes have no secondary string and no error channel. FixCodes runs on
        /// them for the same normalization, and a failed parse leaves strCodes unchanged.
        /// </summary>
        protected override void FixCodesLoadedFromBytes(ref string strCodes)
        {
            // Null satisfies the empty-secondary check in FixCodes. Any parse error written to
            // dummy2 is dropped.
            string dummy1 = null, dummy2 = null;
            this.FixCodes(ref strCodes, ref dummy1, ref dummy2);
        }

        /// <summary>
        /// Factory that accepts only the exact c_strName. Any other value, including a name that
        /// differs only in letter case, throws. Each successful call returns a new instance.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            if (strName != c_strName)
            {
                // The exception message is the literal text "strName", not the value that was
                // passed in.
                throw new ArgumentException("strName");
            }
            else
            {
                return new AramaicMorphologyLorvinixDataType();
            }
        }

        /// <summary>
        /// Passes the fixed name, a second code string and the language name to the base before the
        /// tables are supplied.
        /// </summary>
        private AramaicMorphologyLorvinixDataType()
            : base(c_strName, "lbs", new LanguageName("arc"))
        {
            // The first array lists each part of speech with its code, name and the ordered field
            // kinds its codes carry. Articles, adverbs, negatives, interrogatives and
            // interjections have none. The verb row lists eight field kinds, from stem through
            // verb-ending-type. Every field-kind name used here is defined once in the second
            // array. The numeral row is the only one with no SimilarValues.
            this.SetPartsOfSpeechAndFieldKinds(
                new MorphDataType.PartOfSpeechInfo[]
                {
                    new MorphDataType.PartOfSpeechInfo { Code="A", Name="article", FieldKinds=new string[]{ }, SimilarValues=new[]{ 60 } },
                    new MorphDataType.PartOfSpeechInfo { Code="C", Name="conjunction", FieldKinds=new[]{ "conjunction-type" }, SimilarValues=new[]{ 3 } },
                    new MorphDataType.PartOfSpeechInfo { Code="D", Name="adverb", FieldKinds=new string[]{ }, SimilarValues=new[]{ 0 } },
                    new MorphDataType.PartOfSpeechInfo { Code="G", Name="negative", FieldKinds=new string[]{ }, SimilarValues=new[]{ 2 } },
                    new MorphDataType.PartOfSpeechInfo { Code="I", Name="interrogative", FieldKinds=new string[]{ }, SimilarValues=new[]{ 1 } },
                    new MorphDataType.PartOfSpeechInfo { Code="J", Name="adjective", FieldKinds=new[]{ "gender", "number", "state" }, SimilarValues=new[]{ 9 } },
                    new MorphDataType.PartOfSpeechInfo { Code="N", Name="noun", FieldKinds=new[]{ "noun-type", "gender", "number", "state" }, SimilarValues=new[]{ 5 } },
                    new MorphDataType.PartOfSpeechInfo { Code="P", Name="preposition", FieldKinds=new[]{ "preposition-type" }, SimilarValues=new[]{ 22 } },
                    new MorphDataType.PartOfSpeechInfo { Code="R", Name="pronoun", FieldKinds=new[]{ "pronoun-type", "person", "gender", "number", "state" }, SimilarValues=new[]{ 24 } },
                    new MorphDataType.PartOfSpeechInfo { Code="U", Name="numeral", FieldKinds=new[]{ "numeral-type", "gender", "number", "state" } },
                    new MorphDataType.PartOfSpeechInfo { Code="V", Name="verb", FieldKinds=new[]{ "stem", "tense", "person", "gender", "number", "state", "mood", "verb-ending-type" }, SimilarValues=new[]{ 31 } },
                    new MorphDataType.PartOfSpeechInfo { Code="X", Name="interjection", FieldKinds=new string[]{ }, SimilarValues=new[]{ 61 } },
                },
                new MorphDataType.FieldKindInfo[]
                {
                    new MorphDataType.FieldKindInfo
                    {
                        // Value codes only need to be unique within their own field kind, so one
                        // letter can mean different things in different kinds. For example, "C" is
                        // common under noun-type, construct under state, poel under stem and
                        // cohortative under mood. Within stem, the pairs x/X and v/V differ only
                        // by letter case, and all four are marked IsCodeCaseSensitive. Within
                        // tense, P and p are likewise a case-only pair and are both marked
                        // case-sensitive. The itpeel and etpeel stems share the same SimilarValues
                        // entry.
                        Name="noun-type",
                        Values=new[]
                        {
                            new MorphDataType.FieldValueInfo{ Code="C", Name="common", SimilarValues=new[]{ 6 } },
                            new MorphDataType.FieldValueInfo{ Code="P", Name="proper", SimilarValues=new[]{ 7 } },
                        }
                    },
                    new MorphDataType.FieldKindInfo
                    {
                        Name="gender",
                        Values=new[]
                        {
                            new MorphDataType.FieldValueInfo{ Code="F", Name="feminine", SimilarValues=new[]{ 16 } },
                            new MorphDataType.FieldValueInfo{ Code="M", Name="masculine", SimilarValues=new[]{ 17 } },
                        }
                    },
                    new MorphDataType.FieldKindInfo
                    {
                        Name="number",
                        Values=new[]
                        {
                            new MorphDataType.FieldValueInfo{ Code="D", Name="dual", SimilarValues=new[]{ 12 } },
                            new MorphDataType.FieldValueInfo{ Code="P", Name="plural", SimilarValues=new[]{ 13 } },
                            new MorphDataType.FieldValueInfo{ Code="S", Name="singular", SimilarValues=new[]{ 14 } },
                        }
                    },
                    new MorphDataType.FieldKindInfo
                    {
                        Name="state",
                        Values=new[]
                        {
                            new MorphDataType.FieldValueInfo{ Code="A", Name="absolute", SimilarValues=new[]{ 19 } },
                            new MorphDataType.FieldValueInfo{ Code="C", Name="construct", SimilarValues=new[]{ 18 } },
                            new MorphDataType.FieldValueInfo{ Code="D", Name="determined", SimilarValues=new[]{ 62 } },
                        }
                    },
                    new MorphDataType.FieldKindInfo
                    {
                        Name="pronoun-type",
                        Values=new[]
                        {
                            new MorphDataType.FieldValueInfo{ Code="D", Name="demonstrative", SimilarValues=new[]{ 26 } },
                            new MorphDataType.FieldValueInfo{ Code="I", Name="interrogative", SimilarValues=new[]{ 1 } },
                            new MorphDataType.FieldValueInfo{ Code="P", Name="personal", SimilarValues=new[]{ 27 } },
                            new MorphDataType.FieldValueInfo{ Code="S", Name="suffixed", SimilarValues=new[]{ 25 } },
                        }
                    },
                    new MorphDataType.FieldKindInfo
                    {
                        Name="person",
                        Values=new[]
                        {
                            new MorphDataType.FieldValueInfo{ Code="1", Name="first-person", SimilarValues=new[]{ 28 } },
                            new MorphDataType.FieldValueInfo{ Code="2", Name="second-person", SimilarValues=new[]{ 29 } },
                            new MorphDataType.FieldValueInfo{ Code="3", Name="third-person", SimilarValues=new[]{ 30 } },
                        }
                    },
                    new MorphDataType.FieldKindInfo
                    {
                        Name="stem",
                        Values=new[]
                        {
                            new MorphDataType.FieldValueInfo{ Code="r", Name="peal", SimilarValues=new[]{ 64 } },
                            new MorphDataType.FieldValueInfo{ Code="t", Name="peil", SimilarValues=new[]{ 114 } },
                            new MorphDataType.FieldValueInfo{ Code="C", Name="poel" },
                            new MorphDataType.FieldValueInfo{ Code="x", IsCodeCaseSensitive=true, Name="polel", SimilarValues=new[]{ 115 } },
                            new MorphDataType.FieldValueInfo{ Code="s", Name="pael", SimilarValues=new[]{ 65 } },
                            new MorphDataType.FieldValueInfo{ Code="f", Name="hafel", SimilarValues=new[]{ 66 } },
                            new MorphDataType.FieldValueInfo{ Code="i", Name="hofal", SimilarValues=new[]{ 38 } },
                            new MorphDataType.FieldValueInfo{ Code="h", Name="hitpeel", SimilarValues=new[]{ 116 } },
                            new MorphDataType.FieldValueInfo{ Code="X", IsCodeCaseSensitive=true, Name="itpeel", SimilarValues=new[]{ 67 } },
                            new MorphDataType.FieldValueInfo{ Code="v", IsCodeCaseSensitive=true, Name="etpeel", SimilarValues=new[]{ 67 } },
                            new MorphDataType.FieldValueInfo{ Code="B", Name="hitpolel", SimilarValues=new[]{ 117 } },
                            new MorphDataType.FieldValueInfo{ Code="u", Name="hitpaal", SimilarValues=new[]{ 118 } },
                            new MorphDataType.FieldValueInfo{ Code="V", IsCodeCaseSensitive=true, Name="itpaal", SimilarValues=new[]{ 43 } },
                            new MorphDataType.FieldValueInfo{ Code="Y", Name="itpoal", SimilarValues=new[]{ 119 } },
                            new MorphDataType.FieldValueInfo{ Code="p", Name="afel", SimilarValues=new[]{ 40 } },
                            new MorphDataType.FieldValueInfo{ Code="q", Name="shafel", SimilarValues=new[]{ 41 } },
                            new MorphDataType.FieldValueInfo{ Code="W", Name="safal", SimilarValues=new[]{ 120 } },
                            new MorphDataType.FieldValueInfo{ Code="k", Name="hishtafel", SimilarValues=new[]{ 121 } },
                        }
                    },
                    new MorphDataType.FieldKindInfo
                    {
                        Name="tense",
                        Values=new[]
                        {
                            new MorphDataType.FieldValueInfo{ Code="P", IsCodeCaseSensitive=true, Name="perfect", SimilarValues=new[]{ 97 } },
                            new MorphDataType.FieldValueInfo{ Code="p", IsCodeCaseSensitive=true, Name="weqatal" },
                            new MorphDataType.FieldValueInfo{ Code="I", Name="imperfect", SimilarValues=new[]{ 49 } },
                            new MorphDataType.FieldValueInfo{ Code="w", Name="weyiqtol", SimilarValues=new[]{ 52 } },
                            new MorphDataType.FieldValueInfo{ Code="M", Name="imperative", SimilarValues=new[]{ 54 } },
                            new MorphDataType.FieldValueInfo{ Code="F", Name="infinitive", SimilarValues=new[]{ 90 } },
                            new MorphDataType.FieldValueInfo{ Code="R", Name="participle", SimilarValues=new[]{ 57 } },
                            new MorphDataType.FieldValueInfo{ Code="S", Name="passive-participle", SimilarValues=new[]{ 122 } },
                        }
                    },
                    new MorphDataType.FieldKindInfo
                    {
                        Name="mood",
                        Values=new[]
                        {
                            new MorphDataType.FieldValueInfo{ Code="C", Name="cohortative", SimilarValues=new[]{ 53 } },
                            new MorphDataType.FieldValueInfo{ Code="J", Name="jussive", SimilarValues=new[]{ 55 } },
                        }
                    },
                    new MorphDataType.FieldKindInfo
                    {
                        Name="verb-ending-type",
                        Values=new[]
                        {
                            new MorphDataType.FieldValueInfo{ Code="E", Name="energic-nun" },
                        }
                    },
                    new MorphDataType.FieldKindInfo
                    {
                        Name="preposition-type",
                        Values=new[]
                        {
                            new MorphDataType.FieldValueInfo{ Code="O", Name="object-marker", SimilarValues=new[]{ 23 } },
                        }
                    },
                    new MorphDataType.FieldKindInfo
                    {
                        Name="conjunction-type",
                        Values=new[]
                        {
                            new MorphDataType.FieldValueInfo{ Code="R", Name="relative", SimilarValues=new[]{ 4 } },
                        }
                    },
                    new MorphDataType.FieldKindInfo
                    {
                        Name="numeral-type",
                        Values=new[]
                        {
                            new MorphDataType.FieldValueInfo{ Code="C", Name="cardinal" },
                            new MorphDataType.FieldValueInfo{ Code="O", Name="ordinal" },
                        }
                    },
                });

            // Called last, after both tables have been handed to the base, so the base's setup
            // runs with the parts of speech and field kinds already in place.
            this.Initialize();
        }
    }
}
