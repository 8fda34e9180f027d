/*
 * Handles numerals made of a number, an optional single second digit and an optional letter
 * suffix, encoded as (first*10 + second)*100 plus the suffix's AlphabeticNumerals value. ToInteger
 * parses into this encoding and returns -1 on any failure. The string methods decode it back,
 * always using a dot as the separator, and the nested format provider applies them for "12a" and
 * "12A". A missing second digit is stored as 0 and is left out again when formatting.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Sytato.Utility.Invariant;

namespace Sytato.Utility.Numerals
{
    public static class NumberNumberLetterNumerals
    {
        /// <summary>
        /// The second digit, 1 to 9, may follow a dot, a colon or a single whitespace character,
        /// and whitespace may come before the letter suffix; "12.3", "12:3" and "12 3" all parse to
        /// the same value.
        /// </summary>
        private static readonly Regex s_reNumberNumberLetterNumeralString = new Regex( @"^(?'FirstNumber'[1-9][0-9]*)([\.:\s](?'SecondNumber'[1-9]))?(\s*(?'Letter'[a-zA-Z]+))?$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant );

        public static int ToInteger( string str )
        {
            if ( string.IsNullOrEmpty( str ) )
                return -1;

            Match m = s_reNumberNumberLetterNumeralString.Match( str );
            if ( !m.Success )
                return -1;

            int n;
            if ( int.TryParse( m.Groups["FirstNumber"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n ) )
            {
                // Multiplying by 10 leaves one decimal digit for the second number, and the later
                // multiplication by 100 leaves two for the suffix. Any first number above 2147483
                // therefore overflows and yields -1.
                try { n = checked( n * 10 ); }
                catch ( OverflowException ) { return -1; }
            }
            else
                return -1;

            if ( m.Groups["SecondNumber"].Success )
            {
                int n2;
                if ( int.TryParse( m.Groups["SecondNumber"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n2 ) && n2 < 10 )
                    n += n2;
                else
                    return -1;
            }

            // Example: "12.3" gives 12*10 = 120, plus 3 = 123, times 100 = 12300; "12" alone gives
            // 12000.
            try { n = checked( n * 100 ); }
            catch ( OverflowException ) { return -1; }

            if ( m.Groups["Letter"].Success )
            {
                int part = AlphabeticNumerals.ToInteger( m.Groups["Letter"].Value );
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

            int subLetterCounter = n % 100;
            // Example: 12305 gives suffix counter 5, second digit 123 % 10 = 3 and number 12, so
            // it formats as "12.3" followed by the letters for 5. The separator used in the input
            // is not kept.
            int subNumber = (n / 100) % 10;
            int number = (n / 100) / 10;

            string str = number.ToInvariantString();
            if ( subNumber != 0 )
                str += "." + subNumber.ToInvariantString();
            if ( subLetterCounter != 0 )
                str += AlphabeticNumerals.ToUpperCaseString( subLetterCounter );

            return str;
        }

        public static string ToLowerCaseString( int n )
        {
            return ToUpperCaseString( n ).ToLowerInvariant();
        }

        /// <summary>
        /// 1000 is the smallest value whose first number is at least 1.
        /// </summary>
        public static int MinValue { get { return 1000; } }
        public static int MaxValue { get { return int.MaxValue; } }
        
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
                if ( format != "12a" && format != "12A" )
                    return null;

                var n = (int)arg;

                if ( n < MinValue || n > MaxValue )
                    return n.ToInvariantString(); // can't format number.number-letter numeral very nicely, so just show the number

                return format[2] == 'a' ? ToLowerCaseString( n ) : ToUpperCaseString( n ); // same capitalization as the format string (12a or 12A)
            }
        }
    }
}
