using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Most attached properties here register a change callback that attaches or detaches a static
	/// handler on the target element, so all per-box state lives in dependency properties and the
	/// class keeps no fields of its own.
	/// </summary>
	public static class TextBoxUtility
	{
		/// <summary>
		/// Two-way text mirror: setting this pushes the string into TextBox.Text, and edits in the
		/// box write back into it. Both directions pass through IsTextBindingProperty, so neither
		/// side echoes the other.
		/// </summary>
		public static readonly DependencyProperty TextBindingProperty =
			DependencyPropertyUtility.RegisterAttached<string, TextBox>(typeof(TextBoxUtility), "TextBinding", null,
				TextBoxUtility_TextBindingChanged);

		public static string GetTextBinding(DependencyObject d)
		{
			return (string)d.GetValue(TextBindingProperty);
		}

		public static void SetTextBinding(DependencyObject d, string value)
		{
			d.SetValue(TextBindingProperty, value);
		}

		/// <summary>
		/// Bubbling event raised from IsTextBindingTextBox_TextChanged. It fires only when the text
		/// changes inside the box, not when TextBinding itself supplies new text.
		/// </summary>
		public static readonly RoutedEvent TextEditedEvent = EventManager.RegisterRoutedEvent(
			"TextEdited", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TextBoxUtility));

		public static void AddTextEditedHandler(DependencyObject element, RoutedEventHandler handler)
		{
			((IInputElement)element).AddHandler(TextEditedEvent, handler);
		}

		public static void RemoveTextEditedHandler(DependencyObject element, RoutedEventHandler handler)
		{
			((IInputElement)element).RemoveHandler(TextEditedEvent, handler);
		}

		/// <summary>
		/// Read-only, so only this class can set it, through the key. It is kept current only while
		/// SupportsHasText is true on the box.
		/// </summary>
		private static readonly DependencyPropertyKey HasTextPropertyKey =
			DependencyPropertyUtility.RegisterAttachedReadOnly<bool, TextBox>(typeof(TextBoxUtility), "HasText", false);

		public static readonly DependencyProperty HasTextProperty = HasTextPropertyKey.DependencyProperty;

		public static bool GetHasText(DependencyObject d)
		{
			return (bool)d.GetValue(HasTextProperty);
		}

		/// <summary>
		/// Turning this on tracks HasText from the next TextChanged onward. Text already present
		/// when it is switched on is not counted until it changes.
		/// </summary>
		public static readonly DependencyProperty SupportsHasTextProperty =
			DependencyPropertyUtility.RegisterAttached<bool, TextBox>(typeof(TextBoxUtility), "SupportsHasText", false,
				TextBoxUtility_SupportsHasTextChanged);

		public static bool GetSupportsHasText(DependencyObject d)
		{
			return (bool)d.GetValue(SupportsHasTextProperty);
		}

		public static void SetSupportsHasText(DependencyObject d, bool value)
		{
			d.SetValue(SupportsHasTextProperty, value);
		}

		public static readonly DependencyProperty AutoSelectAllProperty =
			DependencyPropertyUtility.RegisterAttached<bool, TextBox>(typeof(TextBoxUtility), "AutoSelectAll", false,
				TextBoxUtility_AutoSelectAllChanged);

		public static bool GetAutoSelectAll(DependencyObject d)
		{
			return (bool)d.GetValue(AutoSelectAllProperty);
		}

		public static void SetAutoSelectAll(DependencyObject d, bool value)
		{
			d.SetValue(AutoSelectAllProperty, value);
		}

		public static readonly DependencyProperty SupportsClearAllProperty =
			DependencyPropertyUtility.RegisterAttached<bool, TextBox>(typeof(TextBoxUtility), "SupportsClearAll", false,
				TextBoxUtility_SupportsClearAllChanged);

		public static bool GetSupportsClearAll(DependencyObject d)
		{
			return (bool)d.GetValue(SupportsClearAllProperty);
		}

		public static void SetSupportsClearAll(DependencyObject d, bool value)
		{
			d.SetValue(SupportsClearAllProperty, value);
		}

		public static readonly DependencyProperty EscKeyToClearAllProperty =
			DependencyPropertyUtility.RegisterAttached<bool, TextBox>(typeof(TextBoxUtility), "EscKeyToClearAll", false,
				TextBoxUtility_EscKeyToClearAllChanged);

		public static bool GetEscKeyToClearAll(DependencyObject d)
		{
			return (bool)d.GetValue(EscKeyToClearAllProperty);
		}

		public static void SetEscKeyToClearAll(DependencyObject d, bool value)
		{
			d.SetValue(EscKeyToClearAllProperty, value);
		}

		/// <summary>
		/// While non-null, unmodified Up and Down keys in the box are forwarded to
		/// UpDownKeySelectorUtility for this selector, together with the two options below.
		/// </summary>
		public static readonly DependencyProperty UpDownKeySelectorProperty =
			DependencyPropertyUtility.RegisterAttached<Selector, TextBox>(typeof(TextBoxUtility), "UpDownKeySelector", null,
				TextBoxUtility_UpDownKeySelectorChanged);

		public static Selector GetUpDownKeySelector(DependencyObject d)
		{
			return (Selector)d.GetValue(UpDownKeySelectorProperty);
		}

		public static void SetUpDownKeySelector(DependencyObject d, Selector value)
		{
			d.SetValue(UpDownKeySelectorProperty, value);
		}

		public static readonly DependencyProperty UpDownKeySelectorAllowEmptyProperty =
			DependencyPropertyUtility.RegisterAttached<bool, TextBox>(typeof(TextBoxUtility), "UpDownKeySelectorAllowEmpty",
				false);

		public static bool GetUpDownKeySelectorAllowEmpty(DependencyObject d)
		{
			return (bool)d.GetValue(UpDownKeySelectorAllowEmptyProperty);
		}

		public static void SetUpDownKeySelectorAllowEmpty(DependencyObject d, bool value)
		{
			d.SetValue(UpDownKeySelectorAllowEmptyProperty, value);
		}

		/// <summary>
		/// Defaults to true, unlike every other Boolean option registered here, which defaults to
		/// false.
		/// </summary>
		public static readonly DependencyProperty UpDownKeySelectorAllowWrapProperty =
			DependencyPropertyUtility.RegisterAttached<bool, TextBox>(typeof(TextBoxUtility), "UpDownKeySelectorAllowWrap",
				true);

		public static bool GetUpDownKeySelectorAllowWrap(DependencyObject d)
		{
			return (bool)d.GetValue(UpDownKeySelectorAllowWrapProperty);
		}

		public static void SetUpDownKeySelectorAllowWrap(DependencyObject d, bool value)
		{
			d.SetValue(UpDownKeySelectorAllowWrapProperty, value);
		}
		public static readonly DependencyProperty IsOptimalTextSizingEnabledProperty =
			DependencyPropertyUtility.RegisterAttached<bool, TextBox>(typeof(TextBoxUtility), "IsOptimalTextSizingEnabled", false,
				IsOptimalTextSizingEnabledChanged);

		public static bool GetIsOptimalTextSizingEnabled(DependencyObject d)
		{
			return (bool)d.GetValue(IsOptimalTextSizingEnabledProperty);
		}

		public static void SetIsOptimalTextSizingEnabled(DependencyObject d, bool value)
		{
			d.SetValue(IsOptimalTextSizingEnabledProperty, value);
		}


		/// <summary>
		/// Registered for TextBoxBase rather than TextBox, so any TextBoxBase can carry it.
		/// </summary>
		public static readonly DependencyProperty FixUndoRedoCommandsProperty =
			DependencyPropertyUtility.RegisterAttached<bool, TextBoxBase>(typeof(TextBoxUtility), "FixUndoRedoCommands", false,
				TextBoxUtility_FixUndoRedoCommandsChanged);

		public static bool GetFixUndoRedoCommands(DependencyObject d)
		{
			return (bool)d.GetValue(FixUndoRedoCommandsProperty);
		}

		public static void SetFixUndoRedoCommands(DependencyObject d, bool value)
		{
			d.SetValue(FixUndoRedoCommandsProperty, value);
		}

		/// <summary>
		/// Attached to a CheckBox although it is declared here. Checking the box moves keyboard
		/// focus to a TextBox in the same ListBoxItem.
		/// </summary>
		public static readonly DependencyProperty GiveFocusOnCheckProperty =
			DependencyPropertyUtility.RegisterAttached<bool, CheckBox>(typeof(TextBoxUtility), "GiveFocusOnCheck", false,
				TextBoxUtility_GiveFocusOnCheckPropertyChanged);

		public static bool GetGiveFocusOnCheck(CheckBox d)
		{
			return (bool)d.GetValue(GiveFocusOnCheckProperty);
		}

		public static void SetGiveFocusOnCheck(CheckBox d, bool value)
		{
			d.SetValue(GiveFocusOnCheckProperty, value);
		}

		public static readonly RoutedCommand ClearAllCommand = new RoutedCommand("ClearAll", typeof(TextBoxUtility));

		/// <summary>
		/// Private reentrancy flag, raised around each write in either direction. Its local value
		/// also records whether the write-back handler is attached: it is unset until the first
		/// TextBinding change, and afterwards the finally blocks leave a local false.
		/// </summary>
		private static readonly DependencyProperty IsTextBindingProperty =
			DependencyPropertyUtility.RegisterAttached<bool, TextBox>(typeof(TextBoxUtility), "IsTextBinding", false);


		/// <summary>
		/// Detaches only if the old value was true and attaches only if the new one is, so the
		/// handler is attached at most once while the option is on.
		/// </summary>
		private static void TextBoxUtility_GiveFocusOnCheckPropertyChanged(CheckBox check, bool bOld, bool bNew)
		{
			if (bOld)
				check.Click -= GiveFocusOnCheck_Checked;
			if (bNew)
				check.Click += GiveFocusOnCheck_Checked;
		}

		/// <summary>
		/// Runs on Click. A click that leaves the box unchecked or indeterminate does nothing,
		/// since IsChecked must be exactly true.
		/// </summary>
		private static void GiveFocusOnCheck_Checked(object sender, EventArgs e)
		{
			CheckBox theCheck = (CheckBox)sender;
			if (theCheck.IsChecked != true)
				return;

			// Breadth-first search picks the TextBox nearest the top of the item's visual tree
			// rather than the first one down a deep branch.
			TreeTraversal ttBreadthFirst = TreeTraversal.Breadth;
			ListBoxItem item = VisualTreeUtility.FindAncestor<ListBoxItem>(theCheck);
			TextBox theTextBox = VisualTreeUtility.FindDescendant<TextBox>(item, ttBreadthFirst);
			Keyboard.Focus(theTextBox);
		}


		/// <summary>
		/// When the change comes from the box's own edit, the flag is already true and Text is left
		/// alone, which keeps the caret where the user typed.
		/// </summary>
		private static void TextBoxUtility_TextBindingChanged(TextBox textbox, string strOld, string strNew)
		{
			object propValue = textbox.ReadLocalValue(IsTextBindingProperty);
			// First TextBinding change on this box: attach the write-back handler once. Later
			// calls find the local false left by the finally below and skip this.
			if (propValue == DependencyProperty.UnsetValue)
				textbox.TextChanged += IsTextBindingTextBox_TextChanged;

			// UnsetValue.Equals(true) is false, so the first call still goes on to copy the text.
			bool bIsTextBinding = propValue.Equals(true);
			if (!bIsTextBinding)
			{
				try
				{
					// Read before Text is replaced, since that assignment alters the selection.
					bool bHadSelection = textbox.SelectionLength > 0;
					// The raised flag makes the TextChanged fired by the next line skip both the
					// write-back into TextBinding and TextEdited.
					textbox.SetValue(IsTextBindingProperty, true);
					textbox.Text = strNew;

					if (!StringUtility.IsNullOrEmpty(strNew))
					{
						// A box that had selected text gets everything selected again. Otherwise
						// the caret moves to the end, so for "abcd" SelectionStart becomes 4.
						if (bHadSelection)
							textbox.SelectAll();
						else
							textbox.SelectionStart = strNew.Length;
					}
				}
				finally
				{
					// Reset in finally so an exception from the Text setter cannot leave the box
					// ignoring later edits.
					textbox.SetValue(IsTextBindingProperty, false);
				}
			}
		}


		private static void IsTextBindingTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			TextBox theTextBox = (TextBox)sender;

			bool bIsTextBinding = (bool)theTextBox.GetValue(IsTextBindingProperty);
			if (!bIsTextBinding)
			{
				try
				{
					theTextBox.SetValue(IsTextBindingProperty, true);
					// The flag is up here, so TextBoxUtility_TextBindingChanged does not assign
					// Text back into the box.
					SetTextBinding(theTextBox, theTextBox.Text);
				}
				finally
				{
					theTextBox.SetValue(IsTextBindingProperty, false);
				}

				// Raised after the flag is cleared, so a handler that sets TextBinding again goes
				// through the normal path that updates Text.
				theTextBox.RaiseEvent(new RoutedEventArgs { RoutedEvent = TextEditedEvent, Source = theTextBox });
			}
		}

		private static void TextBoxUtility_SupportsHasTextChanged(TextBox textbox, bool bOld, bool bNew)
		{
			if (bNew)
				textbox.TextChanged += SupportsHasTextTextBox_TextChanged;
			else
				textbox.TextChanged -= SupportsHasTextTextBox_TextChanged;
		}

		/// <summary>
		/// Any text sets HasText through the key. Empty text clears the local value, which returns
		/// HasText to its false default.
		/// </summary>
		private static void SupportsHasTextTextBox_TextChanged(object sender, RoutedEventArgs e)
		{
			TextBox theTextBox = (TextBox)sender;
			if (theTextBox.Text.Length > 0)
				theTextBox.SetValue(HasTextPropertyKey, true);
			else
				theTextBox.ClearValue(HasTextPropertyKey);
		}

		/// <summary>
		/// GotFocus covers focus from the keyboard. PreviewMouseDown covers a click, whose caret
		/// placement would otherwise drop the selection.
		/// </summary>
		private static void TextBoxUtility_AutoSelectAllChanged(TextBox textbox, bool bOld, bool bNew)
		{
			if (bNew)
			{
				textbox.GotFocus += AutoSelectAllTextBox_GotFocus;
				textbox.PreviewMouseDown += AutoSelectAllTextBox_PreviewMouseDown;
			}
			else
			{
				textbox.GotFocus -= AutoSelectAllTextBox_GotFocus;
				textbox.PreviewMouseDown -= AutoSelectAllTextBox_PreviewMouseDown;
			}
		}

		private static void AutoSelectAllTextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			TextBox theTextBox = (TextBox)sender;
			theTextBox.SelectAll();
		}

		/// <summary>
		/// Only the click that brings focus is intercepted. Clicks in an already focused box keep
		/// normal caret placement and dragging.
		/// </summary>
		private static void AutoSelectAllTextBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			TextBox theTextBox = (TextBox)sender;
			if (theTextBox.Focusable && !theTextBox.IsFocused)
			{
				theTextBox.SelectAll();
				// Focusing here also runs AutoSelectAllTextBox_GotFocus, which repeats SelectAll.
				theTextBox.Focus();

				// If the user single-clicked within the TextBox's visible area (i.e. along the
				// ContentHost presenter, and not within the border) then handle the event so that the
				// base TextBox class does not clear the text selection we just set.
				Visual visContentHost = theTextBox.Template.FindName("PART_ContentHost", theTextBox) as Visual;
				// OriginalSource is the innermost element hit, which may lie deep inside the
				// content host's visual subtree; hence the IsAncestorOf test below.
				DependencyObject depClicked = e.OriginalSource as DependencyObject;

				if (visContentHost != null && depClicked != null)
				{
					if (visContentHost == depClicked || visContentHost.IsAncestorOf(depClicked))
						e.Handled = true;
				}
			}
		}

		private static void TextBoxUtility_SupportsClearAllChanged(TextBox textbox, bool bOld, bool bNew)
		{
			if (bNew)
			{
				textbox.CommandBindings.Add(new CommandBinding(ClearAllCommand, TextBoxUtility_ClearAllExecuted,
					TextBoxUtility_ClearAllCanExecute));
			}
			else
			{
				// The binding added earlier is not stored anywhere, so it is found again by its
				// command. Only the first match is removed.
				CommandBinding cbToRemove = textbox.CommandBindings.Cast<CommandBinding>().
					FirstOrDefault(cbTest => cbTest.Command == ClearAllCommand);
				if (cbToRemove != null)
					textbox.CommandBindings.Remove(cbToRemove);
			}
		}

		private static void TextBoxUtility_ClearAllExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			TextBox theTextBox = (TextBox)sender;
			theTextBox.Text = string.Empty;
			// Focus returns to the box so typing can resume right after clearing, even when the
			// command came from another element.
			theTextBox.Focus();
		}

		private static void TextBoxUtility_ClearAllCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			TextBox theTextBox = (TextBox)sender;
			e.CanExecute = theTextBox.Text.Length > 0;
			// Marking it handled ends the CanExecute query at this box, so the command is disabled
			// while the box is empty.
			e.Handled = true;
		}

		private static void TextBoxUtility_EscKeyToClearAllChanged(TextBox textbox, bool bOld, bool bNew)
		{
			if (bNew)
				textbox.KeyDown += EscKeyToClearAllTextBox_KeyDown;
			else
				textbox.KeyDown -= EscKeyToClearAllTextBox_KeyDown;
		}

		private static void EscKeyToClearAllTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			TextBox theTextBox = (TextBox)sender;

			// Escape with any modifier held is ignored.
			if ((e.Key == Key.Escape) && (e.KeyboardDevice.Modifiers == ModifierKeys.None))
			{
				// In an empty box Escape stays unhandled, so it keeps routing to ancestor elements
				// and their handlers.
				if (theTextBox.Text.Length > 0)
				{
					theTextBox.Text = string.Empty;
					e.Handled = true;
				}
			}
		}

		private static void TextBoxUtility_UpDownKeySelectorChanged(TextBox textbox, Selector selectorOld, Selector selectorNew)
		{
			// Detaching first keeps a switch from one non-null selector to another from attaching
			// the handler twice. Removing a handler that was never added does nothing.
			textbox.PreviewKeyDown -= UpDownKeySelectorTextBox_PreviewKeyDown;
			if (selectorNew != null)
				textbox.PreviewKeyDown += UpDownKeySelectorTextBox_PreviewKeyDown;
		}

		private static void UpDownKeySelectorTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Up || e.Key == Key.Down)
			{
				if (e.KeyboardDevice.Modifiers == ModifierKeys.None)
				{
					TextBox theTextBox = (TextBox)sender;
					Selector selector = GetUpDownKeySelector(theTextBox);
					bool bAllowWrap = GetUpDownKeySelectorAllowWrap(theTextBox);
					// Only when AllowEmpty is false does the search go on past no selection, so the
					// selection is never cleared; when it is true the search stops at no selection.
					bool bWrapAround = !GetUpDownKeySelectorAllowEmpty(theTextBox);
					UpDownKeySelectorUtility.UpDownKeySelector_PreviewKeyDown(selector, e, bAllowWrap, bWrapAround);
				}
			}
		}

		/// <summary>
		/// HandledEventsToo lets this handler see CanExecute queries that another handler has
		/// already marked handled.
		/// </summary>
		private static void TextBoxUtility_FixUndoRedoCommandsChanged(TextBoxBase textbox, bool bOld, bool bNew)
		{
			ElementUtility.AddOrRemoveHandler(bNew, textbox, CommandManager.CanExecuteEvent,
				new CanExecuteRoutedEventHandler(FixUndoRedoCommandsTextBox_CanExecute), ElementEventHandlerOptions.HandledEventsToo);
		}

		private static void FixUndoRedoCommandsTextBox_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (e.Command == ApplicationCommands.Undo || e.Command == ApplicationCommands.Redo)
			{
				TextBoxBase textbox = (TextBoxBase)sender;
				// Only queries whose source is this box are answered. Queries from other elements
				// that pass through keep their own result.
				if (e.Source == textbox)
				{
					// The answer comes straight from the box's undo stack. After one typed edit
					// CanUndo is true, so Undo is enabled, while Redo stays disabled until
					// something is undone.
					e.CanExecute = (e.Command == ApplicationCommands.Undo) ? textbox.CanUndo : textbox.CanRedo;
					e.Handled = true;
				}
			}
		}

		private static void IsOptimalTextSizingEnabledChanged(TextBox textbox, bool bOld, bool bNew)
		{
			if (bNew)
				textbox.TextChanged += IsOptimalTextSizingEnabledChanged_TextChanged;
			else
				textbox.TextChanged -= IsOptimalTextSizingEnabledChanged_TextChanged;
		}

		/// <summary>
		/// Each edit measures the whole text once with a throwaway TextBlock and compares the
		/// result with the box's usable width.
		/// </summary>
		private static void IsOptimalTextSizingEnabledChanged_TextChanged(object sender, TextChangedEventArgs e)
		{
			TextBox textbox = (TextBox)sender;
			double fTextBoxBounds;

			// A positive Width gives a bound 16 below it. An unset Width is NaN, and NaN > 0 is
			// false, so MaxWidth is used instead. When MaxWidth is unset it is infinite, so the
			// text never overhangs and the font only grows, up to 12.
			fTextBoxBounds = (textbox.Width > 0) ? textbox.Width - 16 : textbox.MaxWidth;

			// An unconstrained TextBlock measures the natural single-line width of the text. The
			// TextBlock takes the box's font, so the measurement shrinks as FontSize shrinks. An
			// unset Height is NaN, which Measure refuses, so it measures without a height bound.
			TextBlock textblock = new TextBlock();
			textblock.Text = textbox.Text;
			textblock.FontFamily = textbox.FontFamily;
			textblock.FontSize = textbox.FontSize;
			textblock.FontStyle = textbox.FontStyle;
			textblock.FontWeight = textbox.FontWeight;
			textblock.FontStretch = textbox.FontStretch;
			textblock.Measure(new Size(Double.PositiveInfinity, Double.IsNaN(textbox.Height) ? Double.PositiveInfinity : textbox.Height));

			// Zero or more means the text is at least as wide as the bound. For example, a Width
			// of 150 gives a bound of 134. Text measuring 120 then gives -14, which is below -8,
			// so a size of 10 grows to 11.
			double fOverhang = textblock.DesiredSize.Width - fTextBoxBounds;

			// Text at or over the bound shrinks the font by 2, down to no lower than 9 to 10. Text
			// more than 8 short of the bound grows it by 1, up to 12. Text within 8 of the bound
			// leaves the font alone. Each TextChanged moves the font a single step. For example, with
			// a bound of 184 and a text width of 190, the overhang is 6, so size 12 drops to 10.
			if (fOverhang >= 0 && textbox.FontSize > 10)
				textbox.FontSize -= 2;
			else if (fOverhang < -8 && textbox.FontSize < 12)
				textbox.FontSize += 1;
		}
	}
}
