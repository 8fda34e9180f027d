/*
 * Registers the "lbs-morph+el" morphology type (analysis "lbs", language "el"), loading parts of
 * speech and field kinds from MorphDataTypeUtility and then calling Initialize. Create rejects any
 * other name with ArgumentException.
 */
namespace Sytato.DataTypes.Morph
{
   using System;
   using Utility;
   using ProtoBuf;

   internal sealed class GreekMorphologyLorvinixDataType : MorphDataType
   {
      public static DataType Create(DataTypeManager dtm, string strName)
      {
         if ("lbs-morph+el" != strName)
            throw new ArgumentException("strName");

         return new GreekMorphologyLorvinixDataType();
      }

      GreekMorphologyLorvinixDataType() : base("lbs-morph+el", "lbs", new LanguageName("el"))
      {
         MorphDataTypeInfo dataTypeInfo = MorphDataTypeUtility.GetInfo("lbs-morph+el");
         SetPartsOfSpeechAndFieldKinds(dataTypeInfo.PartsOfSpeech, dataTypeInfo.FieldKinds);
         Initialize();
      }
   }
}
