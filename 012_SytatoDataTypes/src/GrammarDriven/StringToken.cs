/*
 * Splits a string into tokens by character class. Each punctuation or symbol character stands
 * alone, and a new token starts wherever the text switches between whitespace and non-whitespace
 * or between digits and non-digits, so letters and other characters stay together. For example,
 * '12a.3 bN' gives '12', 'a', '.', '3', ' ', 'bN', and an empty string gives an empty list.
 */
using System;
using System.Collections.Generic;

using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven {
    internal static class StringToken {
        public static IList<string> Tokenize(string str) {
            var list = new List<string>();
            if (str.Length > 0) {
                int nStart = 0;
                var curClass = GetClass(str[0]);
                for (int i = 1; i < str.Length; i++) {
                    var nextClass = GetClass(str[i]);
                    if (curClass == UnicodeCharacterClass.Symbol
                        || nextClass == UnicodeCharacterClass.Symbol
                        || curClass == UnicodeCharacterClass.Punctuation
                        || nextClass == UnicodeCharacterClass.Punctuation
                        || (curClass == UnicodeCharacterClass.SpaceSeparator) != (nextClass == UnicodeCharacterClass.SpaceSeparator)
                        || (curClass == UnicodeCharacterClass.Numeral) != (nextClass == UnicodeCharacterClass.Numeral)
                        ) {
                        list.Add(str.Substring(nStart, i - nStart));
                        nStart = i;
                    }
                    curClass = nextClass;
                }
                if (nStart != str.Length)
                    //last token
                    list.Add(str.Substring(nStart));
            }
            return list;
        }

        /// <summary>
        /// The tests run in order, so whitespace takes precedence over every later class. Any
        /// character that is not whitespace, a digit, punctuation or a symbol counts as a letter.
        /// </summary>
        private static UnicodeCharacterClass GetClass(char ch) {
            if (char.IsWhiteSpace(ch))
                return UnicodeCharacterClass.SpaceSeparator;
            if (char.IsDigit(ch))
                return UnicodeCharacterClass.Numeral;
            if (char.IsPunctuation(ch))
                return UnicodeCharacterClass.Punctuation;
            if (char.IsSymbol(ch))
                return UnicodeCharacterClass.Symbol;
            return UnicodeCharacterClass.Letter;
        }
    }
}
