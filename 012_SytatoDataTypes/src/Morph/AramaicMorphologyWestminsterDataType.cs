/*
 * Describes an Aramaic morphology coding scheme as data, under one fixed type name and the
 * language code "arc". Create checks the requested name and calls the private constructor. The
 * constructor hands the base class two tables: the parts of speech, each listing the field kinds
 * that may follow its code, and the field kinds, each listing its allowed one-character value
 * codes. Initialize is called only after both tables have been passed in. The only other state is
 * the name constant; everything else goes to the base class.
 */
namespace Sytato.DataTypes.Morph
{
  using System;

  /// <summary>Implements the Sytato.Aramaic-Morphology-Westminster data type</summary>
  internal sealed class AramaicMorphologyWestminsterDataType : MorphWestminsterDataTypeBase
  {
    /// <summary>
    /// The single name this type answers to. It is both the only string Create accepts and the name
    /// passed to the base constructor, so changing it here changes both at once.
    /// </summary>
    private const string c_strName = "lls-morph+x-arc";

    /// <summary>Creates an instance of the data type.</summary>
    /// <param name="dtm">An instance of the data type manager creating this data type.</param>
    /// <param name="strName">A string specifying which of this type's names to use.</param>
    /// <returns>An instance of the data type.</returns>
    public static DataType Create(DataTypeManager dtm, string strName)
    {
      // C# string inequality is ordinal and case-sensitive, so null, a different casing or any
      // other spelling all throw an ArgumentException.
      if(strName != c_strName) throw new ArgumentException("strName");
      // Each successful call builds a new instance; nothing is cached here.
      return new AramaicMorphologyWestminsterDataType();
    }

