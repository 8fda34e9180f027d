/*
 * Defines the "wivu-morph" morphology data type. A factory rejects any other name, and a private
 * constructor builds two lookup tables. The first holds eleven parts of speech, each naming the
 * field kinds it carries. The second holds eleven field kinds, each listing its coded values. Both
 * tables go to the base class, which is then initialized. Parts of speech refer to field kinds
 * only by name string, and every such name appears as a Name in the field kind table. The
 * constructor is private, so instances come only through Create.
 */
namespace Sytato.DataTypes.Morph
{
	using Sytato.Utility;

	/// <summary>
	/// Standard Bible Hebrew and Aramaic morphology data type.
	/// </summary>
	internal sealed class HebrewAramaicMorphologyWivuDataType : MorphWivuDataTypeBase
	{
		#region Constants

		/// <summary>
		/// The name of this data type.
		/// </summary>
		private const string c_strName = "wivu-morph";

		#endregion

		#region Factory

		/// <summary>
		/// Creates an instance of this data type.
		/// </summary>
		/// <param name="dtm">Data type manager creating this data type. Not used.</param>
		/// <param name="strName">The name of the data type which must be "wivu-morph".</param>
		/// <returns>An instance of this data type or throws if the name is invalid.</returns>
		public static DataType Create(
			DataTypeManager dtm,
			string strName)
		{
			// The comparison is ordinal and case-sensitive, so a name differing only in letter
			// case is rejected, as are null and empty names. The dtm argument is never read.
			if (strName != c_strName)
			{
				throw new System.ArgumentException("strName");
			}

			// Each successful call builds a new instance with freshly built tables. Nothing is
			// cached here.
			return new HebrewAramaicMorphologyWivuDataType();
		}

		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Construct to initialize the data used to interpret the morphology codes.
		/// </summary>
		private HebrewAramaicMorphologyWivuDataType() : base(c_strName, new LanguageName("")) // No language for now
		{
			#region Part of speech info

			// Each entry pairs a one-letter part-of-speech code with a name and the ordered list
			// of field kind names it uses. Empty arrays mark parts of speech that carry no further
			// fields: article, adverb, negative, interrogative and interjection.
			MorphDataType.PartOfSpeechInfo[] posi = new MorphDataType.PartOfSpeechInfo[]
			{
				new MorphDataType.PartOfSpeechInfo()
				{
					Code = "A",
					Name = "article",
					FieldKinds = new string[0]
				},

				new MorphDataType.PartOfSpeechInfo()
				{
					Code = "C",
					Name = "conjunction",
					FieldKinds = new string[]
					{
						"conjunction-type",
					}
				},

				new MorphDataType.PartOfSpeechInfo()
				{
					Code = "D",
					Name = "adverb",
					FieldKinds = new string[0]
				},

				new MorphDataType.PartOfSpeechInfo()
				{
					Code = "G",
					Name = "negative",
					FieldKinds = new string[0]
				},

				new MorphDataType.PartOfSpeechInfo()
				{
					Code = "I",
					Name = "interrogative",
					FieldKinds = new string[0]
				},

				new MorphDataType.PartOfSpeechInfo()
				{
					Code = "J",
					Name = "adjective",
					FieldKinds = new string[]
					{
						"gender",
						"number",
						"state"
					}
				},

				new MorphDataType.PartOfSpeechInfo()
				{
					Code = "N",
					Name = "noun",
					FieldKinds = new string[]
					{
						"noun-type",
						"gender",
						"number",
						"state"
					}
				},

				new MorphDataType.PartOfSpeechInfo()
				{
					Code = "P",
					Name = "preposition",
					FieldKinds = new string[]
					{
						"preposition-type",
					}
				},

				new MorphDataType.PartOfSpeechInfo()
				{
					Code = "R",
					Name = "pronoun",
					FieldKinds = new string[]
					{
						"pronoun-type",
						"person",
						"gender",
						"number",
						"state"
					}
				},

				new MorphDataType.PartOfSpeechInfo()
				{
					Code = "V",
					Name = "verb",
					FieldKinds = new string[]
					{
						"stem",
						"tense",
						"person",
						"gender",
						"number",
						"state",
						"mood"
					}
				},

				new MorphDataType.PartOfSpeechInfo()
				{
					Code = "X", // Because "I" was used for "interrogative".
					Name = "interjection",
					FieldKinds = new string[0]
				}
			};

			#endregion

			#region Field kind info

			// Each field kind lists the codes allowed for it. Letters are reused across kinds with
			// different meanings: "C" is common in noun-type, construct in state and cohortative
			// in mood. A code therefore only has meaning together with the kind it belongs to.
			MorphDataType.FieldKindInfo[] fki = new MorphDataType.FieldKindInfo[]
			{
				new MorphDataType.FieldKindInfo()
				{
					// The noun-type field kind is used only by the noun entry, as its first field
					// kind.
					Name = "noun-type",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo()
						{
							Code = "C",
							Name = "common"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "P",
							Name = "proper"
						}
					}
				},

				new MorphDataType.FieldKindInfo()
				{
					Name = "gender",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo()
						{
							// Gender is shared by adjective, noun, pronoun and verb, and only
							// feminine and masculine values are defined for it.
							Code = "F",
							Name = "feminine"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "M",
							Name = "masculine"
						}
					}
				},

