/*
 * Defines the Hebrew morphology tag set for the base morphology data type, registered under the
 * name "sesb-morph+he" with the language "he". Callers go through Create, which accepts only that
 * exact name and builds an instance through the private constructor. The constructor builds two
 * literal tables, one of parts of speech and one of field kinds with their coded values. It hands
 * both to SetPartsOfSpeechAndFieldKinds and only then calls Initialize. Further behavior lives in
 * MorphSesbDataTypeBase, and this class holds no fields beyond the name constant.
 */
namespace Sytato.DataTypes.Morph
{
	/// <summary>
	/// Morphology data type for Hebrew.
	/// </summary>
	internal sealed class HebrewMorphologySesbDataType : MorphSesbDataTypeBase
	{
		/// <summary>
		/// Serves both as the only name Create accepts and as the name passed to the base
		/// constructor, so the accepted name and the name given to the base cannot differ.
		/// </summary>
		private const string c_strName = "sesb-morph+he";

		#region Factory Method

		/// <summary>
		/// Factory entry point with a (manager, name) signature. It checks the requested name and,
		/// if it matches, returns a new instance; nothing is cached between calls.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// The C# string != operator compares ordinally and case-sensitively, so
			// "Sesb-Morph+he" or a name with extra spaces throws ArgumentException. A null name
			// also throws, since null never equals the constant.
			if (strName != c_strName)
				throw new System.ArgumentException("strName");

