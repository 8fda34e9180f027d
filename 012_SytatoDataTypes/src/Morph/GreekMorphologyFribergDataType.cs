/*
 * Defines the Greek morphology data type registered under the name "fr-morph+el", with tag "fr"
 * and language "el". The private constructor builds two tables. One lists seven parts of speech,
 * each with its code letter and the field kinds it carries. The other lists twelve field kinds,
 * each with its coded values. The constructor passes both tables to SetPartsOfSpeechAndFieldKinds
 * and then calls Initialize. Create is the only way to get an instance. FixCodes trims a leading
 * hyphen from incoming code strings.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes.Morph
{
	sealed class GreekMorphologyFribergDataType : MorphDataType
	{
		/// <summary>
		/// Create compares against this name, and the same name is passed to the base constructor.
		/// </summary>
		private const string c_strName = "fr-morph+el";

		/// <summary>
		/// Normalizes a raw code in place. strData must hold at least one character, because its
		/// first character is indexed directly. strError is left untouched.
		/// </summary>
		protected override void FixCodes(ref string strData, ref string strSecondary, 
			ref string strError)
		{
			// This type has no secondary code, so any non-empty strSecondary fails the check.
			Verify.IsTrue(string.IsNullOrEmpty(strSecondary));

			// Only one hyphen is removed: "-V" becomes "V", while "--V" becomes "-V".
			if (strData[0] == '-')
			{
				strData = strData.Substring(1);
			}
		}

		/// <summary>
		/// The name is matched with string inequality, which is exact and case-sensitive. Any other
		/// name, including "FR-MORPH+EL", throws ArgumentException.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			if (strName != c_strName)
				throw new ArgumentException("strName");

			return new GreekMorphologyFribergDataType();
		}

		/// <summary>
		/// The constructor is private, so instances come only from Create after the name check.
		/// </summary>
		private GreekMorphologyFribergDataType() :
			base(c_strName, "fr", new LanguageName("el"))
		{
			#region Parts of speech definitions

			// Indices 0 through 6 are each filled below; resizing the array requires adding or
			// removing an entry to match.
			PartOfSpeechInfo[] aposi = new PartOfSpeechInfo[7];

			aposi[0].Code = "A";
			aposi[0].Name = "adjective";

			// Each string in a FieldKinds list is also the Name of an entry in the field kind
			// table further down; for example, "adj-subcat" is afki[8].
			aposi[0].FieldKinds = new string[] { "adj-subcat", "adj-type", "case", "gender", 
				"person", "number" };
			// Some SimilarValues numbers are shared by several entries. Pronoun and pronominal
			// both use 24, both interrogative values use 1, and participle and participle2 both
			// use 57.
			aposi[0].SimilarValues = new int[] { 9 };

			aposi[1].Code = "C";
			aposi[1].Name = "conjunction";

			aposi[1].FieldKinds = new string[] { "conj-subcat" };
			aposi[1].SimilarValues = new int[] { 3 };

			aposi[2].Code = "D";
			aposi[2].Name = "determiner";

			aposi[2].FieldKinds = new string[] { "case", "gender", "number" };
			aposi[2].SimilarValues = new int[] { 60 };

			aposi[3].Code = "N";
			aposi[3].Name = "noun";

			aposi[3].FieldKinds = new string[] { "noun-subcat", "case", "gender", "person", 
				"number" };
			aposi[3].SimilarValues = new int[] { 5 };

			aposi[4].Code = "P";
			aposi[4].Name = "preposition";

			aposi[4].FieldKinds = new string[] { "case" };
            aposi[4].SimilarValues = new int[] { 22 };

			aposi[5].Code = "Q";
			aposi[5].Name = "particle";

			aposi[5].FieldKinds = new string[] { "part-subcat" };
            aposi[5].SimilarValues = new int[] { 59 };

			aposi[6].Code = "V";
			aposi[6].Name = "verb";

			// The verb list has seven field kinds, the most of any part of speech. It includes
			// case and gender as well as mood, tense and voice.
			aposi[6].FieldKinds = new string[] { "mood", "tense", "voice", "case", "gender", "person",
				"number" };
			aposi[6].SimilarValues = new int[] { 31 };

			#endregion

			#region Field kind and value definitions

			// A code letter only has meaning within its field kind. "P" is plural under number,
			// present under tense, passive under voice, participle under mood and pronominal under
			// adj-subcat.
			FieldKindInfo[] afki = new FieldKindInfo[12];

			afki[0].Name = "noun-subcat";
			afki[0].Values = new FieldValueInfo[]
			{
				new FieldValueInfo { Code = "P", Name = "pronoun", SimilarValues = new int[] { 24 } }
			};

			afki[1].Name = "case";
			afki[1].Values = new FieldValueInfo[] 
			{ 
				new FieldValueInfo { Code = "A", Name = "accusative", SimilarValues = new int[] { 75 } },
				new FieldValueInfo { Code = "D", Name = "dative", SimilarValues = new int[] { 76 } },
				new FieldValueInfo { Code = "G", Name = "genitive", SimilarValues = new int[] { 77 } },
				new FieldValueInfo { Code = "N", Name = "nominative", SimilarValues = new int[] { 78 } },
				new FieldValueInfo { Code = "V", Name = "vocative", SimilarValues = new int[] { 79 } }
			};

			afki[2].Name = "gender";
			afki[2].Values = new FieldValueInfo[] 
			{ 
				new FieldValueInfo { Code = "F", Name = "feminine", SimilarValues = new int[] { 80 } },
				new FieldValueInfo { Code = "M", Name = "masculine", SimilarValues = new int[] { 81 } },
				new FieldValueInfo { Code = "N", Name = "neuter", SimilarValues = new int[] { 82 } }
			};

			afki[3].Name = "person";
			afki[3].Values = new FieldValueInfo[] 
			{ 
				new FieldValueInfo { Code = "1", Name = "first-person", SimilarValues = new int[] { 83 } },
				new FieldValueInfo { Code = "2", Name = "second-person", SimilarValues = new int[] { 84 } },
				new FieldValueInfo { Code = "3", Name = "third-person", SimilarValues = new int[] { 85 } }
			};

			afki[4].Name = "number";
			afki[4].Values = new FieldValueInfo[] 
			{ 
				new FieldValueInfo { Code = "P", Name = "plural", SimilarValues = new int[] { 86 } },
				new FieldValueInfo { Code = "S", Name = "singular", SimilarValues = new int[] { 87 } }
			};

			// Two different codes, "P" and "R", map to participle entries that carry the same
			// SimilarValues.
			afki[5].Name = "mood";
			afki[5].Values = new FieldValueInfo[] 
			{ 
				new FieldValueInfo { Code = "I", Name = "indicative", SimilarValues = new int[] { 89 } },
                new FieldValueInfo { Code = "M", Name = "imperative", SimilarValues = new int[] { 54 } },
                new FieldValueInfo { Code = "N", Name = "infinitive", SimilarValues = new int[] { 90 } },
                new FieldValueInfo { Code = "O", Name = "optative", SimilarValues = new int[] { 91 } },
                new FieldValueInfo { Code = "P", Name = "participle", SimilarValues = new int[] { 57 } },
                new FieldValueInfo { Code = "R", Name = "participle2", SimilarValues = new int[] { 57 } },
                new FieldValueInfo { Code = "S", Name = "subjunctive", SimilarValues = new int[] { 92 } }
			};

			afki[6].Name = "tense";
			afki[6].Values = new FieldValueInfo[] 
			{ 
				new FieldValueInfo { Code = "A", Name = "aorist", SimilarValues = new int[] { 93 } },
				new FieldValueInfo { Code = "F", Name = "future", SimilarValues = new int[] { 94 } },
				new FieldValueInfo { Code = "I", Name = "imperfect", SimilarValues = new int[] { 49 } },
				new FieldValueInfo { Code = "L", Name = "pluperfect", SimilarValues = new int[] { 95 } },
				new FieldValueInfo { Code = "P", Name = "present", SimilarValues = new int[] { 96 } },
				new FieldValueInfo { Code = "R", Name = "perfect", SimilarValues = new int[] { 97 } }
			};

			afki[7].Name = "voice";
			afki[7].Values = new FieldValueInfo[] 
			{ 
				new FieldValueInfo { Code = "A", Name = "active", SimilarValues = new int[] { 98 } },
				new FieldValueInfo { Code = "D", Name = "middle-deponent", SimilarValues = new int[] { 99 } },
				new FieldValueInfo { Code = "E", Name = "middle-passive", SimilarValues = new int[] { 100 } },
				new FieldValueInfo { Code = "M", Name = "middle", SimilarValues = new int[] { 101 } },
				new FieldValueInfo { Code = "N", Name = "middle-passive-deponent", SimilarValues = new int[] { 102 } },
				new FieldValueInfo { Code = "O", Name = "passive-deponent", SimilarValues = new int[] { 103 } },
				new FieldValueInfo { Code = "P", Name = "passive", SimilarValues = new int[] { 104 } }
			};

			// Adverb is coded here as an adjective subcategory rather than as a separate part of
			// speech.
			afki[8].Name = "adj-subcat";
			afki[8].Values = new FieldValueInfo[] 
			{ 
				new FieldValueInfo { Code = "B", Name = "adverb", SimilarValues = new int[] { 0 } },
				new FieldValueInfo { Code = "P", Name = "pronominal", SimilarValues = new int[] { 24 } }
			};

			afki[9].Name = "adj-type";
			afki[9].Values = new FieldValueInfo[] 
			{ 
				new FieldValueInfo { Code = "C", Name = "cardinal", SimilarValues = new int[] { 68 } },
				new FieldValueInfo { Code = "D", Name = "demonstrative", SimilarValues = new int[] { 69 } },
				new FieldValueInfo { Code = "I", Name = "indefinite", SimilarValues = new int[] { 70 } },
				new FieldValueInfo { Code = "M", Name = "comparative", SimilarValues = new int[] { 71 } },
				new FieldValueInfo { Code = "O", Name = "ordinal", SimilarValues = new int[] { 72 } },
				new FieldValueInfo { Code = "R", Name = "relative", SimilarValues = new int[] { 73 } },
				new FieldValueInfo { Code = "S", Name = "superlative", SimilarValues = new int[] { 74 } },
				new FieldValueInfo { Code = "T", Name = "interrogative", SimilarValues = new int[] { 1 } }
			};

			// None of these three values sets SimilarValues. The same holds for "sentence" and
			// "verbal" under part-subcat.
			afki[10].Name = "conj-subcat";
			afki[10].Values = new FieldValueInfo[] 
			{ 
				new FieldValueInfo { Code = "C", Name = "coordinating" },
				new FieldValueInfo { Code = "H", Name = "superordinating" },
				new FieldValueInfo { Code = "S", Name = "subordinating" }
			};

			// "T" here carries the same SimilarValues as "T" under adj-type, linking the two
			// interrogative values.
			afki[11].Name = "part-subcat";
			afki[11].Values = new FieldValueInfo[] 
			{ 
				new FieldValueInfo { Code = "N", Name = "negative", SimilarValues = new int[] { 88 } },
				new FieldValueInfo { Code = "S", Name = "sentence" },
				new FieldValueInfo { Code = "T", Name = "interrogative", SimilarValues = new int[] { 1 } },
				new FieldValueInfo { Code = "V", Name = "verbal" }
			};

			#endregion

			// Both tables are handed to the base class first, so they are in place when Initialize
			// runs next.
			SetPartsOfSpeechAndFieldKinds(aposi, afki);

			Initialize();
		}
	}
}
