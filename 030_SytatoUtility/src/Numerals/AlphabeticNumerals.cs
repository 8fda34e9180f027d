using System;
using System.Text.RegularExpressions;
using Sytato.Utility.Invariant;

namespace Sytato.Utility.Numerals
{
    /// <summary>
    /// Letter list numerals: 1-26 are a-z once, 27-52 the same letters doubled ("aa", "bb"), and so on up to
    /// twenty repeats.
    /// </summary>
    public static class AlphabeticNumerals
    {
        private static readonly Regex s_reAlphabeticNumeralString = new Regex( "^([a-z])\\1*$|^([A-Z])\\2*$", RegexOptions.CultureInvariant );

        /// <summary>
        /// Maps a letter to its 1-26 position in either case; any other character gives 0.
        /// </summary>
        public static int ToInteger( char ch )
        {
            if ( ch >= 'a' && ch <= 'z' )
                return ch - 'a' + 1;
            if ( ch >= 'A' && ch <= 'Z' )
                return ch - 'A' + 1;
            return 0;
        }

        /// <summary>
        /// Only strings repeating a single letter (in one case) are accepted, so "bb" is 26 + 2 = 28. Anything
        /// else, including null, empty or longer than twenty letters, gives 0.
        /// </summary>
        public static int ToInteger( this string str )
        {
            if ( string.IsNullOrEmpty( str ) || str.Length > MaxValue / 26 || !s_reAlphabeticNumeralString.IsMatch( str ) )
                return 0;
            return (str.Length-1)*26 + ToInteger( str[0] );
        }

        public static string ToUpperCaseString( int n )
        {
            if ( n < MinValue || n > MaxValue )
                throw new ArgumentOutOfRangeException( nameof( n ) );
            // Example: n = 28 gives (27 % 26) = 1, the second letter, repeated 27/26 + 1 = 2 times.
            return new string( (char)((n-1)%26 + 'A'), (n-1)/26+1 );
        }

        public static string ToLowerCaseString( this int n )
        {
            return ToUpperCaseString( n ).ToLowerInvariant();
        }

        public static int MinValue { get { return 1; } }
        public static int MaxValue { get { return 520; } }

        /// <summary>
        /// Adds the formats "abc" (lowercase) and "ABC" (uppercase) for Int32 values.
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
                if ( !(arg is Int32) || (format != "abc" && format != "ABC") )
                    return null;

                var n = (int)arg;
                if ( n < MinValue || n > MaxValue )
                    return InvariantConvert.ToInvariantString( n );
                return format[0] == 'a' ? ToLowerCaseString( n ) : ToUpperCaseString( n );
            }
        }
    }
}
