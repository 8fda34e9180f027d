/*
 * Registers "s3morph" (analysis "s3", language "syr") with parts of speech and field kinds from
 * MorphDataTypeUtility. Its FixCodes leaves base codes alone and only adjusts the secondary data.
 */
namespace Sytato.DataTypes.Morph
{
   using System;
   using Utility;
   using ProtoBuf;

   internal sealed class SyriacMorphologySedraDataType : MorphDataType
   {
      protected override void FixCodes(ref string strBase, ref string strSecondary, ref string strError)
      {
         // Null or empty secondary data is skipped. Otherwise every 'P' becomes 'F', so "PXP"
         // turns into "FXF".
         if (!string.IsNullOrEmpty(strSecondary))
         {
            strSecondary = strSecondary.Replace('P', 'F');
         }
      }

      public static DataType Create(DataTypeManager dtm, string strName)
      {
         if ("s3morph" != strName)
            throw new ArgumentException("strName");

         return new SyriacMorphologySedraDataType();
      }

      SyriacMorphologySedraDataType() :
         base("s3morph", "s3", new LanguageName("syr"))
      {
         MorphDataTypeInfo dataTypeInfo = MorphDataTypeUtility.GetInfo("s3morph");
         SetPartsOfSpeechAndFieldKinds(dataTypeInfo.PartsOfSpeech, dataTypeInfo.FieldKinds);
         Initialize();
      }
   }
}
