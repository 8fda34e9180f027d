/*
 * Registers the "lbs-morph+la" morphology type (analysis "lbs", language "la"), loading parts of
 * speech and field kinds from MorphDataTypeUtility before Initialize. Create throws
 * ArgumentException for any other name.
 */
namespace Sytato.DataTypes.Morph
{
   using System;
   using Utility;
   using ProtoBuf;

   internal sealed class LatinMorphologyLorvinixDataType : MorphDataType
   {
      public static DataType Create(DataTypeManager dtm, string strName)
      {
         if ("lbs-morph+la" != strName)
            throw new ArgumentException("strName");

         return new LatinMorphologyLorvinixDataType();
      }

      LatinMorphologyLorvinixDataType() : base("lbs-morph+la", "lbs", new LanguageName("la"))
      {
         MorphDataTypeInfo dataTypeInfo = MorphDataTypeUtility.GetInfo("lbs-morph+la");
         SetPartsOfSpeechAndFieldKinds(dataTypeInfo.PartsOfSpeech, dataTypeInfo.FieldKinds);
         Initialize();
      }
   }
}
