/*
 * Abstract base that fixes the analysis name to "in" and leaves the type name and language to
 * subclasses.
 */
namespace Sytato.DataTypes.Morph
{
   using Utility;

   internal abstract class MorphInscriptionsDataTypeBase : MorphDataType
   {
      internal MorphInscriptionsDataTypeBase(string strName, LanguageName language) :
         base( strName, "in", language) { }
   }
}
