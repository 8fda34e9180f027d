/*
 * Exposes previous-result, next-result and clear-text commands as dependency properties on a
 * hinted text box, along with enable flags, icon size and margin, and tooltip content for a
 * template or caller to bind. The control runs no search itself; whoever supplies the commands
 * does. After each template application it finds the template part "PART_ContentHost" and listens
 * to its KeyDown. Pressing Return there runs NextResultCommand, but only when that command is set
 * and IsNextResultEnabled is true.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// Hinted TextBox that searches for text in a panel
	/// </summary>
	public class HintedFindTextBox : HintedTextBox {
		/// <summary>
		/// All three command properties default to null. Of these, this class invokes only
		/// NextResultCommand, on Return.
		/// </summary>
		public static readonly DependencyProperty PreviousResultCommandProperty;
		public static readonly DependencyProperty NextResultCommandProperty;
		public static readonly DependencyProperty ClearTextCommandProperty;

		/// <summary>
		/// Both enable flags default to true, so Return triggers the next-result command until
		/// something sets IsNextResultEnabled to false. IsPreviousResultEnabled is not read
		/// anywhere in this class.
		/// </summary>
		public static readonly DependencyProperty IsPreviousResultEnabledProperty;
		public static readonly DependencyProperty IsNextResultEnabledProperty;
		/// <summary>
		/// Icon height, width and margin have no callbacks. They start at 0.0 and a zero Thickness
		/// until set.
		/// </summary>
		public static readonly DependencyProperty IconHeightProperty;
		public static readonly DependencyProperty IconWidthProperty;
		public static readonly DependencyProperty IconMarginProperty;
		/// <summary>
		/// The tooltips are typed object, so they accept any content, and they default to null.
		/// </summary>
		public static readonly DependencyProperty NextResultButtonToolTipProperty;
		public static readonly DependencyProperty PreviousResultButtonToolTipProperty;
		public static readonly DependencyProperty ClearTextButtonToolTipProperty;

		private UIElement m_uieInputBox;

		static HintedFindTextBox() {
			PreviousResultCommandProperty = DependencyPropertyUtility.Register<ICommand, HintedFindTextBox>("PreviousResultCommand", default(ICommand));
			NextResultCommandProperty = DependencyPropertyUtility.Register<ICommand, HintedFindTextBox>("NextResultCommand", default(ICommand));
			ClearTextCommandProperty = DependencyPropertyUtility.Register<ICommand, HintedFindTextBox>("ClearTextCommand", default(ICommand));

			IsPreviousResultEnabledProperty = DependencyPropertyUtility.Register<bool, HintedFindTextBox>("IsPreviousResultEnabled", true);
			IsNextResultEnabledProperty = DependencyPropertyUtility.Register<bool, HintedFindTextBox>("IsNextResultEnabled", true);

			IconHeightProperty = DependencyProperty.Register(
				"IconHeight", typeof(double), typeof(HintedFindTextBox),
				new UIPropertyMetadata(0.0)
			);

			IconWidthProperty = DependencyProperty.Register(
				"IconWidth", typeof(double), typeof(HintedFindTextBox),
				new UIPropertyMetadata(0.0)
			);

			IconMarginProperty = DependencyProperty.Register(
				"IconMargin", typeof(Thickness), typeof(HintedFindTextBox),
				new UIPropertyMetadata(new Thickness(0.0, 0.0, 0.0, 0.0))
			);

			NextResultButtonToolTipProperty = DependencyProperty.Register(
				"NextResultButtonToolTip", typeof(object), typeof(HintedFindTextBox),
				new UIPropertyMetadata((PropertyChangedCallback)null)
			);

			PreviousResultButtonToolTipProperty = DependencyProperty.Register(
				"PreviousResultButtonToolTip", typeof(object), typeof(HintedFindTextBox),
				new UIPropertyMetadata((PropertyChangedCallback)null)
			);

			ClearTextButtonToolTipProperty = DependencyProperty.Register(
				"ClearTextButtonToolTip", typeof(object), typeof(HintedFindTextBox),
				new UIPropertyMetadata((PropertyChangedCallback)null)
			);

			// With this override, WPF looks up the default style keyed by HintedFindTextBox rather
			// than the base type's style.
			System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(HintedFindTextBox),
				new System.Windows.FrameworkPropertyMetadata(typeof(HintedFindTextBox)));
		}

		public ICommand PreviousResultCommand {
			get { return (ICommand)GetValue(PreviousResultCommandProperty); }
			set { SetValue(PreviousResultCommandProperty, value); }
		}
		public ICommand NextResultCommand {
			get { return (ICommand)GetValue(NextResultCommandProperty); }
			set { SetValue(NextResultCommandProperty, value); }
		}
		public ICommand ClearTextCommand {
			get { return (ICommand)GetValue(ClearTextCommandProperty); }
			set { SetValue(ClearTextCommandProperty, value); }
		}

		public bool IsPreviousResultEnabled {
			get { return (bool)GetValue(IsPreviousResultEnabledProperty); }
			set { SetValue(IsPreviousResultEnabledProperty, value); }
		}
		public bool IsNextResultEnabled {
			get { return (bool)GetValue(IsNextResultEnabledProperty); }
			set { SetValue(IsNextResultEnabledProperty, value); }
		}
		public double IconHeight {
			get { return (double)GetValue(IconHeightProperty); }
			set { SetValue(IconHeightProperty, value); }
		}

		public double IconWidth {
			get { return (double)GetValue(IconWidthProperty); }
			set { SetValue(IconWidthProperty, value); }
		}

		public Thickness IconMargin {
			get { return (Thickness)GetValue(IconMarginProperty); }
			set { SetValue(IconMarginProperty, value); }
		}

		public object NextResultButtonToolTip {
			get { return GetValue(NextResultButtonToolTipProperty); }
			set { SetValue(NextResultButtonToolTipProperty, value); }
		}
		public object PreviousResultButtonToolTip {
			get { return GetValue(PreviousResultButtonToolTipProperty); }
			set { SetValue(PreviousResultButtonToolTipProperty, value); }
		}
		public object ClearTextButtonToolTip {
			get { return GetValue(ClearTextButtonToolTipProperty); }
			set { SetValue(ClearTextButtonToolTipProperty, value); }
		}

		/// <summary>
		/// OnApplyTemplate can run more than once. The handler is removed from the previous part
		/// before the new one is looked up, so an old element stops firing and the handler is never
		/// attached twice.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			if (m_uieInputBox != null) {
				m_uieInputBox.KeyDown -= TextBox_KeyDown;
			}
			// If the part is missing or is not a UIElement, "as" yields null and Return gets no
			// special handling.
			m_uieInputBox = GetTemplateChild("PART_ContentHost") as UIElement;
			if (m_uieInputBox != null) {
				m_uieInputBox.KeyDown += TextBox_KeyDown;
			}
		}

		/// <summary>
		/// Only Return acts here, and e.Handled is never set, so every key keeps routing. Execute
		/// gets a null parameter. CanExecute is not consulted; IsNextResultEnabled is the only
		/// gate.
		/// </summary>
		private void TextBox_KeyDown(object sender, KeyEventArgs e) {
			if (e.Key == Key.Return && NextResultCommand != null) {
				if (IsNextResultEnabled) {
					NextResultCommand.Execute(null);
				}
			}
		}
	}
}
