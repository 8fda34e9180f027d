/*
 * Defines the Syriac morphology data type "lpi-morph+syr" with tag "lpi" and language "syr". It
 * has a name-checked Create factory and a constructor that registers seven parts of speech and no
 * field kinds before calling Initialize.
 */
namespace Sytato.DataTypes.Morph
{
	internal sealed class SyriacMorphologyLeidenPeshittaInstituteDataType : MorphDataType
	{
		const string c_strName = "lpi-morph+syr";

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			if(strName != c_strName)
				throw new System.ArgumentException("strName");
			return new SyriacMorphologyLeidenPeshittaInstituteDataType();
		}

		SyriacMorphologyLeidenPeshittaInstituteDataType()
			: base(c_strName, "lpi", new Sytato.Utility.LanguageName("syr"))
		{
			// Only the pairs that differ solely by letter case, n/N and p/P, are marked
			// IsCodeCaseSensitive. With no field kinds, the part-of-speech code alone tells these
			// entries apart.
			SetPartsOfSpeechAndFieldKinds(new PartOfSpeechInfo[] {
				new PartOfSpeechInfo { Code = "d", Name = "detached-particle", FieldKinds = new string[0] },
				new PartOfSpeechInfo { Code = "g", Name = "geographic-noun", FieldKinds = new string[0] },
				new PartOfSpeechInfo { Code = "n", Name = "noun", IsCodeCaseSensitive=true, FieldKinds = new string[0], SimilarValues= new[] { 5 } },
				new PartOfSpeechInfo { Code = "N", Name = "proper-noun", IsCodeCaseSensitive=true, FieldKinds = new string[0], SimilarValues= new[] { 120 } },
				new PartOfSpeechInfo { Code = "p", Name = "pronoun", IsCodeCaseSensitive=true, FieldKinds = new string[0], SimilarValues= new[] { 24 } },
				new PartOfSpeechInfo { Code = "P", Name = "preposition", IsCodeCaseSensitive=true, FieldKinds = new string[0], SimilarValues= new[] { 22 } },
				new PartOfSpeechInfo { Code = "v", Name = "verb", FieldKinds = new string[0], SimilarValues= new[] { 31 } },
			},
			new FieldKindInfo[0]);
			Initialize();
		}
	}
}