				new MorphDataType.FieldKindInfo()
				{
					Name = "number",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo()
						{
							// Number offers dual besides plural and singular. It is used by the
							// same four parts of speech as gender.
							Code = "D",
							Name = "dual"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "P",
							Name = "plural"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "S",
							Name = "singular"
						}
					}
				},

				new MorphDataType.FieldKindInfo()
				{
					Name = "state",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo()
						{
							// State is the last field kind of adjective, noun and pronoun, but the
							// verb lists mood after it.
							Code = "A",
							Name = "absolute"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "C",
							Name = "construct"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "D",
							Name = "determined"
						}
					}
				},

				new MorphDataType.FieldKindInfo()
				{
					Name = "pronoun-type",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo()
						{
							// Here "I" means an interrogative pronoun type. It is distinct from
							// the part-of-speech code "I", which names the interrogative part of
							// speech itself.
							Code = "D",
							Name = "demonstrative"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "I",
							Name = "interrogative"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "P",
							Name = "personal"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "S",
							Name = "suffixed"
						}
					}
				},

				new MorphDataType.FieldKindInfo()
				{
					Name = "person",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo()
						{
							// Person codes are digits rather than letters, and only pronoun and
							// verb use this field kind.
							Code = "1",
							Name = "first-person"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "2",
							Name = "second-person"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "3",
							Name = "third-person"
						}
					}
				},

				new MorphDataType.FieldKindInfo()
				{
					Name = "stem",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo()
						{
							// Stem codes are lowercase letters from "a" to "v" with "j" left out,
							// 21 values in all. Stem is the first field kind of the verb entry, so
							// a verb's stem is looked up here, for example "a" giving qal.
							Code = "a",
							Name = "qal"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "b",
							Name = "piel"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "c",
							Name = "hifil"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "d",
							Name = "nifal"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "e",
							Name = "pual"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "f",
							Name = "hafel"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "g",
							Name = "hitpael"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "h",
							Name = "hitpeel"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "i",
							Name = "hofal"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "k",
							Name = "hishtafel"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "l",
							Name = "hotpaal"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "m",
							Name = "nitpael"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "n",
							Name = "etpaal"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "o",
							Name = "tifal"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "p",
							Name = "afel"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "q",
							Name = "shafel"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "r",
							Name = "peal"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "s",
							Name = "pael"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "t",
							Name = "peil"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "u",
							Name = "hitpaal"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "v",
							Name = "etpeel"
						}
					}
				},

				new MorphDataType.FieldKindInfo()
				{
					Name = "tense",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo()
						{
							// Two tense values have codes differing only in case, "w" for weyiqtol
							// and "W" for wayyiqtol. Only those two set IsCodeCaseSensitive; the
							// other tense values leave it at its default.
							Code = "F",
							Name = "infinitive"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "I",
							Name = "imperfect"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "M",
							Name = "imperative"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "P",
							Name = "perfect"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "R",
							Name = "participle"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "S",
							Name = "passive-participle"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "w",
							Name = "weyiqtol",
							IsCodeCaseSensitive = true
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "W",
							Name = "wayyiqtol",
							IsCodeCaseSensitive = true
						}
					}
				},

				new MorphDataType.FieldKindInfo()
				{
					Name = "mood",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo()
						{
							// Mood is the last of the verb's seven field kinds, which run stem,
							// tense, person, gender, number, state, mood. For example, stem "a"
							// (qal) with tense "P" (perfect) draws one value from each of the
							// first two tables.
							Code = "C",
							Name = "cohortative"
						},

						new MorphDataType.FieldValueInfo()
						{
							Code = "J",
							Name = "jussive"
						}
					}
				},

				new MorphDataType.FieldKindInfo()
				{
					Name = "preposition-type",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo()
						{
							// The preposition type has a single value, object-marker. It is the
							// only field kind the preposition entry lists.
							Code = "O",
							Name = "object-marker"
						}
					}
				},

				new MorphDataType.FieldKindInfo()
				{
					Name = "conjunction-type",
					Values = new MorphDataType.FieldValueInfo[]
					{
						new MorphDataType.FieldValueInfo()
						{
							// The conjunction type likewise has a single value, relative. It is
							// the only field kind listed by the conjunction entry.
							Code = "R",
							Name = "relative"
						}
					}
				}
			};

			#endregion

			// Wire up the morphology info with its support information and initialize.
			this.SetPartsOfSpeechAndFieldKinds(posi, fki);
			// Initialize runs only after both tables have been handed to
			// SetPartsOfSpeechAndFieldKinds, so it sees the finished part-of-speech and field kind
			// data.
			this.Initialize();
		}

		#endregion
	}
}
