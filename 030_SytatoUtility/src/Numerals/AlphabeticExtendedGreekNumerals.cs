using System;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility.Invariant;

namespace Sytato.Utility.Numerals
{
    /// <summary>
    /// Defines the Alphabetic Extended Greek Numerals system.
    ///
    /// Extended Greek numerals are useful in cases when there are exceedingly
    /// many notes (i.e., more than 26).
    ///
    /// Instead of bars over the letters, this numeral system
    /// is based upon pairs of characters.  For example, note number
    /// 58 is depicted as "FΑ"
    /// </summary>
    public static class AlphabeticExtendedGreekNumerals
    {
        /// <summary>
        /// Converts a valid string containing an Alphabetic Extended Greek
        /// Numeral to its integer equivalent.  Returns zero on an invalid
        /// input.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int ToInteger(string str)
        {
            int s;
            // Null, empty or malformed text yields zero, as does two-character text that sorts
            // after the text for 676 when compared ordinally, ignoring case.
            if (!String.IsNullOrEmpty(str) &&
                s_reAlphabeticExtendedGreekNumeralString.IsMatch(str) &&
                (str.Length < s_strMaxValue.Length ||
                 (str.Length == s_strMaxValue.Length &&
                  String.Compare(str, s_strMaxValue, StringComparison.OrdinalIgnoreCase) <= 0)))
            {
                s = 0;
                int cc = str.Length;
                if (cc != 0)
                {
                    int i = 0;
                    // The first character is the units digit, worth 1 to 26.
                    s = ToInteger(str[i]) * s_anPowersOf26[i];
                    if (cc == 2)
                    {
                        i++;
                        int v = GreekToInteger(str[i]);
                        // Zero means the second character is the repeated Latin letter, which
                        // stands for exactly one 26.
                        if (0 == v)
                        {
                            s += s_anPowersOf26[i];
                        }
                        else
                        {
                            // A Greek second character is worth v times 26, with v starting at 2,
                            // so "FΑ" is 6 + 2*26 = 58.
                            s += v*s_anPowersOf26[i];
                        }
                    }
                }
            }
            else
            {
                s = 0;
            }

            return s;
        }

        /// <summary>
        /// Regex for Alphabetic Extended Greek numerals.  Note that the case of the first letter
        /// must match that of the second letter (if one is present)
        /// </summary>
        private static readonly Regex s_reAlphabeticExtendedGreekNumeralString = new Regex("^([a-z])(\\1|[α-ω])?$|^([A-Z])(\\1|[Α-Ω])?$", RegexOptions.CultureInvariant);

        /// <summary>
        /// Letter value ignoring case: a or A is 1 through z or Z is 26, and any other character
        /// gives 0.
        /// </summary>
        public static int ToInteger(char ch)
        {
            if (ch >= 'a' && ch <= 'z')
            {
                return (ch - 'a') + 1;
            }
            else if (ch >= 'A' && ch <= 'Z')
            {
                return (ch - 'A') + 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Greek letters start at 2 because a count of one 26 is written by doubling the Latin
        /// letter; non-Greek characters give 0.
        /// </summary>
        private static int GreekToInteger(char ch)
        {
            if (ch >= 'α' && ch <= 'ω')
            {
                return (ch - 'α') + 2; // skip Digamma
            }
            else if (ch >= 'Α' && ch <= 'Ω')
            {
                return (ch - 'Α') + 2; // skip Digamma
            }
            else
            {
                return 0;
            }
        }

        private static readonly int[] s_anPowersOf26 = new int[]{ 1, 26 };
        /// <summary>
        /// Built once during type initialization; ToUpperCaseString reads no static field, so the
        /// order of the initializers does not matter.
        /// </summary>
        private static readonly string s_strMaxValue = ToUpperCaseString(676);

        /// <summary>
        /// Gets a format provider instance that builds on a fallback format provider.  It just adds
        /// a custom format.
        /// </summary>
        /// <param name="fpFallback">Format provider to fallback to.</param>
        public static IFormatProvider GetFormatProvider(IFormatProvider fpFallback)
        {
            return new OurFormatProvider(fpFallback);
        }

        /// <summary>
        /// This has to be a private nested class because for some reason static classes cannot
        /// implement interfaces.
        /// </summary>
        private sealed class OurFormatProvider : FormatProviderBase
        {
            public OurFormatProvider(IFormatProvider fpFallback) : base(fpFallback) { }

            protected override string FormatCore(string format, object arg)
            {
                // Format names are matched exactly, so mixed case such as "Abc-Extended-Greek" is
                // not handled and yields null.
                if (arg is int && (format == "abc-extended-greek" || format == "ABC-EXTENDED-GREEK"))
                {
                    int n = (int) arg;
                    if (n < MinValue || n > MaxValue)
                    {
                        // Out-of-range values, including zero and negatives, print as invariant
                        // digits instead of throwing.
                        return InvariantConvert.ToInvariantString(n);
                    }
                    else if (format[0] == 'a')
                    {
                        return ToLowerCaseString(n);
                    }
                    else
                    {
                        return ToUpperCaseString(n);
                    }
                }
                else
                {
                    return null;
                }
            }
        }  // OurFormatProvider

        /// <summary>
        /// Priovides a key in the range 1 to 676 to an alphabetic representation.
        /// For it represents a "digit" with a value between 27 and 676, the Greek character
        /// at position (n+1) will be used.  Greek words do not start with Digamma, hence the
        /// need to skip Digamma.
        /// </summary>
        /// <param name="n">Key to represent</param>
        /// <returns>String with the alphabetic representation of the key.</returns>
        public static string ToUpperCaseString(int n)
        {
            if (n < 1 || n > 676)
            {
                throw new ArgumentOutOfRangeException("n");
            }

            StringBuilder strRes = new StringBuilder();

            // d1 runs from 0 to 25; subtracting 1 first makes 26 map to Z instead of wrapping to
            // A.
            var d1 = (n-1) % 26;
            strRes.Append((char)('A' + d1));

            // What remains is the count of 26s: 0 for 1 to 26, 1 for 27 to 52, and 2 or more above
            // that.
            n = (n-d1) / 26;
            if (1 == n)
            {
                // Exactly one 26 doubles the letter, so 27 is "AA" and 52 is "ZZ".
                strRes.Append((char)('A' + d1));
            }
            else if (n > 1)
            {
                // Two or more 26s use Greek from 'Α' upward: 53 has d1 = 0 and 53/26 = 2, giving
                // "AΑ".
                strRes.Append((char)('Α' + n - 2));
            }

            return strRes.ToString();
        }

        /// <summary>
        /// Priovides a key in the range 1 to 676 to an alphabetic representation.
        /// For it represents a "digit" with a value between 27 to 676, the Greek character
        /// at position (n+1) will be used.  Greek words do not start with Digamma, hence the
        /// need to skip Digamma.
        /// </summary>
        /// <param name="n">Key to represent</param>
        /// <returns>String with the alphabetic representation of the key.</returns>
        public static string ToLowerCaseString(int n)
        {
            // Lowercases the whole result, Greek included, under invariant culture rules.
            // The unassigned slot U+03A2 used for a count of 19 has no lowercase form, so it maps
            // to final sigma, which sits in the same place in the lowercase block.
            return ToUpperCaseString(n).ToLowerInvariant().Replace('\u03A2', '\u03C2');
        }

        /// <summary>
        /// Minimum value
        /// </summary>
        public static int MinValue
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Maximum value
        /// </summary>
        public static int MaxValue
        {
            get
            {
                return 676;
            }
        }
    }
}
