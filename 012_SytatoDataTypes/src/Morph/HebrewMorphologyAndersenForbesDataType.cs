/*
 * Defines one fixed morphology data type whose whole tag set is built from literal tables in its
 * constructor. Callers get an instance from the static factory, which accepts only the exact
 * registered name and throws for anything else. The private constructor passes that name, the
 * short code "af" and the language tag "he" to the MorphDataType base. It then hands the base two
 * arrays: the parts of speech, and the field kinds those parts refer to by name. Only after that
 * does it call Initialize. The class declares no state of its own beyond the constant name;
 * everything else is held by the base.
 */
using System;

namespace Sytato.DataTypes.Morph
{
	/// <summary>
	/// Sealed and internal, with a private constructor, so in the shown code instances come only
	/// through Create. Apart from construction, all behaviour comes from MorphDataType. Its one
	/// contribution is the literal part-of-speech and field-kind tables, which are identical for
	/// every instance.
	/// </summary>
	internal sealed class HebrewMorphologyAndersenForbesDataType : MorphDataType
	{
		/// <summary>
		/// This single name both gates Create and is passed to the base constructor, so editing it
		/// here keeps the accepted name and the registered name the same. The check in Create uses
		/// C# string inequality, which is ordinal and case-sensitive. A variant that differs only
		/// in letter case, or has extra whitespace, is therefore rejected.
		/// </summary>
		private const string c_strName = "af-morph+he";

		/// <summary>
		/// Factory taking a manager and a requested name. Checking the name is the only logic
		/// before construction. For example, passing exactly the constant yields a freshly built
		/// object, while any other string, including null, fails the comparison and throws. Nothing
		/// is cached here, so every successful call returns a new instance.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// Any mismatch stops here with an ArgumentException whose message text is the literal
			// "strName". The exception is thrown before the constructor runs, so no partly built
			// object exists when it is thrown. A null argument also lands here, because null
			// compares unequal to the constant.
			if (strName != c_strName)
				throw new ArgumentException("strName");
			// Each call allocates a new object and reruns the whole constructor, rebuilding every
			// table below and calling Initialize again. Repeated calls therefore repeat that work
			// each time.
			return new HebrewMorphologyAndersenForbesDataType();
		}

