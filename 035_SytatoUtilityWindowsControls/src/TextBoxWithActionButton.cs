/*
 * Hosts user-supplied content that contains a text box and exposes the settings for an action
 * button: when it shows without focus, its style, and the command, parameter and target it runs.
 * When content is set, the control waits until that content has loaded and then searches it for a
 * TextBox. If one is found, the box's enter command can fill in the button command, the box's
 * background, border, margin and padding can move onto this control, and IsDescendantFocused
 * follows the box's focus. The control is not focusable itself, so focus lands in the hosted box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// A text box with an optional action button.  The button shows when <see cref="UIElement.IsFocused"/>
	/// or <see cref="TextBoxWithActionButton.IsButtonEnabledWithoutFocus"/> is true.
	/// </summary>
	public class TextBoxWithActionButton : ContentControl
	{
		public static readonly DependencyProperty IsButtonEnabledWithoutFocusProperty =
			DependencyPropertyUtility<TextBoxWithActionButton>.Register(
			x => x.IsButtonEnabledWithoutFocus,
			false);
		public bool IsButtonEnabledWithoutFocus
		{
			get
			{
				return (bool)GetValue(IsButtonEnabledWithoutFocusProperty);
			}
			set
			{
				SetValue(IsButtonEnabledWithoutFocusProperty, value);
			}
		}

		public static readonly DependencyProperty ButtonStyleProperty =
			DependencyPropertyUtility<TextBoxWithActionButton>.Register(
			x => x.ButtonStyle,
			(Style)null);
		/// <summary>
		/// Gets/sets a style applied to the button.
		/// </summary>
		public Style ButtonStyle
		{
			get
			{
				return (Style)GetValue(ButtonStyleProperty);
			}
			set
			{
				SetValue(ButtonStyleProperty, value);
			}
		}

		public static readonly DependencyProperty ButtonCommandProperty =
			DependencyPropertyUtility<TextBoxWithActionButton>.Register(
			x => x.ButtonCommand,
			(ICommand)null);
		/// <summary>
		/// Gets/sets the command to execute when the button is clicked.
		/// </summary>
		/// <remarks>
		/// If this property is set, the user-provided text box will not be scanned for
		/// an enter command.
		/// </remarks>
		public ICommand ButtonCommand
		{
			get
			{
				return (ICommand)GetValue(ButtonCommandProperty);
			}
			set
			{
				SetValue(ButtonCommandProperty, value);
			}
		}

		public static readonly DependencyProperty ButtonCommandParameterProperty =
			DependencyPropertyUtility<TextBoxWithActionButton>.Register(
			x => x.ButtonCommandParameter,
			(object)null);
		/// <summary>
		/// Gets/sets the parameter passed to <see cref="ButtonCommand"/> when it is executed.
		/// </summary>
		public object ButtonCommandParameter
		{
			get
			{
				return GetValue(ButtonCommandParameterProperty);
			}
			set
			{
				SetValue(ButtonCommandParameterProperty, value);
			}
		}

		public static readonly DependencyProperty ButtonCommandTargetProperty =
			DependencyPropertyUtility<TextBoxWithActionButton>.Register(
			x => x.ButtonCommandTarget,
			(IInputElement)null);
		/// <summary>
		/// Gets/sets the target of <see cref="ButtonCommand"/> when it is executed.
		/// </summary>
		public IInputElement ButtonCommandTarget
		{
			get
			{
				return (IInputElement)GetValue(ButtonCommandTargetProperty);
			}
			set
			{
				SetValue(ButtonCommandTargetProperty, value);
			}
		}

		/// <summary>
		/// Registered with true. While true, SetPropertiesBasedOnContent moves the text box's
		/// border, margin and padding onto this control and zeroes them on the box.
		/// </summary>
		public static readonly DependencyProperty InheritTextBoxStyleProperty =
			DependencyPropertyUtility<TextBoxWithActionButton>.Register(
			x => x.InheritTextBoxStyle,
			true);
		public bool InheritTextBoxStyle
		{
			get
			{
				return (bool)GetValue(InheritTextBoxStyleProperty);
			}
			set
			{
				SetValue(InheritTextBoxStyleProperty, value);
			}
		}

		/// <summary>
		/// Fed by a binding to the found text box's IsFocused. Calling SetValue through the public
		/// setter replaces that one-way binding with a local value.
		/// </summary>
		public static readonly DependencyProperty IsDescendantFocusedProperty =
			DependencyPropertyUtility<TextBoxWithActionButton>.Register(
			x => x.IsDescendantFocused,
			false);
		public bool IsDescendantFocused
		{
			get
			{
				return (bool)GetValue(IsDescendantFocusedProperty);
			}
			set
			{
				SetValue(IsDescendantFocusedProperty, value);
			}
		}

		/// <summary>
		/// Non-null content must be a FrameworkElement; the cast throws for anything else, such as
		/// a plain string.
		/// </summary>
		protected override void OnContentChanged(object oldContent, object newContent)
		{
			base.OnContentChanged(oldContent, newContent);

			if (newContent != null)
			{
				FrameworkElement objContent = (FrameworkElement)newContent;
				// Content that has not loaded yet may not have its descendants built, so the
				// search waits for Loaded.
				if (!objContent.IsLoaded)
				{
					objContent.Loaded += Content_Loaded;
				}
				else
				{
					SetPropertiesBasedOnContent(objContent);
				}
			}
		}

		private void Content_Loaded(object sender, RoutedEventArgs e)
		{
			FrameworkElement objContent = (FrameworkElement)sender;
			SetPropertiesBasedOnContent(objContent);
			// Unsubscribing makes the handler run once. If it ran again after the content was
			// reloaded, the second pass would copy the zeroed border and padding back onto this
			// control. For example, a margin of 4 would become 0 on both.
			objContent.Loaded -= Content_Loaded;
		}

		private void SetPropertiesBasedOnContent(FrameworkElement objContent)
		{
			// Uses the first TextBox found by the breadth-first traversal option. If none is
			// found, nothing is changed and IsDescendantFocused stays unbound.
			TextBox textBox = objContent.FindDescendantOrSelf<TextBox>(TreeTraversal.BreadthFirstExcludingRoot);
			if (textBox != null)
			{
				// An explicitly set ButtonCommand wins. Otherwise the enter command, parameter and
				// target are copied once, so later changes to the box's enter command are not
				// picked up.
				if (ButtonCommand == null)
				{
					ButtonCommand = CommandUtility.GetEnterCommand(textBox);
					ButtonCommandParameter = CommandUtility.GetEnterCommandParameter(textBox);
					ButtonCommandTarget = CommandUtility.GetEnterCommandTarget(textBox);
				}

				// Each value moves from the box to this control, so it is applied once around the
				// whole control instead of twice. For example, a box margin of 4 becomes margin 4
				// here and 0 on the box. Background is copied but left on the box.
				if (InheritTextBoxStyle)
				{
					Background = textBox.Background;

					BorderBrush = textBox.BorderBrush;
					textBox.BorderBrush = null;

					BorderThickness = textBox.BorderThickness;
					textBox.BorderThickness = new Thickness(0);

					Margin = textBox.Margin;
					textBox.Margin = new Thickness(0);

					Padding = textBox.Padding;
					textBox.Padding = new Thickness(0);
				}

				Binding IsFocusedBinding = new Binding("IsFocused");
				IsFocusedBinding.Source = textBox;

				SetBinding(IsDescendantFocusedProperty, IsFocusedBinding);
			}
		}
		static TextBoxWithActionButton()
		{
			// Turning Focusable off keeps keyboard focus from stopping on this wrapper, so it goes
			// to the hosted text box.
			UIElement.FocusableProperty.OverrideMetadata(typeof(TextBoxWithActionButton), new FrameworkPropertyMetadata(false));
		}
	}
}
