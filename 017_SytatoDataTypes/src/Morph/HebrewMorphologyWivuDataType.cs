/*
 * Registers "wivu-morph+he" (analysis "wivu", language "he") on the Wivu base, which repairs
 * 4-field 'R' codes. Parts of speech and field kinds come from MorphDataTypeUtility, and Create
 * rejects other names.
 */
namespace Sytato.DataTypes.Morph
{
   using System;
   using Utility;
   using ProtoBuf;

   internal sealed class HebrewMorphologyWivuDataType : MorphWivuDataTypeBase
   {
      public static DataType Create(DataTypeManager dtm, string strName)
      {
         if ("wivu-morph+he" != strName)
            throw new ArgumentException("strName");

         return new HebrewMorphologyWivuDataType();
      }

      HebrewMorphologyWivuDataType() : base("wivu-morph+he", new LanguageName("he"))
      {
         MorphDataTypeInfo dataTypeInfo = MorphDataTypeUtility.GetInfo("wivu-morph+he");
         SetPartsOfSpeechAndFieldKinds(dataTypeInfo.PartsOfSpeech, dataTypeInfo.FieldKinds);
         Initialize();
      }
   }
}
