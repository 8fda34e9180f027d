/*
 * Defines the morphology data type for language "arc" under one fixed name. Create is the only way
 * to get an instance, and it builds one only for that exact name. The constructor fills two
 * tables: parts of speech, and field kinds with their values. Each entry has a short code, a name
 * and a SimilarValues integer array. The constructor hands both tables to the base class through
 * SetPartsOfSpeechAndFieldKinds and then calls Initialize. Each part of speech names its field
 * kinds by string, so those strings must match the Name of an entry in the field-kind table.
 */
using System;

using Sytato.Globalization;

namespace Sytato.DataTypes.Morph
{
	/// <summary>
	/// Sealed class whose constructor is private, so the static Create method is the only way to
	/// build one; all of its content is the pair of tables built in the constructor.
	/// </summary>
	internal sealed class AramaicMorphologyWivuDataType : MorphWivuDataTypeBase
	{
		/// <summary>
		/// Create compares against this name, and the base constructor receives it too, so the data
		/// type's name and the name that Create accepts cannot drift apart.
		/// </summary>
		private const string c_strName = "wivu-morph+x-arc";

		/// <summary>
		/// Factory that returns a new instance when given this type's exact name and throws
		/// otherwise.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// The string inequality operator compares ordinally and is case-sensitive, so a name
			// that differs only in case is rejected; a null strName is also unequal and throws.
			if (strName != c_strName)
			{
				throw new ArgumentException("strName");
			}

			return new AramaicMorphologyWivuDataType();
		}

