/*
 * Defines a Hebrew morphology data type named "lls-morph+he" that is built on
 * MorphWestminsterDataTypeBase. Callers obtain it through the static Create factory, which accepts
 * only that exact name and returns a new instance. The private constructor does all the setup in a
 * fixed order. It passes the name and a "he" LanguageName to the base class, then hands over two
 * tables through SetPartsOfSpeechAndFieldKinds, and finally calls Initialize. The first table
 * lists parts of speech. Each part of speech names, by string, the field kinds it carries, and
 * those names must match the Name entries in the second table, which lists each field kind with
 * its coded values.
 */
using System;
namespace Sytato.DataTypes.Morph
{
    /// <summary>
    /// The class is sealed and internal, and its constructor is private. Within this code,
    /// instances come only from Create, and each instance is fully configured before the
    /// constructor returns. Every lookup table it uses is declared inline in the constructor rather
    /// than kept in static fields. As a result, each new instance rebuilds all of its
    /// PartOfSpeechInfo, FieldKindInfo and FieldValueInfo objects from scratch. Changing the tables
    /// therefore means editing the constructor body directly. The outcome is the same configuration
    /// on every instance, because none of the values depend on arguments or outside state.
    /// </summary>
    sealed internal class HebrewMorphologyWestminsterDataType : MorphWestminsterDataTypeBase
    {
        /// <summary>
        /// This single constant serves as both the value Create requires and the name passed to the
        /// base constructor. Because of that, the accepted name and the registered name cannot
        /// drift apart. Editing this string changes both at once: any caller still asking for the
        /// old name would then get an ArgumentException from Create. A caller asking for the new
        /// name would receive an instance that reports the new name. Keeping the string in one
        /// place means there is no second copy to keep in step when the name is changed.
        /// </summary>
        private const string c_strName = "lls-morph+he";
        /// <summary>
        /// Acts as a factory that validates the requested name and then builds a fresh instance
        /// through the private constructor. The only check applied is to strName. If the name
        /// matches the constant, the caller receives a configured data type. If it does not, the
        /// caller gets an exception rather than null or a default instance. Callers therefore never
        /// have to test the result for null. A matching call always yields a new, fully initialised
        /// object, since all of the table setup and the Initialize call happen inside the
        /// constructor before Create returns.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // The string != operator compares ordinally and is case-sensitive, so the match must
            // be character-for-character exact. For example, "lls-morph+he" passes, while
            // "LLS-MORPH+HE" or "lls-morph+he " with a trailing space throws. A null strName also
            // throws, because null is never equal to the non-null constant. The exception is built
            // with the single-string ArgumentException constructor. That means "strName" becomes
            // the exception's message, not its ParamName property.
            if (strName != c_strName)
                throw new ArgumentException("strName");
            // A new object is returned on every successful call. Nothing here caches or reuses an
            // earlier instance, so two calls produce two separate objects, each with its own
            // freshly built tables. The whole constructor, including the table setup and
            // Initialize, runs again on each call. Any caching or sharing of instances would have
            // to happen in whatever code calls Create. This method does not keep a reference to
            // the objects it returns, so it holds no state between calls.
            return new HebrewMorphologyWestminsterDataType();
        }
        /// <summary>
        /// Passes the same name constant that Create checks, together with a LanguageName built
        /// from "he", to the base constructor before the body runs. The base class therefore
        /// already holds the name and language by the time SetPartsOfSpeechAndFieldKinds is called
        /// below. Because the constructor is private, no code outside this class can create an
        /// instance, and callers must go through Create. Create is the only place in this class
        /// that calls it. Any new configuration step belongs between the table call and Initialize,
        /// or after Initialize, depending on what that step needs.
        /// </summary>
        private HebrewMorphologyWestminsterDataType() : base(c_strName, new Sytato.Utility.LanguageName("he"))
        {
            SetPartsOfSpeechAndFieldKinds(new MorphDataType.PartOfSpeechInfo[] 
            { 
                new MorphDataType.PartOfSpeechInfo() { Code = "a", Name = "adjective", IsCodeCaseSensitive = true, FieldKinds = new string[] { "gender", "number", "state", "suffix-person", "suffix-gender", "suffix-number", "ending-type" }, SimilarValues = new int[] { 9 } },
                new MorphDataType.PartOfSpeechInfo() { Code = "A", Name = "apocope", IsCodeCaseSensitive = true, IsSecondary = true, FieldKinds = new string[] { "apocopation" } },
                new MorphDataType.PartOfSpeechInfo() { Code = "E", Name = "ending", IsSecondary = true, FieldKinds = new string[] { "ending-type" } },
                new MorphDataType.PartOfSpeechInfo() { Code = "f", Name = "fragment", FieldKinds = new string[] { "gender", "number", "state", "suffix-person", "suffix-gender", "suffix-number" } },
                new MorphDataType.PartOfSpeechInfo() { Code = "I", Name = "imperfect-ending", IsSecondary = true, FieldKinds = new string[] { "imperfect-type", "imperfect-form" } },
                new MorphDataType.PartOfSpeechInfo() { Code = "n", Name = "noun", FieldKinds = new string[] { "noun-type", "gender", "number", "state", "suffix-person", "suffix-gender", "suffix-number", "ending-type" }, SimilarValues = new int[] { 5 } },
                new MorphDataType.PartOfSpeechInfo() { Code = "p", Name = "pronoun", IsCodeCaseSensitive = true, FieldKinds = new string[] { "person-or-interrogative", "gender", "number", "suffix-person", "suffix-gender", "suffix-number", "ending-type" }, SimilarValues = new int[] { 24 } },
                new MorphDataType.PartOfSpeechInfo() { Code = "P", Name = "particle", IsCodeCaseSensitive = true, FieldKinds = new string[] { "particle-class", "suffix-person", "suffix-gender", "suffix-number", "ending-type" }, SimilarValues = new int[] { 59 } },
                new MorphDataType.PartOfSpeechInfo() { Code = "S", Name = "suffix", IsSecondary = true, FieldKinds = new string[] { "suffix-person", "suffix-gender", "suffix-number" } },
                new MorphDataType.PartOfSpeechInfo() { Code = "u", Name = "numeral", FieldKinds = new string[] { "numeral-type", "gender", "number", "numeral-state", "suffix-person", "suffix-gender", "suffix-number", "ending-type" }, SimilarValues = new int[] { 63 } },
                new MorphDataType.PartOfSpeechInfo() { Code = "v", Name = "verb", IsCodeCaseSensitive = true, FieldKinds = new string[] { "stem", "aspect", "verb-person", "gender", "verb-number", "state", "suffix-person", "suffix-gender", "suffix-number", "ending-type", "apocopation", "imperfect-type", "imperfect-form", "consecutive-type" }, SimilarValues = new int[] { 31 } },
                new MorphDataType.PartOfSpeechInfo() { Code = "V", Name = "perfect-ending", IsCodeCaseSensitive = true, IsSecondary = true, FieldKinds = new string[] { "consecutive-type" }, SimilarValues = new int[] { 48 } },
                new MorphDataType.PartOfSpeechInfo() { Code = "x", Name = "paragraph-marker-or-nun", FieldKinds = new string[] { } },
            },
            new MorphDataType.FieldKindInfo[]
            {
                new MorphDataType.FieldKindInfo()
                {
                    // Each FieldKindInfo pairs a kind name with its coded values, and codes are
                    // unique only within a single kind. For example, c appears in gender, state
                    // and noun-type. As in the part-of-speech table, case flags are set on exactly
                    // the codes that have a twin in the other case: f/F and m/M here. The
                    // -unexpected values carry no SimilarValues, and neither do several others,
                    // such as energic-nun and apocopated. Some SimilarValues numbers repeat across
                    // kinds. Plural is 13 in both number and verb-number, absolute is 19 in both
                    // state and numeral-state, and particle class b lists 22 and 60, the numbers
                    // of preposition and article.
                    Name = "gender",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "b", Name = "feminine-and-masculine", SimilarValues = new int[] { 153 } },
                        new MorphDataType.FieldValueInfo() { Code = "c", Name = "common", SimilarValues = new int[] { 15 } },
                        new MorphDataType.FieldValueInfo() { Code = "f", IsCodeCaseSensitive = true, Name = "feminine", SimilarValues = new int[] { 16 } },
                        new MorphDataType.FieldValueInfo() { Code = "F", IsCodeCaseSensitive = true, Name = "feminine-unexpected" },
                        new MorphDataType.FieldValueInfo() { Code = "m", IsCodeCaseSensitive = true, Name = "masculine", SimilarValues = new int[] { 17 } },
                        new MorphDataType.FieldValueInfo() { Code = "M", IsCodeCaseSensitive = true, Name = "masculine-unexpected" },
                    },
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "number",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "d", Name = "dual-number", SimilarValues = new int[] { 12 } },
                        new MorphDataType.FieldValueInfo() { Code = "p", Name = "plural", SimilarValues = new int[] { 13 } },
                        new MorphDataType.FieldValueInfo() { Code = "s", Name = "singular", SimilarValues = new int[] { 14 } }
                    },
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "state",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "a", Name = "absolute", SimilarValues = new int[] { 19 } },
                        new MorphDataType.FieldValueInfo() { Code = "c", Name = "construct", SimilarValues = new int[] { 18 } },
                        new MorphDataType.FieldValueInfo() { Code = "d", Name = "determined", SimilarValues = new int[] { 62 } }
                    },
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "noun-type",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "c", Name = "common", SimilarValues = new int[] { 6 } },
                        new MorphDataType.FieldValueInfo() { Code = "g", Name = "gentilic-noun", SimilarValues = new int[] { 8 } },
                        new MorphDataType.FieldValueInfo() { Code = "p", Name = "proper-name", SimilarValues = new int[] { 7 } },
                    },
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "person-or-interrogative",
                    AnalysisColumnNameOverride = "person",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "1", Name = "first-person", SimilarValues = new int[] { 28 } },
                        new MorphDataType.FieldValueInfo() { Code = "2", Name = "second-person", SimilarValues = new int[] { 29 } },
                        new MorphDataType.FieldValueInfo() { Code = "3", Name = "third-person", SimilarValues = new int[] { 30 } },
                        new MorphDataType.FieldValueInfo() { Code = "i", Name = "interrogative", SimilarValues = new int[] { 1 } },
                    },
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "particle-class",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "a", Name = "article", SimilarValues = new int[] { 60 } },
                        new MorphDataType.FieldValueInfo() { Code = "b", Name = "inseparable-preposition-with-article", SimilarValues = new int[] { 22, 60 } },
                        new MorphDataType.FieldValueInfo() { Code = "c", Name = "conjunction", SimilarValues = new int[] { 3 } },
                        new MorphDataType.FieldValueInfo() { Code = "d", Name = "adverb", SimilarValues = new int[] { 0 } },
                        new MorphDataType.FieldValueInfo() { Code = "g", Name = "interrogative", SimilarValues = new int[] { 1 } },
                        new MorphDataType.FieldValueInfo() { Code = "i", Name = "interjection", SimilarValues = new int[] { 61 } },
                        new MorphDataType.FieldValueInfo() { Code = "n", Name = "negative", SimilarValues = new int[] { 2 } },
                        new MorphDataType.FieldValueInfo() { Code = "o", Name = "direct-object", SimilarValues = new int[] { 23 } },
                        new MorphDataType.FieldValueInfo() { Code = "p", Name = "preposition", SimilarValues = new int[] { 22 } },
                        new MorphDataType.FieldValueInfo() { Code = "r", Name = "relative", SimilarValues = new int[] { 4 } },
                    },
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "stem",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "q", IsCodeCaseSensitive = true, Name = "qal", SimilarValues = new int[] { 32 } },
                        new MorphDataType.FieldValueInfo() { Code = "p", IsCodeCaseSensitive = true, Name = "piel", SimilarValues = new int[] { 35 } },
                        new MorphDataType.FieldValueInfo() { Code = "P", IsCodeCaseSensitive = true, Name = "pual", SimilarValues = new int[] { 36 } },
                        new MorphDataType.FieldValueInfo() { Code = "n", Name = "nifal", SimilarValues = new int[] { 34 } },
                        new MorphDataType.FieldValueInfo() { Code = "h", IsCodeCaseSensitive = true, Name = "hifil", SimilarValues = new int[] { 37 } },
                        new MorphDataType.FieldValueInfo() { Code = "H", IsCodeCaseSensitive = true, Name = "hofal", SimilarValues = new int[] { 38 } },
                        new MorphDataType.FieldValueInfo() { Code = "Q", IsCodeCaseSensitive = true, Name = "truly-qal-passive", SimilarValues = new int[] { 33 } },
                        new MorphDataType.FieldValueInfo() { Code = "t", Name = "hitpael", SimilarValues = new int[] { 39 } },
                        new MorphDataType.FieldValueInfo() { Code = "a", Name = "palel", SimilarValues = new int[] { 138 } },
                        new MorphDataType.FieldValueInfo() { Code = "b", Name = "pealal", SimilarValues = new int[] { 140 } },
                        new MorphDataType.FieldValueInfo() { Code = "c", Name = "pilel", SimilarValues = new int[] { 139 } },
                        new MorphDataType.FieldValueInfo() { Code = "d", Name = "pilpel", SimilarValues = new int[] { 141 } },
                        new MorphDataType.FieldValueInfo() { Code = "e", Name = "polel", SimilarValues = new int[] { 115 } },
                        new MorphDataType.FieldValueInfo() { Code = "k", Name = "poel", SimilarValues = new int[] { 137 } },
                        new MorphDataType.FieldValueInfo() { Code = "m", Name = "tifil", SimilarValues = new int[] { 42 } },
                        new MorphDataType.FieldValueInfo() { Code = "f", Name = "polal", SimilarValues = new int[] { 144 } },
                        new MorphDataType.FieldValueInfo() { Code = "g", Name = "polpal", SimilarValues = new int[] { 146 } },
                        new MorphDataType.FieldValueInfo() { Code = "i", Name = "pulal", SimilarValues = new int[] { 145 } },
                        new MorphDataType.FieldValueInfo() { Code = "l", Name = "poal", SimilarValues = new int[] { 143 } },
                        new MorphDataType.FieldValueInfo() { Code = "u", Name = "hotpaal", SimilarValues = new int[] { 149 } },
                        new MorphDataType.FieldValueInfo() { Code = "v", Name = "hitpolel", SimilarValues = new int[] { 117 } },
                        new MorphDataType.FieldValueInfo() { Code = "y", Name = "hitpoel", SimilarValues = new int[] { 147 } },
                        new MorphDataType.FieldValueInfo() { Code = "w", Name = "hitpalpel", SimilarValues = new int[] { 148 } },
                        new MorphDataType.FieldValueInfo() { Code = "s", Name = "hishtafel", SimilarValues = new int[] { 121 } },
                        new MorphDataType.FieldValueInfo() { Code = "x", Name = "nitpael", SimilarValues = new int[] { 142 } },
                    }
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "aspect",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "a", Name = "infinitive-absolute", SimilarValues = new int[] { 56 } },
                        new MorphDataType.FieldValueInfo() { Code = "c", Name = "infinitive-construct", SimilarValues = new int[] { 58 } },
                        new MorphDataType.FieldValueInfo() { Code = "i", Name = "imperfect", SimilarValues = new int[] { 49 } },
                        new MorphDataType.FieldValueInfo() { Code = "p", IsCodeCaseSensitive = true, Name = "perfect", SimilarValues = new int[] { 97 } },
                        new MorphDataType.FieldValueInfo() { Code = "P", IsCodeCaseSensitive = true, Name = "participle", SimilarValues = new int[] { 57 } },
                        new MorphDataType.FieldValueInfo() { Code = "s", Name = "passive-participle", SimilarValues = new int[] { 122 } },
                        new MorphDataType.FieldValueInfo() { Code = "v", Name = "imperative", SimilarValues = new int[] { 54 } },
                        new MorphDataType.FieldValueInfo() { Code = "w", Name = "imperfect-waw-consecutive", SimilarValues = new int[] { 123 } },
                    }
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "verb-person",
                    AnalysisColumnNameOverride = "person",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "1", Name = "first-person", SimilarValues = new int[] { 28 } },
                        new MorphDataType.FieldValueInfo() { Code = "2", Name = "second-person", SimilarValues = new int[] { 29 } },
                        new MorphDataType.FieldValueInfo() { Code = "S", Name = "second-person-unexpected" },
                        new MorphDataType.FieldValueInfo() { Code = "3", Name = "third-person", SimilarValues = new int[] { 30 } },
                    },
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "verb-number",
                    AnalysisColumnNameOverride = "number",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "d", Name = "dual-number", SimilarValues = new int[] { 12 } },
                        new MorphDataType.FieldValueInfo() { Code = "p", IsCodeCaseSensitive = true, Name = "plural", SimilarValues = new int[] { 13 } },
                        new MorphDataType.FieldValueInfo() { Code = "P", IsCodeCaseSensitive = true, Name = "plural-unexpected" },
                        new MorphDataType.FieldValueInfo() { Code = "s", Name = "singular", SimilarValues = new int[] { 14 } },
                    },
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "numeral-type",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "c", Name = "cardinal", SimilarValues = new int[] { 68 } },
                        new MorphDataType.FieldValueInfo() { Code = "o", Name = "ordinal", SimilarValues = new int[] { 72 } },
                    },
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "numeral-state",
                    AnalysisColumnNameOverride = "state",
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "a", IsCodeCaseSensitive = true, Name = "absolute", SimilarValues = new int[] { 19 } },
                        new MorphDataType.FieldValueInfo() { Code = "A", IsCodeCaseSensitive = true, Name = "absolute-unexpected" },
                        new MorphDataType.FieldValueInfo() { Code = "c", Name = "construct", SimilarValues = new int[] { 18 } },
                        new MorphDataType.FieldValueInfo() { Code = "d", Name = "determined", SimilarValues = new int[] { 62 } },
                    },
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "suffix-person",
                    IsSecondary = true,
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "1", Name = "suffix-first-person", SimilarValues = new int[] { 154 } },
                        new MorphDataType.FieldValueInfo() { Code = "2", Name = "suffix-second-person", SimilarValues = new int[] { 155 } },
                        new MorphDataType.FieldValueInfo() { Code = "3", Name = "suffix-third-person", SimilarValues = new int[] { 156 } },
                    },
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "suffix-gender",
                    IsSecondary = true,
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "b", Name = "suffix-feminine-and-masculine", SimilarValues = new int[] { 157 } },
                        new MorphDataType.FieldValueInfo() { Code = "c", Name = "suffix-common", SimilarValues = new int[] { 158 } },
                        new MorphDataType.FieldValueInfo() { Code = "f", IsCodeCaseSensitive = true, Name = "suffix-feminine", SimilarValues = new int[] { 159 } },
                        new MorphDataType.FieldValueInfo() { Code = "F", IsCodeCaseSensitive = true, Name = "suffix-feminine-unexpected" },
                        new MorphDataType.FieldValueInfo() { Code = "m", IsCodeCaseSensitive = true, Name = "suffix-masculine", SimilarValues = new int[] { 160 } },
                        new MorphDataType.FieldValueInfo() { Code = "M", IsCodeCaseSensitive = true, Name = "suffix-masculine-unexpected" },
                    },
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "suffix-number",
                    IsSecondary = true,
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "d", Name = "suffix-dual-number", SimilarValues = new int[] { 161 } },
                        new MorphDataType.FieldValueInfo() { Code = "p", Name = "suffix-plural", SimilarValues = new int[] { 162 } },
                        new MorphDataType.FieldValueInfo() { Code = "s", Name = "suffix-singular", SimilarValues = new int[] { 163 } },
                    },
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "ending-type",
                    IsSecondary = true,
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "d", Name = "directional-heh", SimilarValues = new int[] { 21 } },
                        new MorphDataType.FieldValueInfo() { Code = "e", Name = "energic-nun" },
                        new MorphDataType.FieldValueInfo() { Code = "h", Name = "paragogic-heh" },
                        new MorphDataType.FieldValueInfo() { Code = "n", Name = "paragogic-nun" },
                    },
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "apocopation",
                    IsSecondary = true,
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "a", Name = "apocopated" },
                    },
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "imperfect-type",
                    IsSecondary = true,
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "C", Name = "cohortative", SimilarValues = new int[] { 53 } },
                        new MorphDataType.FieldValueInfo() { Code = "J", Name = "jussive", SimilarValues = new int[] { 55 } },
                    }
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "imperfect-form",
                    IsSecondary = true,
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "f", Name = "in-form" },
                        new MorphDataType.FieldValueInfo() { Code = "m", Name = "in-meaning" },
                        new MorphDataType.FieldValueInfo() { Code = "t", Name = "in-form-and-meaning" },
                    }
                },
                new MorphDataType.FieldKindInfo()
                {
                    Name = "consecutive-type",
                    IsSecondary = true,
                    Values = new MorphDataType.FieldValueInfo[]
                    {
                        new MorphDataType.FieldValueInfo() { Code = "v", Name = "perfect-consecutive", SimilarValues = new[] { 51 } },
                    }
                },
            });
            // Initialize is called last, only after the base constructor has received the name and
            // language and SetPartsOfSpeechAndFieldKinds has received both tables. Moving this
            // call above the table call would change the order in which the base class sees its
            // configuration. Any step added to this constructor should keep Initialize after the
            // tables are in place. Because Create depends entirely on this constructor, the order
            // here also fixes the state of every instance that Create hands back to callers.
            Initialize();
        }
    }
}
