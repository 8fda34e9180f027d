/*
 * Builds a WordFindSyncItem from the XML form of a word find. LoadFromXml reads the settings,
 * grid, word lists and passage from the word-find-data element and the resource ID from the root.
 * It uses the private helpers to fetch required elements and attributes, and a missing required
 * part raises FormatException. Available words are inserted before removed words into one
 * dictionary keyed by root. The item comes back without a Title and with empty References, so
 * ValidateCore fails until a caller sets a Title. GetRankFromPositionIndex maps a zero-based
 * position to a rank spaced by WordFindSyncItem.DefaultRankGap.
 */
using Lorvinix.Sync;
using Sytato.Utility;
using Sytato.Utility.Collections;
using Sytato.Utility.IfNotNull;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Invariant = Sytato.Utility.Invariant;

namespace Lorvinix.Documents.Contracts.WordFinds {
    public static class WordFindsMigrationUtility {
        public static readonly string MissingResourceId = "MissingResourceId";

        public static long GetRankFromPositionIndex(long positionIndex)
        {
            return (positionIndex + 1) * WordFindSyncItem.DefaultRankGap;
        }

        /// <summary>
        /// Returns null instead of throwing when the root has no word-find-data child. Malformed
        /// XML makes XElement.Parse throw.
        /// </summary>
        public static WordFindSyncItem LoadFromXml(string xml) {
            var xmlDocument = XElement.Parse(xml);
            var wordFindData = xmlDocument.Element("word-find-data");
            if (wordFindData == null) {
                return null;
            }
            var settings = GetRequiredElement(wordFindData, "settings");
            var wordGrid = wordFindData.Element("word-grid");
            if (wordGrid == null) {
                throw CreateMissingElementException("word-grid");
            }
            var gridValue = GetRequiredAttributeValue(wordGrid, "value");
            int gridRows = GetRequiredAttributeValue(wordGrid, "rows", Invariant.InvariantConvert.ParseInt32);
            var tempGrid = new List<string>();
            // Each row gets rowLength = value length / rows characters, using integer division. A
            // 100-character value with rows=10 gives ten 10-character rows, while 25 characters
            // with rows=4 gives four 6-character rows and leaves the last character unused. A rows
            // value of zero or less leaves the grid empty.
            if (gridRows > 0) {
                int rowLength = gridValue.Length / gridRows;
                foreach (int index in Enumerable.Range(0, gridRows)) {
                    string tempRow = gridValue.Substring(index * rowLength, rowLength);
                    tempGrid.Add(tempRow);
                }
            }
            var grid = new ReadOnlyCollection<string>(tempGrid);

            var availableWords = GetRequiredElement(wordFindData, "available-words");
            var removedWords = GetRequiredElement(wordFindData, "removed-words");
            var words = new Dictionary<string, Word>();
            // Removed words are inserted second, so a root found in both lists ends up as the
            // removed entry with IsRemoved set.
            InsertWords(availableWords, words, removed: false);
            InsertWords(removedWords, words, removed: true);

            var passageElement = GetRequiredElement(wordFindData, "passage");
            var passageAttribute = passageElement.Attribute("value");
            // The passage element is required but its value attribute is not; without the
            // attribute the passage is an empty string.
            string passage = passageAttribute.IfNotNull(x => x.Value) ?? String.Empty;

            // resource-id is read from the root element, not from word-find-data, and an empty
            // value becomes null. References starts as an empty list so it passes the non-null
            // check in validation.
            return new WordFindSyncItem() {
                ResourceId = xmlDocument.Element("resource-id").IfNotNull(x => x.Value.IsNullOrEmpty() ? null : x.Value),
                Culture = GetRequiredAttributeValue(settings, "culture"),
                Display = GetRequiredAttributeValue(settings, "display", EnumUtility.Parse<WordFindDisplay>),
                Size = GetRequiredAttributeValue(settings, "size", EnumUtility.Parse<WordFindSize>),
                AllowUp = GetOptionalBooleanAttributeValue(settings, "allow-up"),
                AllowLeft = GetOptionalBooleanAttributeValue(settings, "allow-left"),
                AllowDiagonals = GetOptionalBooleanAttributeValue(settings, "allow-diagonals"),
                AllowBackwards = GetOptionalBooleanAttributeValue(settings, "allow-backwards"),
                Grid = grid,
                Words = new ReadOnlyDictionary<string, Word>(words),
                Passage = passage,
                References = new ReadOnlyCollection<string>(new List<string>())
            };
        }

