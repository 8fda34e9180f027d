/*
 * Defines a Greek morphology data type as two fixed tables, parts of speech and the field kinds
 * that qualify them, and hands both to the MorphDataType base class. Create is the only way to
 * obtain an instance, because the constructor is private. Create rejects every name except the one
 * constant. The constructor builds each table as an array literal, passes both to
 * SetPartsOfSpeechAndFieldKinds, and only then calls Initialize. Nothing is stored on the instance
 * beyond what the base class keeps, so the tables are fixed for the life of the object.
 */
using System;
using Sytato.Globalization;

namespace Sytato.DataTypes.Morph
{
	/// <summary>
	///		<para> Greek Language Morphology DataType </para>
	/// </summary>
	internal sealed class GreekMorphologySwansonDataType : MorphDataType
	{
		/// <summary>
		/// The one name this type answers to. Create compares requests against it and the
		/// constructor passes the same constant to the base class, so the accepted name and the
		/// stored name cannot drift apart.
		/// </summary>
		private const string c_strName = "js-morph+el";

		/// <summary>
		/// Hides the base class's static Create with the same signature. An instance comes back
		/// only when strName matches c_strName exactly; any other name throws.
		/// </summary>
		public new static DataType Create(DataTypeManager dtm, string strName)
		{
			// The comparison is ordinal and case-sensitive, so a name differing only in letter
			// case is rejected. A null strName is also unequal and therefore throws.
			if (strName != c_strName) throw new ArgumentException("strName");

			// Every successful call builds a fresh instance, and with it fresh copies of both
			// tables; nothing is cached between calls.
			return new GreekMorphologySwansonDataType();
		}

