/*
 * Registers "sesb-morph+he" (language "he") on MorphSesbDataTypeBase, which supplies analysis
 * "sesb" and the 'S' prefix rule for secondary codes. Parts of speech and field kinds come from
 * MorphDataTypeUtility.
 */
namespace Sytato.DataTypes.Morph
{
   using System;
   using Utility;
   using ProtoBuf;

   internal sealed class HebrewMorphologySesbDataType : MorphSesbDataTypeBase
   {
      public static DataType Create(DataTypeManager dtm, string strName)
      {
         if ("sesb-morph+he" != strName)
            throw new ArgumentException("strName");

         return new HebrewMorphologySesbDataType();
      }

      HebrewMorphologySesbDataType() : base("sesb-morph+he", new LanguageName("he"))
      {
         MorphDataTypeInfo dataTypeInfo = MorphDataTypeUtility.GetInfo("sesb-morph+he");
         SetPartsOfSpeechAndFieldKinds(dataTypeInfo.PartsOfSpeech, dataTypeInfo.FieldKinds);
         Initialize();
      }
   }
}