        private static void InsertWords(XElement source, Dictionary<string, Word> words, bool removed) {
            foreach (var item in source.Elements()) {
                string root = GetRequiredAttributeValue(item, "root");
                var word = new Word() {
                    Culture = GetRequiredAttributeValue(item, "culture"),
                    Content = GetRequiredAttributeValue(item, "content"),
                    Weight = GetRequiredAttributeValue(item, "weight", Invariant.InvariantConvert.ParseDouble),
                    Direction = GetRequiredAttributeValue(item, "direction", EnumUtility.Parse<WordDirection>),
                    Angle = GetRequiredAttributeValue(item, "angle", EnumUtility.Parse<WordAngle>),
                    RowStart = GetRequiredAttributeValue(item, "row-start", Invariant.InvariantConvert.ParseInt32),
                    RowEnd = GetRequiredAttributeValue(item, "row-end", Invariant.InvariantConvert.ParseInt32),
                    ColumnStart = GetRequiredAttributeValue(item, "column-start", Invariant.InvariantConvert.ParseInt32),
                    ColumnEnd = GetRequiredAttributeValue(item, "column-end", Invariant.InvariantConvert.ParseInt32),
                    IsFound = GetRequiredAttributeValue(item, "is-found", Invariant.InvariantConvert.ParseBoolean),
                    IsPlaced = GetRequiredAttributeValue(item, "is-placed", Invariant.InvariantConvert.ParseBoolean),
                    IsRemoved = removed
                };
                // The indexer assignment overwrites any earlier word with the same root, instead
                // of throwing as Add would.
                words[root] = word;
            }
        }

        private static XElement GetRequiredElement(XElement fatherElement, string elementName) {
            var element = fatherElement.Element(elementName);
            if (element == null) {
                throw CreateMissingElementException(elementName);
            }
            return element;
        }

        private static string GetRequiredAttributeValue(XElement element, string attributeName) {
            return GetRequiredAttributeValue(element, attributeName, str => str);
        }

        /// <summary>
        /// Only presence is checked here. A value that fails to parse throws from the transform,
        /// not as the missing-attribute FormatException.
        /// </summary>
        private static T GetRequiredAttributeValue<T>(XElement element, string attributeName, Func<string, T> transform) {
            var attribute = element.Attribute(attributeName);
            if (attribute == null || attribute.Value == null) {
                throw CreateMissingAttributeException(attributeName, element.Name.LocalName);
            }
            return transform(attribute.Value);
        }

        /// <summary>
        /// A missing attribute casts to null, and bool.TryParse leaves value false for null or for
        /// any text other than true or false in any casing. "True" gives true, while "1" or an
        /// absent attribute gives false.
        /// </summary>
        private static bool GetOptionalBooleanAttributeValue(XElement element, string attributeName) {
            bool value;
            var rawValue = (String) element.Attribute(attributeName);
            bool.TryParse(rawValue, out value);
            return value;
        }

        private static FormatException CreateMissingElementException(string element) {
            return new FormatException("Missing element \"" + element + "\" in XML word find source.");
        }

        private static FormatException CreateMissingAttributeException(string attribute, string element) {
            return new FormatException("Missing attribute \"" + attribute + "\" in element \"" + element + "\" in XML word find source.");
        }
    }
}
