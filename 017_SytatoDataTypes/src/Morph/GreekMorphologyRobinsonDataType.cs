/*
 * Registers the "mr-morph+el" morphology type (analysis "mr", language "el"), loading parts of
 * speech and field kinds from MorphDataTypeUtility and then calling Initialize. Create rejects any
 * other name with ArgumentException.
 */
namespace Sytato.DataTypes.Morph
{
   using System;
   using Utility;
   using ProtoBuf;

   internal sealed class GreekMorphologyRobinsonDataType : MorphDataType
   {
      public static DataType Create(DataTypeManager dtm, string strName)
      {
         if ("mr-morph+el" != strName)
            throw new ArgumentException("strName");

         return new GreekMorphologyRobinsonDataType();
      }

      GreekMorphologyRobinsonDataType() : base("mr-morph+el", "mr", new LanguageName("el"))
      {
         MorphDataTypeInfo dataTypeInfo = MorphDataTypeUtility.GetInfo("mr-morph+el");
         SetPartsOfSpeechAndFieldKinds(dataTypeInfo.PartsOfSpeech, dataTypeInfo.FieldKinds);
         Initialize();
      }
   }
}
