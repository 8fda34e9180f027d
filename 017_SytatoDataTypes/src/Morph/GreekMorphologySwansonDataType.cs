/*
 * Registers the "js-morph+el" morphology type (analysis "js", language "el"), loading parts of
 * speech and field kinds from MorphDataTypeUtility and then calling Initialize. Create rejects any
 * other name with ArgumentException.
 */
namespace Sytato.DataTypes.Morph
{
   using System;
   using Utility;
   using ProtoBuf;

   internal sealed class GreekMorphologySwansonDataType : MorphDataType
   {
      public static DataType Create(DataTypeManager dtm, string strName)
      {
         if ("js-morph+el" != strName)
            throw new ArgumentException("strName");

         return new GreekMorphologySwansonDataType();
      }

      GreekMorphologySwansonDataType() : base("js-morph+el", "js", new LanguageName("el"))
      {
         MorphDataTypeInfo dataTypeInfo = MorphDataTypeUtility.GetInfo("js-morph+el");
         SetPartsOfSpeechAndFieldKinds(dataTypeInfo.PartsOfSpeech, dataTypeInfo.FieldKinds);
         Initialize();
      }
   }
}
