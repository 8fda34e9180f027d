/*
 * Defines the Syriac morphology data type registered under the name "s3morph" as two tables:
 * part-of-speech codes, each listing the field kinds it may carry, and field kinds with their
 * value codes. Create is the only way to get an instance. The private constructor builds both
 * tables, hands them to the base with SetPartsOfSpeechAndFieldKinds and then calls Initialize.
 * FixCodes, overridden from the base, rewrites the particle letter in secondary code strings to
 * the prefix letter.
 */
using System;

using Sytato.Utility;

namespace Sytato.DataTypes.Morph
{
	// Corresponds to s3morph.  s3morph refers to the syriac 3-letter language code (syr) for Syriac and Morph for Morphology.
	internal sealed class SyriacMorphologySedraDataType : MorphDataType
	{
		const string c_strName = "s3morph";	// Vital for backwards compatibility with unpackaged morphology (notes, etc.). Never change.

		#region Public Methods

		/// <summary>
		/// Factory matched by name. Any string other than exactly "s3morph" throws
		/// ArgumentException; the comparison is the ordinal string operator, so "S3Morph" is
		/// rejected. Each successful call builds a new instance with freshly built tables.
		/// </summary>
		public static DataType Create( DataTypeManager dtm, string strName ) {
			// A null name also fails this test and throws, because null != "s3morph" is true.
			if ( strName != c_strName )
				throw new ArgumentException( "strName" );

			// The constructor is private, so this factory is the only route to an instance.
			return new SyriacMorphologySedraDataType();
		}

		#endregion
		#region Protected Methods

