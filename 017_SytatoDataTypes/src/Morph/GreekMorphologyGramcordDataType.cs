/*
 * Morphology data type named "lls-morph+el" (analysis "lls", language "el"), with parts of speech
 * and field kinds taken from the MorphDataTypeUtility table. Its FixCodes override acts only on
 * base codes starting with 'V' or 'O'. It parses them into short-form fields and inserts or blanks
 * empty fields. It writes the codes back only when a field changed. Create accepts only the exact
 * name and otherwise throws ArgumentException.
 */
namespace Sytato.DataTypes.Morph
{
   using System;
   using System.Collections.Generic;
   using Utility;
   using ProtoBuf;

   internal sealed class GreekMorphologyGramcordDataType : MorphDataType
   {
      /// <summary>
      /// Secondary data must be empty here, so all repairs happen in strData.
      /// </summary>
      protected override void FixCodes(ref string strData, ref string strSecondary, ref string strError)
      {
         Verify.IsTrue(string.IsNullOrEmpty(strSecondary));

         char chPartOfSpeech = strData[0];
         if (chPartOfSpeech == 'V' || chPartOfSpeech == 'O')
         {
            bool fMakeDifferent = false;

            // A null result means the parse failed, and strData is left exactly as given.
            List<MorphDataTypeUtility.ParsedMorphField> fields = MorphDataTypeUtility.ShortFormParse(strData, ref strError);
            if (null != fields)
            {
                if (chPartOfSpeech == 'V')
                {
                    if (fields.Count == 4 || fields.Count == 7)
                    {
                        bool fInvalid = false;
                        MorphDataTypeUtility.ParsedMorphField field = fields[1];
                        if (field.Type == MorphDataTypeUtility.MorphFieldType.Code)
                        {
                            fInvalid = true;
                            foreach (char c in field.Chars)
                            {
                                // A single '1', '2' or '3' anywhere in the second field keeps the
                                // code as it is. A second field that is not a code is never
                                // treated as invalid.
                                if (c == '1' || c == '2' || c == '3') { fInvalid = false; break; }
                            }
                        }
                        if (fInvalid)
                        {
                            // Two empty fields go in at index 1, pushing the old second field to
                            // index 3, so 4 fields become 6 and 7 become 9.
                            fields.Insert(1, MorphDataTypeUtility.ParsedMorphFieldNone);
                            fields.Insert(1, MorphDataTypeUtility.ParsedMorphFieldNone);
                            fMakeDifferent = true;
                        }
                    }
                }
                else if (chPartOfSpeech == 'O' && fields.Count == 6)
                {
                    MorphDataTypeUtility.ParsedMorphField field = fields[3];
                    if (field.Type == MorphDataTypeUtility.MorphFieldType.Code)
                    {
                        // An empty field, a lone space or a leading '_' counts as empty, and the
                        // fourth field is replaced by the shared empty field.
                        if (field.Chars.Length == 0 || ((field.Chars.Length == 1 && field.Chars[0] == ' ') || field.Chars[0] == '_'))
                        {
                            fields[3] = MorphDataTypeUtility.ParsedMorphFieldNone;
                            fMakeDifferent = true;
                        }
                    }
                }

                // Reserializing only on change keeps untouched codes character for character as
                // they arrived.
                if (fMakeDifferent) { strData = MorphDataTypeUtility.ConvertToCodes(fields); }
            }
         }
      }

      public static DataType Create(DataTypeManager dtm, string strName)
      {
         if ("lls-morph+el" != strName)
            throw new ArgumentException("strName");

         return new GreekMorphologyGramcordDataType();
      }

      GreekMorphologyGramcordDataType() : base("lls-morph+el", "lls", new LanguageName("el"))
      {
         MorphDataTypeInfo dataTypeInfo = MorphDataTypeUtility.GetInfo("lls-morph+el");
         SetPartsOfSpeechAndFieldKinds(dataTypeInfo.PartsOfSpeech, dataTypeInfo.FieldKinds);
         Initialize();
      }
   }
}
