/*
 * Turns a text form of a guide key into a GuideKey object, and tests whether a key points at a
 * Bible reference. LoadKeyFromString adds a kind prefix when the text lacks one, splits it with
 * ParametersDictionary, and reads the kind from the entry stored under the empty key. It then
 * passes the dictionary to that kind's loader in the s_kindToName table.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.Utility;

#endregion

namespace Sytato.DigitalLibrary.Guides {
    [ObjectiveCVisible]
    public static class GuideKeyUtility {
        public static bool HasBibleReference(this GuideKey key) {
            // The cast assumes every SermonTheme-kind key is a SermonThemeGuideKey; any other type
            // would throw InvalidCastException.
            return key.Kind == GuideKeyKind.BibleReference
                   || (key.Kind == GuideKeyKind.SermonTheme && ((SermonThemeGuideKey)key).IsBibleReferenceTheme);
        }

        public static GuideKey LoadKeyFromString(string key) {
            if(key == null) {
                throw new ArgumentNullException(nameof(key));
            }

            int separatorPos = key.IndexOf('|');
            int equalsPos = key.IndexOf('=');

            // A prefix is missing when there is no '|' or when the first '|' comes after the first
            // '='. For example, "ref=X" becomes "BibleReference|ref=X" and "love" becomes
            // "Word|love". With no '=' at all, equalsPos is -1, so "a|b" also gets the Word
            // prefix.
            if(separatorPos == -1 || separatorPos > equalsPos) {
                if(key.StartsWithOrdinal("ref=")) {
                    key = GuideKeyKind.BibleReference + "|" + key;
                } else {
                    key = GuideKeyKind.Word + "|" + key;
                }
            }

            var guideDictionary = new ParametersDictionary(key);
            string keyKindString;

            // The kind text is expected under the empty-string key; if that entry is missing, the
            // input is rejected as an ArgumentException.
            if(!guideDictionary.TryGetValue(String.Empty, out keyKindString)) {
                throw new ArgumentException(StringUtility.FormatInvariant("key '{0}' does not constitue a valid GuideKey.", key), nameof(key));
            }

            var guideKeyKind = EnumUtility.Parse<GuideKeyKind>(keyKindString);
            // A kind that parses but has no table entry leaves data null and throws below.
            var data = s_kindToName.FirstOrDefault(x => x.Kind == guideKeyKind);

            if(data == null) {
                throw new InvalidOperationException();
            }

            return data.KeyCreator(guideDictionary);
        }

        private class GuideKeyKindData {
            public GuideKeyKind Kind;
            public Func<ParametersDictionary, GuideKey> KeyCreator;
        }

        /// <summary>
        /// Fixed table with one loader for each of the four kinds that can be loaded from a string.
        /// </summary>
        static readonly ReadOnlyCollection<GuideKeyKindData> s_kindToName
            = new List<GuideKeyKindData> {
                                                               new GuideKeyKindData {
                                                                   Kind = GuideKeyKind.BibleReference,
                                                                   KeyCreator = BibleReferenceGuideKey.LoadFromDictionary
                                                               },
                                                               new GuideKeyKindData {
                                                                   Kind = GuideKeyKind.Word,
                                                                   KeyCreator = WordGuideKey.LoadFromDictionary
                                                               },
                                                               new GuideKeyKindData {
                                                                   Kind = GuideKeyKind.Topic,
                                                                   KeyCreator = TopicGuideKey.LoadFromDictionary
                                                               },
                                                               new GuideKeyKindData {
                                                                   Kind = GuideKeyKind.SermonTheme,
                                                                   KeyCreator = SermonThemeGuideKey.LoadFromDictionary
                                                               },
                                                           }.AsReadOnly();
    }
}
