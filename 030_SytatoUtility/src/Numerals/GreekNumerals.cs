/*
 * Converts between integers and Greek-letter numerals. The 24 letters stand for 1 to 24, and
 * higher values repeat a single letter: k copies of the letter with value i mean (k-1)*24 + i.
 * Parsing accepts upper or lower case, and formatting allows up to 20 repetitions, which gives the
 * range 1 to 480. The nested format provider exposes this through the "greek" and "GREEK" format
 * strings.
 */
using System;
using System.Text.RegularExpressions;

namespace Sytato.Utility.Numerals
{
    public static class GreekNumerals
    {
        private static readonly Regex s_reGreekNumeralString = new Regex( "^([\u03b1-\u03c9\u0391-\u03a1\u03a3-\u03a9])\\1*$", RegexOptions.CultureInvariant );

        public static int ToInteger( char ch )
        {
            if ( ch >= '\u0391' && ch <= '\u03a1' ) // Α-Ρ
                return ch - '\u0391' + 1;
            if ( ch >= '\u03a3' && ch <= '\u03a9' ) // Σ-Ω
                return ch - '\u0391' + 1 - 1;
            if ( ch >= '\u03b1' && ch <= '\u03c2' ) // α-ς (final sigma)
                return ch - '\u03b1' + 1;
            if ( ch >= '\u03c3' && ch <= '\u03c9' ) // σ-ω
                return ch - '\u03b1' + 1 - 1;
            return 0; // error -- invalid character
        }

        public static int ToInteger( string str )
        {
            if ( string.IsNullOrEmpty( str ) || !s_reGreekNumeralString.IsMatch( str ) )
                return 0;
            // The regex admits only one letter repeated, so the first character fixes the value.
            // Example: "ββ" gives 1*24 + 2 = 26, while mixed letters such as "αβ" give 0.
            return (str.Length-1)*24 + ToInteger( str[0] );
        }
        
        public static string ToUpperCaseString( int n )
        {
            if ( n < 1 || n > 480 )
                throw new ArgumentOutOfRangeException( nameof( n ) );
            // Example: n = 18 gives 17 % 24 = 17, and U+0391 + 17 = U+03A2, which is bumped to Σ
            // and written once. n = 26 gives Β written (25/24)+1 = 2 times.
            char ch = (char)((n-1)%24 + '\u0391'); // '\u0391' == Α
            if ( ch >= '\u03a2' ) // no uppercase final sigma at '\u03a2'
                ch++; // skip over the unassigned code point
            return new string( ch, (n-1)/24+1 );
        }

        public static string ToLowerCaseString( int n )
        {
            return ToUpperCaseString(n).ToLowerInvariant();
        }

        public static int MinValue { get { return 1; } }
        public static int MaxValue { get { return 480; } }
        
        public static IFormatProvider GetFormatProvider( IFormatProvider fpFallback )
        {
            return new OurFormatProvider( fpFallback );
        }

        private sealed class OurFormatProvider : FormatProviderBase
        {
            public OurFormatProvider( IFormatProvider fpFallback ) : base(fpFallback) {}
            protected override string FormatCore( string format, object arg )
            {
                if ( !(arg is Int32) )
                    return null;
                if ( format != "greek" && format != "GREEK" )
                    return null;

                var n = (int)arg;

                if ( n < MinValue || n > MaxValue )
                    return Invariant.InvariantConvert.ToInvariantString( n ); // can't format Greek numeral very nicely, so just show the number

                return format[0] == 'g' ? ToLowerCaseString( n ) : ToUpperCaseString( n ); // return lowercase greek in all lower, uppercase greek OR all upper
            }
        }
    } // class GreekNumerals
}