		private AramaicMorphologyWivuDataType()
			: base(c_strName, new Sytato.Utility.LanguageName("arc"))
		{
			// Each local is assigned inside the array initializers below, as an assignment
			// expression, so every table entry is also held in a named variable.
			PartOfSpeechInfo
			article,
			conjunction,
			adverb,
			negative,
			interrogative,
			adjective,
			noun,
			preposition,
			pronoun,
			verb,
			interjection;

			// Each FieldKindInfo local is followed by the FieldValueInfo locals for the values
			// listed under that kind.
			FieldKindInfo nounType;
			FieldValueInfo common, proper;
			FieldKindInfo gender;
			FieldValueInfo feminine, masculine;
			FieldKindInfo number;
			FieldValueInfo dual, plural, singular;
			FieldKindInfo state;
			FieldValueInfo absolute, construct, determined;
			FieldKindInfo pronounType;
			FieldValueInfo demonstrative, pronounInterrogative, personal, suffixed;
			FieldKindInfo person;
			FieldValueInfo firstPerson, secondPerson, thirdPerson;
			FieldKindInfo stem;
			// The stem values below take single lowercase codes from "a" to "v", with "j" skipped.
			FieldValueInfo qal, piel, hifil, nifal, pual, hafel, hitpael, hitpeel, hofal, hishtafel, hotpaal, nitpael, etpaal, tifal, afel, shafel, peal, pael, peil, hitpaal, etpeel;
			FieldKindInfo tense;
			// Two tense values, weyiqtol and wayyiqtol, have codes that differ only in case.
			FieldValueInfo infinitive, imperfect, imperative, perfect, participle, passiveParticiple, weyiqtol, wayyiqtol;
			FieldKindInfo mood;
			FieldValueInfo cohortative, jussive;
			FieldKindInfo prepositionType;
			FieldValueInfo objectMarker;
			FieldKindInfo conjunctionType;
			FieldValueInfo relative;

			// Parts of speech table. FieldKinds gives the kinds that apply to each part, in order.
			// For example, a noun ("N") lists noun-type (C or P), gender (F or M), number (D, P or
			// S) and state (A, C or D). Article, adverb, negative, interrogative and interjection
			// list no kinds. The verb lists seven: stem, tense, person, gender, number, state and
			// mood. The interrogative part of speech and the interrogative pronoun-type value both
			// carry SimilarValues {1}.
			PartOfSpeechInfo[] rgpsi = new PartOfSpeechInfo[]
			{
				article = new PartOfSpeechInfo{Code = "A", Name = "article", FieldKinds = new string[]{}, SimilarValues = new int[]{60}},
				conjunction = new PartOfSpeechInfo{Code = "C", Name = "conjunction", FieldKinds = new string[]{"conjunction-type"}, SimilarValues = new int[]{3}},
				adverb = new PartOfSpeechInfo{Code = "D", Name = "adverb", FieldKinds = new string[]{}, SimilarValues = new int[]{0}},
				negative = new PartOfSpeechInfo{Code = "G", Name = "negative", FieldKinds = new string[]{}, SimilarValues = new int[]{2}},
				interrogative = new PartOfSpeechInfo{Code = "I", Name = "interrogative", FieldKinds = new string[]{}, SimilarValues = new int[]{1}},
				adjective = new PartOfSpeechInfo{Code = "J", Name = "adjective", FieldKinds = new string[]{"gender", "number", "state"}, SimilarValues = new int[]{9}},
				noun = new PartOfSpeechInfo{Code = "N", Name = "noun", FieldKinds = new string[]{"noun-type", "gender", "number", "state"}, SimilarValues = new int[]{5}},
				preposition = new PartOfSpeechInfo{Code = "P", Name = "preposition", FieldKinds = new string[]{"preposition-type"}, SimilarValues = new int[]{22}},
				pronoun = new PartOfSpeechInfo{Code = "R", Name = "pronoun", FieldKinds = new string[]{"pronoun-type", "person", "gender", "number", "state"}, SimilarValues = new int[]{24}},
				verb = new PartOfSpeechInfo{Code = "V", Name = "verb", FieldKinds = new string[]{"stem", "tense", "person", "gender", "number", "state", "mood"}, SimilarValues = new int[]{31}},
				interjection = new PartOfSpeechInfo{Code = "X", Name = "interjection", FieldKinds = new string[]{}, SimilarValues = new int[]{61}},
			};

			// Field kind table. A code is unique only within its own kind. "C", for instance, is
			// the common noun-type, the construct state and the cohortative mood, and it is also
			// the conjunction part-of-speech code. Any code lookup therefore has to know which
			// kind it is reading.
			FieldKindInfo[] rgfki = new FieldKindInfo[]
			{
				nounType = new FieldKindInfo{Name = "noun-type", Values = new FieldValueInfo[]{
					common = new FieldValueInfo{Code = "C", Name = "common", SimilarValues = new int[]{6}},
					proper = new FieldValueInfo{Code = "P", Name = "proper", SimilarValues = new int[]{7}},
				}},
				gender = new FieldKindInfo{Name = "gender", Values = new FieldValueInfo[]{
					feminine = new FieldValueInfo{Code = "F", Name = "feminine", SimilarValues = new int[]{16}},
					masculine = new FieldValueInfo{Code = "M", Name = "masculine", SimilarValues = new int[]{17}},
				}},
				number = new FieldKindInfo{Name = "number", Values = new FieldValueInfo[]{
					dual = new FieldValueInfo{Code = "D", Name = "dual", SimilarValues = new int[]{12}},
					plural = new FieldValueInfo{Code = "P", Name = "plural", SimilarValues = new int[]{13}},
					singular = new FieldValueInfo{Code = "S", Name = "singular", SimilarValues = new int[]{14}},
				}},
				state = new FieldKindInfo{Name = "state", Values = new FieldValueInfo[]{
					absolute = new FieldValueInfo{Code = "A", Name = "absolute", SimilarValues = new int[]{19}},
					construct = new FieldValueInfo{Code = "C", Name = "construct", SimilarValues = new int[]{18}},
					determined = new FieldValueInfo{Code = "D", Name = "determined", SimilarValues = new int[]{62}},
				}},
				pronounType = new FieldKindInfo{Name = "pronoun-type", Values = new FieldValueInfo[]{
					demonstrative = new FieldValueInfo{Code = "D", Name = "demonstrative", SimilarValues = new int[]{26}},
					pronounInterrogative = new FieldValueInfo{Code = "I", Name = "interrogative", SimilarValues = new int[]{1}},
					personal = new FieldValueInfo{Code = "P", Name = "personal", SimilarValues = new int[]{27}},
					suffixed = new FieldValueInfo{Code = "S", Name = "suffixed", SimilarValues = new int[]{25}},
				}},
				person = new FieldKindInfo{Name = "person", Values = new FieldValueInfo[]{
					firstPerson = new FieldValueInfo{Code = "1", Name = "first-person", SimilarValues = new int[]{28}},
					secondPerson = new FieldValueInfo{Code = "2", Name = "second-person", SimilarValues = new int[]{29}},
					thirdPerson = new FieldValueInfo{Code = "3", Name = "third-person", SimilarValues = new int[]{30}},
				}},
				stem = new FieldKindInfo{Name = "stem", Values = new FieldValueInfo[]{
					qal = new FieldValueInfo{Code = "a", Name = "qal", SimilarValues = new int[]{32}},
					piel = new FieldValueInfo{Code = "b", Name = "piel", SimilarValues = new int[]{35}},
					hifil = new FieldValueInfo{Code = "c", Name = "hifil", SimilarValues = new int[]{37}},
					nifal = new FieldValueInfo{Code = "d", Name = "nifal", SimilarValues = new int[]{34}},
					pual = new FieldValueInfo{Code = "e", Name = "pual", SimilarValues = new int[]{36}},
					hafel = new FieldValueInfo{Code = "f", Name = "hafel", SimilarValues = new int[]{66}},
					hitpael = new FieldValueInfo{Code = "g", Name = "hitpael", SimilarValues = new int[]{39}},
					hitpeel = new FieldValueInfo{Code = "h", Name = "hitpeel", SimilarValues = new int[]{116}},
					hofal = new FieldValueInfo{Code = "i", Name = "hofal", SimilarValues = new int[]{38}},
					hishtafel = new FieldValueInfo{Code = "k", Name = "hishtafel", SimilarValues = new int[]{121}},
					hotpaal = new FieldValueInfo{Code = "l", Name = "hotpaal", SimilarValues = new int[]{149}},
					nitpael = new FieldValueInfo{Code = "m", Name = "nitpael", SimilarValues = new int[]{142}},
					etpaal = new FieldValueInfo{Code = "n", Name = "etpaal", SimilarValues = new int[]{43}},
					tifal = new FieldValueInfo{Code = "o", Name = "tifal", SimilarValues = new int[]{42}},
					afel = new FieldValueInfo{Code = "p", Name = "afel", SimilarValues = new int[]{40}},
					shafel = new FieldValueInfo{Code = "q", Name = "shafel", SimilarValues = new int[]{41}},
					peal = new FieldValueInfo{Code = "r", Name = "peal", SimilarValues = new int[]{64}},
					pael = new FieldValueInfo{Code = "s", Name = "pael", SimilarValues = new int[]{65}},
					peil = new FieldValueInfo{Code = "t", Name = "peil", SimilarValues = new int[]{114}},
					hitpaal = new FieldValueInfo{Code = "u", Name = "hitpaal", SimilarValues = new int[]{118}},
					etpeel = new FieldValueInfo{Code = "v", Name = "etpeel", SimilarValues = new int[]{67}},
				}},
				tense = new FieldKindInfo{Name = "tense", Values = new FieldValueInfo[]{
					infinitive = new FieldValueInfo{Code = "F", Name = "infinitive", SimilarValues = new int[]{90}},
					imperfect = new FieldValueInfo{Code = "I", Name = "imperfect", SimilarValues = new int[]{49}},
					imperative = new FieldValueInfo{Code = "M", Name = "imperative", SimilarValues = new int[]{54}},
					perfect = new FieldValueInfo{Code = "P", Name = "perfect", SimilarValues = new int[]{97}},
					participle = new FieldValueInfo{Code = "R", Name = "participle", SimilarValues = new int[]{57}},
					passiveParticiple = new FieldValueInfo{Code = "S", Name = "passive-participle", SimilarValues = new int[]{122}},
					weyiqtol = new FieldValueInfo{Code = "w", IsCodeCaseSensitive = true, Name = "weyiqtol", SimilarValues = new int[]{52}},
					wayyiqtol = new FieldValueInfo{Code = "W", IsCodeCaseSensitive = true, Name = "wayyiqtol", SimilarValues = new int[]{123}},
				}},
				mood = new FieldKindInfo{Name = "mood", Values = new FieldValueInfo[]{
					cohortative = new FieldValueInfo{Code = "C", Name = "cohortative", SimilarValues = new int[]{53}},
					jussive = new FieldValueInfo{Code = "J", Name = "jussive", SimilarValues = new int[]{55}},
				}},
				prepositionType = new FieldKindInfo{Name = "preposition-type", Values = new FieldValueInfo[]{
					objectMarker = new FieldValueInfo{Code = "O", Name = "object-marker", SimilarValues = new int[]{23}},
				}},
				conjunctionType = new FieldKindInfo{Name = "conjunction-type", Values = new FieldValueInfo[]{
					relative = new FieldValueInfo{Code = "R", Name = "relative", SimilarValues = new int[]{4}},
				}},
			};

			// Both arrays are fully built before this call, since every entry is created inside
			// the array initializers above.
			SetPartsOfSpeechAndFieldKinds(rgpsi, rgfki);

			// Called last, after the tables have been passed to the base class.
			Initialize();
		}
	}
}
