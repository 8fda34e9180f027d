using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Media;
using Sytato.Utility.Windows.Controls;

namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// Rich Text Editor Helpers for code reuse
    /// </summary>
    public static class RichTextEditorUtility
    {
        /// <summary>
        /// Apply the font according to the given family.
        /// </summary>
        /// <returns>The selection font family name.</returns>
        /// <param name="familyNew">Family new.</param>
        /// <param name="fontFamilies">Font families.</param>
        /// <param name="refreshingProperties">If set to <c>true</c> refreshing properties.</param>
        /// <param name="applyFontFamily">The change function</param>
        public static string ApplyFontAndSelectFontFamilyName(FontFamily familyNew, ReadOnlyDictionary<string, FontFamily> fontFamilies, bool refreshingProperties, Action<FontFamily> applyFontFamily)
        {
            // A null dictionary returns null before applyFontFamily is ever called.
            if (fontFamilies == null)
                return null;

            // Matching uses Equals, so an equal but distinct FontFamily resolves to the
            // dictionary's own instance, which is the one applied.
            var familyFound = fontFamilies.Values.Contains(familyNew);
            var familyNewInDictionary = familyFound ? fontFamilies.Where(f => Equals(f.Value, familyNew)).Select(family => family.Value).FirstOrDefault() : null;

            // Outside a refresh, a family missing from the dictionary throws. During a refresh it
            // is tolerated and nothing is applied.
            if (!refreshingProperties)
            {
                if (familyFound == false)
                    throw new InvalidOperationException("Cannot set the font to something not in the FontFamily list");

                applyFontFamily(familyNewInDictionary);
            }

            // A refresh with a null family yields null rather than falling back to the first key.
            if (refreshingProperties && ReferenceEquals(familyNew, null))
                return null;

            if (familyFound)
                return fontFamilies.Where(f => Equals(f.Value, familyNew)).Select(family => family.Key).FirstOrDefault();
            
            // Set to something since we're first loading and that's okay.
            return fontFamilies.Keys.FirstOrDefault();
        }

        /// <summary>
        /// Select a family to be ready for the combo box to display.
        /// </summary>
        /// <returns><c>true</c>, if family from name was selected, <c>false</c> otherwise.</returns>
        /// <param name="fontFamilies">Font families.</param>
        /// <param name="currentFamily">Current family.</param>
        /// <param name="selectionFontFamilyName">Selection font family name.</param>
        /// <param name="selectionFontFamily">Selection font family.</param>
        public static bool SelectFontFamilyFromName(ReadOnlyDictionary<string, FontFamily> fontFamilies, FontFamily currentFamily, string selectionFontFamilyName, out FontFamily selectionFontFamily)
        {
            selectionFontFamily = null;
            // With no families, the out value stays null and false is returned.
            if (fontFamilies.IsNullOrEmpty())
                return false;

            // An empty name falls back to the first key in the dictionary's enumeration order.
            if (selectionFontFamilyName.IsNullOrEmpty())
                selectionFontFamilyName = fontFamilies.Keys.FirstOrDefault();

            // A current family missing from the dictionary is treated as if it were the first key.
            var dictionaryFontFamilyName = (fontFamilies.Values.Contains(currentFamily))
                                               ? fontFamilies.Where(f => Equals(f.Value, currentFamily)).Select(f => f.Key).FirstOrDefault()
                                               : fontFamilies.Select(f => f.Key).FirstOrDefault();

            // True only when there is no current family or its name differs from the wanted one.
            // False means the selection already matches and the out value stays null.
            if (currentFamily == null || dictionaryFontFamilyName != selectionFontFamilyName)
                selectionFontFamily = (selectionFontFamilyName == null) ? null : fontFamilies.GetValueOrDefault(selectionFontFamilyName);
            else
                return false;
            return true;
        }

        /// <summary>
        /// Retrieve the position that is offset text characters from a text position.
        /// </summary>
        /// <param name="textPointer"></param>
        /// <param name="offset"></param>
        /// <param name="logicalDirection"></param>
        /// <returns></returns>
        public static TextPointer GetInsertionPositionAtCharacterOffset(this TextPointer textPointer, int offset, LogicalDirection logicalDirection)
        {
            if (textPointer == null)
                throw new ArgumentNullException("textPointer");

            // Zero is accepted and yields the first text position found in the given direction.
            if (offset < 0)
                throw new ArgumentException("Argument offset must be greater than zero.");

            // Basically get us to the next location we can begin counting text characters on.
            while(textPointer != null && textPointer.GetPointerContext(logicalDirection) != TextPointerContext.Text)
                textPointer = textPointer.GetNextContextPosition(logicalDirection);

            // We have our initial position. Either we are pointing at a position we can state as the first offset or this moves us
            // to the correct spot.
            for (int i = 0; i != offset && textPointer  != null; ++i)
                textPointer = textPointer.GetNextInsertionPosition(logicalDirection);

            // Null when no text lies in that direction or the content ends before offset insertion
            // positions are passed.
            return textPointer;
        }

        /// <summary>
        /// Get text elements that begin within the range
        /// </summary>
        internal static ReadOnlyCollection<TextElement> GetTextElementsStartingWithin(TextPointer tpStart, TextPointer tpEnd)
        {
            if (tpStart == null)
                throw new ArgumentNullException("tpStart");

            if (tpEnd == null)
                throw new ArgumentNullException("tpEnd");

            var textElements = new List<TextElement>();
            // Only element starts strictly before tpEnd count, so an element that starts inside
            // the range but ends after it is included. If tpStart is not before tpEnd, the result
            // is empty.
            for (var tpCurr = tpStart; tpCurr.CompareTo(tpEnd) < 0; tpCurr = tpCurr.GetNextContextPosition(LogicalDirection.Forward))
            {
                if (tpCurr.GetPointerContext(LogicalDirection.Forward) != TextPointerContext.ElementStart)
                    continue;

                var element = tpCurr.GetAdjacentElement(LogicalDirection.Forward) as TextElement;
                if (element != null)
                    textElements.Add(element);
            }

            // Elements are listed in document order, so a parent comes before the inlines nested
            // in it.
            return textElements.AsReadOnly();
        }
    }
}
