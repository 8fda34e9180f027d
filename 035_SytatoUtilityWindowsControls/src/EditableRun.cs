/*
 * Shows a piece of inline text that the user can switch into a text box for editing. When not
 * editing, the span holds a Run bound to Text and a Hyperlink that shows PromptText only while
 * Text is empty. When IsEditable is true it holds a single TextBox bound two-way to Text.
 * IsEditable is set by a left click, by F2, Space or Return, by the hyperlink, or by
 * MakeEditableCommand. It is cleared when the text box loses focus. Each change schedules one
 * delayed RefreshEditable that rebuilds the inlines, while Loaded and Unloaded attach and detach
 * the window mouse hook and the ancestor command binding.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Sytato;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Sytato.Utility.Logging;
using Sytato.Utility.Windows;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
// using Sytato.Utility.Windows.Resources; (nothing of that namespace is used here, and no part defines it)

namespace Sytato.Utility.Windows.Controls
{
	public class EditableRun : Span
	{
		public EditableRun()
		{
			this.Loaded += EditableRun_Loaded;
			this.Unloaded += EditableRun_Unloaded;
			// Gives the span content before it is loaded; EditableRun_Loaded clears it and
			// rebuilds through RefreshEditable.
			this.Inlines.Add(CreateHyperlink());
		}

		public bool IsEditable
		{
			get { return (bool)GetValue(IsEditableProperty); }
			set { SetValue(IsEditableProperty, value); }
		}
		public static readonly DependencyProperty IsEditableProperty =
			DependencyPropertyUtility.Register<bool, EditableRun>(
				"IsEditable", false,
				r => r.EditableRun_IsEditableChanged);

		public bool IsReadOnly
		{
			get { return (bool)GetValue(IsReadOnlyProperty); }
			set { SetValue(IsReadOnlyProperty, value); }
		}
		public static readonly DependencyProperty IsReadOnlyProperty =
			DependencyPropertyUtility.Register<bool, EditableRun>(
				"IsReadOnly", false);

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}
		/// <summary>
		/// Text binds two-way by default, so a bound source follows edits made in the text box.
		/// </summary>
		public static readonly DependencyProperty TextProperty =
			DependencyPropertyUtility.Register<string, EditableRun>(
				"Text", "",
				FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
				r => r.EditableRun_TextChanged,
				r => CommonCoercions.CoerceNullStringToEmpty);

		/// <summary>
		/// Only read when CreateTextBox builds the binding, so a change while a text box is already
		/// shown takes effect at the next edit.
		/// </summary>
		public UpdateSourceTrigger UpdateTextTrigger
		{
			get { return (UpdateSourceTrigger)GetValue(UpdateTextTriggerProperty); }
			set { SetValue(UpdateTextTriggerProperty, value); }
		}
		public static readonly DependencyProperty UpdateTextTriggerProperty =
			DependencyPropertyUtility.Register<UpdateSourceTrigger, EditableRun>(
				"UpdateTextTrigger", UpdateSourceTrigger.Default);

		/// <summary>
		/// Raised on every change of Text, whether it came from typing or from the bound source.
		/// </summary>
		public event TextChangedEventHandler TextChanged
		{
			add { this.AddHandler(TextChangedEvent, value); }
			remove { this.RemoveHandler(TextChangedEvent, value); }
		}
		public static readonly RoutedEvent TextChangedEvent =
			EventManager.RegisterRoutedEvent("TextChanged", RoutingStrategy.Bubble, typeof(TextChangedEventHandler), typeof(EditableRun));

		public event RoutedEventHandler IsEditableChanged
		{
			add { this.AddHandler(IsEditableChangedEvent, value); }
			remove { this.RemoveHandler(IsEditableChangedEvent, value); }
		}
		public static readonly RoutedEvent IsEditableChangedEvent =
			EventManager.RegisterRoutedEvent("IsEditableChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EditableRun));

		public string PromptText
		{
			get { return (string)GetValue(PromptTextProperty); }
			set { SetValue(PromptTextProperty, value); }
		}
		public static readonly DependencyProperty PromptTextProperty =
			DependencyPropertyUtility.Register<string, EditableRun>(
				"PromptText", OurResources.EditableRunDefaultPromptText,
				x => x.EditableRun_PromptTextChanged);

		/// <summary>
		/// Blur focuses the nearest focusable element at or above this one; when it is null or
		/// nothing qualifies, focus moves to the next element instead.
		/// </summary>
		public UIElement BlurTarget
		{
			get { return (UIElement)GetValue(BlurTargetProperty); }
			set { SetValue(BlurTargetProperty, value); }
		}
		public static readonly DependencyProperty BlurTargetProperty =
			DependencyPropertyUtility.Register<UIElement, EditableRun>(
				"BlurTarget", null);

		public Style RunStyle
		{
			get { return (Style)GetValue(RunStyleProperty); }
			set { SetValue(RunStyleProperty, value); }
		}
		public static readonly DependencyProperty RunStyleProperty =
			DependencyPropertyUtility.Register<Style, EditableRun>(
				"RunStyle", null);

		public Style HyperlinkStyle
		{
			get { return (Style)GetValue(HyperlinkStyleProperty); }
			set { SetValue(HyperlinkStyleProperty, value); }
		}
		public static readonly DependencyProperty HyperlinkStyleProperty =
			DependencyPropertyUtility.Register<Style, EditableRun>(
				"HyperlinkStyle", null);

		public Style TextBoxStyle
		{
			get { return (Style)GetValue(TextBoxStyleProperty); }
			set { SetValue(TextBoxStyleProperty, value); }
		}
		public static readonly DependencyProperty TextBoxStyleProperty =
			DependencyPropertyUtility.Register<Style, EditableRun>(
				"TextBoxStyle", null);

		/// <summary>
		/// While this element is loaded, a command binding for MakeEditableCommand sits on this
		/// object, so the command can start editing when executed from elsewhere in its tree.
		/// </summary>
		public DependencyObject MakeEditableAncestor
		{
			get { return (DependencyObject)GetValue(MakeEditableAncestorProperty); }
			set { SetValue(MakeEditableAncestorProperty, value); }
		}
		public static readonly DependencyProperty MakeEditableAncestorProperty =
			DependencyPropertyUtility.Register<DependencyObject, EditableRun>(
				"MakeEditableAncestor", null,
				x => x.EditableRun_MakeEditableAncestorChanged);

		public static readonly RoutedCommand MakeEditableCommand =
			new RoutedCommand("MakeEditableCommand", typeof(EditableRun));

		public ICommand EnterCommand
		{
			get { return (ICommand)GetValue(EnterCommandProperty); }
			set { SetValue(EnterCommandProperty, value); }
		}
		public static readonly DependencyProperty EnterCommandProperty =
			DependencyPropertyUtility.Register<ICommand, EditableRun>(
				"EnterCommand", null);

		public object EnterCommandParameter
		{
			get { return GetValue(EnterCommandParameterProperty); }
			set { SetValue(EnterCommandParameterProperty, value); }
		}
		public static readonly DependencyProperty EnterCommandParameterProperty =
			DependencyPropertyUtility.Register<object, EditableRun>(
				"EnterCommandParameter", null);

		public IInputElement EnterCommandTarget
		{
			get { return (IInputElement)GetValue(EnterCommandTargetProperty); }
			set { SetValue(EnterCommandTargetProperty, value); }
		}
		public static readonly DependencyProperty EnterCommandTargetProperty =
			DependencyPropertyUtility.Register<IInputElement, EditableRun>(
				"EnterCommandTarget", null);

		/// <summary>
		/// Only suppresses the mouse-down path; the keyboard, the hyperlink and MakeEditableCommand
		/// can still start editing.
		/// </summary>
		public bool DisableClick
		{
			get { return (bool)GetValue(DisableClickProperty); }
			set { SetValue(DisableClickProperty, value); }
		}
		public static readonly DependencyProperty DisableClickProperty =
			DependencyPropertyUtility<EditableRun>.Register((EditableRun x) => x.DisableClick, false);

		/// <summary>
		/// Read once per text box in CreateTextBox, like UpdateTextTrigger.
		/// </summary>
		public bool BindPromptTextToHintText
		{
			get { return (bool)GetValue(BindPromptTextToHintTextProperty); }
			set { SetValue(BindPromptTextToHintTextProperty, value); }
		}
		public static readonly DependencyProperty BindPromptTextToHintTextProperty =
			DependencyPropertyUtility<EditableRun>.Register(x => x.BindPromptTextToHintText, true);

		/// <summary>
		/// Bound to TextBox.MaxLength, where 0 means no limit.
		/// </summary>
		public int MaxLength
		{
			get { return (int)GetValue(MaxLengthProperty); }
			set { SetValue(MaxLengthProperty, value); }
		}
		public static readonly DependencyProperty MaxLengthProperty =
			DependencyPropertyUtility<EditableRun>.Register(x => x.MaxLength, 0);

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			// Marking the event handled keeps the same click from also reaching the hyperlink or
			// the parent.
			if (!DisableClick && !IsEditable && !IsReadOnly && e.ChangedButton == MouseButton.Left)
			{
				IsEditable = true;
				e.Handled = true;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// IsFocused can be true here because the static constructor makes the element
			// focusable.
			if (this.IsFocused && !IsReadOnly)
			{
				if (e.Key == Key.F2 || e.Key == Key.Space || e.Key == Key.Return)
				{
					IsEditable = true;
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Override point for the text box type; CreateTextBox then attaches the bindings and
		/// handlers to whatever is returned.
		/// </summary>
		protected virtual TextBox CreateTextBoxCore()
		{
			return new HintedTextBox();
		}

		/// <summary>
		/// Rebuilds the inlines for the current IsEditable value. It runs from Loaded and from the
		/// timer set in EditableRun_IsEditableChanged.
		/// </summary>
		void RefreshEditable()
		{
			Log.Debug("RefreshEditable: " + VisualTreeUtility.GetAncestryAsString(this));

			// Stopping a pending timer keeps a call made from Loaded from being repeated by a
			// queued refresh.
			if (m_timerRefreshEditable != null)
			{
				m_timerRefreshEditable.Stop();
				m_timerRefreshEditable = null;
			}

			this.Inlines.Clear();
			// Runs before the new inlines are added, so the new hyperlink binds to up-to-date
			// values.
			RefreshHyperlinkProperties();

			if (IsEditable)
			{
				TextBox textbox = CreateTextBox();
				// Selection and focus wait until the text box is actually visible, because it is
				// not yet laid out when added.
				textbox.IsVisibleChanged += TextBox_IsVisibleChanged;
				this.Inlines.Add(textbox);
			}
			else
			{
				this.Inlines.Add(CreateRun());
				this.Inlines.Add(CreateHyperlink());
			}
		}

		void TextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			TextBox textbox = (TextBox)sender;
			// Detaches right away, so each text box is selected and focused only once.
			textbox.IsVisibleChanged -= TextBox_IsVisibleChanged;
			if (IsEditable && textbox.IsVisible)
			{
				textbox.SelectAll();
				// Focus is deferred to Input priority; if it still fails, edit mode is dropped
				// rather than leaving an unfocused box that LostFocus would never close.
				DispatcherUtility.BeginInvoke(Dispatcher, DispatcherPriority.Input, new Action(delegate
				{
					if (!textbox.Focus())
					{
						IsEditable = false;
					}
				}));
			}
		}

		void RefreshHyperlinkProperties()
		{
			// For example, with Text "" and not editing, the hyperlink is enabled and shows
			// PromptText; typing "a" clears both values back to false and "".
			if (!IsEditable && Text.Length == 0)
			{
				Log.Debug("RefreshHyperlinkProperties: hyperlink enabled");
				this.SetValue(IsHyperlinkEnabledProperty, true);
				this.SetValue(HyperlinkTextProperty, PromptText);
			}
			else
			{
				Log.Debug("RefreshHyperlinkProperties: hyperlink disabled");
				this.ClearValue(IsHyperlinkEnabledProperty);
				this.ClearValue(HyperlinkTextProperty);
			}
		}

		void EditableRun_Loaded(object sender, EventArgs e)
		{
			Log.Debug("EditableRun_Loaded: " + VisualTreeUtility.GetAncestryAsString(sender as DependencyObject));
			m_window = Window.GetWindow(this);
			if (m_window != null)
			{
				// Removing before adding keeps a repeated Loaded from subscribing twice to the
				// same window.
				m_window.PreviewMouseDown -= Window_PreviewMouseDown;
				m_window.PreviewMouseDown += Window_PreviewMouseDown;
			}

			ResetMakeEditableAncestor();
			RefreshEditable();
		}

		void EditableRun_Unloaded(object sender, EventArgs e)
		{
			Log.Debug("EditableRun_Unloaded: " + VisualTreeUtility.GetAncestryAsString(sender as DependencyObject));
			if (m_window != null)
			{
				m_window.PreviewMouseDown -= Window_PreviewMouseDown;
			}
			m_window = null;

			DetatchMakeEditableAncestor();
			// Dropping the inlines releases the bindings to this element; Loaded rebuilds them.
			this.Inlines.Clear();
		}

		void EditableRun_PromptTextChanged(string strOld, string strNew)
		{
			// Only updates the hyperlink while it is showing the prompt, so a cleared
			// HyperlinkText stays cleared.
			if ((bool)GetValue(IsHyperlinkEnabledProperty))
			{
				SetValue(HyperlinkTextProperty, strNew);
			}
		}

		void EditableRun_MakeEditableAncestorChanged(DependencyObject dOld, DependencyObject dNew)
		{
			// When not loaded, EditableRun_Loaded attaches the binding later instead.
			if (IsLoaded)
			{
				ResetMakeEditableAncestor();
			}
		}

		void ResetMakeEditableAncestor()
		{
			// Removes any binding left on the previous ancestor, so only one ancestor handles the
			// command at a time.
			DetatchMakeEditableAncestor();

			DependencyObject dependencyAncestor = MakeEditableAncestor;
			if (dependencyAncestor != null)
			{
				CommandBindingCollection cbc = ElementUtility.GetCommandBindings(dependencyAncestor);
				CommandBinding cb = new CommandBinding(MakeEditableCommand, delegate(object sender, ExecutedRoutedEventArgs e)
				{
					IsEditable = true;
					e.Handled = true;
				});

				cbc.Add(cb);
				// Disposing this scope runs cbc.Remove(cb), which undoes the Add above.
				m_scopeMakeEditableAncestor = Scope.Create(() => cbc.Remove(cb));
			}
		}

		void DetatchMakeEditableAncestor()
		{
			if (m_scopeMakeEditableAncestor != null)
			{
				DisposableUtility.Dispose(ref m_scopeMakeEditableAncestor);
			}
		}

		/// <summary>
		/// Escape cancels and Return commits; both leave the text box and move focus out.
		/// </summary>
		void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			TextBox textbox = (TextBox)sender;
			if (e.Key == Key.Escape || e.Key == Key.Return)
			{
				if (e.Key == Key.Escape)
				{
					// With the default trigger, TextBox.Text pushes to the source on LostFocus, so
					// clearing the binding before Blur keeps the typed text from reaching Text.
					// With PropertyChanged, edits have already been pushed and Escape does not
					// undo them.
					BindingOperations.ClearBinding(textbox, TextBox.TextProperty);
				}

				Blur(textbox);

				if (!this.Focus())
				{
					// If we can't get keyboard focus to our own element, try an ancestor
					for (DependencyObject d = VisualTreeUtility.GetParent(this); d != null; d = VisualTreeUtility.GetParent(d))
					{
						IInputElement elem = d as IInputElement;
						if (elem != null && elem.Focus())
							break;
					}
				}

				// Runs after focus has left the text box, so with the default trigger Text already
				// holds the committed value when the command runs.
				if (e.Key == Key.Return && EnterCommand != null)
				{
					CommandUtility.ExecuteCommand(this, EnterCommand, EnterCommandParameter, EnterCommandTarget);
				}
				e.Handled = true;
			}
		}

		void TextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			// Sets IsEditable only; the text box is swapped out later by the delayed refresh.
			IsEditable = false;
		}

		void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Acts only on a press outside this element while it still holds keyboard focus, which
			// is the sign of an open editor.
			if (IsEditable && !this.IsMouseOver && this.IsKeyboardFocusWithin)
			{
				// Clear the keyboard focus
				TextBox text = (Inlines.FirstInline as InlineUIContainer).IfNotNull(x => x.Child as TextBox);
				if (text != null)
					Blur(text);

				// Swallows the outside click, so that first click only closes the editor.
				e.Handled = true;
			}
		}

		void EditableRun_IsEditableChanged(bool bWasEditable, bool bIsEditable)
		{
			// Debounces the rebuild. For example, LostFocus setting false and a click setting true
			// within 100 ms leave one pending RefreshEditable, which reads the final value.
			if (m_timerRefreshEditable != null)
			{
				m_timerRefreshEditable.Stop();
			}
			m_timerRefreshEditable = DispatcherUtility.CallSoon(TimeSpan.FromMilliseconds(100), new Action(RefreshEditable));

			this.RaiseEvent(new RoutedEventArgs(IsEditableChangedEvent));
		}

		void EditableRun_TextChanged(string strOld, string strNew)
		{
			Log.Debug("EditableRun_TextChanged from '{0}' to '{1}': {2}", strOld, strNew, VisualTreeUtility.GetAncestryAsString(this));
			// Rebuilds the hyperlink state only when Text switches between empty and non-empty.
			// For example, "" to "a" disables it, while "a" to "ab" skips the call.
			if (!IsEditable &&
				String.IsNullOrEmpty(strOld) != String.IsNullOrEmpty(strNew))
			{
				RefreshHyperlinkProperties();
			}
			this.RaiseEvent(new TextChangedEventArgs(TextChangedEvent, UndoAction.Clear));
		}

		Hyperlink CreateHyperlink()
		{
			Run run = new Run();
			run.SetBinding(RunUtility.BindableTextProperty, BindToSelf(HyperlinkTextProperty));
			Hyperlink hyperlink = new Hyperlink(run);
			hyperlink.SetBinding(Hyperlink.StyleProperty, BindToSelf(HyperlinkStyleProperty));
			hyperlink.SetBinding(Hyperlink.IsEnabledProperty, BindToSelf(IsHyperlinkEnabledProperty));
			// Keeps tab navigation and key presses on the span itself rather than on the
			// hyperlink.
			hyperlink.Focusable = false;
			hyperlink.Click += delegate
			{
				// Does not check DisableClick or IsReadOnly, but the hyperlink is enabled only
				// while it shows the prompt.
				IsEditable = true;
			};
			return hyperlink;
		}

		Run CreateRun()
		{
			Run run = new Run();
			run.SetBinding(RunUtility.BindableTextProperty, BindToSelf(TextProperty));
			run.SetBinding(Run.StyleProperty, BindToSelf(RunStyleProperty));
			return run;
		}

		TextBox CreateTextBox()
		{
			// Bindings all point back at this element's properties, so styles and limits set on
			// EditableRun follow into each new text box.
			TextBox textbox = CreateTextBoxCore();
			Binding binding = BindToSelf(TextProperty);
			binding.UpdateSourceTrigger = this.UpdateTextTrigger;
			textbox.SetBinding(TextBox.TextProperty, binding);
			if (this.BindPromptTextToHintText)
			{
				textbox.SetBinding(HintedTextBox.HintTextProperty, BindToSelf(PromptTextProperty));
			}
			textbox.SetBinding(TextBox.StyleProperty, BindToSelf(TextBoxStyleProperty));
			textbox.SetBinding(TextBox.MaxLengthProperty, BindToSelf(MaxLengthProperty));
			textbox.KeyDown += TextBox_KeyDown;
			textbox.LostFocus += TextBox_LostFocus;
			return textbox;
		}

		Binding BindToSelf(DependencyProperty property)
		{
			// Returns a new Binding on each call because a binding cannot change once it is in
			// use.
			return new Binding() { Source = this, Path = new PropertyPath(property) };
		}

		void Blur(FrameworkElement obj)
		{
			// BlurTarget is the starting point of the search; the handler for TextBox.LostFocus
			// then ends edit mode.
			UIElement newTarget = VisualTreeUtility.FindAncestorOrSelf<UIElement>(BlurTarget, x => x.Focusable);
			if (newTarget != null)
			{
				newTarget.Focus();
			}
			else
			{
				// When there is no next element to move to, keyboard focus is cleared so the text
				// box still loses focus.
				if (!obj.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next)))
					Keyboard.Focus(null);
			}
		}

		/// <summary>
		/// Private backing values for the hyperlink, set and cleared only by
		/// RefreshHyperlinkProperties and EditableRun_PromptTextChanged.
		/// </summary>
		static readonly DependencyProperty HyperlinkTextProperty =
			DependencyPropertyUtility.Register<string, EditableRun>(
				"HyperlinkText", "");

		static readonly DependencyProperty IsHyperlinkEnabledProperty =
			DependencyPropertyUtility.Register<bool, EditableRun>(
				"IsHyperlinkEnabled", false);

		static readonly Logger Log = LogManager.GetLogger("EditableRun");

		/// <summary>
		/// Non-null while a delayed RefreshEditable is pending; RefreshEditable sets it back to
		/// null.
		/// </summary>
		DispatcherTimer m_timerRefreshEditable;
		/// <summary>
		/// Window whose PreviewMouseDown is hooked, kept so Unloaded can unhook the same instance.
		/// </summary>
		Window m_window;
		/// <summary>
		/// Non-null while a command binding is attached to MakeEditableAncestor.
		/// </summary>
		IDisposable m_scopeMakeEditableAncestor;

		/// <summary>
		/// Class-wide handler for MakeEditableCommand when it is routed to the element itself.
		/// </summary>
		static void MakeEditableCommandExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			((EditableRun)sender).IsEditable = true;
		}

		static EditableRun()
		{
			FrameworkContentElement.DefaultStyleKeyProperty.OverrideMetadata(
				typeof(EditableRun), new FrameworkPropertyMetadata(typeof(EditableRun)));

			FocusableProperty.OverrideMetadata(
				typeof(EditableRun), new FrameworkPropertyMetadata(true));

			CommandManager.RegisterClassCommandBinding(typeof(EditableRun),
				new CommandBinding(MakeEditableCommand, MakeEditableCommandExecuted));
		}
	}

	/// <summary>
	/// Same editor, but uses TextBoxWithEntryHelper as the text box.
	/// </summary>
	public class EditableRunWithEntryHelper : EditableRun
	{
		protected override TextBox CreateTextBoxCore()
		{
			return new TextBoxWithEntryHelper();
		}
	}
}
