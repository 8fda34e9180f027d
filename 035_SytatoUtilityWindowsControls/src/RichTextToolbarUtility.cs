/*
 * Attached properties that let a RichTextToolbarControl follow whichever editor inside a container
 * has keyboard focus. Setting EditorContainer on a toolbar adds routed-event handlers to that
 * container, each holding the toolbar in a closure. When focus enters an element whose type
 * matches EditorType (RichTextEditor by default), that element becomes the toolbar's Editor. When
 * focus leaves, the Editor is cleared unless focus moved into the toolbar itself. Hyperlink, font
 * family and font size requests from an editor move focus to the matching toolbar field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sytato.Utility.Windows.Controls
{
    public class RichTextToolbarUtility
    {
        public static readonly DependencyProperty EditorContainerProperty = DependencyPropertyUtility.RegisterAttached<FrameworkElement, DependencyObject>(typeof(RichTextToolbarUtility), "EditorContainer", null, RichTextToolbarUtility_EditorContainerChanged);
        public static readonly DependencyProperty EditorTypeProperty = DependencyPropertyUtility.RegisterAttached<Type, DependencyObject>(typeof(RichTextToolbarUtility), "EditorType", typeof(RichTextEditor));

        public static FrameworkElement GetEditorContainer(DependencyObject d)
        {
            return (FrameworkElement)d.GetValue(EditorContainerProperty);
        }

        public static void SetEditorContainer(DependencyObject d, FrameworkElement e)
        {
            d.SetValue(EditorContainerProperty, e);
        }

        public static Type GetEditorType(DependencyObject d)
        {
            return (Type)d.GetValue(EditorTypeProperty);
        }

        public static void SetEditorType(DependencyObject d, Type e)
        {
            d.SetValue(EditorTypeProperty, e);
        }

        private static void EditorGotKeyboardFocus(RoutedEventArgs e, RichTextToolbarControl toolbar)
        {
            var currentElement = e.Source as DependencyObject;
            // If the event has no DependencyObject source, the toolbar's EditorType setting is
            // ignored and a plain RichTextEditor is expected.
            var targetType = currentElement != null ? GetEditorType(toolbar) : typeof(RichTextEditor);
            var editor = e.OriginalSource as Control;
            // OriginalSource is the element that actually took focus, which can be nested below
            // e.Source. Skipping an unchanged editor avoids a redundant property set.
            if (editor != null && targetType.IsInstanceOfType(e.OriginalSource) && toolbar.Editor != editor)
            {
                toolbar.Editor = editor;
            }
        }

        private static void EditorLostKeyboardFocus(KeyboardFocusChangedEventArgs e, RichTextToolbarControl toolbar)
        {
            var newElement = e.NewFocus as DependencyObject;
            // Focus that moves into the toolbar, for example onto a button, keeps the Editor so
            // toolbar actions still reach it. Focus going nowhere or elsewhere drops it.
            if (newElement == null || !VisualTreeUtility.IsWithin(newElement, toolbar))
            {
                // ClearValue removes the local value set by EditorGotKeyboardFocus instead of
                // storing null.
                toolbar.ClearValue(RichTextToolbarControl.EditorProperty);
            }
        }

        private static void RichTextToolbarUtility_EditorContainerChanged(DependencyObject d, FrameworkElement eOld, FrameworkElement eNew)
        {
            var toolbar = d as RichTextToolbarControl;
            // Handlers are only attached when the target is a toolbar and the new container is
            // non-null; other targets are ignored.
            if (toolbar != null && eNew != null)
            {
                eNew.AddHandler(Keyboard.GotKeyboardFocusEvent, (RoutedEventHandler)((sender, e) => EditorGotKeyboardFocus(e, toolbar)));
                eNew.AddHandler(Keyboard.LostKeyboardFocusEvent, (RoutedEventHandler)((sender, e) => EditorLostKeyboardFocus((KeyboardFocusChangedEventArgs)e, toolbar)));
                // These editor requests move keyboard focus into the corresponding toolbar input,
                // so the user can type a link target, font name or size directly.
                eNew.AddHandler(RichTextEditor.CreateHyperlinkRoutedEvent, (RoutedEventHandler)((s, e) => toolbar.FocusHyperlinkTarget()));
                eNew.AddHandler(RichTextEditor.ChangeFontFamilyRoutedEvent, (RoutedEventHandler)((s, e) => toolbar.FocusFontFamilyName()));
                eNew.AddHandler(RichTextEditor.ChangeFontSizeRoutedEvent, (RoutedEventHandler)((s, e) => toolbar.FocusFontSize()));
            }
        }
    }
}
