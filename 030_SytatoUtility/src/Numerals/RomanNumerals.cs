using System;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility.Invariant;

namespace Sytato.Utility.Numerals
{
    /// <summary>
    /// Roman numerals from 1 (I) to 3999 (MMMCMXCIX), in the standard subtractive form.
    /// </summary>
    public static class RomanNumerals
    {
        private const string c_strPattern = "M{0,3}(CM|CD|D?C{0,3})(XC|XL|L?X{0,3})(IX|IV|V?I{0,3})";
        private static readonly Regex s_reRomanNumeralString = new Regex( "^" + c_strPattern + "$|^" + c_strPattern.ToLowerInvariant() + "$", RegexOptions.CultureInvariant );

        /// <summary>
        /// Converts a numeral in one case, e.g. "xiv" or "XIV" (14). Non-standard forms such as "IIII", mixed case,
        /// null or empty text give 0.
        /// </summary>
        public static int ToInteger( string str )
        {
            if ( string.IsNullOrEmpty( str ) || !s_reRomanNumeralString.IsMatch( str ) )
                return 0;

            int nResult = 0;
            for ( int i = 0; i < str.Length; i++ )
            {
                int nValue = ToInteger( str[i] );
                // a smaller value before a larger one is subtracted (IV is 4)
                if ( i + 1 < str.Length && nValue < ToInteger( str[i + 1] ) )
                    nResult -= nValue;
                else
                    nResult += nValue;
            }
            return nResult;
        }

        /// <summary>
        /// Maps one numeral letter in either case to its value; any other character gives 0.
        /// </summary>
        public static int ToInteger( char ch )
        {
            switch ( char.ToUpperInvariant( ch ) )
            {
            case 'I': return 1;
            case 'V': return 5;
            case 'X': return 10;
            case 'L': return 50;
            case 'C': return 100;
            case 'D': return 500;
            case 'M': return 1000;
            default: return 0;
            }
        }

        public static string ToUpperCaseString( int n )
        {
            if ( n < MinValue || n > MaxValue )
                throw new ArgumentOutOfRangeException( nameof( n ) );

            var sb = new StringBuilder();
            for ( int i = 0; i < s_anValues.Length; i++ )
            {
                while ( n >= s_anValues[i] )
                {
                    sb.Append( s_astrSymbols[i] );
                    n -= s_anValues[i];
                }
            }
            return sb.ToString();
        }

        public static string ToLowerCaseString( int n )
        {
            return ToUpperCaseString( n ).ToLowerInvariant();
        }

        public static int MinValue { get { return 1; } }
        public static int MaxValue { get { return 3999; } }

        /// <summary>
        /// Adds the formats "i" (lowercase) and "I" (uppercase) for Int32 values.
        /// </summary>
        public static IFormatProvider GetFormatProvider( IFormatProvider fpFallback )
        {
            return new OurFormatProvider( fpFallback );
        }

        private sealed class OurFormatProvider : FormatProviderBase
        {
            public OurFormatProvider( IFormatProvider fpFallback ) : base( fpFallback ) { }
            protected override string FormatCore( string format, object arg )
            {
                if ( !(arg is Int32) || (format != "i" && format != "I") )
                    return null;

                var n = (int)arg;
                if ( n < MinValue || n > MaxValue )
                    return InvariantConvert.ToInvariantString( n );
                return format == "i" ? ToLowerCaseString( n ) : ToUpperCaseString( n );
            }
        }

        private static readonly int[] s_anValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        private static readonly string[] s_astrSymbols = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
    }
}
