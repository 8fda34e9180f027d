/*
 * Registers "wivu-morph" on the Wivu base, which supplies analysis "wivu" and its 'R' field
 * repair, and passes an empty language name. Parts of speech and field kinds come from
 * MorphDataTypeUtility, and Create rejects other names.
 */
namespace Sytato.DataTypes.Morph
{
   using System;
   using Utility;
   using ProtoBuf;

   internal sealed class HebrewAramaicMorphologyWivuDataType : MorphWivuDataTypeBase
   {
      public static DataType Create(DataTypeManager dtm, string strName)
      {
         if ("wivu-morph" != strName)
            throw new ArgumentException("strName");

         return new HebrewAramaicMorphologyWivuDataType();
      }

      HebrewAramaicMorphologyWivuDataType() : base("wivu-morph", new LanguageName(""))
      {
         MorphDataTypeInfo dataTypeInfo = MorphDataTypeUtility.GetInfo("wivu-morph");
         SetPartsOfSpeechAndFieldKinds(dataTypeInfo.PartsOfSpeech, dataTypeInfo.FieldKinds);
         Initialize();
      }
   }
}