			// Each successful call yields a distinct object, so two calls with the valid name
			// return two separate instances.
			return new HebrewMorphologySesbDataType();
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Being private, this constructor can be reached from outside the class only through
		/// Create. The base receives the shared name and a LanguageName for "he" before any of the
		/// tables below are built.
		/// </summary>
		private HebrewMorphologySesbDataType()
			: base(c_strName, new Sytato.Utility.LanguageName("he"))
		{
			#region Part of Speech Initialization

			// Twelve parts of speech, each with a single uppercase letter as Code, a Name, the
			// ordered list of field kinds for that part of speech, and SimilarValues. Every string
			// in a FieldKinds list matches a Name defined in the fieldKinds array below, so
			// renaming a field kind means changing both places. Article, conjunction, adverb and
			// negative list no field kinds. Every other entry ends its list with suffix-person,
			// suffix-gender and suffix-number.
			MorphDataType.PartOfSpeechInfo[] partsOfSpeech = new MorphDataType.PartOfSpeechInfo[]
			{
				new MorphDataType.PartOfSpeechInfo
				{
					// The codes in this array are all distinct: A, C, D, G, I, J, N, P, R, S, V,
					// X. Each entry sets one integer in SimilarValues except the suffix entry,
					// which sets none and is the only one marked IsSecondary. The suffix entry
					// lists exactly the three suffix kinds that are flagged IsSecondary below.
					Code = "A",
					Name = "article",
					FieldKinds = new string[]
					{
					},
					SimilarValues = new int[]
					{
						60
					}
				}
				,
				new MorphDataType.PartOfSpeechInfo
				{
					Code = "C",
					Name = "conjunction",
					FieldKinds = new string[]
					{
					},
					SimilarValues = new int[]
					{
						3
					}
				}
				,
				new MorphDataType.PartOfSpeechInfo
				{
					Code = "D",
					Name = "adverb",
					FieldKinds = new string[]
					{
					},
					SimilarValues = new int[]
					{
						0
					}
				}
				,
				new MorphDataType.PartOfSpeechInfo
				{
					Code = "G",
					Name = "negative",
					FieldKinds = new string[]
					{
					},
					SimilarValues = new int[]
					{
						2
					}
				}
				,
				new MorphDataType.PartOfSpeechInfo
				{
					Code = "I",
					Name = "interrogative",
					FieldKinds = new string[]
					{
						"suffix-person"
						, "suffix-gender"
						, "suffix-number"
					},
					SimilarValues = new int[]
					{
						1
					}
				}
				,
				new MorphDataType.PartOfSpeechInfo
				{
					Code = "J",
					Name = "adjective",
					FieldKinds = new string[]
					{
						"gender"
						, "number"
						, "state"
						, "suffix-person"
						, "suffix-gender"
						, "suffix-number"
					},
					SimilarValues = new int[]
					{
						9
					}
				}
				,
				new MorphDataType.PartOfSpeechInfo
				{
					Code = "N",
					Name = "noun",
					FieldKinds = new string[]
					{
						"noun-type"
						, "gender"
						, "number"
						, "state"
						, "suffix-person"
						, "suffix-gender"
						, "suffix-number"
					},
					SimilarValues = new int[]
					{
						5
					}
				}
				,
				new MorphDataType.PartOfSpeechInfo
				{
					Code = "P",
					Name = "preposition",
					FieldKinds = new string[]
					{
						"suffix-person"
						, "suffix-gender"
						, "suffix-number"
					},
					SimilarValues = new int[]
					{
						22
					}
				}
				,
				new MorphDataType.PartOfSpeechInfo
				{
					Code = "R",
					Name = "pronoun",
					FieldKinds = new string[]
					{
						"pronoun-type"
						, "person"
						, "gender"
						, "number"
						, "state"
						, "suffix-person"
						, "suffix-gender"
						, "suffix-number"
					},
					SimilarValues = new int[]
					{
						24
					}
				}
				,
				new MorphDataType.PartOfSpeechInfo
				{
					Code = "S",
					Name = "suffix",
					IsSecondary = true,
					FieldKinds = new string[]
					{
						"suffix-person"
						, "suffix-gender"
						, "suffix-number"
					}
				}
				,
				new MorphDataType.PartOfSpeechInfo
				{
					Code = "V",
					Name = "verb",
					FieldKinds = new string[]
					{
						"stem"
						, "tense"
						, "person"
						, "gender"
						, "number"
						, "state"
						, "mood"
						, "suffix-person"
						, "suffix-gender"
						, "suffix-number"
					},
					SimilarValues = new int[]
					{
						31
					}
				}
				,
				new MorphDataType.PartOfSpeechInfo
				{
					Code = "X",
					Name = "interjection",
					FieldKinds = new string[]
					{
						"suffix-person"
						, "suffix-gender"
						, "suffix-number"
					},
					SimilarValues = new int[]
					{
						61
					}
				}
			};

			#endregion

			#region Field Kind and Value Initialization

			// Twelve field kinds, each a Name plus the coded values it may take. Codes are unique
			// only within one kind. "U" occurs in gender, number, person and all three suffix
			// kinds, and "D" occurs in number, state, pronoun-type and suffix-number. A code
			// therefore only identifies a value together with the kind it belongs to.
			MorphDataType.FieldKindInfo[] fieldKinds = new MorphDataType.FieldKindInfo[]
			{
				new MorphDataType.FieldKindInfo
				{
					// Only the noun part of speech lists noun-type. Its codes C and P reappear
					// elsewhere with other meanings, for example construct in state and plural in
					// number.
					Name = "noun-type",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo
						{
							Code = "C",
							Name = "common",
							SimilarValues = new int[]
							{
								6
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "P",
							Name = "proper",
							SimilarValues = new int[]
							{
								7
							}
						}
					}
				}
				,
				new MorphDataType.FieldKindInfo
				{
					Name = "gender",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo
						{
							// Gender is listed by adjective, noun, pronoun and verb. Its codes F,
							// M and U are mirrored by suffix-gender, which carries different
							// SimilarValues numbers.
							Code = "F",
							Name = "feminine",
							SimilarValues = new int[]
							{
								16
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "M",
							Name = "masculine",
							SimilarValues = new int[]
							{
								17
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "U",
							Name = "unmarked-gender",
							SimilarValues = new int[]
							{
								153
							}
						}
					}
				}
				,
				new MorphDataType.FieldKindInfo
				{
					Name = "number",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo
						{
							// Number has four values, and unmarked-number is the only one without
							// SimilarValues. Suffix-number below follows the same pattern.
							Code = "D",
							Name = "dual",
							SimilarValues = new int[]
							{
								12
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "P",
							Name = "plural",
							SimilarValues = new int[]
							{
								13
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "S",
							Name = "singular",
							SimilarValues = new int[]
							{
								14
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "U",
							Name = "unmarked-number"
						}
					}
				}
				,
				new MorphDataType.FieldKindInfo
				{
					Name = "state",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo
						{
							// State is listed by adjective, noun, pronoun and verb. In those lists
							// it follows gender and number.
							Code = "A",
							Name = "absolute",
							SimilarValues = new int[]
							{
								19
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "C",
							Name = "construct",
							SimilarValues = new int[]
							{
								18
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "D",
							Name = "determined",
							SimilarValues = new int[]
							{
								62
							}
						}
					}
				}
				,
				new MorphDataType.FieldKindInfo
				{
					Name = "pronoun-type",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo
						{
							// Only the pronoun part of speech lists pronoun-type. The
							// interrogative value carries SimilarValues 1, the same number as the
							// interrogative part of speech above.
							Code = "D",
							Name = "demonstrative",
							SimilarValues = new int[]
							{
								26
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "I",
							Name = "interrogative",
							SimilarValues = new int[]
							{
								1
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "P",
							Name = "personal",
							SimilarValues = new int[]
							{
								27
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "S",
							Name = "suffixed",
							SimilarValues = new int[]
							{
								25
							}
						}
					}
				}
				,
				new MorphDataType.FieldKindInfo
				{
					Name = "person",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo
						{
							// Person codes are digits rather than letters, and only pronoun and
							// verb list this kind. The unmarked value U sets no SimilarValues.
							Code = "1",
							Name = "first-person",
							SimilarValues = new int[]
							{
								28
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "2",
							Name = "second-person",
							SimilarValues = new int[]
							{
								29
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "3",
							Name = "third-person",
							SimilarValues = new int[]
							{
								30
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "U",
							Name = "unmarked-person"
						}
					}
				}
				,
				new MorphDataType.FieldKindInfo
				{
					Name = "stem",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo
						{
							// Stem codes are single lowercase letters running from a to v in
							// alphabetical order, with j not used, and only the verb lists stem.
							// The letters a and c also occur under tense, where they name
							// different values.
							Code = "a",
							Name = "qal",
							SimilarValues = new int[]
							{
								32
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "b",
							Name = "piel",
							SimilarValues = new int[]
							{
								35
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "c",
							Name = "hifil",
							SimilarValues = new int[]
							{
								37
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "d",
							Name = "nifal",
							SimilarValues = new int[]
							{
								34
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "e",
							Name = "pual",
							SimilarValues = new int[]
							{
								36
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "f",
							Name = "hafel",
							SimilarValues = new int[]
							{
								66
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "g",
							Name = "hitpael",
							SimilarValues = new int[]
							{
								39
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "h",
							Name = "hitpeel",
							SimilarValues = new int[]
							{
								116
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "i",
							Name = "hofal",
							SimilarValues = new int[]
							{
								38
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "k",
							Name = "hishtafel",
							SimilarValues = new int[]
							{
								121
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "l",
							Name = "hotpaal",
							SimilarValues = new int[]
							{
								149
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "m",
							Name = "nitpael",
							SimilarValues = new int[]
							{
								142
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "n",
							Name = "etpaal",
							SimilarValues = new int[]
							{
								43
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "o",
							Name = "tifal",
							SimilarValues = new int[]
							{
								42
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "p",
							Name = "afel",
							SimilarValues = new int[]
							{
								40
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "q",
							Name = "shafel",
							SimilarValues = new int[]
							{
								41
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "r",
							Name = "peal",
							SimilarValues = new int[]
							{
								64
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "s",
							Name = "pael",
							SimilarValues = new int[]
							{
								65
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "t",
							Name = "peil",
							SimilarValues = new int[]
							{
								114
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "u",
							Name = "hitpaal",
							SimilarValues = new int[]
							{
								118
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "v",
							Name = "etpeel",
							SimilarValues = new int[]
							{
								67
							}
						}
					}
				}
				,
				new MorphDataType.FieldKindInfo
				{
					Name = "tense",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo
						{
							// Tense mixes lowercase codes (a, c, w) with uppercase ones. The pair
							// w and W differ only in case, and only those two set
							// IsCodeCaseSensitive. No other code in this kind collides with
							// another when case is ignored.
							Code = "a",
							Name = "infinitive-absolute",
							SimilarValues = new int[]
							{
								56
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "c",
							Name = "infinitive-construct",
							SimilarValues = new int[]
							{
								58
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "I",
							Name = "imperfect",
							SimilarValues = new int[]
							{
								49
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "M",
							Name = "imperative",
							SimilarValues = new int[]
							{
								54
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "P",
							Name = "perfect",
							SimilarValues = new int[]
							{
								97
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "R",
							Name = "participle",
							SimilarValues = new int[]
							{
								57
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "S",
							Name = "passive-participle",
							SimilarValues = new int[]
							{
								122
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "w",
							IsCodeCaseSensitive = true,
							Name = "weyiqtol",
							SimilarValues = new int[]
							{
								52
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "W",
							IsCodeCaseSensitive = true,
							Name = "wayyiqtol",
							SimilarValues = new int[]
							{
								123
							}
						}
					}
				}
				,
				new MorphDataType.FieldKindInfo
				{
					Name = "mood",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo
						{
							// Mood has two lowercase values, c and j, and only the verb lists it,
							// after state and before the suffix kinds. The same letter c also
							// names infinitive-construct under tense.
							Code = "c",
							Name = "cohortative",
							SimilarValues = new int[]
							{
								53
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "j",
							Name = "jussive",
							SimilarValues = new int[]
							{
								55
							}
						}
					}
				}
				,
				new MorphDataType.FieldKindInfo
				{
					Name = "suffix-person",
					IsSecondary = true,
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo
						{
							// Suffix-person and the two kinds after it are each flagged
							// IsSecondary. Like person it uses digit codes, but here the unmarked
							// value U does carry SimilarValues.
							Code = "1",
							Name = "suffix-first-person",
							SimilarValues = new int[]
							{
								154
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "2",
							Name = "suffix-second-person",
							SimilarValues = new int[]
							{
								155
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "3",
							Name = "suffix-third-person",
							SimilarValues = new int[]
							{
								156
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "U",
							Name = "suffix-unmarked-person",
							SimilarValues = new int[]
							{
								164
							}
						}
					}
				}
				,
				new MorphDataType.FieldKindInfo
				{
					Name = "suffix-gender",
					IsSecondary = true,
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo
						{
							// The codes match gender's F, M and U, while every SimilarValues
							// number differs from its gender counterpart. Any code lookup
							// therefore has to distinguish gender from suffix-gender.
							Code = "F",
							Name = "suffix-feminine",
							SimilarValues = new int[]
							{
								159
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "M",
							Name = "suffix-masculine",
							SimilarValues = new int[]
							{
								160
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "U",
							Name = "suffix-unmarked-gender",
							SimilarValues = new int[]
							{
								157
							}
						}
					}
				}
				,
				new MorphDataType.FieldKindInfo
				{
					Name = "suffix-number",
					IsSecondary = true,
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo
						{
							// The codes mirror number's D, P, S and U. As in number, the unmarked
							// value sets no SimilarValues.
							Code = "D",
							Name = "suffix-dual",
							SimilarValues = new int[]
							{
								161
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "P",
							Name = "suffix-plural",
							SimilarValues = new int[]
							{
								162
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "S",
							Name = "suffix-singular",
							SimilarValues = new int[]
							{
								163
							}
						}
						,
						new MorphDataType.FieldValueInfo
						{
							Code = "U",
							Name = "suffix-unmarked-number"
						}
					}
				}
			};

			#endregion

			// Both tables are handed to the base in one call, after every entry has been built.
			// The field kind names referenced by the parts of speech are all present in the second
			// table at that point.
			SetPartsOfSpeechAndFieldKinds(partsOfSpeech, fieldKinds);

			// Initialize runs last, after the name, the language and both tables have reached the
			// base, so whatever it does sees the complete tables. Any step added to this
			// constructor after this call would run after initialization.
			Initialize();
		}

		#endregion Constructor
	}
}
