/*
 * Abstract Wivu-derived base with analysis "sesb". Its FixCodes replaces the Wivu one rather than
 * calling it, and only makes sure nonempty secondary data starts with 'S', so "XY" becomes "SXY".
 */
namespace Sytato.DataTypes.Morph
{
   using Utility;

   internal abstract class MorphSesbDataTypeBase : MorphWivuDataTypeBase
   {
      internal MorphSesbDataTypeBase(string strName, LanguageName language)
        : base(strName, "sesb", language)
      {
      }

      protected override void FixCodes(ref string strCodes, ref string strSecondary, ref string strError)
      {
         if (!string.IsNullOrEmpty(strSecondary) && strSecondary[0] != 'S')
         {
            strSecondary = "S" + strSecondary;
         }
      }
   }
}
