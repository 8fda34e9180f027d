/*
 * Adds to JouonDataType a pattern for dotted references of one to five segments: a number, then
 * optionally a letter or zero, a letter or zero, a letter or number, and a final number, each
 * segment allowed only when all earlier ones are present.
 */
using System.Text.RegularExpressions;
using Sytato.Globalization;
using With = Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
   public sealed partial class JouonDataType : GrammarDrivenDataTypeBase
   {
      /// <summary>
      /// Only the named groups capture, and they show which form each segment took; letters match
      /// in either case. Example: "12.b.0.7.3" sets segment1=12, segment2=b, segment3zero=0,
      /// segment4number=7, segment5=3, while "12..c" fails.
      /// </summary>
      private static readonly Regex s_reJouonDataTypeReference = new Regex
         (
            @"^
               (
                  (?'segment1'[0-9]+)
                  
                  (
                     \.
                     (
                        (?'segment2'[a-z])
                        | (?'segment2zero' 0)
                     )
                     
                     (
                        \.
                        (
                           (?'segment3'[a-z])
                           | (?'segment3zero' 0)
                        )
                        
                        (
                           \.
                           (
                              (?'segment4letter'[a-z])            
                              | (?'segment4number' [0-9]+)
                           )
                           
                           (
                              \.
                              (?'segment5'[0-9]+)
                           )?
                        )?
                     )?
                  )?
               )
               $
            ",
            RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture |
            RegexOptions.IgnoreCase |
            RegexOptions.IgnorePatternWhitespace);
   }
}
