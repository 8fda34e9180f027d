/*
 * A find box built on HintedTextBox. It holds the commands, enable flags, icon sizing and button
 * tooltips of a search field as dependency properties. It also turns an Enter key press in the
 * template's content host into a run of NextResultCommand. The key hook exists only after
 * OnApplyTemplate has found PART_ContentHost, and it moves to the new part each time a template is
 * applied.
 */
using System.Windows;
using System.Windows.Input;

namespace Sytato.Utility.Windows.Controls
{
	public class HintedFindTextBox : HintedTextBox
	{
		static HintedFindTextBox()
		{
			// Points the default style key at this type, so the theme style for HintedFindTextBox
			// is looked up instead of the base class style.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(HintedFindTextBox), new FrameworkPropertyMetadata(typeof(HintedFindTextBox)));
		}

		// Dependency Properties

		public static readonly DependencyProperty PreviousResultCommandProperty = DependencyPropertyUtility.Register<ICommand, HintedFindTextBox>("PreviousResultCommand", null);
		public static readonly DependencyProperty NextResultCommandProperty = DependencyPropertyUtility.Register<ICommand, HintedFindTextBox>("NextResultCommand", null);
		/// <summary>
		/// ClearTextCommand starts out null, like the two result commands above. Of the three, this
		/// class only ever executes NextResultCommand; the others are just stored.
		/// </summary>
		public static readonly DependencyProperty ClearTextCommandProperty = DependencyPropertyUtility.Register<ICommand, HintedFindTextBox>("ClearTextCommand", null);
		/// <summary>
		/// Both enable flags default to true, so Enter can trigger the next-result command until
		/// IsNextResultEnabled is set to false.
		/// </summary>
		public static readonly DependencyProperty IsPreviousResultEnabledProperty = DependencyPropertyUtility.Register<bool, HintedFindTextBox>("IsPreviousResultEnabled", true);
		public static readonly DependencyProperty IsNextResultEnabledProperty = DependencyPropertyUtility.Register<bool, HintedFindTextBox>("IsNextResultEnabled", true);
		/// <summary>
		/// Icon height and width default to 0.0 and the margin to zero; no code in this class reads
		/// them.
		/// </summary>
		public static readonly DependencyProperty IconHeightProperty = DependencyProperty.Register("IconHeight", typeof(double), typeof(HintedFindTextBox), new UIPropertyMetadata(0.0));
		public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register("IconWidth", typeof(double), typeof(HintedFindTextBox), new UIPropertyMetadata(0.0));
		public static readonly DependencyProperty IconMarginProperty = DependencyProperty.Register("IconMargin", typeof(Thickness), typeof(HintedFindTextBox), new UIPropertyMetadata(new Thickness(0)));
		public static readonly DependencyProperty NextResultButtonToolTipProperty = DependencyProperty.Register("NextResultButtonToolTip", typeof(object), typeof(HintedFindTextBox), new UIPropertyMetadata(null));
		public static readonly DependencyProperty PreviousResultButtonToolTipProperty = DependencyProperty.Register("PreviousResultButtonToolTip", typeof(object), typeof(HintedFindTextBox), new UIPropertyMetadata(null));
		public static readonly DependencyProperty ClearTextButtonToolTipProperty = DependencyProperty.Register("ClearTextButtonToolTip", typeof(object), typeof(HintedFindTextBox), new UIPropertyMetadata(null));

		// Public Interface

		public ICommand PreviousResultCommand
		{
			get { return (ICommand)GetValue(PreviousResultCommandProperty); }
			set { SetValue(PreviousResultCommandProperty, value); }
		}

		public ICommand NextResultCommand
		{
			get { return (ICommand)GetValue(NextResultCommandProperty); }
			set { SetValue(NextResultCommandProperty, value); }
		}

		public ICommand ClearTextCommand
		{
			get { return (ICommand)GetValue(ClearTextCommandProperty); }
			set { SetValue(ClearTextCommandProperty, value); }
		}

		public bool IsPreviousResultEnabled
		{
			get { return (bool)GetValue(IsPreviousResultEnabledProperty); }
			set { SetValue(IsPreviousResultEnabledProperty, value); }
		}

		public bool IsNextResultEnabled
		{
			get { return (bool)GetValue(IsNextResultEnabledProperty); }
			set { SetValue(IsNextResultEnabledProperty, value); }
		}

		public double IconHeight
		{
			get { return (double)GetValue(IconHeightProperty); }
			set { SetValue(IconHeightProperty, value); }
		}

		public double IconWidth
		{
			get { return (double)GetValue(IconWidthProperty); }
			set { SetValue(IconWidthProperty, value); }
		}

		public Thickness IconMargin
		{
			get { return (Thickness)GetValue(IconMarginProperty); }
			set { SetValue(IconMarginProperty, value); }
		}

		public object NextResultButtonToolTip
		{
			get { return GetValue(NextResultButtonToolTipProperty); }
			set { SetValue(NextResultButtonToolTipProperty, value); }
		}

		public object PreviousResultButtonToolTip
		{
			get { return GetValue(PreviousResultButtonToolTipProperty); }
			set { SetValue(PreviousResultButtonToolTipProperty, value); }
		}

		public object ClearTextButtonToolTip
		{
			get { return GetValue(ClearTextButtonToolTipProperty); }
			set { SetValue(ClearTextButtonToolTipProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Detaching from the previous template's part first means a re-templated control
			// doesn't keep reacting to keys on the old element and doesn't subscribe twice.
			if (m_uieInputBox != null)
			{
				m_uieInputBox.KeyDown -= TextBox_KeyDown;
			}

			// The 'as' cast gives null when the template has no PART_ContentHost or it isn't a
			// UIElement; Enter then does nothing at all.
			m_uieInputBox = GetTemplateChild("PART_ContentHost") as UIElement;

			if (m_uieInputBox != null)
			{
				m_uieInputBox.KeyDown += TextBox_KeyDown;
			}
		}

		// Private Helpers

		void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// All four checks must pass: the key is Enter, a command is set, the command reports
			// it can run with a null parameter, and IsNextResultEnabled is true. e.Handled is
			// never set, so the key press keeps routing whether or not the command ran.
			if(e.Key == Key.Enter && NextResultCommand != null && NextResultCommand.CanExecute(null) && IsNextResultEnabled)
			{
				NextResultCommand.Execute(null);
			}
		}

		// Private Members

		UIElement m_uieInputBox;
	}
}
