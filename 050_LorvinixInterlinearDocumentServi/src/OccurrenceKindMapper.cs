/*
 * Translates in both directions between the strings "less" and "more" and OccurrenceKind values. A
 * reverse table is built from the forward table during type initialization, and lookups are
 * case-sensitive.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
    public static class OccurrenceKindMapper
    {
        /// <summary>
        /// Null, empty and unknown strings each throw their own exception, so "More" is rejected.
        /// </summary>
        public static OccurrenceKind Map(string kind)
        {
            if (kind == null)
                throw new ArgumentNullException("kind");
            if (kind.Length == 0)
                throw new ArgumentException("kind must not be empty.", "kind");
            if (!s_mappings.ContainsKey(kind))
                throw new ArgumentException("kind is not a valid value.", "kind");

            return s_mappings[kind];
        }

        public static string Map(OccurrenceKind kind)
        {
            // Any OccurrenceKind value other than Less or More throws.
            if (!s_reverseMappings.ContainsKey(kind))
                throw new ArgumentException("kind is a not a valid value.", "kind");

            return s_reverseMappings[kind];
        }

        private static readonly ReadOnlyDictionary<string, OccurrenceKind> s_mappings =
            new Dictionary<string, OccurrenceKind> {
                { "less", OccurrenceKind.Less },
                { "more", OccurrenceKind.More }
            }.AsReadOnly();

        /// <summary>
        /// Must stay declared after s_mappings, because static field initializers run in textual
        /// order.
        /// </summary>
        private static readonly ReadOnlyDictionary<OccurrenceKind, string> s_reverseMappings =
            s_mappings.ToDictionary(x => x.Value, x => x.Key).AsReadOnly();
    }
}
