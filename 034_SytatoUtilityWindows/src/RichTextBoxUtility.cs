/*
 * Adds an opt-in attached property to RichTextBox. Setting SupportsHasContent to true subscribes a
 * TextChanged handler that scans the document and sets the read-only attached HasContent; setting
 * it to false unsubscribes. HasContent is not computed when support is enabled, so it keeps its
 * current value until the next text change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Sytato.Utility.Windows
{
    public static class RichTextBoxUtility
    {
        /// <summary>
        /// The key stays private so only this class can set HasContent; other code reads it through
        /// HasContentProperty.
        /// </summary>
        private static readonly DependencyPropertyKey HasContentPropertyKey =
            DependencyPropertyUtility.RegisterAttachedReadOnly<Boolean, RichTextBox>(typeof(RichTextBoxUtility), "HasContent", false);
        public static readonly DependencyProperty HasContentProperty =
            HasContentPropertyKey.DependencyProperty;
        public static readonly DependencyProperty SupportsHasContentProperty =
            DependencyPropertyUtility.RegisterAttached<Boolean, RichTextBox>(typeof(RichTextBoxUtility), "SupportsHasContent", false, SupportsHasContentChanged);


        public static Boolean GetHasContent(DependencyObject dependencyObject)
        {
            return (Boolean)dependencyObject.GetValue(HasContentProperty);
        }

        public static Boolean GetSupportsHasContent(DependencyObject dependencyObject)
        {
            return (Boolean)dependencyObject.GetValue(SupportsHasContentProperty);
        }
        public static void SetSupportsHasContent(DependencyObject dependencyObject, Boolean value)
        {
            dependencyObject.SetValue(SupportsHasContentProperty, value);
        }

        private static void SupportsHasContentChanged(RichTextBox box, Boolean bOld, Boolean bNew)
        {
            if (bNew)
            {
                box.TextChanged += SupportsHasContentRichTextBox_TextChanged;
            }
            else
            {
                box.TextChanged -= SupportsHasContentRichTextBox_TextChanged;
            }
        }
        private static void SupportsHasContentRichTextBox_TextChanged(Object sender, TextChangedEventArgs e)
        {
            var box = (RichTextBox)sender;

            var fHasContent = false;
            // Walks context positions from the document start toward its end. It stops at the
            // first position inside a ListItem or followed by a non-empty text run, so an empty
            // bullet counts as content while empty paragraphs do not.
            for (TextPointer pointerNext = box.Document.ContentEnd, pointer = box.Document.ContentStart;
                pointer != null && pointer.CompareTo(pointerNext) < 0;
                pointer = pointer.GetNextContextPosition(LogicalDirection.Forward))
            {
                var obj = pointer.Parent;
                if (obj is ListItem)
                {
                    fHasContent = true;
                    break;
                }
                else if (pointer.GetTextRunLength(LogicalDirection.Forward) > 0)
                {
                    fHasContent = true;
                    break;
                }
            }

            // Clearing rather than setting false returns the property to its registered default of
            // false.
            if (fHasContent)
                box.SetValue(HasContentPropertyKey, true);
            else
                box.ClearValue(HasContentPropertyKey);
        }
    }
}
