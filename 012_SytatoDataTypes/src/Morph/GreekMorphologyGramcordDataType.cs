/*
 * Defines a Greek morphology data type registered under the name in c_strName, described by a
 * part-of-speech table and a field-kind table that map short codes to names and to groups of
 * related integer values. The private constructor builds both tables, hands them to the
 * MorphDataType base and then calls Initialize, so instances come only from Create, which accepts
 * that one name and no other. FixCodes rewrites a code string in place: it parses verb and pronoun
 * codes into fields, adds empty person and number fields to verbs that lack them or blanks an
 * empty pronoun gender, and rebuilds the string only when a field changed.
 */
using System;
using System.Collections.Generic;

using Sytato.Utility;
using Sytato.Globalization;

// ----------------------------------------------------------------

namespace Sytato.DataTypes.Morph
{
	/// <summary>
	/// Greek Morph data type.
	/// </summary>
	internal sealed class GreekMorphologyGramcordDataType : MorphDataType
	{
		/// <summary>
		/// The single name this type answers to; Create compares against it and the constructor
		/// passes it to the base, so both stay in step.
		/// </summary>
		private const string c_strName = "lls-morph+el";

		/// <summary>
		/// Only strData is rewritten here; strError is passed on to the parser, and any code whose
		/// first character is not 'V' or 'O' leaves all three arguments as they came in.
		/// </summary>
		protected override void FixCodes(ref string strData, ref string strSecondary, ref string strError)
		{
			// Requires that no secondary data comes in, since this method only ever produces a new
			// primary code.
			Verify.IsTrue(String.IsNullOrEmpty(strSecondary));

			// Reading index 0 assumes strData holds at least one character.
			char cFirstChar = strData[0];
			// Only verb and pronoun codes can need repair; every other part of speech is skipped
			// without parsing.
			if (cFirstChar == 'V' || cFirstChar == 'O')
			{
				// Tracks whether any field was altered, so the string is rebuilt only when needed
				// and an untouched code keeps its exact original text.
				bool fChanged = false;

				// Splits the code into a list of fields in which index 0 is the part of speech and
				// later indexes follow the FieldKinds order given for that part of speech in the
				// constructor.
				List<MorphDataTypeUtility.ParsedMorphField> rgFields = MorphDataTypeUtility.ShortFormParse(strData, ref strError);
				// A null result means the code could not be parsed; strData is then left
				// unchanged.
				if (rgFields != null)
				{
					// - For verb codes missing person and number, add null person and number
					// - For pronoun codes missing gender, add null gender
					//
					if (cFirstChar == 'V')
					{
						// With the part-of-speech field counted, a full finite verb has 6 fields
						// and a full participle 9, following the verb FieldKinds order person,
						// number, tense, voice, mood, gender, participle-number, case. Counts of 4
						// and 7 are exactly those two shapes without person and number.
						if (rgFields.Count == 4 || rgFields.Count == 7)
						{
							// Check if person is null and holds no person code
							//
							bool fInsert = false;
							// In a short verb code, index 1 holds whatever field comes right after
							// the part of speech, which is where person belongs in a full code.
							MorphDataTypeUtility.ParsedMorphField pmfPerson = rgFields[1];
							// Only an ordinary field is examined; a field of any other type leaves
							// fInsert false, so nothing is inserted.
							if (pmfPerson.type == MorphDataTypeUtility.MorphFieldType.Normal)
							{
								// Assume person and number are missing until a person digit turns
								// up.
								fInsert = true;
								// Any person digit 1, 2 or 3 in the field shows that person is
								// present, so the code is left as it is.
								foreach (char cPerson in pmfPerson.chars)
								{
									// These three characters match the person codes in the
									// "person" field-kind table further down.
									if (cPerson == '1' || cPerson == '2' || cPerson == '3')
									{
										// A person digit means the code already has person, so
										// nothing is inserted.
										fInsert = false;
										// One digit is enough to decide, so the remaining
										// characters need not be checked.
										break;
									}
								}
							}

							if (fInsert)
							{
								// Both inserts use index 1, so the second pushes the first right
								// and both empty fields land before the old second field, standing
								// for person and then number.
								rgFields.Insert(1, MorphDataTypeUtility.ParsedMorphFieldNone);
								rgFields.Insert(1, MorphDataTypeUtility.ParsedMorphFieldNone);
								// Marks the list for conversion back into a string further down.
								fChanged = true;
							}
						}
					}
					else if (cFirstChar == 'O')
					{
						// Only a six-field pronoun code is checked; at that length index 3 is the
						// field the code treats as gender. Codes of any other length are left
						// unchanged.
						if (rgFields.Count == 6)
						{
							// Check if gender is null
							//
							MorphDataTypeUtility.ParsedMorphField pmfGender = rgFields[3];
							// As with the verb check, only an ordinary field is examined.
							if (pmfGender.type == MorphDataTypeUtility.MorphFieldType.Normal)
							{
								// Matches an empty field, a field made of a single space, or any
								// field whose first character is an underscore. Because && binds
								// tighter than ||, the underscore test does not depend on the
								// field's length.
								if (pmfGender.chars.Length == 0 ||
									(pmfGender.chars.Length == 1 && pmfGender.chars[0] == ' ' || pmfGender.chars[0] == '_'))
								{
									// Swaps the placeholder for the empty-field marker, which
									// keeps the field count at six and the later fields in place.
									rgFields[3] = MorphDataTypeUtility.ParsedMorphFieldNone;
									fChanged = true;
								}
							}
						}
					}

					// Reached for both verbs and pronouns; when neither branch changed a field,
					// strData keeps its original text.
					if (fChanged)
					{
						// Rebuilds the code from the edited field list and overwrites the caller's
						// string through the ref parameter.
						strData = MorphDataTypeUtility.ConvertToCodes(rgFields);
					}
				}
			}
		}

