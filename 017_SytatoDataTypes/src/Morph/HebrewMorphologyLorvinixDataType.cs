/*
 * Registers "lbs-morph+he" (analysis "lbs", language "he") with table-driven parts of speech and
 * field kinds. Its FixCodesLoadedFromBytes override repairs stored codes for 'N', 'R', 'J', 'D'
 * and 'V'. When the parsed field count is exactly one short of the expected length, an empty field
 * is appended at the end, and the codes are then reserialized.
 */
namespace Sytato.DataTypes.Morph
{
   using System;
   using System.Collections.Generic;
   using Utility;
   using ProtoBuf;

   internal sealed class HebrewMorphologyLorvinixDataType : MorphDataType
   {
      /// <summary>
      /// A failed parse returns with strCodes unchanged. The error text goes into a local that is
      /// then discarded.
      /// </summary>
      protected override void FixCodesLoadedFromBytes(ref string strCodes)
      {
         string strError = null;
         List<MorphDataTypeUtility.ParsedMorphField> listParts = MorphDataTypeUtility.ShortFormParse(strCodes, ref strError);
         if (null == listParts)
            return;

         char pos = strCodes[0];
         switch (pos)
         {
         // Each count tested is the length just before the trailing field. For example, a 5-field
         // 'N' code gets a sixth, empty field, and a 1-field 'D' code gets a second.
         case 'N': case 'R': case 'J': case 'D':
            if (pos == 'N')
            {
               if (listParts.Count == 5)
               {
                  listParts.Insert(5, MorphDataTypeUtility.ParsedMorphFieldNone);
               }
            }
            else if (pos == 'R')
            {
               if (listParts.Count == 6)
               {
                  listParts.Insert(6, MorphDataTypeUtility.ParsedMorphFieldNone);
               }
            }
            else if (pos == 'J')
            {
               if (listParts.Count == 4)
               {
                  listParts.Insert(4, MorphDataTypeUtility.ParsedMorphFieldNone);
               }
            }
            else if (pos == 'D' && listParts.Count == 1)
            {
               listParts.Insert(1, MorphDataTypeUtility.ParsedMorphFieldNone);
            }
            break;

         case 'V':
            if (listParts.Count == 8)
            {
               listParts.Insert(8, MorphDataTypeUtility.ParsedMorphFieldNone);
            }
            break;
         }

         // This runs for every code that parses, including ones where nothing was inserted, so all
         // of them come back in ConvertToCodes' form.
         strCodes = MorphDataTypeUtility.ConvertToCodes(listParts);
      }

      public static DataType Create(DataTypeManager dtm, string strName)
      {
         if ("lbs-morph+he" != strName)
            throw new ArgumentException("strName");

         return new HebrewMorphologyLorvinixDataType();
      }

      HebrewMorphologyLorvinixDataType() : base("lbs-morph+he", "lbs", new LanguageName("he"))
      {
         MorphDataTypeInfo dataTypeInfo = MorphDataTypeUtility.GetInfo("lbs-morph+he");
         SetPartsOfSpeechAndFieldKinds(dataTypeInfo.PartsOfSpeech, dataTypeInfo.FieldKinds);
         Initialize();
      }
   }
}