		/// <summary>
		/// The base receives the type name, the short tag "js" and the language name "el" before
		/// any table exists. The tables are supplied afterwards through
		/// SetPartsOfSpeechAndFieldKinds.
		/// </summary>
		private GreekMorphologySwansonDataType() :
			base(c_strName, "js", new Sytato.Utility.LanguageName("el"))
		{
			// Sixteen parts of speech. Each names, by string, the field kinds that qualify it.
			// Every such name must match a Name in the fieldKinds array below, and at present
			// every one does. Most codes are a single letter, but the three verb forms use two
			// letters (VF, VI, VP). Interjection and crasis carry no fields, and crasis and
			// substantive leave SimilarValues unset. A part of speech may list more than one
			// similar value, as VI and VP do with 31 plus a second number. Those two share 31 with
			// VF, so all three verb forms carry that number.
			var partOfSpeechInfos = new []
			{
				new PartOfSpeechInfo {  Code = "C",
										Name = "conjunction",
										FieldKinds = new [] { "conjunction-type" },
										SimilarValues = new[] { 3 }  // conjunctional totality
									 },
				new PartOfSpeechInfo {  Code = "D",
										Name = "adverb",
										FieldKinds = new [] { "adverb-type" },
										SimilarValues = new[] { 0 }
									 },
				new PartOfSpeechInfo {  Code = "E",
										Name = "preposition",
										FieldKinds = new [] { "case" },
										SimilarValues = new[] { 22 } // case-prefix
									 },
				new PartOfSpeechInfo {  Code = "F",
										Name = "foreign-word",
										FieldKinds = new [] { "foreign-word-type" },
										SimilarValues = new[] { 108 } // Latin
									 },
				new PartOfSpeechInfo {  Code = "I",
										Name = "interjection",
										FieldKinds = new string[0],
										SimilarValues = new[] { 61 }
									 },
				new PartOfSpeechInfo {  Code = "J",
										Name = "adjective",
										FieldKinds = new [] { "case", "number", "gender", "comparator" },
										SimilarValues = new [] { 9 } // adjectival namatic suffix
									 },
				new PartOfSpeechInfo {  Code = "M",
										Name = "number-word",
										FieldKinds = new [] { "case", "number", "gender" },
										SimilarValues = new[] { 63 } // number
									 },
				new PartOfSpeechInfo {  Code = "N",
										Name = "noun",
										FieldKinds = new [] { "case", "number", "gender" },
										SimilarValues = new[] { 5 } // standard noun suffix
									 },
				new PartOfSpeechInfo {  Code = "O",
										Name = "crasis",
										FieldKinds = new string[0]
									 },

				new PartOfSpeechInfo {  Code = "P",
										Name = "pronoun",
										FieldKinds = new [] { "pronoun-type", "case", "number", "gender" },
										SimilarValues = new[] { 24 } // pronomial namatic suffix
									 },
				new PartOfSpeechInfo {  Code = "R",
										Name = "article",
										FieldKinds = new [] { "case", "number", "gender" },
										SimilarValues = new[] { 60 } // definite article
									 },
				new PartOfSpeechInfo {  Code = "S",
										Name = "substantive",
										FieldKinds = new [] { "case", "number", "gender" }
									 },
				new PartOfSpeechInfo {  Code = "T",
										Name = "particle",
										FieldKinds = new [] { "particle-type" },
										SimilarValues = new[] { 59 } // verbal particle
									 },
				new PartOfSpeechInfo {  Code = "VF",
										Name = "verb-finite",
										FieldKinds = new [] { "person", "number", "tense", "mood", "voice", "impersonal" },
										SimilarValues = new[] { 31 }
									 },
				new PartOfSpeechInfo {  Code = "VI",
										Name = "verb-infinitive",
										FieldKinds = new [] { "tense", "voice" },
										SimilarValues = new[] { 31, 90 } // verbal form, infinitive
									 },
				new PartOfSpeechInfo {  Code = "VP",
										Name = "verb-participle",
										FieldKinds = new [] { "case", "number", "gender", "tense", "voice" },
										SimilarValues = new[] { 31, 57 } // verbal form, participle
									 },
			};
			// Fourteen field kinds, each a named list of coded values. Every kind is referenced by
			// at least one part of speech above. Value codes are unique only within their own
			// kind: "D" is dative under case, demonstrative under pronoun-type and disjunctive
			// under conjunction-type. A code therefore means nothing without its kind. Numbers are
			// reused on purpose across kinds: indefinite and relative carry 70 and 73 in both
			// pronoun-type and adverb-type, and comparative and superlative carry 71 and 74 in
			// both comparator and adverb-type. foreign-word-type reuses the numbers of the
			// matching parts of speech, such as 5 for noun and 31 for verb. Within tense,
			// second-aorist and aorist both map to 93. Person uses digit codes, and tense mixes
			// the digit "2" with letters. Elative, enclitic and deponent leave SimilarValues
			// unset, and impersonal has a single value.
			var fieldKinds = new []
			{
				new FieldKindInfo {
					// The most widely shared kind. Eight parts of speech list it: preposition,
					// adjective, number-word, noun, pronoun, article, substantive and
					// verb-participle. Renaming it or changing its codes affects all eight.
					// Preposition lists case alone, while the others pair it with number and
					// gender.
					Name = "case",
					Values = new [] {
						new FieldValueInfo {  Code = "A",
											  Name = "accusative",
											  SimilarValues = new[] { 75 }    // case
					  					   },
						new FieldValueInfo {  Code = "D", 
											  Name = "dative" ,
											  SimilarValues = new[] { 76 }    // case
					  					   },
						new FieldValueInfo {  Code = "G",
											  Name = "genitive",
											  SimilarValues = new[] { 77 }  // case
					  					   },
						new FieldValueInfo {  Code = "N",
											  Name = "nominative",
											  SimilarValues = new[] { 78 }    // case
					  					   },
						new FieldValueInfo {  Code = "V",
											  Name = "vocative",
											  SimilarValues = new[] { 79 }   // case
					  					   },
					}
				},
				new FieldKindInfo {
					Name = "number",
					Values = new [] {
						new FieldValueInfo {  Code = "P",
											  Name = "plural" ,
											  SimilarValues = new[] { 86 }   // number
					  					   },
						new FieldValueInfo {  Code = "S",
											  Name = "singular",
											  SimilarValues = new[] { 87 }  // number
					  					   },
					}
				},
				new FieldKindInfo {
					Name = "gender",
					Values = new [] {
						new FieldValueInfo {  Code = "F",
											  Name = "feminine",
											  SimilarValues = new[] { 80 }    // gender
					  					   },
						new FieldValueInfo {  Code = "M",
											  Name = "masculine",
											  SimilarValues = new[] { 81 }   // gender
					  					   },
						new FieldValueInfo {  Code = "N",
											  Name = "neuter",
											  SimilarValues = new[] { 82 }  // gender
					  					   },
					}
				},
				new FieldKindInfo {
					Name = "comparator",
					Values = new [] {
						new FieldValueInfo {  Code = "C",
											  Name = "comparative",
											  SimilarValues = new[] { 71 }
					  					   },
						new FieldValueInfo {  Code = "E",
											  Name = "elative" },
						new FieldValueInfo {  Code = "S",
											  Name = "superlative",
											  SimilarValues = new[] { 74 }
					  					   },
					}
				},
				new FieldKindInfo {
					Name = "pronoun-type",
					Values = new [] {
						new FieldValueInfo {  Code = "D",
											  Name = "demonstrative",
											  SimilarValues = new[] { 69 }  // pronomial namatic suffix
					  					   },
						new FieldValueInfo {  Code = "G", 
											  Name = "interrogative" ,
											  SimilarValues = new[] { 1 }    // adverb
					  					   },
						new FieldValueInfo {  Code = "I",
											  Name = "indefinite",
											  SimilarValues = new[] { 70 }    // pronomial namatic suffix
					  					   },
						new FieldValueInfo {  Code = "L",
											  Name = "reciprocal",
											  SimilarValues = new[] { 109 }
					  					   },
						new FieldValueInfo {  Code = "P",
											  Name = "personal",
											  SimilarValues = new[] { 110 }
					  					   },
						new FieldValueInfo {  Code = "R",
											  Name = "relative",
											  SimilarValues = new[] { 73 }    // pronomial namatic suffix
					  					   },
						new FieldValueInfo {  Code = "X",
											  Name = "reflexive",
											  SimilarValues = new[] { 111 }   // pronoun type
					  					   },
					}
				},
				new FieldKindInfo {
					Name = "adverb-type",
					Values = new [] {
						new FieldValueInfo {  Code = "C",
											  Name = "comparative",
											  SimilarValues = new[] { 71 }    // comparative
					  					   },
						new FieldValueInfo {  Code = "I",
											  Name = "indefinite",
											  SimilarValues = new[] { 70 }   // pronomial namatic suffix
					  					   },
						new FieldValueInfo {  Code = "P",
											  Name = "of-place" ,
											  SimilarValues = new[] { 107 }
					  					   },
						new FieldValueInfo {  Code = "R",
											  Name = "relative",
											  SimilarValues = new[] { 73 }    // adverbial namatic suffix
					  					   },
						new FieldValueInfo {  Code = "S",
											  Name = "superlative",
											  SimilarValues = new[] { 74 }
					  					   },
					}
				},
				new FieldKindInfo {
					Name = "conjunction-type",
					Values = new [] {
						new FieldValueInfo {  Code = "D",
											  Name = "disjunctive",
											  SimilarValues = new[] { 105 }
					  					   },
						new FieldValueInfo {  Code = "T",
											  Name = "temporal",
											  SimilarValues = new[] { 106 }
					  					   },
					}
				},
				new FieldKindInfo {
					Name = "particle-type",
					Values = new [] {
						new FieldValueInfo {  Code = "C",
											  Name = "conditional",
											  SimilarValues = new[] { 112 }   // conditional form of vebal, conditional particle
					  					   },
						new FieldValueInfo {  Code = "E", 
											  Name = "enclitic" }
					}
				},
				new FieldKindInfo {
					Name = "foreign-word-type",
					Values = new [] {
						new FieldValueInfo {  Code = "C",
											  Name = "conjunction" ,
											  SimilarValues = new[] { 3 }  // conjunctional totality
					  					   },
						new FieldValueInfo {  Code = "I",
											  Name = "interjection",
											  SimilarValues = new[] { 61 }
					  					   },
						new FieldValueInfo {  Code = "N",
											  Name = "noun",
											  SimilarValues = new[] { 5 }    // standard noun suffix
					  					   },
						new FieldValueInfo {  Code = "V",
											  Name = "verb",
											  SimilarValues = new[] { 31 }
					  					   },
					}
				},
				new FieldKindInfo {
					Name = "person",
					Values = new [] {
						new FieldValueInfo {  Code = "1",
											  Name = "first-person" ,
											  SimilarValues = new[] { 83 }   // person
					  					   },
						new FieldValueInfo {  Code = "2",
											  Name = "second-person",
											  SimilarValues = new[] { 84 }   // person
					  					   },
						new FieldValueInfo {  Code = "3",
											  Name = "third-person",
											  SimilarValues = new[] { 85 }
					  					   },
					}
				},
				new FieldKindInfo {
					Name = "tense",
					Values = new [] {
						new FieldValueInfo {  Code = "2",
											  Name = "second-aorist" ,
											  SimilarValues = new[] { 93 }
					  					   },
						new FieldValueInfo {  Code = "A",
											  Name = "aorist",
											  SimilarValues = new[] { 93 }    // tense
					  					   },
						new FieldValueInfo {  Code = "F",
											  Name = "future",
											  SimilarValues = new[] { 94 }   // tense
					  					   },
						new FieldValueInfo {  Code = "I",
											  Name = "imperfect",
											  SimilarValues = new[] { 49 }    // tense
					  					   },
						new FieldValueInfo {  Code = "L",
											  Name = "pluperfect",
											  SimilarValues = new[] { 95 }    // tense
					  					   },
						new FieldValueInfo {  Code = "P",
											  Name = "present",
											  SimilarValues = new[] { 96 }    // tense
					  					   },
						new FieldValueInfo {  Code = "R",
											  Name = "perfect",
											  SimilarValues = new[] { 97 },   // tense
					  					   },
					}
				},
				new FieldKindInfo {
					Name = "mood",
					Values = new [] {
						new FieldValueInfo {  Code = "I",
											  Name = "indicative",
											  SimilarValues = new[] { 89 }    // mood
					  					   },
						new FieldValueInfo {  Code = "O",
											  Name = "optative",
											  SimilarValues = new[] { 91 }
					  					   },
						new FieldValueInfo {  Code = "S",
											  Name = "subjunctive",
											  SimilarValues = new[] { 92 }   // mood
					  					   },
						new FieldValueInfo {  Code = "V",
											  Name = "imperative" ,
											  SimilarValues = new[] { 54 }
					  					   },
					}
				},
				new FieldKindInfo {
					Name = "voice",
					Values = new [] {
						new FieldValueInfo {  Code = "A",
											  Name = "active",
											  SimilarValues = new[] { 98 }    // voice
					  					   },
						new FieldValueInfo {  Code = "D",
											  Name = "deponent",
					  					   },
						new FieldValueInfo {  Code = "M",
											  Name = "middle",
											  SimilarValues = new[] { 101 }
					  					   },
						new FieldValueInfo {  Code = "P",
											  Name = "passive",
											  SimilarValues = new[] { 104 }   // voice
					  					   },
					}
				},
				new FieldKindInfo {
					Name = "impersonal",
					Values = new [] {
						new FieldValueInfo {  Code = "I",
											  Name = "impersonal",
											  SimilarValues = new[] { 113 }   // impersonal form of vebal
					  					   }
					}
				},
			};

			// Both tables go to the base in one call, after the cross-references by name are
			// complete. Initialize runs only after this call, so it sees both tables.
			SetPartsOfSpeechAndFieldKinds(partOfSpeechInfos, fieldKinds);

			// Finish initialization.
			Initialize();
		}
	}
}
