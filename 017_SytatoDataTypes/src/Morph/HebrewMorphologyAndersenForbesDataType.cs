/*
 * Registers the "af-morph+he" morphology type (analysis "af", language "he"), loading parts of
 * speech and field kinds from MorphDataTypeUtility before Initialize runs. Create throws
 * ArgumentException for any other name.
 */
namespace Sytato.DataTypes.Morph
{
   using System;
   using Utility;
   using ProtoBuf;

   internal sealed class HebrewMorphologyAndersenForbesDataType : MorphDataType
   {
      public static DataType Create(DataTypeManager dtm, string strName)
      {
         if ("af-morph+he" != strName)
            throw new ArgumentException("strName");

         return new HebrewMorphologyAndersenForbesDataType();
      }

      HebrewMorphologyAndersenForbesDataType() : base("af-morph+he", "af", new LanguageName("he"))
      {
         MorphDataTypeInfo dataTypeInfo = MorphDataTypeUtility.GetInfo("af-morph+he");
         SetPartsOfSpeechAndFieldKinds(dataTypeInfo.PartsOfSpeech, dataTypeInfo.FieldKinds);
         Initialize();
      }
   }
}
