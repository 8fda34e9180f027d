/*
 * Abstract base whose two-argument constructor defaults the analysis to "wivu", while the
 * three-argument one lets MorphSesbDataTypeBase use "sesb". FixCodes requires empty secondary
 * data. For base codes starting with 'R' that parse into exactly four fields, it inserts an empty
 * field at index 2, giving five. Any other code is left unchanged.
 */
namespace Sytato.DataTypes.Morph
{
   using System.Collections.Generic;
   using Utility;

   internal abstract class MorphWivuDataTypeBase : MorphDataType
   {
      protected MorphWivuDataTypeBase(string strName, LanguageName language)
         : this (strName, "wivu", language) { }

      protected MorphWivuDataTypeBase(string strName, string strAnalysis, LanguageName language)
        : base(strName, strAnalysis, language) { }

      protected override void FixCodes(ref string strCodes, ref string strSecondary, ref string strError)
      {
         Verify.IsTrue(string.IsNullOrEmpty(strSecondary));

         if (strCodes[0] == 'R')
         {
            List<MorphDataTypeUtility.ParsedMorphField> listParts = MorphDataTypeUtility.ShortFormParse(strCodes, ref strError);
            if (null != listParts && listParts.Count == 4)
            {
               listParts.Insert(2, MorphDataTypeUtility.ParsedMorphFieldNone);
               strCodes = MorphDataTypeUtility.ConvertToCodes(listParts);
            }
         }
      }
   }
}