		/// <summary>
		/// The base receives three values: the full name constant, the short code "af" and a
		/// LanguageName built from "he". The body then works in a fixed order, supplying the tag
		/// tables first and calling Initialize last, so Initialize runs only after the tables have
		/// been passed.
		/// </summary>
		private HebrewMorphologyAndersenForbesDataType()
			: base(c_strName, "af", new Sytato.Utility.LanguageName("he"))
		{
			// Two arrays are passed in one call: seven parts of speech, each with an ordered list
			// of field kind names, and eighteen field kinds, each with its allowed values. The
			// declared sizes 7 and 18, and the size in every Values array, must equal the number
			// of initializers, because C# rejects an initializer whose element count differs from
			// the declared length. Adding or removing an entry means changing the bracketed count
			// too. SimilarValues numbers are not unique: construct and construct_discontinuous
			// both carry 18, and imperative and insistent_imperative both carry 54, while entries
			// such as city or divine carry none.
			SetPartsOfSpeechAndFieldKinds(new PartOfSpeechInfo[7] {
				new PartOfSpeechInfo {
					// Part-of-speech codes are single uppercase letters: A, C, N, P, R, V and X.
					// Field kinds are named here only by strings, so the compiler cannot catch a
					// misspelled or missing kind. Every name in these FieldKinds arrays does
					// appear as a Name in the field kind array below. Several kinds are shared:
					// number, gender, state and definiteness serve nouns, pronouns and verbs, and
					// person serves pronouns and verbs. Editing one of those value lists therefore
					// affects every part of speech that uses it.
					Code = "A",
					Name = "adverbial",
					FieldKinds = new string[] { "adverbial_family", "adverbial_subclass" },
					SimilarValues = new int[] { 0 }
				},
				new PartOfSpeechInfo {
					Code = "C",
					Name = "conjunction",
					FieldKinds = new string[] { "conjunction_subclass", "conjunction_sub_subclass" },
					SimilarValues = new int[] { 3 }
				},
				new PartOfSpeechInfo {
					Code = "N",
					Name = "noun",
					FieldKinds = new string[] { "noun_subclass", "noun_family", "number", "gender", "state", "definiteness",
						"derivational_suffix" },
					SimilarValues = new int[] { 5 }
				},
				new PartOfSpeechInfo {
					Code = "P",
					Name = "preposition",
					FieldKinds = new string[] { "preposition_subclass" },
					SimilarValues = new int[] { 22 }
				},
				new PartOfSpeechInfo {
					Code = "R",
					Name = "pronoun",
					FieldKinds = new string[] { "pronoun_subclass", "number", "gender", "person", "state", "definiteness" },
					SimilarValues = new int[] { 24 }
				},
				new PartOfSpeechInfo {
					Code = "V",
					Name = "verb",
					FieldKinds = new string[] { "stem", "voice", "verb_family", "number", "gender", "person", "state", "definiteness" },
					SimilarValues = new int[] { 31 }
				},
				new PartOfSpeechInfo {
					Code = "X",
					Name = "miscellany",
					FieldKinds = new string[] { "miscellany_subclass" },
					SimilarValues = new int[] { 59 }
				},
			}, new FieldKindInfo[18] {

				new FieldKindInfo {
					// A value code is one character and is unique only within its own kind. The
					// same letter recurs across kinds: "C" is collective in number, common_gender
					// in gender and construct in state. Within a kind, IsCodeCaseSensitive is set
					// on every code whose letter also appears in the other case, such as "c" and
					// "C" in noun_family or "q" and "Q" in stem. It is left unset on codes with no
					// such twin, such as "n" in stem or "b" in conjunction_subclass. A new code
					// that differs from an existing one only by case should set the flag on both,
					// to follow this pattern.
					Name = "noun_subclass",
					Values = new FieldValueInfo[2] {
						new FieldValueInfo { Code = "C", Name = "common", SimilarValues = new int[] { 6 } },
						new FieldValueInfo { Code = "P", Name = "proper", SimilarValues = new int[] { 7 } }
					}
				},

				new FieldKindInfo {
					Name = "noun_family",
					Values = new FieldValueInfo[13] {
						new FieldValueInfo { Code = "A", Name = "noun_all" },
						new FieldValueInfo { Code = "c", IsCodeCaseSensitive = true, Name = "actual_common_noun", SimilarValues = new int[] { 6 } },
						new FieldValueInfo { Code = "C", IsCodeCaseSensitive = true, Name = "city" },
						new FieldValueInfo { Code = "D", Name = "divine" },
						new FieldValueInfo { Code = "E", Name = "ethnic", SimilarValues = new int[] { 8 } },
						new FieldValueInfo { Code = "G", Name = "geographic" },
						new FieldValueInfo { Code = "H", Name = "human" },
						new FieldValueInfo { Code = "J", Name = "adjective", SimilarValues = new int[] { 9 } },
						new FieldValueInfo { Code = "L", Name = "land" },
						new FieldValueInfo { Code = "M", Name = "mountain" },
						new FieldValueInfo { Code = "N", Name = "numeral" },
						new FieldValueInfo { Code = "O", Name = "ordinal" },
						new FieldValueInfo { Code = "R", Name = "river" }
					}
				},

				new FieldKindInfo {
					Name = "number",
					Values = new FieldValueInfo[5] {
						new FieldValueInfo { Code = "C", Name = "collective", SimilarValues = new int[] { 10 } },
						new FieldValueInfo { Code = "d", IsCodeCaseSensitive = true, Name = "distributive", SimilarValues = new int[] { 11 } },
						new FieldValueInfo { Code = "D", IsCodeCaseSensitive = true, Name = "dual", SimilarValues = new int[] { 12 } },
						new FieldValueInfo { Code = "P", Name = "plural", SimilarValues = new int[] { 13 } },
						new FieldValueInfo { Code = "S", Name = "singular", SimilarValues = new int[] { 14 } }
					}
				},

				new FieldKindInfo {
					Name = "gender",
					Values = new FieldValueInfo[3] {
						new FieldValueInfo { Code = "C", Name = "common_gender", SimilarValues = new int[] { 15 } },
						new FieldValueInfo { Code = "F", Name = "feminine", SimilarValues = new int[] { 16 } },
						new FieldValueInfo { Code = "M", Name = "masculine", SimilarValues = new int[] { 17 } }
					}
				},

				new FieldKindInfo {
					Name = "state",
					Values = new FieldValueInfo[6] {
						new FieldValueInfo { Code = "c", IsCodeCaseSensitive = true, Name = "construct_discontinuous", SimilarValues = new int[] { 18 } },
						new FieldValueInfo { Code = "C", IsCodeCaseSensitive = true, Name = "construct", SimilarValues = new int[] { 18 } },
						new FieldValueInfo { Code = "D", Name = "determined" },
						new FieldValueInfo { Code = "N", Name = "normal", SimilarValues = new int[] { 19 } },
						new FieldValueInfo { Code = "P", Name = "pausal", SimilarValues = new int[] { 20 } },
						new FieldValueInfo { Code = "S", Name = "suffixed" }
					}
				},

				new FieldKindInfo {
					Name = "definiteness",
					Values = new FieldValueInfo[3] {
						new FieldValueInfo { Code = "h", IsCodeCaseSensitive = true, Name = "definite_without_H" },
						new FieldValueInfo { Code = "H", IsCodeCaseSensitive = true, Name = "definite_with_H" },
						new FieldValueInfo { Code = "I", Name = "indefinite" }
					}
				},

				new FieldKindInfo {
					Name = "derivational_suffix",
					Values = new FieldValueInfo[2] {
						new FieldValueInfo { Code = "A", Name = "adverb_derived" },
						new FieldValueInfo { Code = "H", Name = "locative_H", SimilarValues = new int[] { 21 } }
					}
				},

				new FieldKindInfo {
					Name = "pronoun_subclass",
					Values = new FieldValueInfo[3] {
						new FieldValueInfo { Code = "B", Name = "bound", SimilarValues = new int[] { 25 } },
						new FieldValueInfo { Code = "D", Name = "demonstrative", SimilarValues = new int[] { 26 } },
						new FieldValueInfo { Code = "F", Name = "free", SimilarValues = new int[] { 27 } }
					}
				},

				new FieldKindInfo {
					Name = "person",
					Values = new FieldValueInfo[3] {
						new FieldValueInfo { Code = "1", Name = "first_person", SimilarValues = new int[] { 28 } },
						new FieldValueInfo { Code = "2", Name = "second_person", SimilarValues = new int[] { 29 } },
						new FieldValueInfo { Code = "3", Name = "third_person", SimilarValues = new int[] { 30 } }
					}
				},

				new FieldKindInfo {
					Name = "stem",
					Values = new FieldValueInfo[12] {
						new FieldValueInfo { Code = "q", IsCodeCaseSensitive = true, Name = "qal", SimilarValues = new int[] { 32 } },
						new FieldValueInfo { Code = "Q", IsCodeCaseSensitive = true, Name = "qal_passive", SimilarValues = new int[] { 33 } },
						new FieldValueInfo { Code = "n", Name = "nifal", SimilarValues = new int[] { 34 } },
						new FieldValueInfo { Code = "p", IsCodeCaseSensitive = true, Name = "piel", SimilarValues = new int[] { 35 } },
						new FieldValueInfo { Code = "P", IsCodeCaseSensitive = true, Name = "pual", SimilarValues = new int[] { 36 } },
						new FieldValueInfo { Code = "h", IsCodeCaseSensitive = true, Name = "hifil", SimilarValues = new int[] { 37 } },
						new FieldValueInfo { Code = "H", IsCodeCaseSensitive = true, Name = "hofal", SimilarValues = new int[] { 38 } },
						new FieldValueInfo { Code = "t", IsCodeCaseSensitive = true, Name = "hitpael", SimilarValues = new int[] { 39 } },
						new FieldValueInfo { Code = "A", Name = "afal", SimilarValues = new int[] { 40 } },
						new FieldValueInfo { Code = "S", Name = "safal", SimilarValues = new int[] { 41 } },
						new FieldValueInfo { Code = "T", IsCodeCaseSensitive = true, Name = "tafal", SimilarValues = new int[] { 42 } },
						new FieldValueInfo { Code = "I", Name = "itpael", SimilarValues = new int[] { 43 } }
					}
				},

				new FieldKindInfo {
					Name = "voice",
					Values = new FieldValueInfo[4] {
						new FieldValueInfo { Code = "A", Name = "active", SimilarValues = new int[] { 44 } },
						new FieldValueInfo { Code = "M", Name = "middle", SimilarValues = new int[] { 45 } },
						new FieldValueInfo { Code = "P", Name = "passive", SimilarValues = new int[] { 46 } },
						new FieldValueInfo { Code = "T", Name = "reflexive", SimilarValues = new int[] { 47 } }
					}
				},

				new FieldKindInfo {
					Name = "verb_family",
					Values = new FieldValueInfo[16] {
						new FieldValueInfo { Code = "s", Name = "suffixed_perfect", SimilarValues = new int[] { 48 } },
						new FieldValueInfo { Code = "M", IsCodeCaseSensitive = true, Name = "imperfect", SimilarValues = new int[] { 49 } },
						new FieldValueInfo { Code = "P", IsCodeCaseSensitive = true, Name = "preterit", SimilarValues = new int[] { 50 } },
						new FieldValueInfo { Code = "f", Name = "perfect_sequential", SimilarValues = new int[] { 51 } },
						new FieldValueInfo { Code = "m", IsCodeCaseSensitive = true, Name = "imperfect_sequential", SimilarValues = new int[] { 52 } },
						new FieldValueInfo { Code = "c", IsCodeCaseSensitive = true, Name = "cohortative_sequential", SimilarValues = new int[] { 53 } },
						new FieldValueInfo { Code = "I", IsCodeCaseSensitive = true, Name = "imperative", SimilarValues = new int[] { 54 } },
						new FieldValueInfo { Code = "i", IsCodeCaseSensitive = true, Name = "insistent_imperative", SimilarValues = new int[] { 54 } },
						new FieldValueInfo { Code = "J", Name = "jussive", SimilarValues = new int[] { 55 } },
						new FieldValueInfo { Code = "C", IsCodeCaseSensitive = true, Name = "cohortative", SimilarValues = new int[] { 53 } },
						new FieldValueInfo { Code = "a", Name = "infinitive_absolute", SimilarValues = new int[] { 56 } },
						new FieldValueInfo { Code = "v", Name = "pure_verb_participle", SimilarValues = new int[] { 57 } },
						new FieldValueInfo { Code = "p", IsCodeCaseSensitive = true, Name = "noun_verb_participle", SimilarValues = new int[] { 57 } },
						new FieldValueInfo { Code = "n", Name = "noun_verb_noun_participle", SimilarValues = new int[] { 57 } },
						new FieldValueInfo { Code = "T", IsCodeCaseSensitive = true, Name = "infinitive_construct", SimilarValues = new int[] { 58 } },
						new FieldValueInfo { Code = "t", IsCodeCaseSensitive = true, Name = "pure_noun_participle", SimilarValues = new int[] { 57 } }
					}
				},

				new FieldKindInfo {
					Name = "miscellany_subclass",
					Values = new FieldValueInfo[6] {
						new FieldValueInfo { Code = "D", Name = "definite_article", SimilarValues = new int[] { 60 } },
						new FieldValueInfo { Code = "E", Name = "exclamation", SimilarValues = new int[] { 61 } },
						new FieldValueInfo { Code = "K", Name = "kwlq" },
						new FieldValueInfo { Code = "L", Name = "lapsus_calami" },
						new FieldValueInfo { Code = "N", Name = "nominalizer", SimilarValues = new int[] { 4 } },
						new FieldValueInfo { Code = "Q", Name = "qwlk" }
					}
				},

				new FieldKindInfo {
					Name = "conjunction_subclass",
					Values = new FieldValueInfo[12] {
						new FieldValueInfo { Code = "a", IsCodeCaseSensitive = true, Name = "conjunction_also" },
						new FieldValueInfo { Code = "A", IsCodeCaseSensitive = true, Name = "adverbial_conjunction" },
						new FieldValueInfo { Code = "b", Name = "conjunction_but_indeed" },
						new FieldValueInfo { Code = "c", IsCodeCaseSensitive = true, Name = "consecutive_W" },
						new FieldValueInfo { Code = "C", IsCodeCaseSensitive = true, Name = "coordinating_W" },
						new FieldValueInfo { Code = "G", Name = "also_gam" },
						new FieldValueInfo { Code = "I", Name = "if_im" },
						new FieldValueInfo { Code = "K", Name = "because_kiy" },
						new FieldValueInfo { Code = "O", Name = "or_o" },
						new FieldValueInfo { Code = "R", Name = "relativizer", SimilarValues = new int[] { 4 } },
						new FieldValueInfo { Code = "t", Name = "temporal_conjunction" },
						new FieldValueInfo { Code = "X", Name = "other_conjunction" }
					}
				},

				new FieldKindInfo {
					Name = "conjunction_sub_subclass",
					Values = new FieldValueInfo[7] {
						new FieldValueInfo { Code = "A", Name = "conj_kiy_concessive" },
						new FieldValueInfo { Code = "B", Name = "conj_kiy_because" },
						new FieldValueInfo { Code = "E", Name = "conj_kiy_adversative" },
						new FieldValueInfo { Code = "I", Name = "conj_kiy_if" },
						new FieldValueInfo { Code = "S", Name = "conj_kiy_asseverative" },
						new FieldValueInfo { Code = "T", Name = "conj_kiy_that" },
						new FieldValueInfo { Code = "W", Name = "conj_kiy_when" }
					}
				},

				new FieldKindInfo {
					Name = "preposition_subclass",
					Values = new FieldValueInfo[30] {
						new FieldValueInfo { Code = "a", IsCodeCaseSensitive = true, Name = "above_ela" },
						new FieldValueInfo { Code = "A", IsCodeCaseSensitive = true, Name = "accusative", SimilarValues = new int[] { 23 } },
						new FieldValueInfo { Code = "b", IsCodeCaseSensitive = true, Name = "between_ben" },
						new FieldValueInfo { Code = "B", IsCodeCaseSensitive = true, Name = "in_b" },
						new FieldValueInfo { Code = "d", IsCodeCaseSensitive = true, Name = "of_diy" },
						new FieldValueInfo { Code = "D", IsCodeCaseSensitive = true, Name = "until_ad" },
						new FieldValueInfo { Code = "e", IsCodeCaseSensitive = true, Name = "except_bilet" },
						new FieldValueInfo { Code = "E", IsCodeCaseSensitive = true, Name = "except_lebad" },
						new FieldValueInfo { Code = "f", IsCodeCaseSensitive = true, Name = "for_lemaan" },
						new FieldValueInfo { Code = "F", IsCodeCaseSensitive = true, Name = "after_achar" },
						new FieldValueInfo { Code = "h", IsCodeCaseSensitive = true, Name = "without_balad" },
						new FieldValueInfo { Code = "H", IsCodeCaseSensitive = true, Name = "though_bead" },
						new FieldValueInfo { Code = "K", Name = "like_k" },
						new FieldValueInfo { Code = "l", IsCodeCaseSensitive = true, Name = "at_lewat" },
						new FieldValueInfo { Code = "L", IsCodeCaseSensitive = true, Name = "to_l" },
						new FieldValueInfo { Code = "M", Name = "from_min" },
						new FieldValueInfo { Code = "N", Name = "near_etsel" },
						new FieldValueInfo { Code = "O", Name = "on_account_of_biglal" },
						new FieldValueInfo { Code = "q", IsCodeCaseSensitive = true, Name = "before_qadam" },
						new FieldValueInfo { Code = "Q", IsCodeCaseSensitive = true, Name = "before_qabel" },
						new FieldValueInfo { Code = "S", Name = "for_sake_of_baavur" },
						new FieldValueInfo { Code = "t", IsCodeCaseSensitive = true, Name = "under_tachat" },
						new FieldValueInfo { Code = "T", IsCodeCaseSensitive = true, Name = "inside_tok" },
						new FieldValueInfo { Code = "u", IsCodeCaseSensitive = true, Name = "upon_al" },
						new FieldValueInfo { Code = "U", IsCodeCaseSensitive = true, Name = "unto_al" },
						new FieldValueInfo { Code = "w", IsCodeCaseSensitive = true, Name = "with_im" },
						new FieldValueInfo { Code = "W", IsCodeCaseSensitive = true, Name = "with_et" },
						new FieldValueInfo { Code = "X", Name = "other_prep" },
						new FieldValueInfo { Code = "Y", Name = "because_yaan" },
						new FieldValueInfo { Code = "Z", Name = "except_zulat" }
					}
				},

				new FieldKindInfo {
					Name = "adverbial_family",
					Values = new FieldValueInfo[36] {
						new FieldValueInfo { Code = "c", Name = "above_achar" },
						new FieldValueInfo { Code = "b", Name = "afterwards_maal" },
						new FieldValueInfo { Code = "z", Name = "again_od" },
						new FieldValueInfo { Code = "r", IsCodeCaseSensitive = true, Name = "already_kebar" },
						new FieldValueInfo { Code = "x", Name = "apart_lbad" },
						new FieldValueInfo { Code = "k", IsCodeCaseSensitive = true, Name = "back_achowr" },
						new FieldValueInfo { Code = "p", Name = "certainly_lo" },
						new FieldValueInfo { Code = "d", Name = "eagerly_asprna" },
						new FieldValueInfo { Code = "f", Name = "farther_halah" },
						new FieldValueInfo { Code = "h", Name = "here_tineh" },
						new FieldValueInfo { Code = "i", IsCodeCaseSensitive = true, Name = "inadvertently_hatsda" },
						new FieldValueInfo { Code = "Y", IsCodeCaseSensitive = true, Name = "not_yet_terem" },
						new FieldValueInfo { Code = "T", IsCodeCaseSensitive = true, Name = "now_terem" },
						new FieldValueInfo { Code = "n", IsCodeCaseSensitive = true, Name = "now_atah" },
						new FieldValueInfo { Code = "O", IsCodeCaseSensitive = true, Name = "restrictive_ak" },
						new FieldValueInfo { Code = "R", IsCodeCaseSensitive = true, Name = "restrictive_raq" },
						new FieldValueInfo { Code = "l", Name = "positively_aptim" },
						new FieldValueInfo { Code = "K", IsCodeCaseSensitive = true, Name = "query" },
						new FieldValueInfo { Code = "q", IsCodeCaseSensitive = true, Name = "quickly_hiysh" },
						new FieldValueInfo { Code = "s", Name = "still_od" },
						new FieldValueInfo { Code = "e", IsCodeCaseSensitive = true, Name = "suddenly_pitim" },
						new FieldValueInfo { Code = "o", IsCodeCaseSensitive = true, Name = "then_epo" },
						new FieldValueInfo { Code = "g", Name = "then_az_and_adayin" },
						new FieldValueInfo { Code = "t", IsCodeCaseSensitive = true, Name = "there_sham" },
						new FieldValueInfo { Code = "j", Name = "thither_shamah" },
						new FieldValueInfo { Code = "m", IsCodeCaseSensitive = true, Name = "thus_koh_and_ken" },
						new FieldValueInfo { Code = "a", Name = "together_yachdaw" },
						new FieldValueInfo { Code = "w", Name = "underneath_matah_and_tachat" },
						new FieldValueInfo { Code = "u", Name = "upwards_malah" },
						new FieldValueInfo { Code = "v", Name = "very_mod" },
						new FieldValueInfo { Code = "y", IsCodeCaseSensitive = true, Name = "yet_aden" },
						new FieldValueInfo { Code = "E", IsCodeCaseSensitive = true, Name = "emphatic" },
						new FieldValueInfo { Code = "I", IsCodeCaseSensitive = true, Name = "interrogative", SimilarValues = new int[] { 1 } },
						new FieldValueInfo { Code = "M", IsCodeCaseSensitive = true, Name = "modal" },
						new FieldValueInfo { Code = "N", IsCodeCaseSensitive = true, Name = "negative", SimilarValues = new int[] { 2 } },
						new FieldValueInfo { Code = "Q", IsCodeCaseSensitive = true, Name = "quasiverbal" }
					}
				},

				new FieldKindInfo {
					Name = "adverbial_subclass",
					Values = new FieldValueInfo[17] {
						new FieldValueInfo { Code = "B", IsCodeCaseSensitive = true, Name = "behold_hineh" },
						new FieldValueInfo { Code = "D", IsCodeCaseSensitive = true, Name = "do_not_al" },
						new FieldValueInfo { Code = "E", IsCodeCaseSensitive = true, Name = "exists_yish" },
						new FieldValueInfo { Code = "d", IsCodeCaseSensitive = true, Name = "how_eyk" },
						new FieldValueInfo { Code = "G", IsCodeCaseSensitive = true, Name = "negation_beliy" },
						new FieldValueInfo { Code = "N", IsCodeCaseSensitive = true, Name = "not_lo" },
						new FieldValueInfo { Code = "n", IsCodeCaseSensitive = true, Name = "not_exists_en" },
						new FieldValueInfo { Code = "S", Name = "still_owd" },
						new FieldValueInfo { Code = "c", Name = "what_meh" },
						new FieldValueInfo { Code = "e", IsCodeCaseSensitive = true, Name = "when_matay" },
						new FieldValueInfo { Code = "g", IsCodeCaseSensitive = true, Name = "whence_meayin" },
						new FieldValueInfo { Code = "i", Name = "where_ayeh" },
						new FieldValueInfo { Code = "f", Name = "where_anah" },
						new FieldValueInfo { Code = "b", IsCodeCaseSensitive = true, Name = "who_miy" },
						new FieldValueInfo { Code = "h", Name = "why_madoa" },
						new FieldValueInfo { Code = "a", Name = "yes_no_ha" },
						new FieldValueInfo { Code = "T", Name = "temporal" }
					}
				}
			});
			// Called last, after SetPartsOfSpeechAndFieldKinds has received both tables. Moving
			// this call above that one would run Initialize before this class has supplied any
			// parts of speech or field kinds. Because Create builds a new object each time, this
			// call also runs once per created instance.
			Initialize();
		}
	}
}
