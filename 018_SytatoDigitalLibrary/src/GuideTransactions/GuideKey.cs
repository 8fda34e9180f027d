/*
 * Converts guide keys to and from a parameter-dictionary string. SaveToString writes the key's
 * Kind under the empty name, then lets the subclass add its own entries through OnSave.
 * LoadKeyFromString reads that same entry back, parses it as a GuideKeyKind ignoring case, and
 * hands the whole dictionary to the matching subclass loader. Subclasses also supply sort-key
 * bounds, rendering, normalization and equality, while the == and != operators delegate to
 * ObjectImpl.
 */
using System;
using Sytato.Utility;
using Wintellect.PowerCollections;

namespace Sytato.DigitalLibrary.GuideTransactions {
    [ObjectiveCVisible]
    public static class GuideKeyUtility {
        /// <summary>
        /// Loads the key from string.
        /// </summary>
        /// <param name="strKey">The string to load from.</param>
        /// <exception cref="ArgumentNullException">If strKey is null</exception>
        /// <returns>The loaded guide key, or null if the key string could not be parsed.</returns>
        public static GuideKey LoadKeyFromString(string strKey) {
            if (strKey == null) {
                throw new ArgumentNullException("strKey");
            }

            ParametersDictionary dictionary = new ParametersDictionary(strKey);

            // Stays null when the kind entry is missing, does not parse, or names a kind with no
            // case below, so malformed text yields null rather than an exception.
            GuideKey key = null;

            string strKind;
            if (dictionary.TryGetValue(String.Empty, out strKind)) {
                GuideKeyKind kind;
                if (EnumUtility.TryParse(strKind, CaseSensitivity.Insensitive, out kind)) {
                    // Only BibleReference and Word are dispatched; any other GuideKeyKind value
                    // falls through and the method returns null.
                    switch (kind) {
                        case GuideKeyKind.BibleReference:
                            key = BibleReferenceGuideKey.LoadFromDictionary(dictionary);
                            break;
                        case GuideKeyKind.Word:
                            key = WordGuideKey.LoadFromDictionary(dictionary);
                            break;
                    }
                }
            }


            return key;
        }
    }

    [ObjectiveCVisible]
    public abstract class GuideKey : IEquatable<GuideKey> {
        public abstract GuideKeyKind Kind { get; }

        public abstract string DataType { get; }

        public abstract byte[] StartSortKey { get; }

        public abstract byte[] PastEndSortKey { get; }

        public abstract GuideKey NormalizedKey();

        protected abstract void OnSave(ParametersDictionaryBuilder dictionary);

        /// <summary>
        /// Saves this instance to a string.
        /// </summary>
        public string SaveToString() {
            var dictionary = new ParametersDictionaryBuilder();

            // The kind is written first, under the empty name that LoadKeyFromString looks up to
            // choose a subclass loader.
            dictionary.Add(String.Empty, Kind.ToString());
            OnSave(dictionary);

            return dictionary.ToParametersDictionary().ToString();
        }

        public abstract string Render();
        public static bool operator ==(GuideKey left, GuideKey right) {
            return ObjectImpl.OperatorEquality(left, right);
        }
        public static bool operator !=(GuideKey left, GuideKey right) {
            return ObjectImpl.OperatorInequality(left, right);
        }
        public abstract bool Equals(GuideKey other);
        public abstract override bool Equals(object obj);
        public abstract override int GetHashCode();
    }
}
