/*
 * Parses Sino-Korean numerals from 1 to 999 written with digit characters and the multipliers 십
 * and 백. The regex splits the string into optional hundreds, tens and ones parts. Each part is
 * valued through ToInteger(char), and a multiplier with no digit before it counts as one of that
 * unit.
 */
using System.Text.RegularExpressions;

namespace Sytato.Utility.Numerals
{
    public static class SinoKoreanNumerals
    {
        /// <summary>
        /// The digit classes exclude 영, so zero is recognized only as a single character by
        /// ToInteger(char). The lookbehind requires at least one matched character, so this
        /// all-optional pattern cannot match an empty string.
        /// </summary>
        private static readonly Regex s_sinoKoreanNumeralRegex = new Regex(
            pattern: "^(?'Hundreds'[일이삼사오육칠팔구]?백)?(?'Tens'[일이삼사오육칠팔구]?십)?(?'Ones'[일이삼사오육칠팔구])?(?<=.)$",
            options: RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant
        );

        public static int? ToInteger( char character )
        {
            switch ( character )
            {
                case '영': return 0;
                case '일': return 1;
                case '이': return 2;
                case '삼': return 3;
                case '사': return 4;
                case '오': return 5;
                case '육': return 6;
                case '칠': return 7;
                case '팔': return 8;
                case '구': return 9;
                case '십': return 10;
                case '백': return 100;
                default: return null;
            }
        }

        public static int? ToInteger( string sinoKoreanNumericString )
        {
            if ( StringUtility.IsNullOrWhiteSpace( sinoKoreanNumericString ) )
                return null;

            Match match = s_sinoKoreanNumeralRegex.Match( sinoKoreanNumericString );
            if ( !match.Success )
                return null;

            int result = 0;
            Group hundreds = match.Groups["Hundreds"];
            if ( hundreds.Success )
                result += hundreds.Length == 1 ? 100 : (ToInteger( hundreds.Value[ 0 ] ) ?? 0) * 100;

            Group tens = match.Groups["Tens"];
            if ( tens.Success )
                result += tens.Length == 1 ? 10 : (ToInteger( tens.Value[ 0 ] ) ?? 0) * 10;

            Group ones = match.Groups["Ones"];
            if ( ones.Success )
                result += ToInteger( ones.Value[ 0 ] ) ?? 0;

            return result;
        }
    } // class SinoKoreanNumerals
}