		/// <summary>
		/// Only the secondary code is rewritten; strBase and strError are left exactly as passed
		/// in. 'F' is the secondary prefix entry in the parts-of-speech table below, while 'P'
		/// there is the non-secondary particle. Replace changes every upper-case 'P' in the string,
		/// not just a leading one, and leaves lower-case 'p' alone, so "P" becomes "F" and "Pp"
		/// becomes "Fp".
		/// </summary>
		protected override void FixCodes( ref string strBase, ref string strSecondary, ref string strError ) {
			// Null or empty secondary codes are skipped, which also keeps Replace from being
			// called on a null string.
			if (! string.IsNullOrEmpty(strSecondary))
				strSecondary = strSecondary.Replace('P','F'); // particle --> prefix:  required for "encodings 2.1 tags"
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// Passes the fixed name, the short "s3" string and the "syr" language to the base. The two
		/// local tables below are the whole definition of this type and are built anew for each
		/// instance.
		/// </summary>
		SyriacMorphologySedraDataType()
			: base( c_strName, "s3", new LanguageName( "syr" ) ) {

			// Each entry maps a part-of-speech code to the field kinds it may carry; every name in
			// a FieldKinds list appears in rgFieldKinds below, in the same relative order. Entries
			// marked IsSecondary (D, E, F, R, S, T, Y) carry only the secondary kinds they
			// introduce, for example S with the three suffix kinds. Every non-secondary entry ends
			// with all nine secondary kinds. Case flags follow a twin rule: a/A, d/D, n/N, p/P,
			// s/S, t/T and v/V are flagged, while i, j, x, E, F, R and Y have no other-case twin
			// and are not.
			PartOfSpeechInfo[] rgPartsOfSpeech = new PartOfSpeechInfo[] {
				new PartOfSpeechInfo { Code = "a",  Name = "adjective",			IsCodeCaseSensitive = true, FieldKinds = new string[]
					{   "gender", "number", "state", "suffix-gender", "suffix-person", "suffix-number", 
					    "ending-type", "prefix-type", "seyame-type", "enclitic-type", "derivation-stem", "radical-type"  } },
				new PartOfSpeechInfo { Code = "A",  Name = "adverb",				IsCodeCaseSensitive = true, FieldKinds = new string[]
					{   "gender", "number", "state", "suffix-gender", "suffix-person", "suffix-number", 
					    "ending-type", "prefix-type", "seyame-type", "enclitic-type", "derivation-stem", "radical-type"  } },
				new PartOfSpeechInfo { Code = "d",  Name = "denominative",		IsCodeCaseSensitive = true, FieldKinds = new string[]
					{   "stem", "aspect", "gender", "person", "number", "state", "suffix-gender", "suffix-person", "suffix-number",
						"ending-type", "prefix-type", "seyame-type", "enclitic-type", "derivation-stem", "radical-type"  } },
				new PartOfSpeechInfo { Code = "D",  Name = "derivation",		IsCodeCaseSensitive = true, IsSecondary = true, FieldKinds = new string[]
					{ "derivation-stem" } },
				new PartOfSpeechInfo { Code = "E",  Name = "ending",											IsSecondary = true, FieldKinds = new string[]
					{ "ending-type" } },
				new PartOfSpeechInfo { Code = "F",  Name = "prefix",											IsSecondary = true, FieldKinds = new string[]
					{ "prefix-type" } },
				new PartOfSpeechInfo { Code = "i",  Name = "idiom",                         FieldKinds = new string[]
					{   "gender", "number", "state", "suffix-gender", "suffix-person", "suffix-number", 
					    "ending-type", "prefix-type", "seyame-type", "enclitic-type", "derivation-stem", "radical-type"  } },
				new PartOfSpeechInfo { Code = "j",  Name = "particle-adjective",            FieldKinds = new string[]
					{   "stem", "aspect", "gender", "person", "number", "state", "suffix-gender", "suffix-person", "suffix-number",
						"ending-type", "prefix-type", "seyame-type", "enclitic-type", "derivation-stem", "radical-type"  } },
				new PartOfSpeechInfo { Code = "n",  Name = "noun",				IsCodeCaseSensitive = true, FieldKinds = new string[]
					{   "gender", "number", "state", "suffix-gender", "suffix-person", "suffix-number", 
					    "ending-type", "prefix-type", "seyame-type", "enclitic-type", "derivation-stem", "radical-type"   } },
				new PartOfSpeechInfo { Code = "N",  Name = "proper-noun",		IsCodeCaseSensitive = true, FieldKinds = new string[]
					{   "gender", "number", "state", "suffix-gender", "suffix-person", "suffix-number", 
					    "ending-type", "prefix-type", "seyame-type", "enclitic-type", "derivation-stem", "radical-type"   } },
				new PartOfSpeechInfo { Code = "p",  Name = "pronoun",			IsCodeCaseSensitive = true, FieldKinds = new string[]
					{ "gender", "person", "number", "state", "suffix-gender", "suffix-person", "suffix-number",
					    "ending-type", "prefix-type", "seyame-type", "enclitic-type", "derivation-stem", "radical-type"  } },
				new PartOfSpeechInfo { Code = "P",  Name = "particle",			IsCodeCaseSensitive = true, FieldKinds = new string[]
					{ "stem", "aspect", "gender", "person", "number", "state", "suffix-gender", "suffix-person", "suffix-number",
						"ending-type", "prefix-type", "seyame-type", "enclitic-type", "derivation-stem", "radical-type"  } },
				new PartOfSpeechInfo { Code = "R",  Name = "radical",											IsSecondary = true, FieldKinds = new string[]
					{ "radical-type" } },
				new PartOfSpeechInfo { Code = "s",  Name = "substantive",		IsCodeCaseSensitive = true, FieldKinds = new string[]
					{   "suffix-gender", "suffix-person", "suffix-number", "ending-type", "prefix-type", "seyame-type", "enclitic-type", "derivation-stem",
						"radical-type"   } },
				new PartOfSpeechInfo { Code = "S",  Name = "suffix",            IsCodeCaseSensitive = true, IsSecondary = true, FieldKinds = new string[]
					{ "suffix-gender", "suffix-person", "suffix-number" } },
				new PartOfSpeechInfo { Code = "t",  Name = "adjective-of-place",IsCodeCaseSensitive = true, FieldKinds = new string[]
					{ "stem", "aspect", "gender", "person", "number", "state", "suffix-gender", "suffix-person", "suffix-number",
						"ending-type", "prefix-type", "seyame-type", "enclitic-type", "derivation-stem", "radical-type"  } },
				new PartOfSpeechInfo { Code = "T",  Name = "enclitic",			IsCodeCaseSensitive = true, IsSecondary = true, FieldKinds = new string[]
					{ "enclitic-type" } },
				new PartOfSpeechInfo { Code = "v",  Name = "verb",				IsCodeCaseSensitive = true, FieldKinds = new string[]
					{   "stem", "aspect", "gender", "person", "number", "state", "suffix-gender", "suffix-person", "suffix-number",
						"ending-type", "prefix-type", "seyame-type", "enclitic-type", "derivation-stem", "radical-type"  } },
				new PartOfSpeechInfo { Code = "V",  Name = "adverb-with-aiyt",	IsCodeCaseSensitive = true, FieldKinds = new string[]
					{   "suffix-gender", "suffix-person", "suffix-number", 
					    "ending-type", "prefix-type", "seyame-type", "enclitic-type", "derivation-stem", "radical-type"   } },
				new PartOfSpeechInfo { Code = "x",  Name = "numeral",                       FieldKinds = new string[]
					{   "gender", "number", "state", "suffix-gender", "suffix-person", "suffix-number", 
					    "ending-type", "prefix-type", "seyame-type", "enclitic-type", "derivation-stem", "radical-type" } },
				new PartOfSpeechInfo { Code = "Y",  Name = "seyame",											IsSecondary = true, FieldKinds = new string[]
					{ "seyame-type" } }
			};

			// Defines every field kind named in the parts-of-speech lists above. The first six
			// kinds are not secondary, and the nine from suffix-gender on are IsSecondary,
			// matching the secondary parts of speech that carry them. Codes repeat across kinds:
			// "a" is peal under stem but absolute under state, and "c" is common under gender. A
			// code is therefore only meaningful together with its kind. derivation-stem reuses a
			// subset of the stem codes with identical names, for example "e" is aphel in both.
			FieldKindInfo[] rgFieldKinds = new FieldKindInfo[] {
				new FieldKindInfo {
					// Within a kind, a code is flagged IsCodeCaseSensitive exactly when its
					// other-case letter is also listed. Here a/A, b/B, c/C and f/F are flagged,
					// while "d" and the rest of the lower-case run stay unflagged because they
					// have no upper-case twin. aspect (p/P) and derivation-stem (c/C, f/F) follow
					// the same rule. Adding, say, "D" here would need "d" flagged as well to keep
					// that pattern.
					Name = "stem", 
					Values = new FieldValueInfo[] {
						new FieldValueInfo { Code = "a", IsCodeCaseSensitive = true, Name = "peal" },
						new FieldValueInfo { Code = "A", IsCodeCaseSensitive = true, Name = "taphel" },
						new FieldValueInfo { Code = "b", IsCodeCaseSensitive = true, Name = "ethpeal" },
						new FieldValueInfo { Code = "B", IsCodeCaseSensitive = true, Name = "ethaphal" },
						new FieldValueInfo { Code = "c", IsCodeCaseSensitive = true, Name = "pael" },
						new FieldValueInfo { Code = "C", IsCodeCaseSensitive = true, Name = "p-al" },
						new FieldValueInfo { Code = "d", Name = "ethpael" },
						new FieldValueInfo { Code = "e", Name = "aphel" },
						new FieldValueInfo { Code = "f", IsCodeCaseSensitive = true, Name = "ettaphal" },
						new FieldValueInfo { Code = "F", IsCodeCaseSensitive = true, Name = "ethp-al" },
						new FieldValueInfo { Code = "g", Name = "shaphel" },
						new FieldValueInfo { Code = "h", Name = "eshtaphal" },
						new FieldValueInfo { Code = "i", Name = "saphel" },
						new FieldValueInfo { Code = "j", Name = "estaphal" },
						new FieldValueInfo { Code = "k", Name = "pauel" },
						new FieldValueInfo { Code = "l", Name = "ethpaual" },
						new FieldValueInfo { Code = "m", Name = "paiel" },
						new FieldValueInfo { Code = "n", Name = "ethpaial" },
						new FieldValueInfo { Code = "o", Name = "palpal" },
						new FieldValueInfo { Code = "p", Name = "ethpalpal" },
						new FieldValueInfo { Code = "q", Name = "palpel" },
						new FieldValueInfo { Code = "r", Name = "ethpalpal2" },
						new FieldValueInfo { Code = "s", Name = "pamel" },
						new FieldValueInfo { Code = "t", Name = "ethpamal" },
						new FieldValueInfo { Code = "u", Name = "parel" },
						new FieldValueInfo { Code = "v", Name = "ethparal" },
						new FieldValueInfo { Code = "w", Name = "pali" },
						new FieldValueInfo { Code = "x", Name = "ethpali" },
						new FieldValueInfo { Code = "y", Name = "pahli" },
						new FieldValueInfo { Code = "z", Name = "ethpahli" }
					}
				},
				new FieldKindInfo { Name = "aspect", 
					Values = new FieldValueInfo[] {
						new FieldValueInfo { Code = "a", Name = "active-participle" },
						new FieldValueInfo { Code = "i", Name = "imperfect" },
						new FieldValueInfo { Code = "n", Name = "infinitive" },
						new FieldValueInfo { Code = "p", IsCodeCaseSensitive = true, Name = "perfect" },
						new FieldValueInfo { Code = "P", IsCodeCaseSensitive = true, Name = "participle" },
						new FieldValueInfo { Code = "s", Name = "passive-participle" },
						new FieldValueInfo { Code = "v", Name = "imperative" } 
					}
				},
				new FieldKindInfo { Name = "gender",
					Values = new FieldValueInfo[] {
						new FieldValueInfo { Code = "c", Name = "common" },
						new FieldValueInfo { Code = "f", Name = "feminine" },
						new FieldValueInfo { Code = "m", Name = "masculine" } 
					}
				},
				new FieldKindInfo { Name = "person",
					Values = new FieldValueInfo[] {
						new FieldValueInfo { Code = "1", Name = "first-person" },
						new FieldValueInfo { Code = "2", Name = "second-person" },
						new FieldValueInfo { Code = "3", Name = "third-person" } 
					}
				},
				new FieldKindInfo { Name = "number", 
					Values = new FieldValueInfo[] {
						new FieldValueInfo { Code = "p", Name = "plural" },
						new FieldValueInfo { Code = "s", Name = "singular" } 
					}
				},
				new FieldKindInfo { Name = "state", 
					Values = new FieldValueInfo[] {
						new FieldValueInfo { Code = "a", Name = "absolute" },
						new FieldValueInfo { Code = "c", Name = "construct" },
						new FieldValueInfo { Code = "e", Name = "emphatic" }
					}
				},
				new FieldKindInfo { Name = "suffix-gender", IsSecondary = true,
					Values = new FieldValueInfo[] {
						new FieldValueInfo { Code = "c", Name = "suffix-common" },
						new FieldValueInfo { Code = "f", Name = "suffix-feminine" },
						new FieldValueInfo { Code = "m", Name = "suffix-masculine" } 
					}
				},
				new FieldKindInfo { Name = "suffix-person", IsSecondary = true,
					Values = new FieldValueInfo[] {
						new FieldValueInfo { Code = "1", Name = "suffix-first-person" },
						new FieldValueInfo { Code = "2", Name = "suffix-second-person" },
						new FieldValueInfo { Code = "3", Name = "suffix-third-person" }
					}
				},
				new FieldKindInfo { Name = "suffix-number", IsSecondary = true,
					Values = new FieldValueInfo[] {
						new FieldValueInfo { Code = "p", Name = "suffix-plural" },
						new FieldValueInfo { Code = "s", Name = "suffix-singular" }
					}
				},
				new FieldKindInfo { Name = "ending-type", IsSecondary = true,
					Values = new FieldValueInfo[] {
						new FieldValueInfo { Code = "c", Name = "contraction" }
					}
				},
				new FieldKindInfo { Name = "prefix-type", IsSecondary = true,
					Values = new FieldValueInfo[] {
						new FieldValueInfo { Code = "a", Name = "prefix-b" },
						new FieldValueInfo { Code = "b", Name = "prefix-d" },
						new FieldValueInfo { Code = "c", Name = "prefix-l" },
						new FieldValueInfo { Code = "d", Name = "prefix-dl" },
						new FieldValueInfo { Code = "e", Name = "prefix-w" },
						new FieldValueInfo { Code = "f", Name = "prefix-bd" },
						new FieldValueInfo { Code = "g", Name = "prefix-wb" },
						new FieldValueInfo { Code = "h", Name = "prefix-db" },
						new FieldValueInfo { Code = "i", Name = "prefix-wd" },
						new FieldValueInfo { Code = "j", Name = "prefix-ld" },
						new FieldValueInfo { Code = "k", Name = "prefix-wbd" },
						new FieldValueInfo { Code = "l", Name = "prefix-wld" },
						new FieldValueInfo { Code = "m", Name = "prefix-dd" },
						new FieldValueInfo { Code = "n", Name = "prefix-wl" },
						new FieldValueInfo { Code = "o", Name = "prefix-dld" },
						new FieldValueInfo { Code = "p", Name = "prefix-wdb" },
						new FieldValueInfo { Code = "q", Name = "prefix-wdl" },
						new FieldValueInfo { Code = "r", Name = "prefix-ldl" }
					}
				},
				new FieldKindInfo { Name = "seyame-type", IsSecondary = true,
					Values = new FieldValueInfo[] {
						new FieldValueInfo { Code = "y", Name = "seyame" }
					}
				},
				new FieldKindInfo { Name = "enclitic-type", IsSecondary = true,
					Values = new FieldValueInfo[] {
						new FieldValueInfo { Code = "t", Name = "enclitic" }
					}
				},
				new FieldKindInfo { Name = "derivation-stem", IsSecondary = true,
					Values = new FieldValueInfo[] {
						new FieldValueInfo { Code = "a", Name = "peal" },
						new FieldValueInfo { Code = "b", Name = "ethpeal" },
						new FieldValueInfo { Code = "c", IsCodeCaseSensitive = true, Name = "pael" },
						new FieldValueInfo { Code = "C", IsCodeCaseSensitive = true, Name = "p-al" },
						new FieldValueInfo { Code = "d", Name = "ethpael" },
						new FieldValueInfo { Code = "e", Name = "aphel" },
						new FieldValueInfo { Code = "f", IsCodeCaseSensitive = true, Name = "ettaphal" },
						new FieldValueInfo { Code = "F", IsCodeCaseSensitive = true, Name = "ethp-al" },
						new FieldValueInfo { Code = "g", Name = "shaphel" },
						new FieldValueInfo { Code = "h", Name = "eshtaphal" },
						new FieldValueInfo { Code = "i", Name = "saphel" },
						new FieldValueInfo { Code = "j", Name = "estaphal" },
						new FieldValueInfo { Code = "o", Name = "palpal" },
						new FieldValueInfo { Code = "p", Name = "ethpalpal" }
					}
				},
				new FieldKindInfo { Name = "radical-type", IsSecondary = true,
					Values = new FieldValueInfo[] {
						new FieldValueInfo { Code = "2", Name = "bi-radical" },
						new FieldValueInfo { Code = "3", Name = "tri-radical" },
						new FieldValueInfo { Code = "4", Name = "four-radical" },
						new FieldValueInfo { Code = "5", Name = "five-radical" },
						new FieldValueInfo { Code = "6", Name = "six-radical" },
						new FieldValueInfo { Code = "c", Name = "compound-radical" }
					}
				}
			};

			// Both tables go to the base first, and Initialize is called only afterwards, as the
			// last step of construction.
			SetPartsOfSpeechAndFieldKinds( rgPartsOfSpeech, rgFieldKinds );
			Initialize();
		}

		#endregion
	}
} 
