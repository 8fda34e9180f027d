using Sytato.Globalization;
using Sytato.SearchEngine;

namespace Sytato.DigitalLibrary.Searching
{
   /// <summary>
   ///   A match setting object inheriting all of the same capabilities of TextMatchSettings, but 
   ///   also supporting Digital Library searches.
   /// </summary>
   public class SearchMatchSettings : TextMatchSettings
   {
      /// <summary>
      /// Whether to return equivalent references in search results.  For example, by default if you
      /// search Romans15 and ROM15:14 is found as a precise match, then DANROM15:14 (a syriac book
      /// only existing in newer versions) is not returned.
      /// </summary>
      /// <remarks>
      /// We've opted not to return these equivalent references in any product.
      /// </remarks>
      public bool MatchEquivalentReferences { get; set; }

      /// <summary>
      /// Stem match with the current cultural settings.
      /// </summary>
      public static SearchMatchSettings StemCurrentCulture
      {
         get
         {
            // A new instance is built on every access, so callers can change it without affecting
            // one another. The language comes from Culture.Current at the moment of the call.
            return new SearchMatchSettings
            {
               CaseSensitivity = Utility.CaseSensitivity.CaseInsensitive,
               LanguageInfo = new LanguageInfo(Culture.Current.LanguageName),
               TextMatch = TextMatch.Stem
            };
         }
      }
   }
}
