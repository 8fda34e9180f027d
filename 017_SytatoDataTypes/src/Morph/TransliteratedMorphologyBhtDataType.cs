/*
 * Registers "bht-morph+x-tl" (analysis "bht", language "x-tl") with table-driven parts of speech
 * and field kinds. It also overrides whether a field value appears in a full reference.
 */
namespace Sytato.DataTypes.Morph
{
   using System;
   using Utility;
   using ProtoBuf;

   internal sealed class TransliteratedMorphologyBhtDataType : MorphDataType
   {
      protected override bool ShouldRenderFieldValueInFullReference(MorphFieldValue value, DataTypeRenderStyle style)
      {
         // Only in FullHtml style are values named "null" or "other-or-null" left out. Every other
         // style renders all values.
         return ((DataTypeRenderStyle.FullHtml != style) || (value.Name != "null" && value.Name != "other-or-null"));
      }

      public static DataType Create(DataTypeManager dtm, string strName)
      {
         if ("bht-morph+x-tl" != strName)
            throw new ArgumentException("strName");

         return new TransliteratedMorphologyBhtDataType();
      }

      TransliteratedMorphologyBhtDataType() :
        base("bht-morph+x-tl", "bht", new LanguageName("x-tl"))
      {
         MorphDataTypeInfo dataTypeInfo = MorphDataTypeUtility.GetInfo("bht-morph+x-tl");
         SetPartsOfSpeechAndFieldKinds(dataTypeInfo.PartsOfSpeech, dataTypeInfo.FieldKinds);
         Initialize();
      }
   }
}
