/*
 * Handles numerals made of a decimal number with an optional letter suffix, encoded as number*100
 * plus the suffix's AlphabeticNumerals value, which must lie in 1..99. ToInteger parses such a
 * string into this encoding and reports any failure as -1. ToUpperCaseString and ToLowerCaseString
 * split the encoding back into digits and letters. The nested format provider applies them for the
 * "1a" and "1A" format strings.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Sytato.Utility.Invariant;

namespace Sytato.Utility.Numerals
{
    public static class NumberLetterNumerals
    {
        /// <summary>
        /// The number cannot have a leading zero and the suffix may use ASCII letters only, so
        /// strings such as "012" do not match.
        /// </summary>
        private static readonly Regex s_reNumberLetterNumeralString = new Regex( @"^(?'number'[1-9][0-9]*)(?'letter'[a-zA-Z]+)?$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant );

        public static int ToInteger( string str )
        {
            if ( string.IsNullOrEmpty( str ) )
                return -1;

            Match m = s_reNumberLetterNumeralString.Match( str );
            if ( !m.Success )
                return -1;

            int n;
            if ( int.TryParse( m.Groups["number"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n ) )
            {
                // Multiplying by 100 reserves the two low decimal digits for the suffix. Any
                // number above 21474836 overflows here and yields -1.
                try { n = checked( n * 100 ); }
                catch ( OverflowException ) { return -1; }
            }
            else
                return -1;

            if ( m.Groups["letter"].Success )
            {
                int part = AlphabeticNumerals.ToInteger( m.Groups["letter"].Value );
                // A suffix worth 0, or 100 and above, would spill into the number's digits, so it
                // invalidates the whole result.
                if ( part > 0 && part < 100 )
                    n += part;
                else
                    n = -1;
            }

            return n;
        }

        public static string ToUpperCaseString( int n )
        {
            if ( n < MinValue || n > MaxValue ) // < 100 || > Int32.MaxValue
                throw new ArgumentOutOfRangeException( nameof( n ) );
            // Example: 1205 splits into number 12 and suffix counter 5. 1200 has no suffix and
            // formats as "12" alone.
            int subLetterCounter = n % 100;
            int number = n / 100;
            return subLetterCounter > 0
                ? number.ToInvariantString() + AlphabeticNumerals.ToUpperCaseString( subLetterCounter )
                : number.ToInvariantString();
        }

        public static string ToLowerCaseString( int n )
        {
            return ToUpperCaseString( n ).ToLowerInvariant();
        }

        public static int MinValue { get { return 100; } }
        public static int MaxValue { get { return int.MaxValue; } } // 2147483647 (roughly 2 billion)
        
        public static IFormatProvider GetFormatProvider( IFormatProvider fpFallback )
        {
            return new OurFormatProvider( fpFallback );
        }

        private sealed class OurFormatProvider : FormatProviderBase
        {
            public OurFormatProvider( IFormatProvider fpFallback ) : base( fpFallback ) { }
            protected override string FormatCore( string format, object arg )
            {
                if ( !(arg is Int32) )
                    return null;
                // A non-Int32 argument or any other format string makes FormatCore return null.
                if ( format != "1a" && format != "1A" )
                    return null;

                var n = (int)arg;

                if ( n < MinValue || n > MaxValue )
                    return n.ToInvariantString(); // can't format letter numeral very nicely, so just show the number

                return format[1] == 'a' ? ToLowerCaseString( n ) : ToUpperCaseString( n ); // returning lower case 'a' in lower-only or upper 'A' in all-upper
            }
        }
    }
}
