/*
 * Keeps process-wide caches of compiled regexes, whitespace-split strings and cached strings, all
 * guarded by one lock so concurrent callers can share the dictionaries. Each lookup builds and
 * stores its result on a miss and returns the stored instance on a hit.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    internal static class StandardDataTypeCache
    {
        public static Regex CreateRegex(string pattern)
        {
            lock (s_lock)
            {
                Regex re;
                if (!s_dictRegexCache.TryGetValue(pattern, out re))
                {
                    // IgnorePatternWhitespace ignores unescaped whitespace in a pattern, so
                    // patterns must escape any literal spaces.
                    re = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
                    s_dictRegexCache.Add(pattern, re);
                }

                return re;
            }
        }

        public static string[] SplitString(string value)
        {
            lock (s_lock)
            {
                // Null or empty input returns null without touching the cache, since a null key
                // would make the dictionary throw.
                if (String.IsNullOrEmpty(value))
                    return null;

                string[] rgstrParsedData;
                if (!s_dictStringSplitCache.TryGetValue(value, out rgstrParsedData))
                {
                    // A null separator array splits on whitespace. A value made only of whitespace
                    // gives no entries and is cached as null, so repeated calls with the same
                    // value return the same array instance, or null.
                    rgstrParsedData = value.Split((char[]) null, StringSplitOptions.RemoveEmptyEntries);
                    if (rgstrParsedData.Length == 0)
                        rgstrParsedData = null;

                    s_dictStringSplitCache.Add(value, rgstrParsedData);
                }

                return rgstrParsedData;
            }
        }

        public static string CacheString(string value)
        {
            lock (s_lock)
            {
                return s_stringCache.GetOrAdd(value);
            }
        }

        static private readonly object s_lock = new object();
        static private readonly Dictionary<string, Regex> s_dictRegexCache = new Dictionary<string, Regex>();
        static private readonly Dictionary<string, string[]> s_dictStringSplitCache = new Dictionary<string, string[]>();
        static private readonly StringCache s_stringCache = new StringCache();
    }
}