		/// <summary>
		/// Factory method; the dtm argument is not used here.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// Only the exact name in c_strName is accepted; any other name is rejected, so this
			// factory cannot produce an instance under a different name.
			if (strName != c_strName)
			{
				// The exception's message is the parameter name.
				throw new ArgumentException("strName");
			}
			// The only place the private constructor is called.
			return new GreekMorphologyGramcordDataType();
		}

		/// <summary>
		/// Passes the name, the literal "lls" and the language tag "el" to the base constructor,
		/// then builds the tables below.
		/// </summary>
		private GreekMorphologyGramcordDataType()
			: base(c_strName, "lls", new LanguageName("el"))
		{
			//
			// The following code is auto generated from the tables/grammar text file
			//

			PartOfSpeechInfo[] rgPartsOfSpeech = new PartOfSpeechInfo[]
				{
					new PartOfSpeechInfo()
					{
						// Each entry pairs a part-of-speech code with a name and an ordered list
						// of field kinds. The order sets field positions after the part-of-speech
						// field: FixCodes depends on "person" and "number" coming first for "V".
						// Every field kind named here needs a matching entry in the field-kind
						// table below.
						Code = "A", Name = "article",
						FieldKinds = new string[]
						{
							"gender",
							"number",
							"case"
						},
						SimilarValues = new int[]
						{
							60
						}

					},
					new PartOfSpeechInfo()
					{
						Code = "B", Name = "adverb",
						FieldKinds = new string[]
						{
							"degree"
						},
						SimilarValues = new int[]
						{
							0
						}

					},
					new PartOfSpeechInfo()
					{
						Code = "C", Name = "conjunction",
						FieldKinds = new string[]
						{
							"conj-type-type",
							"gender",
							"number",
							"case"
						},
						SimilarValues = new int[]
						{
							3
						}

					},
					new PartOfSpeechInfo()
					{
						Code = "F", Name = "foreign-word",
						FieldKinds = new string[]
						{
							"foreign-word-type"
						},
						SimilarValues = new int[]
						{
							108
						}

					},
					new PartOfSpeechInfo()
					{
						Code = "I", Name = "interjection",
						FieldKinds = new string[]
						{
						},
						SimilarValues = new int[]
						{
							61
						}

					},
					new PartOfSpeechInfo()
					{
						Code = "J", Name = "adjective",
						FieldKinds = new string[]
						{
							"gender",
							"number",
							"case",
							"degree"
						},
						SimilarValues = new int[]
						{
							9
						}

					},
					new PartOfSpeechInfo()
					{
						Code = "M", Name = "improper-preposition",
						FieldKinds = new string[]
						{
							"case"
						},
						SimilarValues = new int[]
						{
							22
						}

					},
					new PartOfSpeechInfo()
					{
						Code = "N", Name = "noun",
						FieldKinds = new string[]
						{
							"gender",
							"number",
							"case"
						},
						SimilarValues = new int[]
						{
							5
						}

					},
					new PartOfSpeechInfo()
					{
						Code = "O", Name = "pronoun",
						FieldKinds = new string[]
						{
							"pronoun-type-type",
							"gender",
							"number",
							"case"
						},
						SimilarValues = new int[]
						{
							24
						}

					},
					new PartOfSpeechInfo()
					{
						Code = "P", Name = "preposition",
						FieldKinds = new string[]
						{
							"case"
						},
						SimilarValues = new int[]
						{
							22
						}

					},
					new PartOfSpeechInfo()
					{
						Code = "S", Name = "punctuation",
						FieldKinds = new string[]
						{
							"punctuation-type"
						},
					},
					new PartOfSpeechInfo()
					{
						Code = "T", Name = "particle",
						FieldKinds = new string[]
						{
							"particle-class"
						},
						SimilarValues = new int[]
						{
							59
						}

					},
					new PartOfSpeechInfo()
					{
						Code = "V", Name = "verb",
						FieldKinds = new string[]
						{
							"person",
							"number",
							"tense",
							"voice",
							"mood",
							"gender",
							"participle-number",
							"case"
						},
						SimilarValues = new int[]
						{
							31
						}

					}

				};


			// Each field kind lists its allowed value codes and names. Some values carry no
			// SimilarValues, and different codes can share one integer, as the two demonstrative
			// pronoun codes do.
			FieldKindInfo[] rgFieldKinds = new FieldKindInfo[]
				{
					new FieldKindInfo()
					{
						// Gender is used by articles, conjunctions, adjectives, nouns, pronouns
						// and verbs; FixCodes can leave it empty in six-field pronoun codes.
						Name = "gender",
						Values = new FieldValueInfo[]
						{
							new FieldValueInfo()
							{
								// Value codes within one field kind are distinct; the same letter
								// can mean something else in another kind, as F here and F in
								// "particle-class" show.
								Code = "F", Name = "feminine",
								SimilarValues = new int[]
								{
									80
								}
							},
							new FieldValueInfo()
							{
								Code = "M", Name = "masculine",
								SimilarValues = new int[]
								{
									81
								}
							},
							new FieldValueInfo()
							{
								Code = "N", Name = "neuter",
								SimilarValues = new int[]
								{
									82
								}
							}

						}

					},
					new FieldKindInfo()
					{
						Name = "number",
						Values = new FieldValueInfo[]
						{
							new FieldValueInfo()
							{
								// The same three codes and integers appear again under
								// "participle-number", so both fields can share one set of values.
								Code = "D", Name = "dual-number",
								SimilarValues = new int[]
								{
									131
								}
							},
							new FieldValueInfo()
							{
								Code = "P", Name = "plural",
								SimilarValues = new int[]
								{
									86
								}
							},
							new FieldValueInfo()
							{
								Code = "S", Name = "singular",
								SimilarValues = new int[]
								{
									87
								}
							}

						}

					},
					new FieldKindInfo()
					{
						Name = "case",
						Values = new FieldValueInfo[]
						{
							new FieldValueInfo()
							{
								// Case ends the field list of articles, nouns, adjectives,
								// pronouns and verbs, and is the only field of both preposition
								// kinds.
								Code = "A", Name = "accusative",
								SimilarValues = new int[]
								{
									75
								}
							},
							new FieldValueInfo()
							{
								Code = "D", Name = "dative",
								SimilarValues = new int[]
								{
									76
								}
							},
							new FieldValueInfo()
							{
								Code = "G", Name = "genitive",
								SimilarValues = new int[]
								{
									77
								}
							},
							new FieldValueInfo()
							{
								Code = "N", Name = "nominative",
								SimilarValues = new int[]
								{
									78
								}
							},
							new FieldValueInfo()
							{
								Code = "V", Name = "vocative",
								SimilarValues = new int[]
								{
									79
								}
							}

						}

					},
					new FieldKindInfo()
					{
						Name = "degree",
						Values = new FieldValueInfo[]
						{
							new FieldValueInfo()
							{
								// Degree is shared by adverbs and adjectives.
								Code = "C", Name = "comparative",
								SimilarValues = new int[]
								{
									71
								}
							},
							new FieldValueInfo()
							{
								Code = "S", Name = "superlative",
								SimilarValues = new int[]
								{
									74
								}
							},
							new FieldValueInfo()
							{
								Code = "X", Name = "nodegree",
								SimilarValues = new int[]
								{
									132
								}
							}

						}

					},
					new FieldKindInfo()
					{
						Name = "pronoun-type-type",
						Values = new FieldValueInfo[]
						{
							new FieldValueInfo()
							{
								// Pronoun types use two-character codes, and some names occur
								// twice under different codes, for example AD and DE both mean
								// demonstrative and share the same integer.
								Code = "AD", Name = "demonstrative",
								SimilarValues = new int[]
								{
									69
								}
							},
							new FieldValueInfo()
							{
								Code = "AF", Name = "indefinite",
								SimilarValues = new int[]
								{
									70
								}
							},
							new FieldValueInfo()
							{
								Code = "AG", Name = "interrogative",
								SimilarValues = new int[]
								{
									1
								}
							},
							new FieldValueInfo()
							{
								Code = "AI", Name = "intensive",
							},
							new FieldValueInfo()
							{
								Code = "CR", Name = "correlative",
								SimilarValues = new int[]
								{
									125
								}
							},
							new FieldValueInfo()
							{
								Code = "DE", Name = "demonstrative",
								SimilarValues = new int[]
								{
									69
								}
							},
							new FieldValueInfo()
							{
								Code = "IF", Name = "indefinite",
								SimilarValues = new int[]
								{
									70
								}
							},
							new FieldValueInfo()
							{
								Code = "IG", Name = "interrogative",
								SimilarValues = new int[]
								{
									1
								}
							},
							new FieldValueInfo()
							{
								Code = "IR", Name = "indefinite-relative",
							},
							new FieldValueInfo()
							{
								Code = "P1", Name = "personal-first-person",
							},
							new FieldValueInfo()
							{
								Code = "P2", Name = "personal-second-person",
							},
							new FieldValueInfo()
							{
								Code = "P3", Name = "personal-third-person",
							},
							new FieldValueInfo()
							{
								Code = "PI", Name = "intensive",
							},
							new FieldValueInfo()
							{
								Code = "RC", Name = "reciprocal",
								SimilarValues = new int[]
								{
									109
								}
							},
							new FieldValueInfo()
							{
								Code = "RR", Name = "relative",
								SimilarValues = new int[]
								{
									73
								}
							},
							new FieldValueInfo()
							{
								Code = "S1", Name = "possessive-first-person",
							},
							new FieldValueInfo()
							{
								Code = "S2", Name = "possessive-second-person",
							},
							new FieldValueInfo()
							{
								Code = "X1", Name = "reflexive-first-person",
							},
							new FieldValueInfo()
							{
								Code = "X2", Name = "reflexive-second-person",
							},
							new FieldValueInfo()
							{
								Code = "X3", Name = "reflexive-third-person",
							}

						}

					},
					new FieldKindInfo()
					{
						Name = "conj-type-type",
						Values = new FieldValueInfo[]
						{
							new FieldValueInfo()
							{
								// Conjunction types also use two-character codes; about half of
								// them carry no SimilarValues.
								Code = "CB", Name = "continuative",
							},
							new FieldValueInfo()
							{
								Code = "CC", Name = "correlative",
							},
							new FieldValueInfo()
							{
								Code = "CD", Name = "disjunctive",
								SimilarValues = new int[]
								{
									105
								}
							},
							new FieldValueInfo()
							{
								Code = "CG", Name = "interrogative",
							},
							new FieldValueInfo()
							{
								Code = "CK", Name = "copulative",
							},
							new FieldValueInfo()
							{
								Code = "CQ", Name = "inferential",
								SimilarValues = new int[]
								{
									129
								}
							},
							new FieldValueInfo()
							{
								Code = "CV", Name = "adversative",
							},
							new FieldValueInfo()
							{
								Code = "CX", Name = "explanatory",
								SimilarValues = new int[]
								{
									130
								}
							},
							new FieldValueInfo()
							{
								Code = "PD", Name = "demonstrative",
							},
							new FieldValueInfo()
							{
								Code = "PP", Name = "personal",
							},
							new FieldValueInfo()
							{
								Code = "SC", Name = "causal",
								SimilarValues = new int[]
								{
									128
								}
							},
							new FieldValueInfo()
							{
								Code = "SE", Name = "conditional",
								SimilarValues = new int[]
								{
									112
								}
							},
							new FieldValueInfo()
							{
								Code = "SF", Name = "final",
							},
							new FieldValueInfo()
							{
								Code = "SG", Name = "interrogative",
							},
							new FieldValueInfo()
							{
								Code = "SL", Name = "locational",
								SimilarValues = new int[]
								{
									107
								}
							},
							new FieldValueInfo()
							{
								Code = "SN", Name = "nominal",
							},
							new FieldValueInfo()
							{
								Code = "SP", Name = "comparative",
							},
							new FieldValueInfo()
							{
								Code = "SR", Name = "result",
								SimilarValues = new int[]
								{
									127
								}
							},
							new FieldValueInfo()
							{
								Code = "SS", Name = "concessive",
								SimilarValues = new int[]
								{
									126
								}
							},
							new FieldValueInfo()
							{
								Code = "ST", Name = "temporal",
								SimilarValues = new int[]
								{
									106
								}
							}

						}

					},
					new FieldKindInfo()
					{
						Name = "foreign-word-type",
						Values = new FieldValueInfo[]
						{
							new FieldValueInfo()
							{
								// Used only by the single field of the foreign-word part of
								// speech.
								Code = "A", Name = "aramaic",
								SimilarValues = new int[]
								{
									150
								}
							},
							new FieldValueInfo()
							{
								Code = "H", Name = "hebrew",
								SimilarValues = new int[]
								{
									151
								}
							}

						}

					},
					new FieldKindInfo()
					{
						Name = "punctuation-type",
						Values = new FieldValueInfo[]
						{
							new FieldValueInfo()
							{
								// Both punctuation values share one integer, while the punctuation
								// part of speech itself lists no SimilarValues.
								Code = "J", Name = "major-stop",
								SimilarValues = new int[]
								{
									152
								}
							},
							new FieldValueInfo()
							{
								Code = "N", Name = "minor-stop",
								SimilarValues = new int[]
								{
									152
								}
							}

						}

					},
					new FieldKindInfo()
					{
						Name = "particle-class",
						Values = new FieldValueInfo[]
						{
							new FieldValueInfo()
							{
								// Particle classes; alternating, subjective and modal carry no
								// SimilarValues.
								Code = "A", Name = "alternating",
							},
							new FieldValueInfo()
							{
								Code = "F", Name = "indefinite",
								SimilarValues = new int[]
								{
									70
								}
							},
							new FieldValueInfo()
							{
								Code = "G", Name = "interrogative",
								SimilarValues = new int[]
								{
									1
								}
							},
							new FieldValueInfo()
							{
								Code = "M", Name = "emphatic",
								SimilarValues = new int[]
								{
									124
								}
							},
							new FieldValueInfo()
							{
								Code = "N", Name = "negative",
								SimilarValues = new int[]
								{
									88
								}
							},
							new FieldValueInfo()
							{
								Code = "P", Name = "comparative",
								SimilarValues = new int[]
								{
									71
								}
							},
							new FieldValueInfo()
							{
								Code = "S", Name = "subjective",
							},
							new FieldValueInfo()
							{
								Code = "U", Name = "modal",
							}

						}

					},
					new FieldKindInfo()
					{
						Name = "person",
						Values = new FieldValueInfo[]
						{
							new FieldValueInfo()
							{
								// The codes 1, 2 and 3 are the characters FixCodes looks for when
								// it decides whether a verb code already has person.
								Code = "1", Name = "first-person",
								SimilarValues = new int[]
								{
									83
								}
							},
							new FieldValueInfo()
							{
								Code = "2", Name = "second-person",
								SimilarValues = new int[]
								{
									84
								}
							},
							new FieldValueInfo()
							{
								Code = "3", Name = "third-person",
								SimilarValues = new int[]
								{
									85
								}
							}

						}

					},
					new FieldKindInfo()
					{
						Name = "tense",
						Values = new FieldValueInfo[]
						{
							new FieldValueInfo()
							{
								// Tense codes are letters, so a tense field sitting at index 1 of
								// a short verb code never matches the person digits in FixCodes.
								Code = "A", Name = "aorist",
								SimilarValues = new int[]
								{
									93
								}
							},
							new FieldValueInfo()
							{
								Code = "F", Name = "future",
								SimilarValues = new int[]
								{
									94
								}
							},
							new FieldValueInfo()
							{
								Code = "I", Name = "imperfect",
								SimilarValues = new int[]
								{
									49
								}
							},
							new FieldValueInfo()
							{
								Code = "L", Name = "pluperfect",
								SimilarValues = new int[]
								{
									95
								}
							},
							new FieldValueInfo()
							{
								Code = "P", Name = "present",
								SimilarValues = new int[]
								{
									96
								}
							},
							new FieldValueInfo()
							{
								Code = "R", Name = "perfect",
								SimilarValues = new int[]
								{
									97
								}
							}

						}

					},
					new FieldKindInfo()
					{
						Name = "voice",
						Values = new FieldValueInfo[]
						{
							new FieldValueInfo()
							{
								// Voice follows tense in the verb field order.
								Code = "A", Name = "active",
								SimilarValues = new int[]
								{
									98
								}
							},
							new FieldValueInfo()
							{
								Code = "M", Name = "middle",
								SimilarValues = new int[]
								{
									101
								}
							},
							new FieldValueInfo()
							{
								Code = "P", Name = "passive",
								SimilarValues = new int[]
								{
									104
								}
							}

						}

					},
					new FieldKindInfo()
					{
						Name = "mood",
						Values = new FieldValueInfo[]
						{
							new FieldValueInfo()
							{
								// Mood ends the fields of a finite verb; participles go on to
								// gender, participle-number and case.
								Code = "I", Name = "indicative",
								SimilarValues = new int[]
								{
									89
								}
							},
							new FieldValueInfo()
							{
								Code = "M", Name = "imperative",
								SimilarValues = new int[]
								{
									54
								}
							},
							new FieldValueInfo()
							{
								Code = "N", Name = "infinitive",
								SimilarValues = new int[]
								{
									90
								}
							},
							new FieldValueInfo()
							{
								Code = "O", Name = "optative",
								SimilarValues = new int[]
								{
									91
								}
							},
							new FieldValueInfo()
							{
								Code = "P", Name = "participle",
								SimilarValues = new int[]
								{
									57
								}
							},
							new FieldValueInfo()
							{
								Code = "S", Name = "subjunctive",
								SimilarValues = new int[]
								{
									92
								}
							}

						}

					},
					new FieldKindInfo()
					{
						Name = "participle-number",
						Values = new FieldValueInfo[]
						{
							new FieldValueInfo()
							{
								// Listed last, matching its place as the final field kind
								// referenced only by verbs.
								Code = "D", Name = "dual-number",
								SimilarValues = new int[]
								{
									131
								}
							},
							new FieldValueInfo()
							{
								Code = "P", Name = "plural",
								SimilarValues = new int[]
								{
									86
								}
							},
							new FieldValueInfo()
							{
								Code = "S", Name = "singular",
								SimilarValues = new int[]
								{
									87
								}
							}

						}

					}

				};


			// Both tables are passed to the base together, since every part of speech refers to
			// field kinds by name.
			SetPartsOfSpeechAndFieldKinds(rgPartsOfSpeech, rgFieldKinds);
			// Called after the tables are set, so it runs with the finished part-of-speech and
			// field-kind data in place.
			Initialize();
		}
	}
}