    /// <summary>
    /// Private, so instances come only from Create. The base receives the type name and a
    /// LanguageName built from "arc".
    /// </summary>
    private AramaicMorphologyWestminsterDataType()
      : base(c_strName, new Utility.LanguageName("arc"))
    {
      // Two arrays are passed in one call: parts of speech first, then field kinds. Every string
      // in a part of speech's FieldKinds array exactly matches the Name of one FieldKindInfo in
      // the second array, so a new kind must be defined there under the same spelling. Within each
      // part of speech's list, primary field kinds come before the secondary ones.
      this.SetPartsOfSpeechAndFieldKinds(
        new[]
        {
          new PartOfSpeechInfo
          {
            // In this table IsCodeCaseSensitive is set on exactly the codes whose other-case
            // letter is also a code here: a/A, p/P and v/V. Codes with no twin, such as E, f, n,
            // S, u and x, leave it unset. The secondary parts A, E, I, S and V list only secondary
            // field kinds, and the verb lists every one of those kinds too. x gets an empty
            // FieldKinds array, so it is a code with no fields.
            Code = "a",
            Name = "adjective",
            IsCodeCaseSensitive = true,
            FieldKinds = new[]
            {
              "gender", "number", "state",
              "suffix-person", "suffix-gender", "suffix-number",
              "ending-type"
            },
            SimilarValues = new[] {9}
          },
          new PartOfSpeechInfo
          {
            Code = "A",
            Name = "apocope",
            IsCodeCaseSensitive = true,
            IsSecondary = true,
            FieldKinds = new[]{"apocopation"}
          },
          new PartOfSpeechInfo
          {
            Code = "E",
            Name = "ending",
            IsSecondary = true,
            FieldKinds = new[]{"ending-type"}
          },
          new PartOfSpeechInfo
          {
            Code = "f",
            Name = "fragment",
            FieldKinds = new[]
            {
              "gender", "number", "state",
              "suffix-person", "suffix-gender", "suffix-number"
            }
          },
          new PartOfSpeechInfo
          {
            Code = "I",
            Name = "imperfect-ending",
            IsSecondary = true,
            FieldKinds = new[]{"imperfect-type", "imperfect-form"}
          },
          new PartOfSpeechInfo
          {
            Code = "n",
            Name = "noun",
            FieldKinds = new[]
            {
              "noun-type", "gender", "number", "state",
              "suffix-person", "suffix-gender", "suffix-number",
              "ending-type"
            },
            SimilarValues = new[] {5}
          },
          new PartOfSpeechInfo
          {
            Code = "p",
            Name = "pronoun",
            IsCodeCaseSensitive = true,
            FieldKinds = new[]
            {
              "person-or-interrogative", "gender", "number",
              "suffix-person", "suffix-gender", "suffix-number",
              "ending-type"
            },
            SimilarValues = new[] {24}
          },
          new PartOfSpeechInfo
          {
            Code = "P",
            Name = "particle",
            IsCodeCaseSensitive = true,
            FieldKinds = new[]
            {
              "particle-class",
              "suffix-person", "suffix-gender", "suffix-number",
              "ending-type"
            },
            SimilarValues = new[] {59}
          },
          new PartOfSpeechInfo
          {
            Code = "S",
            Name = "suffix",
            IsSecondary = true,
            FieldKinds = new[]{"suffix-person", "suffix-gender", "suffix-number"}
          },
          new PartOfSpeechInfo
          {
            Code = "u",
            Name = "numeral",
            FieldKinds = new[]
            {
              "numeral-type", "gender", "number", "numeral-state",
              "suffix-person", "suffix-gender", "suffix-number",
              "ending-type"
            },
            SimilarValues = new[] {63}
          },
          new PartOfSpeechInfo
          {
            Code = "v",
            Name = "verb",
            IsCodeCaseSensitive = true,
            FieldKinds = new[]
            {
              "stem", "aspect", "verb-person", "gender", "verb-number", "state",
              "suffix-person", "suffix-gender", "suffix-number",
              "ending-type", "apocopation", "imperfect-type", "imperfect-form",
              "consecutive-type"
            },
            SimilarValues = new[] {31}
          },
          new PartOfSpeechInfo
          {
            Code = "V",
            Name = "perfect-ending",
            IsCodeCaseSensitive = true,
            IsSecondary = true,
            FieldKinds = new[]{"consecutive-type"},
            SimilarValues = new[] {48}
          },
          new PartOfSpeechInfo
          {
            Code = "x",
            Name = "paragraph-marker-or-nun",
            FieldKinds = new string[]{}
          },
        },
        new[]
        {
          new FieldKindInfo
          {
            // The field kinds start here. gender is listed by adjective, fragment, noun, pronoun,
            // numeral and verb.
            Name = "gender",
            Values = new[]
            {
              new FieldValueInfo
              {
                // Within gender, only f/F and m/M set the case flag, matching the rule in the
                // parts-of-speech table; b and c have no other-case twin. F and M carry no
                // SimilarValues, and no "-unexpected" entry in this file has SimilarValues.
                Code = "b",
                Name = "feminine-and-masculine",
                SimilarValues = new[] {153}
              },
              new FieldValueInfo
              {
                Code = "c",
                Name = "common",
                SimilarValues = new[] {15}
              },
              new FieldValueInfo
              {
                Code = "f",
                IsCodeCaseSensitive = true,
                Name = "feminine",
                SimilarValues = new[] {16}
              },
              new FieldValueInfo
              {
                Code = "F",
                IsCodeCaseSensitive = true,
                Name = "feminine-unexpected"
              },
              new FieldValueInfo
              {
                Code = "m",
                IsCodeCaseSensitive = true,
                Name = "masculine",
                SimilarValues = new[] {17}
              },
              new FieldValueInfo
              {
                Code = "M",
                IsCodeCaseSensitive = true,
                Name = "masculine-unexpected"
              },
            }
          },
          new FieldKindInfo
          {
            Name = "number",
            Values = new[]
            {
              new FieldValueInfo
              {
                // number is used by adjective, fragment, noun, pronoun and numeral. The verb uses
                // verb-number instead, which repeats d, p and s with the same SimilarValues 12, 13
                // and 14 and adds P.
                Code = "d",
                Name = "dual-number",
                SimilarValues = new[] {12}
              },
              new FieldValueInfo
              {
                Code = "p",
                Name = "plural",
                SimilarValues = new[] {13}
              },
              new FieldValueInfo
              {
                Code = "s",
                Name = "singular",
                SimilarValues = new[] {14}
              },
            }
          },
          new FieldKindInfo
          {
            Name = "state",
            Values = new[]
            {
              new FieldValueInfo
              {
                // state is listed by adjective, fragment, noun and verb. Numeral uses
                // numeral-state instead, which repeats a, c and d with the same SimilarValues 19,
                // 18 and 62 and adds A. Pronoun and particle list no state kind.
                Code = "a",
                Name = "absolute",
                SimilarValues = new[] {19}
              },
              new FieldValueInfo
              {
                Code = "c",
                Name = "construct",
                SimilarValues = new[] {18}
              },
              new FieldValueInfo
              {
                Code = "d",
                Name = "determined",
                SimilarValues = new[] {62}
              },
            }
          },
          new FieldKindInfo
          {
            Name = "noun-type",
            Values = new[]
            {
              new FieldValueInfo
              {
                // noun-type is listed only by noun, where it comes first. Its code c also appears
                // in gender and state with other names, because codes are unique only within one
                // field kind; a letter is read together with the kind it sits in.
                Code = "c",
                Name = "common",
                SimilarValues = new[] {6}
              },
              new FieldValueInfo
              {
                Code = "g",
                Name = "gentilic-noun",
                SimilarValues = new[] {8}
              },
              new FieldValueInfo
              {
                Code = "p",
                Name = "proper-name",
                SimilarValues = new[] {7}
              }
            }
          },
          new FieldKindInfo
          {
            Name = "person-or-interrogative",
            AnalysisColumnNameOverride = "person",
            Values = new[]
            {
              new FieldValueInfo
              {
                // Listed only by pronoun. Its column-name override "person" is shared with
                // verb-person. No part of speech lists both kinds, so the override never collides
                // within one part of speech. Its i entry carries SimilarValues 1, the same number
                // as the g "interrogative" entry of particle-class.
                Code = "1",
                Name = "first-person",
                SimilarValues = new[] {28}
              },
              new FieldValueInfo
              {
                Code = "2",
                Name = "second-person",
                SimilarValues = new[] {29}
              },
              new FieldValueInfo
              {
                Code = "3",
                Name = "third-person",
                SimilarValues = new[] {30}
              },
              new FieldValueInfo
              {
                Code = "i",
                Name = "interrogative",
                SimilarValues = new[] {1}
              },
            }
          },
          new FieldKindInfo
          {
            Name = "particle-class",
            Values = new[]
            {
              new FieldValueInfo
              {
                // particle-class is listed only by particle. Entry b is the only value in this
                // file with two SimilarValues, 22 and 60, which are the numbers on p (preposition)
                // and a (article) respectively. Codes a and b also appear in other kinds under
                // other names.
                Code = "a",
                Name = "article",
                SimilarValues = new[] {60}
              },
              new FieldValueInfo
              {
                Code = "b",
                Name = "inseparable-preposition-with-article",
                SimilarValues = new[] {22, 60}
              },
              new FieldValueInfo
              {
                Code = "c",
                Name = "conjunction",
                SimilarValues = new[] {3}
              },
              new FieldValueInfo
              {
                Code = "d",
                Name = "adverb",
                SimilarValues = new[] {0}
              },
              new FieldValueInfo
              {
                Code = "g",
                Name = "interrogative",
                SimilarValues = new[] {1}
              },
              new FieldValueInfo
              {
                Code = "i",
                Name = "interjection",
                SimilarValues = new[] {61}
              },
              new FieldValueInfo
              {
                Code = "n",
                Name = "negative",
                SimilarValues = new[] {2}
              },
              new FieldValueInfo
              {
                Code = "o",
                Name = "direct-object",
                SimilarValues = new[] {23}
              },
              new FieldValueInfo
              {
                Code = "p",
                Name = "preposition",
                SimilarValues = new[] {22}
              },
              new FieldValueInfo
              {
                Code = "r",
                Name = "relative",
                SimilarValues = new[] {4}
              },
            }
          },
          new FieldKindInfo
          {
            Name = "stem",
            Values = new[]
            {
              new FieldValueInfo
              {
                Code = "A",
                Name = "afel",
                SimilarValues = new[] {40}
              },
              new FieldValueInfo
              {
                Code = "B",
                Name = "hafel",
                SimilarValues = new[] {66}
              },
              new FieldValueInfo
              {
                Code = "H",
                Name = "hishtafel",
                SimilarValues = new[] {121}
              },
              new FieldValueInfo
              {
                Code = "S",
                Name = "hitpaal",
                SimilarValues = new[] {118}
              },
              new FieldValueInfo
              {
                Code = "F",
                Name = "hitpeel",
                SimilarValues = new[] {116}
              },
              new FieldValueInfo
              {
                Code = "G",
                Name = "hitpolel",
                SimilarValues = new[] {117}
              },
              new FieldValueInfo
              {
                Code = "E",
                Name = "hitafel"
              },
              new FieldValueInfo
              {
                Code = "I",
                Name = "ishtafel"
              },
              new FieldValueInfo
              {
                Code = "L",
                Name = "itpeel",
                SimilarValues = new[] {67}
              },
              new FieldValueInfo
              {
                Code = "P",
                Name = "polel",
                SimilarValues = new[] {115}
              },
              new FieldValueInfo
              {
                Code = "R",
                Name = "shafel",
                SimilarValues = new[] {41}
              },
              new FieldValueInfo
              {
                Code = "N",
                Name = "peal",
                SimilarValues = new[] {64}
              },
              new FieldValueInfo
              {
                Code = "M",
                Name = "pael",
                SimilarValues = new[] {65}
              },
              new FieldValueInfo
              {
                Code = "O",
                Name = "peil",
                SimilarValues = new[] {114}
              },
              new FieldValueInfo
              {
                Code = "D",
                Name = "hofal",
                SimilarValues = new[] {38}
              },
              new FieldValueInfo
              {
                Code = "Q",
                Name = "safal",
                SimilarValues = new[] {120}
              },
              new FieldValueInfo
              {
                Code = "K",
                Name = "itpaal",
                SimilarValues = new[] {43}
              },
              new FieldValueInfo
              {
                Code = "V",
                Name = "itpoel",
                SimilarValues = new[] {119}
              },
              new FieldValueInfo
              {
                Code = "W",
                Name = "tifel",
                SimilarValues = new[] {42}
              },
              new FieldValueInfo
              {
                Code = "T",
                Name = "hitpalpel"
              },
            }
          },
          new FieldKindInfo
          {
            Name = "aspect",
            Values = new[]
            {
              new FieldValueInfo
              {
                // aspect comes second in the verb's list. Only p (perfect) and P (participle) set
                // the case flag, since they differ only by case. The other six lower-case codes,
                // including s and w, leave it unset.
                Code = "a",
                Name = "infinitive-absolute",
                SimilarValues = new[] {56}
              },
              new FieldValueInfo
              {
                Code = "c",
                Name = "infinitive-construct",
                SimilarValues = new[] {58}
              },
              new FieldValueInfo
              {
                Code = "i",
                Name = "imperfect",
                SimilarValues = new[] {49}
              },
              new FieldValueInfo
              {
                Code = "p",
                IsCodeCaseSensitive = true,
                Name = "perfect",
                SimilarValues = new[] {97}
              },
              new FieldValueInfo
              {
                Code = "P",
                IsCodeCaseSensitive = true,
                Name = "participle",
                SimilarValues = new[] {57}
              },
              new FieldValueInfo
              {
                Code = "s",
                Name = "passive-participle",
                SimilarValues = new[] {122}
              },
              new FieldValueInfo
              {
                Code = "v",
                Name = "imperative",
                SimilarValues = new[] {54}
              },
              new FieldValueInfo
              {
                Code = "w",
                Name = "imperfect-waw-consecutive",
                SimilarValues = new[] {123}
              },
            }
          },
          new FieldKindInfo
          {
            Name = "verb-person",
            AnalysisColumnNameOverride = "person",
            Values = new[]
            {
              new FieldValueInfo
              {
                // Shares the column name "person" with person-or-interrogative. It repeats the 1,
                // 2 and 3 entries with SimilarValues 28, 29 and 30 but has no interrogative. It
                // adds S, an upper-case code with no lower-case twin here, so no case flag is set.
                Code = "1",
                Name = "first-person",
                SimilarValues = new[] {28}
              },
              new FieldValueInfo
              {
                Code = "2",
                Name = "second-person",
                SimilarValues = new[] {29}
              },
              new FieldValueInfo
              {
                Code = "S",
                Name = "second-person-unexpected"
              },
              new FieldValueInfo
              {
                Code = "3",
                Name = "third-person",
                SimilarValues = new[] {30}
              },
            }
          },
          new FieldKindInfo
          {
            Name = "verb-number",
            AnalysisColumnNameOverride = "number",
            Values = new[]
            {
              new FieldValueInfo
              {
                // Maps to the column "number", which is the Name of a separate kind. The verb
                // lists only verb-number, so the two never meet in one part of speech. p and P
                // carry the case flag; d and s do not.
                Code = "d",
                Name = "dual-number",
                SimilarValues = new[] {12}
              },
              new FieldValueInfo
              {
                Code = "p",
                IsCodeCaseSensitive = true,
                Name = "plural",
                SimilarValues = new[] {13}
              },
              new FieldValueInfo
              {
                Code = "P",
                IsCodeCaseSensitive = true,
                Name = "plural-unexpected"
              },
              new FieldValueInfo
              {
                Code = "s",
                Name = "singular",
                SimilarValues = new[] {14}
              },
            }
          },
          new FieldKindInfo
          {
            Name = "numeral-type",
            Values = new[]
            {
              new FieldValueInfo
              {
                // numeral-type comes first in the numeral's list and holds only c (SimilarValues
                // 68) and o (SimilarValues 72).
                Code = "c",
                Name = "cardinal",
                SimilarValues = new[] {68}
              },
              new FieldValueInfo
              {
                Code = "o",
                Name = "ordinal",
                SimilarValues = new[] {72}
              },
            }
          },
          new FieldKindInfo
          {
            Name = "numeral-state",
            AnalysisColumnNameOverride = "state",
            Values = new[]
            {
              new FieldValueInfo
              {
                // Maps to the column "state". Numeral lists this kind instead of state, so the
                // names stay apart within that part of speech. a and A both set the case flag, and
                // A has no SimilarValues.
                Code = "a",
                IsCodeCaseSensitive = true,
                Name = "absolute",
                SimilarValues = new[] {19}
              },
              new FieldValueInfo
              {
                Code = "A",
                IsCodeCaseSensitive = true,
                Name = "absolute-unexpected"
              },
              new FieldValueInfo
              {
                Code = "c",
                Name = "construct",
                SimilarValues = new[] {18}
              },
              new FieldValueInfo
              {
                Code = "d",
                Name = "determined",
                SimilarValues = new[] {62}
              },
            }
          },
          new FieldKindInfo
          {
            Name = "suffix-person",
            IsSecondary = true,
            Values = new[]
            {
              new FieldValueInfo
              {
                // The three suffix kinds are secondary and appear in the lists of adjective,
                // fragment, noun, pronoun, particle, numeral, verb and the secondary part S,
                // always in the order person, gender, number. Their SimilarValues, 154 through
                // 163, differ from the plain kinds' numbers, such as 28, 29 and 30 for person.
                Code = "1",
                Name = "suffix-first-person",
                SimilarValues = new[] {154}
              },
              new FieldValueInfo
              {
                Code = "2",
                Name = "suffix-second-person",
                SimilarValues = new[] {155}
              },
              new FieldValueInfo
              {
                Code = "3",
                Name = "suffix-third-person",
                SimilarValues = new[] {156}
              },
            }
          },
          new FieldKindInfo
          {
            Name = "suffix-gender",
            IsSecondary = true,
            Values = new[]
            {
              new FieldValueInfo
              {
                // Mirrors gender code for code, including the case flags on f/F and m/M. Each name
                // has the prefix "suffix-", and SimilarValues 157 to 160 replace 153, 15, 16 and
                // 17.
                Code = "b",
                Name = "suffix-feminine-and-masculine",
                SimilarValues = new[] {157}
              },
              new FieldValueInfo
              {
                Code = "c",
                Name = "suffix-common",
                SimilarValues = new[] {158}
              },
              new FieldValueInfo
              {
                Code = "f",
                IsCodeCaseSensitive = true,
                Name = "suffix-feminine",
                SimilarValues = new[] {159}
              },
              new FieldValueInfo
              {
                Code = "F",
                IsCodeCaseSensitive = true,
                Name = "suffix-feminine-unexpected"
              },
              new FieldValueInfo
              {
                Code = "m",
                IsCodeCaseSensitive = true,
                Name = "suffix-masculine",
                SimilarValues = new[] {160}
              },
              new FieldValueInfo
              {
                Code = "M",
                IsCodeCaseSensitive = true,
                Name = "suffix-masculine-unexpected"
              },
            }
          },
          new FieldKindInfo
          {
            Name = "suffix-number",
            IsSecondary = true,
            Values = new[]
            {
              new FieldValueInfo
              {
                // Mirrors number's d, p and s with SimilarValues 161, 162 and 163. Unlike
                // verb-number, it has no upper-case twin.
                Code = "d",
                Name = "suffix-dual-number",
                SimilarValues = new[] {161}
              },
              new FieldValueInfo
              {
                Code = "p",
                Name = "suffix-plural",
                SimilarValues = new[] {162}
              },
              new FieldValueInfo
              {
                Code = "s",
                Name = "suffix-singular",
                SimilarValues = new[] {163}
              },
            }
          },
          new FieldKindInfo
          {
            Name = "ending-type",
            IsSecondary = true,
            Values = new[]
            {
              new FieldValueInfo
              {
                // Secondary and listed by adjective, noun, pronoun, particle, numeral, verb and
                // the secondary part E, but not by fragment. Only d carries SimilarValues (21); e,
                // h and n have none.
                Code = "d",
                Name = "directional-heh",
                SimilarValues = new[] {21}
              },
              new FieldValueInfo
              {
                Code = "e",
                Name = "energic-nun"
              },
              new FieldValueInfo
              {
                Code = "h",
                Name = "paragogic-heh"
              },
              new FieldValueInfo
              {
                Code = "n",
                Name = "paragogic-nun"
              },
            }
          },
          new FieldKindInfo
          {
            Name = "apocopation",
            IsSecondary = true,
            Values = new[]
            {
              new FieldValueInfo
              {
                // Holds a single value, a, with no SimilarValues. It is listed by the verb and by
                // the secondary part A.
                Code = "a",
                Name = "apocopated"
              },
            }
          },
          new FieldKindInfo
          {
            Name = "imperfect-type",
            IsSecondary = true,
            Values = new[]
            {
              new FieldValueInfo
              {
                // imperfect-type and the following imperfect-form are both listed by the verb and
                // by the secondary part I, in the same order.
                Code = "C",
                Name = "cohortative",
                SimilarValues = new[] {53}
              },
              new FieldValueInfo
              {
                Code = "J",
                Name = "jussive",
                SimilarValues = new[] {55}
              },
            }
          },
          new FieldKindInfo
          {
            Name = "imperfect-form",
            IsSecondary = true,
            Values = new[]
            {
              new FieldValueInfo
              {
                // f, m and t are lower case with no case flag and no SimilarValues. f and m also
                // name gender values elsewhere but are read here under this kind.
                Code = "f",
                Name = "in-form"
              },
              new FieldValueInfo
              {
                Code = "m",
                Name = "in-meaning"
              },
              new FieldValueInfo
              {
                Code = "t",
                Name = "in-form-and-meaning"
              },
            }
          },
          new FieldKindInfo
          {
            Name = "consecutive-type",
            IsSecondary = true,
            Values = new[]
            {
              new FieldValueInfo
              {
                // Holds only v, with SimilarValues 51. It is the last kind in the verb's list and
                // the only kind of the secondary part V, whose own entry carries 48.
                Code = "v",
                Name = "perfect-consecutive",
                SimilarValues = new[] {51}
              },
            }
          },
        }
      );
      // Runs last, after the call above has handed both tables to the base, so they are in place
      // when it runs.
      this.Initialize();
    }
  }
}
