/*
 * Registers "in-morph+se" on the inscriptions base (analysis "in"), passing language "he". Parts
 * of speech and field kinds come from MorphDataTypeUtility, and Create rejects other names.
 */
namespace Sytato.DataTypes.Morph
{
   using System;
   using Utility;
   using ProtoBuf;

   internal sealed class SemiticMorphologyInscriptionsDataType : MorphInscriptionsDataTypeBase
   {
      public static DataType Create(DataTypeManager dtm, string strName)
      {
         if ("in-morph+se" != strName)
            throw new ArgumentException("strName");

         return new SemiticMorphologyInscriptionsDataType();
      }

      SemiticMorphologyInscriptionsDataType() : base("in-morph+se", new LanguageName("he"))
      {
         MorphDataTypeInfo dataTypeInfo = MorphDataTypeUtility.GetInfo("in-morph+se");
         SetPartsOfSpeechAndFieldKinds(dataTypeInfo.PartsOfSpeech, dataTypeInfo.FieldKinds);
         Initialize();
      }
   }
}
