/*
 * Shows a string as inline text and switches to an in-place text box for editing. While not
 * editing, the span holds a Run bound to Text, followed by a Hyperlink that shows PromptText and
 * can be clicked only while Text is empty. While editing, it holds a single HintedTextBox bound
 * two-way to Text. IsEditable drives every switch: mouse clicks, F2, Space or Enter, the prompt
 * hyperlink and MakeEditableCommand set it to true, and the text box losing focus sets it to
 * false. Loaded hooks the window's mouse presses, binds the ancestor command and builds the
 * inlines, and Unloaded undoes all three.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Sytato.Utility.To;

using Log = NLog.Logger;

namespace Sytato.Utility.Windows.Controls {
public class EditableRun : Span {
	public EditableRun() {
		Loaded += new RoutedEventHandler( EditableRun_Loaded );
		Unloaded += new RoutedEventHandler( EditableRun_Unloaded );
		// This hyperlink is only a placeholder, because RefreshEditable on Loaded clears Inlines
		// and rebuilds them from the current IsEditable.
		Inlines.Add( CreateHyperlink() );
	}

	public bool IsEditable {
		get { return ( bool ) GetValue( IsEditableProperty ); }
		set { SetValue( IsEditableProperty, value ); }
	}
	/// <summary>
	/// A change goes to EditableRun_IsEditableChanged, which rebuilds the inlines and raises
	/// IsEditableChanged.
	/// </summary>
	public static readonly DependencyProperty IsEditableProperty =
		DependencyPropertyUtility.Register<bool, EditableRun>( "IsEditable", false, r =>
			r.EditableRun_IsEditableChanged );

	public string Text {
		get { return ( string ) GetValue( TextProperty ); }
		set { SetValue( TextProperty, value ); }
	}
	/// <summary>
	/// Binds two-way by default, so edits in the text box flow back to a bound source; null is
	/// coerced to an empty string, so Text.Length can be read without a null check.
	/// </summary>
	public static readonly DependencyProperty TextProperty =
		DependencyPropertyUtility.Register<string, EditableRun>(
			"Text",
			"",
			FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
			r => r.EditableRun_TextChanged,
			r => CommonCoercions.CoerceNullStringToEmpty
		);

	public static readonly RoutedEvent TextChangedEvent = EventManager.RegisterRoutedEvent(
		"TextChanged", RoutingStrategy.Bubble, typeof( TextChangedEventHandler ), typeof( EditableRun ) );
	public event TextChangedEventHandler TextChanged {
		add { AddHandler( TextChangedEvent, value ); }
		remove { RemoveHandler( TextChangedEvent, value ); }
	}

	public static readonly RoutedEvent IsEditableChangedEvent = EventManager.RegisterRoutedEvent(
		"IsEditableChanged", RoutingStrategy.Bubble, typeof( RoutedEventHandler ), typeof( EditableRun ) );
	public event RoutedEventHandler IsEditableChanged {
		add { AddHandler( IsEditableChangedEvent, value ); }
		remove { RemoveHandler( IsEditableChangedEvent, value ); }
	}

	public string PromptText {
		get { return ( string ) GetValue( PromptTextProperty ); }
		set { SetValue( PromptTextProperty, value ); }
	}
	/// <summary>
	/// The default prompt comes from the library's resources, and the prompt serves both as the
	/// hyperlink text when Text is empty and as the hint of the edit box.
	/// </summary>
	public static readonly DependencyProperty PromptTextProperty =
		DependencyPropertyUtility.Register<string, EditableRun>( "PromptText", OurResources.EditableRunDefaultPromptText,
			r => r.EditableRun_PromptTextChanged );

	public Style RunStyle {
		get { return ( Style ) GetValue( RunStyleProperty ); }
		set { SetValue( RunStyleProperty, value ); }
	}
	public static readonly DependencyProperty RunStyleProperty =
		DependencyPropertyUtility.Register<Style, EditableRun>( "RunStyle", null );

	public Style HyperlinkStyle {
		get { return ( Style ) GetValue( HyperlinkStyleProperty ); }
		set { SetValue( HyperlinkStyleProperty, value ); }
	}
	public static readonly DependencyProperty HyperlinkStyleProperty =
		DependencyPropertyUtility.Register<Style, EditableRun>( "HyperlinkStyle", null );

	public Style TextBoxStyle {
		get { return ( Style ) GetValue( TextBoxStyleProperty ); }
		set { SetValue( TextBoxStyleProperty, value ); }
	}
	public static readonly DependencyProperty TextBoxStyleProperty =
		DependencyPropertyUtility.Register<Style, EditableRun>( "TextBoxStyle", null );

	public DependencyObject MakeEditableAncestor {
		get { return ( DependencyObject ) GetValue( MakeEditableAncestorProperty ); }
		set { SetValue( MakeEditableAncestorProperty, value ); }
	}
	/// <summary>
	/// When set, a binding for MakeEditableCommand is placed on this object, so executing the
	/// command anywhere under it starts editing this run.
	/// </summary>
	public static readonly DependencyProperty MakeEditableAncestorProperty =
		DependencyPropertyUtility.Register<DependencyObject, EditableRun>( "MakeEditableAncestor", null,
			x => x.EditableRun_MakeEditableAncestorChanged );

	public static readonly RoutedCommand MakeEditableCommand = new RoutedCommand( "MakeEditableCommand", typeof( EditableRun ) );

	// The text displayed by the hyperlink.
	static readonly DependencyProperty HyperlinkTextProperty = DependencyPropertyUtility
		.Register<string, EditableRun>( "HyperlinkText", "" );

	// Tells whether the prompt text should appear as a click-editable hyperlink.
	static readonly DependencyProperty IsHyperlinkEnabledProperty = DependencyPropertyUtility
		.Register<bool, EditableRun>( "IsHyperlinkEnabled", false );

	protected override void OnMouseDown( MouseButtonEventArgs e ) {
		// A left click on the run starts editing when it is not already editing; clicks during
		// editing pass on to the text box.
		if ( !IsEditable && e.ChangedButton == MouseButton.Left ) {
			IsEditable = true;
			e.Handled = true;
		}
	}

	protected override void OnKeyDown( KeyEventArgs e ) {
		// Reacts only while the run itself holds focus, which is possible because the static
		// constructor makes the run focusable by default.
		if ( IsFocused ) {
			if ( e.Key == Key.F2 || e.Key == Key.Space ||
				e.Key == Key.Enter ) {
				IsEditable = true;
				e.Handled = true;
			}
		}
	}

	/// <summary>
	/// Rebuilds all the inline content from IsEditable; the hyperlink state is refreshed first, so
	/// a new hyperlink binds to current values.
	/// </summary>
	void RefreshEditable() {
		Log.Trace( "RefreshEditable: " + VisualTreeUtility.GetAncestryAsString( this ) );
		Inlines.Clear();
		RefreshHyperlinkProperties();
		if ( IsEditable ) {
			var textbox = CreateTextBox();
			Inlines.Add( textbox );
			// Selecting and focusing are posted at Background priority rather than run now, since
			// the text box has only just been added to Inlines.
			DispatcherUtility.BeginInvoke( Dispatcher, DispatcherPriority.Background, () => {
				textbox.SelectAll();
				textbox.Focus();
			} );
		}
		else {
			Inlines.Add( CreateRun() );
			Inlines.Add( CreateHyperlink() );
		}
	}

	void RefreshHyperlinkProperties() {
		// The prompt hyperlink is enabled only when the run is not editing and Text is empty, so
		// Text "" shows PromptText; otherwise both private properties fall back to their defaults,
		// false and "", which leaves an empty, disabled hyperlink.
		if ( !IsEditable && Text.Length == 0 ) {
			Log.Trace( "RefreshHyperlinkProperties: hyperlink enabled" );
			SetValue( IsHyperlinkEnabledProperty, true );
			SetValue( HyperlinkTextProperty, PromptText );
		}
		else {
			Log.Trace( "RefreshHyperlinkProperties: hyperlink disabled" );
			ClearValue( IsHyperlinkEnabledProperty );
			ClearValue( HyperlinkTextProperty );
		}
	}

	void EditableRun_Loaded( object sender, EventArgs e ) {
		Log.Trace( "EditableRun_Loaded: " + VisualTreeUtility.GetAncestryAsString( sender as DependencyObject ) );
		// The window is kept so that Unloaded removes exactly the handler added here; a run
		// outside any window gets no handling of clicks outside it.
		m_window = Window.GetWindow( this );
		if ( m_window != null ) {
			m_window.PreviewMouseDown += new MouseButtonEventHandler( Window_PreviewMouseDown );
		}
		ResetMakeEditableAncestor();
		RefreshEditable();
	}

	void EditableRun_Unloaded( object sender, EventArgs e ) {
		Log.Trace( "EditableRun_Unloaded: " + VisualTreeUtility.GetAncestryAsString( sender as DependencyObject ) );
		if ( m_window != null ) {
			m_window.PreviewMouseDown -= new MouseButtonEventHandler( Window_PreviewMouseDown );
		}
		m_window = null;
		DetatchMakeEditableAncestor();
		Inlines.Clear();
	}

	void EditableRun_PromptTextChanged( string strOld, string strNew ) {
		// The new prompt reaches the hyperlink only while the hyperlink is showing, so a change
		// made while Text is non-empty stays hidden until RefreshHyperlinkProperties runs again.
		if ( ( bool ) GetValue( IsHyperlinkEnabledProperty ) ) {
			SetValue( HyperlinkTextProperty, strNew );
		}
	}

	void EditableRun_MakeEditableAncestorChanged( DependencyObject dOld, DependencyObject dNew ) {
		// Before Loaded the change is left alone, because EditableRun_Loaded calls
		// ResetMakeEditableAncestor anyway.
		if ( IsLoaded ) {
			ResetMakeEditableAncestor();
		}
	}

	void ResetMakeEditableAncestor() {
		// Any binding on a previous ancestor is removed first, so at most one ancestor carries
		// this run's binding.
		DetatchMakeEditableAncestor();
		var d = MakeEditableAncestor;
		if ( d != null ) {
			var cbc = ElementUtility.GetCommandBindings( d );
			var cb = new CommandBinding( MakeEditableCommand, ( sender, e ) => {
				IsEditable = true;
				e.Handled = true;
			} );
			cbc.Add( cb );
			// The scope captures this collection and this binding, so disposing it removes the
			// right binding even after MakeEditableAncestor has changed.
			m_scopeMakeEditableAncestor = Scope.Create( () => {
				cbc.Remove( cb );
			} );
		}
	}

	void DetatchMakeEditableAncestor() {
		if ( m_scopeMakeEditableAncestor != null ) {
			DisposableUtility.Dispose( ref m_scopeMakeEditableAncestor );
		}
	}

	void TextBox_KeyDown( object sender, KeyEventArgs e ) {
		var textbox = sender as TextBox;
		// Enter and Escape both end editing by moving focus away; Escape first clears the Text
		// binding, and since a TextBox's Text binding by default updates its source on focus loss,
		// the typed text is then not written back to Text.
		if ( e.Key == Key.Enter || e.Key == Key.Escape ) {
			if ( e.Key == Key.Escape ) {
				BindingOperations.ClearBinding( textbox, TextBox.TextProperty );
			}
			Blur( textbox );
			// Focus goes back to the run so F2, Space or Enter can reopen the editor; if the run
			// refuses focus, the nearest visual ancestor that accepts it gets it.
			if ( !this.Focus() ) {
				for ( var d = VisualTreeUtility.GetParent( this ); d != null; d = VisualTreeUtility.GetParent( d ) ) {
					var ie = d as IInputElement;
					if ( ie != null && ie.Focus() ) {
						break;
					}
				}
			}
			e.Handled = true;
		}
	}

	void TextBox_LostFocus( object sender, RoutedEventArgs e ) {
		// All ways out of editing end here, including Enter, Escape and outside clicks, because
		// each of them moves focus away through Blur.
		IsEditable = false;
	}

	void Window_PreviewMouseDown( object sender, MouseButtonEventArgs e ) {
		// While editing, a press anywhere in the window outside this run ends editing and is
		// marked handled, so the element under the pointer does not get that press.
		if ( IsEditable && !this.IsMouseOver ) {
			// While editing, the first inline is the InlineUIContainer that RefreshEditable built
			// around the text box.
			var textbox = ( Inlines.FirstInline as InlineUIContainer ).To( x => x.Child as TextBox );
			if ( textbox != null ) {
				Blur( textbox );
			}
			e.Handled = true;
		}
	}

	void EditableRun_IsEditableChanged( bool bWasEditable, bool bIsEditable ) {
		// The rebuild is passed to the dispatcher at Send priority instead of running inside the
		// property callback, while IsEditableChanged is raised at once.
		DispatcherUtility.BeginInvoke( Dispatcher, DispatcherPriority.Send, RefreshEditable );
		RaiseEvent( new RoutedEventArgs( IsEditableChangedEvent ) );
	}

	void EditableRun_TextChanged( string strOld, string strNew ) {
		Log.Trace( "EditableRun_TextChanged from '{0}' to '{1}': {2}", strOld, strNew, VisualTreeUtility.GetAncestryAsString( this ) );
		// The hyperlink changes only when Text crosses between empty and non-empty: "" to "a"
		// disables it, and "a" to "ab" leaves it alone; during editing, the next rebuild refreshes
		// it.
		if ( !IsEditable && String.IsNullOrEmpty( strOld ) != String.IsNullOrEmpty( strNew ) ) {
			RefreshHyperlinkProperties();
		}
		RaiseEvent( new TextChangedEventArgs( TextChangedEvent, UndoAction.Clear ) );
	}

	Hyperlink CreateHyperlink() {
		var run = new Run();
		run.SetBinding( RunUtility.BindableTextProperty, BindToSelf( HyperlinkTextProperty ) );
		var hyperlink = new Hyperlink( run );
		hyperlink.SetBinding( FrameworkContentElement.StyleProperty, BindToSelf( HyperlinkStyleProperty ) );
		// Because IsEnabled is bound, the hyperlink can be clicked only while the prompt is
		// showing.
		hyperlink.SetBinding( ContentElement.IsEnabledProperty, BindToSelf( IsHyperlinkEnabledProperty ) );
		// Keyboard focus does not stop on the hyperlink, so keys go to the run's own OnKeyDown.
		hyperlink.Focusable = false;
		hyperlink.Click += new RoutedEventHandler( ( sender, e ) => {
			IsEditable = true;
		} );
		return hyperlink;
	}

	Run CreateRun() {
		var run = new Run();
		run.SetBinding( RunUtility.BindableTextProperty, BindToSelf( TextProperty ) );
		run.SetBinding( FrameworkContentElement.StyleProperty, BindToSelf( RunStyleProperty ) );
		return run;
	}

	TextBox CreateTextBox() {
		// The edit box uses PromptText as its hint and TextBoxStyle as its style, and its key and
		// focus handlers are what end editing.
		var textbox = new HintedTextBox();
		textbox.SetBinding( TextBox.TextProperty, BindToSelf( TextProperty ) );
		textbox.SetBinding( HintedTextBox.HintTextProperty, BindToSelf( PromptTextProperty ) );
		textbox.SetBinding( FrameworkElement.StyleProperty, BindToSelf( TextBoxStyleProperty ) );
		textbox.KeyDown += new KeyEventHandler( TextBox_KeyDown );
		textbox.LostFocus += new RoutedEventHandler( TextBox_LostFocus );
		return textbox;
	}

	/// <summary>
	/// With this run as Source, the binding works whatever the DataContext is, and it also reaches
	/// the private HyperlinkText and IsHyperlinkEnabled properties.
	/// </summary>
	Binding BindToSelf( DependencyProperty property ) {
		return new Binding {
			Source = this,
			Path = new PropertyPath( property )
		};
	}

	static void Blur( FrameworkElement obj ) {
		// Moving focus on to the next element makes the text box lose focus, and that sets
		// IsEditable to false.
		obj.MoveFocus( new TraversalRequest( FocusNavigationDirection.Next ) );
	}

	static void MakeEditableCommandExecuted( object sender, ExecutedRoutedEventArgs e ) {
		var r = sender as EditableRun;
		r.IsEditable = true;
	}

	static readonly Log Log = NLog.LogManager.GetLogger( "EditableRun" );

	Window m_window;
	IDisposable m_scopeMakeEditableAncestor;

	static EditableRun() {
		// Gives the type its own theme style key, makes it focusable so it can take keyboard
		// input, and lets MakeEditableCommand start editing on any instance.
		DefaultStyleKeyProperty.OverrideMetadata( typeof( EditableRun ), new FrameworkPropertyMetadata( typeof( EditableRun ) ) );
		FocusableProperty.OverrideMetadata( typeof( EditableRun ), new FrameworkPropertyMetadata( true ) );
		CommandManager.RegisterClassCommandBinding( typeof( EditableRun ), new CommandBinding( MakeEditableCommand, MakeEditableCommandExecuted ) );
	}
}
}
