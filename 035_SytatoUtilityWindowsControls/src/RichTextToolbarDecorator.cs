/*
 * Wraps a RichTextEditor so that a RichTextToolbarControl pops up above it. The constructor makes
 * the toolbar the popup content, placed on top and shifted 30 units right. Assigning Child checks
 * the editor type and moves the SelectionChanged subscription to the new editor. It also sets the
 * conditions that open the popup and binds the toolbar's Editor to Child. A selection change in
 * the focused editor runs the open-popup command from that editor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Sytato.Utility.Windows.Controls
{
    public class RichTextToolbarDecorator : PopupDecorator
    {
        public RichTextToolbarDecorator()
        {
            m_toolbar = new RichTextToolbarControl();
            PopupChild = m_toolbar;
            PopupPlacement = PlacementMode.Top;
            PopupHorizontalOffset = 30;
            // The popup opens without being given focus, so the editor keeps keyboard focus; the
            // selection handler depends on that focus to reopen the popup.
            AutoFocusPopup = false;
        }

        public override UIElement Child
        {
            get { return base.Child; }
            set
            {
                // A null value also fails this check, so Child can never be cleared through this
                // setter.
                if (!(value is RichTextEditor))
                {
                    throw new ArgumentException("Child of RichTextToolbarDecorator must be a RichTextEditor.");
                }
                // Detach from the previous editor first, so replacing the child stops the old
                // editor from opening this popup.
                if (Child != null)
                {
                    ((RichTextEditor)Child).SelectionChanged -= Child_SelectionChanged;
                }
                base.Child = value;
                var editor = Child as RichTextEditor;
                if (editor != null)
                {
                    PopupUtility.SetOpenPopupConditions(Child, OpenPopupConditions.MouseLeftButtonUp | OpenPopupConditions.KeyboardFocusWithinChanged | OpenPopupConditions.KeyUp);

                    editor.SelectionChanged += Child_SelectionChanged;
                    // Binding to Child rather than copying it keeps the toolbar's Editor in step
                    // with any later Child change.
                    BindingOperations.SetBinding(m_toolbar, RichTextToolbarControl.EditorProperty, new Binding
                    {
                        Source = this,
                        Path = new PropertyPath("Child")
                    });
                }
            }
        }

        /// <summary>
        /// Static, because the open command is routed from the sender editor and needs no decorator
        /// instance.
        /// </summary>
        private static void Child_SelectionChanged(object sender, RoutedEventArgs e)
        {
            var richTextEditor = sender as RichTextEditor;
            // Only open the popup if the text editor is focused
            if (richTextEditor != null && System.Windows.Input.Keyboard.FocusedElement == richTextEditor)
            {
                CommandUtility.ExecuteCommand(sender as DependencyObject, PopupUtility.OpenPopupCommand, null, null);
            }
        }

        private readonly RichTextToolbarControl m_toolbar;
    }
}
