/*
 * Registers "lpi-morph+syr" (analysis "lpi", language "syr"). Unlike the table-driven types, it
 * defines seven one-letter parts of speech inline and passes an empty field-kind array before
 * Initialize runs.
 */
namespace Sytato.DataTypes.Morph
{
   using System;
   using Utility;
   using ProtoBuf;

   internal sealed class SyriacMorphologyLeidenPeshittaInstituteDataType : MorphDataType
   {
      public static DataType Create(DataTypeManager dtm, string strName)
      {
         if ("lpi-morph+syr" != strName)
            throw new ArgumentException("strName");

         return new SyriacMorphologyLeidenPeshittaInstituteDataType();
      }

      SyriacMorphologyLeidenPeshittaInstituteDataType() :
         base("lpi-morph+syr", "lpi", new LanguageName("syr"))
      {
         // 'n'/'N' and 'p'/'P' are distinct parts of speech that differ only in case, so those
         // four are flagged case-sensitive. 'd', 'g' and 'v' are not.
         SetPartsOfSpeechAndFieldKinds(new PartOfSpeechInfo[]
         {
            new PartOfSpeechInfo { Code = "d", Name = "detached-particle" },
            new PartOfSpeechInfo { Code = "g", Name = "geographic-noun" },
            new PartOfSpeechInfo { Code = "n", Name = "noun", IsCodeCaseSensitive = true },
            new PartOfSpeechInfo { Code = "N", Name = "proper-noun", IsCodeCaseSensitive = true },
            new PartOfSpeechInfo { Code = "p", Name = "pronoun", IsCodeCaseSensitive = true },
            new PartOfSpeechInfo { Code = "P", Name = "preposition", IsCodeCaseSensitive = true },
            new PartOfSpeechInfo { Code = "v", Name = "verb" }
         }, new FieldKindInfo[0]);
         Initialize();
      }
   }
}
