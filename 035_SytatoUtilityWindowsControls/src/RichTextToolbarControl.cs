/*
 * A WPF toolbar control that drives a rich-text editor held in its Editor property. It exposes
 * selected and available foreground and background colors, converters between rich-text and WPF
 * font variants and colors, and behaviors that clear the selection colors through editor commands.
 * OnApplyTemplate looks up named template parts, which the Focus methods then open or focus.
 * Editor falls back to DefaultEditor whenever it is cleared, including when the attached editor
 * unloads, and CanCreateOrEditHyperlink is true only while Editor differs from DefaultEditor.
 * Return or Escape in a text box sends focus back to the editor, and a scoped flag lets Escape
 * skip the binding flush in OnLostKeyboardFocus.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Sytato.Utility;
// using Sytato.Utility.Windows.Input; (nothing of that namespace is used here, and no part defines it)
using System.Windows.Input;
using System.ComponentModel;
using System.Collections;
using System.Windows.Media;
using System.Windows.Data;
// using Sytato.Utility.Collections; (nothing of that namespace is used here, and no part defines it)
using System.Windows.Automation.Peers;
using System.Windows.Automation;
using Sytato.RichText;
using Sytato.Utility.Windows.Converters;
// using Sytato.Utility.Windows.Media; (nothing of that namespace is used here, and no part defines it)

namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// Declares the parts OnApplyTemplate looks up. A template may leave any of them out, and the
    /// matching field then stays null, so the Focus methods return false.
    /// </summary>
    [TemplatePart(Name = c_strFontSize, Type = typeof(ComboBox))]
    [TemplatePart(Name = c_strFontFamily, Type = typeof(ComboBox))]
    [TemplatePart(Name = c_strHyperlinkTarget, Type = typeof(TextBox))]
    public class RichTextToolbarControl : Control
    {
        /// <summary>
        /// These must match the x:Name values in the control template, or GetTemplateChild finds
        /// nothing for that part.
        /// </summary>
        const string c_strFontSize = "PART_FontSize";
        const string c_hyperlinkExpanderName = "PART_HyperlinkExpander";
        const string c_strHyperlinkTarget = "PART_HyperlinkTarget";
        const string c_strFontFamily = "PART_FontFamily";

        /// <summary>
        /// Foreground defaults to black and background to yellow. A change to either selection runs
        /// SelectedColorChanged, which may close the open popup.
        /// </summary>
        public static readonly DependencyProperty SelectedForegroundColorProperty = DependencyPropertyUtility<RichTextToolbarControl>.Register(x => x.SelectedForegroundColor, ColorUtility.ToColor32(Brushes.Black.Color), x => x.SelectedColorChanged);
        /// <summary>
        /// Both available-color lists share AvailableColorsChanged, which recomputes
        /// HasAvailableBackgroundOrForegroundColors from the two current values.
        /// </summary>
        public static readonly DependencyProperty AvailableForegroundColorsProperty = DependencyPropertyUtility<RichTextToolbarControl>.Register(x => x.AvailableForegroundColors, default(IEnumerable<Color32?>), x => x.AvailableColorsChanged);
        public static readonly DependencyProperty SelectedBackgroundColorProperty = DependencyPropertyUtility<RichTextToolbarControl>.Register(x => x.SelectedBackgroundColor, ColorUtility.ToColor32(Brushes.Yellow.Color), x => x.SelectedColorChanged);
        public static readonly DependencyProperty AvailableBackgroundColorsProperty = DependencyPropertyUtility<RichTextToolbarControl>.Register(x => x.AvailableBackgroundColors, default(IEnumerable<Color32?>), x => x.AvailableColorsChanged);

        /// <summary>
        /// Read-only to callers; only the private setter can write it, through this key.
        /// </summary>
        static readonly DependencyPropertyKey HasAvailableBackgroundOrForegroundColorsPropertyKey = DependencyPropertyUtility<RichTextToolbarControl>.RegisterReadOnly(x => x.HasAvailableBackgroundOrForegroundColors, false);
        public static readonly DependencyProperty HasAvailableBackgroundOrForegroundColorsProperty = HasAvailableBackgroundOrForegroundColorsPropertyKey.DependencyProperty;

        public static readonly DependencyProperty EditorProperty = DependencyPropertyUtility<RichTextToolbarControl>.Register(x => x.Editor, default(Control), x => x.EditorPropertyChanged);
        public static readonly DependencyProperty DefaultEditorProperty = DependencyPropertyUtility<RichTextToolbarControl>.Register(x => x.DefaultEditor, default(Control), x => x.DefaultEditorPropertyChanged);
        /// <summary>
        /// Registered by a string name, so this string must stay equal to the CLR property name
        /// below.
        /// </summary>
        static readonly DependencyPropertyKey CanCreateOrEditHyperlinkPropertyKey = DependencyPropertyUtility.RegisterReadOnly<bool, RichTextToolbarControl>("CanCreateOrEditHyperlink", false);
        public static readonly DependencyProperty CanCreateOrEditHyperlinkProperty = CanCreateOrEditHyperlinkPropertyKey.DependencyProperty;

        /// <summary>
        /// The mapping is lossy. Only Subscript and Superscript round-trip; any other FontVariants
        /// value becomes RichTextFontVariant.None, which converts back to FontVariants.Normal.
        /// </summary>
        public static readonly IValueConverter RichTextToTextElementFontVariantConverter = TypedValueConverter.Create<
            Sytato.RichText.RichTextFontVariant, FontVariants>(rtfv => RichTextFontVariantToFontVariant(rtfv), fv => FontVariantToRichTextFontVariant(fv));
        /// <summary>
        /// A null color maps to a null brush and back again. Each new brush is frozen before it is
        /// returned.
        /// </summary>
        public static readonly IValueConverter Color32ToSolidColorBrushConverter = TypedValueConverter.Create<Color32?, SolidColorBrush>(color => !color.HasValue ? null : new SolidColorBrush
        {
            Color = ColorUtility.ToColor(color.Value)
        }.Frozen(), brush => brush == null ? null : (Color32?)ColorUtility.ToColor32(brush.Color));
        /// <summary>
        /// Non-nullable counterpart of the converter above. It converts in the opposite direction,
        /// brush to Color32, and its brushes are also frozen.
        /// </summary>
        public static readonly IValueConverter SolidColorBrushToColor32Converter = TypedValueConverter.Create<SolidColorBrush, Color32>(brush => ColorUtility.ToColor32(brush.Color), color => new SolidColorBrush
        {
            Color = ColorUtility.ToColor(color)
        }.Frozen());

        /// <summary>
        /// Set only while Escape moves focus to the editor. OnLostKeyboardFocus reads it so that
        /// losing focus in that case pushes nothing to the binding source.
        /// </summary>
        readonly Scoped<bool> m_sbEscape = new Scoped<bool>();

        /// <summary>
        /// Template parts stay null until OnApplyTemplate runs, and they also stay null if the
        /// template lacks them or they have a different type.
        /// </summary>
        PopupExpander m_hyperlinkExpander;
        TextBox m_tbHyperlinkTarget;
        ComboBox m_cbFontSize;
        ComboBox m_cbFontFamilyName;

        static RichTextToolbarControl()
        {
            // Without this override the theme style keyed by this type would not be picked up as
            // the default style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RichTextToolbarControl), new FrameworkPropertyMetadata(typeof(RichTextToolbarControl)));
        }

        public RichTextToolbarControl()
            : base()
        {
            // Binds IsEnabled to this control's own Editor through CommonConverters.IsNotNull, so
            // the enabled state follows whether an editor is attached.
            Binding binding = new Binding() { Path = new PropertyPath(EditorProperty), RelativeSource = RelativeSource.Self, Converter = CommonConverters.IsNotNull };
            SetBinding(IsEnabledProperty, binding);
        }

        public Color32? SelectedForegroundColor
        {
            get { return (Color32?)GetValue(SelectedForegroundColorProperty); }
            set { SetValue(SelectedForegroundColorProperty, value); }
        }

        public IEnumerable<Color32?> AvailableForegroundColors
        {
            get { return (IEnumerable<Color32?>)GetValue(AvailableForegroundColorsProperty); }
            set { SetValue(AvailableForegroundColorsProperty, value); }
        }

        public Color32? SelectedBackgroundColor
        {
            get { return (Color32?)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }

        public IEnumerable<Color32?> AvailableBackgroundColors
        {
            get { return (IEnumerable<Color32?>)GetValue(AvailableBackgroundColorsProperty); }
            set { SetValue(AvailableBackgroundColorsProperty, value); }
        }

        public bool HasAvailableBackgroundOrForegroundColors
        {
            get { return (bool)GetValue(HasAvailableBackgroundOrForegroundColorsProperty); }
            private set { SetValue(HasAvailableBackgroundOrForegroundColorsPropertyKey, value); }
        }

        public Control Editor
        {
            get { return (Control)GetValue(EditorProperty); }
            set { SetValue(EditorProperty, value); }
        }

        public Control DefaultEditor
        {
            get { return (Control)GetValue(DefaultEditorProperty); }
            set { SetValue(DefaultEditorProperty, value); }
        }

        public bool CanCreateOrEditHyperlink
        {
            get { return (bool)GetValue(CanCreateOrEditHyperlinkProperty); }
            private set { SetValue(CanCreateOrEditHyperlinkPropertyKey, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The as-casts leave a field null when a part is missing or has the wrong type; every
            // Focus method checks for that.
            m_tbHyperlinkTarget = GetTemplateChild(c_strHyperlinkTarget) as TextBox;
            m_hyperlinkExpander = GetTemplateChild(c_hyperlinkExpanderName) as PopupExpander;
            m_cbFontSize = GetTemplateChild(c_strFontSize) as ComboBox;
            m_cbFontFamilyName = GetTemplateChild(c_strFontFamily) as ComboBox;
        }

        public bool FocusHyperlinkTarget()
        {
            if (m_tbHyperlinkTarget == null || m_hyperlinkExpander == null)
            {
                return false;
            }

            // The expander is opened first so that the target box is shown when Focus is called.
            // The result is whatever Focus reports.
            m_hyperlinkExpander.IsExpanded = true;

            return m_tbHyperlinkTarget.Focus();
        }

        public bool FocusFontFamilyName()
        {
            if (m_cbFontFamilyName == null)
            {
                return false;
            }

            // Opens the drop-down rather than moving keyboard focus, and reports true whenever the
            // part exists.
            m_cbFontFamilyName.IsDropDownOpen = true;
            return true;
        }

        public bool FocusFontSize()
        {
            if (m_cbFontSize == null)
            {
                return false;
            }

            m_cbFontSize.IsDropDownOpen = true;
            return true;
        }

        static RichTextFontVariant FontVariantToRichTextFontVariant(FontVariants fontVariant)
        {
            switch (fontVariant)
            {
                case FontVariants.Subscript:
                    return RichTextFontVariant.Subscript;
                case FontVariants.Superscript:
                    return RichTextFontVariant.Superscript;
                default:
                    return RichTextFontVariant.None;
            }
        }

        static FontVariants RichTextFontVariantToFontVariant(RichTextFontVariant richTextFontVariant)
        {
            switch (richTextFontVariant)
            {
                case RichTextFontVariant.Subscript:
                    return FontVariants.Subscript;
                case RichTextFontVariant.Superscript:
                    return FontVariants.Superscript;
                default:
                    return FontVariants.Normal;
            }
        }

        #region Behavior stuff

        /// <summary>
        /// Elements are typically bound to behaviors; if you then bind to commands, you lose the ability
        /// to do special-purpose things, so every element that wants to support commands should define
        /// a property for each command it wants to support. These properties only make sense on controls' 
        /// implmenentations, since people using your control shouldn't be able to invoke commands on it
        /// </summary>
        public Behavior ClearBackgroundSelectionBehavior => new Behavior(() =>
                {
                    // Executes the command with the editor as its parameter and then resets the
                    // selected color to null. That reset runs SelectedColorChanged, which may
                    // close the popup. Each read of this property builds a new Behavior.
                    RichTextEditorCommands.SetSelectionBackgroundCommand.Execute(Editor);
                    SelectedBackgroundColor = default(Color32?);
                });

        public Behavior ClearForegroundSelectionBehavior => new Behavior(() =>
                {
                    RichTextEditorCommands.SetSelectionForegroundCommand.Execute(Editor);
                    SelectedForegroundColor = default(Color32?);
                });

        #endregion

        #region Event Handlers

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Reacts only when the key came from a TextBox inside this control; keys from other
            // elements route on untouched.
            if (e.Key == Key.Return || e.Key == Key.Escape)
            {
                TextBox tb = e.OriginalSource as TextBox;
                if (tb != null)
                {
                    // An editor must be attached here, checked by Verify.IsNotNull before focusing
                    // it.
                    Verify.IsNotNull(Editor);
                    if (e.Key == Key.Return)
                    {
                        // If the user hit Return, we're going to make the editor gets focus
                        Editor.Focus();
                    }
                    else
                    {
                        // Otherwise, we're going act like the escape actually wasn't pressed
                        using (m_sbEscape.SetValue(true))
                            Editor.Focus();
                    }

                    // In either case, the hyperlink target needs to lose focus, but we're going to do it silently
                    ForceLostFocus(tb);

                    // Marking the key handled stops Return or Escape from routing on to ancestors
                    // after focus has already moved.
                    e.Handled = true;
                }
            }
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);

            if (m_tbHyperlinkTarget == null)
                return;

            // True only inside the Escape branch of OnKeyDown. Returning here skips the
            // UpdateSource call, so the text typed into the box is not pushed to its source.
            if (m_sbEscape.Value)
            {
                // If we want to silently ignore this, let's ignore this
                return;
            }

            // Compares references, so this applies only when the hyperlink target box itself was
            // losing focus.
            if (e.OldFocus as TextBox == m_tbHyperlinkTarget)
            {
                // This flushes the binding
                BindingExpression be = m_tbHyperlinkTarget.GetBindingExpression(TextBox.TextProperty);
                if (be != null)
                    be.UpdateSource();

                // If focus is moving to a context menu, it's because it is a popunder, and when it closes, we need focus to
                // go right back to the hyperlink destination to allow the filters to reciprocally update.
                if (!(e.NewFocus is ContextMenu))
                    ForceLostFocus(m_tbHyperlinkTarget);
            }
        }

        /// <summary>
        /// Forces the hyperlinkTextBox to lose focus by re-asserting the focus object in the FocusScope.
        /// This avoids bubbling an event to the window.
        /// </summary>
        /// <param name="hyperlinkTextBox"></param>
        static void ForceLostFocus(TextBox hyperlinkTextBox)
        {
            // Clearing the focused element of the box's focus scope takes focus from the box
            // without moving it to another element.
            DependencyObject scope = FocusManager.GetFocusScope(hyperlinkTextBox);
            FocusManager.SetFocusedElement(scope, null);
        }

        /// <summary>
        /// Moves the Unloaded subscription from the old editor to the new one. Setting Editor
        /// inside this callback re-enters it. For example, if Editor is set to null while
        /// DefaultEditor is D, the nested call subscribes D.Unloaded and sets
        /// CanCreateOrEditHyperlink to false, and the outer call then writes false again.
        /// </summary>
        void EditorPropertyChanged(Control oldEditor, Control newEditor)
        {
            if (oldEditor != null)
            {
                oldEditor.Unloaded -= RichTextEditor_Unloaded;
            }

            if (newEditor != null)
            {
                newEditor.Unloaded += RichTextEditor_Unloaded;
            }

            if (newEditor == null && DefaultEditor != null)
            {
                Editor = DefaultEditor;
            }

            // Reads the current Editor, after any fallback. An editor E other than D gives true; E
            // equal to D gives false, and so do both being null.
            CanCreateOrEditHyperlink = Editor != DefaultEditor;
        }

        private void RichTextEditor_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing Editor triggers the fallback in EditorPropertyChanged. If the default
            // editor itself unloads, it is set back as Editor and subscribed again.
            Editor = null;
        }

        void DefaultEditorPropertyChanged(Control oldDefaultEditor, Control newDefaultEditor)
        {
            // Replaces Editor only while it still points at the old default. This includes the
            // case where both are null, so a first DefaultEditor fills an empty Editor. A custom
            // editor that is attached is left alone.
            if (Editor == oldDefaultEditor)
            {
                Editor = newDefaultEditor;
            }
        }

        void AvailableColorsChanged(IEnumerable<Color32?> oldColors, IEnumerable<Color32?> newColors)
        {
            // Ignores the arguments and checks both current lists. A null or empty list counts as
            // none, so the flag is true if either list has at least one entry.
            HasAvailableBackgroundOrForegroundColors = !AvailableBackgroundColors.IsNullOrEmpty() || !AvailableForegroundColors.IsNullOrEmpty();
        }

        void SelectedColorChanged(Color32? oldValue, Color32? newValue)
        {
            // The popup closes only when the default editor is active.
            // CommandUtility.ExecuteCommand runs ClosePopupCommand with a null target.
            if (Editor == DefaultEditor)
            {
                // We only want to hide the toolbar if we use the top level one, the submenus can deal with it
                CommandUtility.ExecuteCommand(null, PopupUtility.ClosePopupCommand);
            }
        }
        #endregion
    }
}
