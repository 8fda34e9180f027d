using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;
using Sytato.RichText;

namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// The pixel-shader transitions a TransitionElement can play.
	/// </summary>
	public enum TransitionEffectKind
	{
		None,
		Fade,
		CircleReveal,
		CloudReveal,
		LineReveal,
		SlideIn,
		SlideLeft,
		SlideRight,
		SlideTop,
		SlideBottom,
		Water,
	}

	/// <summary>
	/// How a Stereoscopic control shows its left and right images.
	/// </summary>
	public enum StereoscopicState
	{
		Normal,
		Wiggle,
		Left,
		Right,
		LeftRight,
		TopToLeftBottomToRight,
		RedCyan,
		CyanRed,
		RedBlue,
		BlueRed,
	}

	/// <summary>
	/// Where a dragged item lands relative to the item under the mouse.
	/// </summary>
	public enum DropLocation
	{
		Before,
		On,
		After,
	}

	/// <summary>
	/// The side past which a virtualising items control lets its items overflow.
	/// </summary>
	public enum HorizontalOverflowDirection
	{
		Left,
		Right,
	}

	/// <summary>
	/// The edge past which a virtualising items control lets its items overflow.
	/// </summary>
	public enum VerticalOverflowDirection
	{
		Top,
		Bottom,
	}

	/// <summary>
	/// Why an element asks the StatusBarDecorator to show its status text.
	/// </summary>
	public enum UpdateStatusTextReason
	{
		None,
		CursorOver,
		KeyboardFocus,
	}

	/// <summary>
	/// The StatusBarDecorator.UpdateStatusText event: the text to show and why.
	/// </summary>
	public sealed class UpdateStatusTextEventArgs : RoutedEventArgs
	{
		public UpdateStatusTextEventArgs()
			: base(StatusBarDecorator.UpdateStatusTextEvent)
		{
		}

		public string StatusText { get; set; }
		public UpdateStatusTextReason Reason { get; set; }
	}

	/// <summary>
	/// Returns the rich-text content a Span becomes (TextElementsToRichTextSettings.SpanToRichTextInlineConverter).
	/// </summary>
	public delegate RichTextContent TextElementsToRichTextSpanToRichTextInlineConverter(TextElementsToRichTextSettings settings, Span span);

	/// <summary>
	/// A TextBox that shows hint text (HintedText.HintText) while it is empty; its theme style draws the hint.
	/// </summary>
	public class HintedTextBox : TextBox
	{
		public static readonly DependencyProperty HintTextProperty = HintedText.HintTextProperty.AddOwner(typeof(HintedTextBox));

		static HintedTextBox()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(HintedTextBox), new FrameworkPropertyMetadata(typeof(HintedTextBox)));
		}

		public string HintText
		{
			get { return (string) GetValue(HintTextProperty); }
			set { SetValue(HintTextProperty, value); }
		}
	}
}

namespace Sytato.Utility.Windows.Controls.Automation.Peers
{
	/// <summary>
	/// Reports a Resizer to UI Automation as a thumb.
	/// </summary>
	public class ResizerAutomationPeer : FrameworkElementAutomationPeer
	{
		public ResizerAutomationPeer(Resizer owner)
			: base(owner)
		{
		}

		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.Thumb;
		}

		protected override string GetClassNameCore()
		{
			return "Resizer";
		}
	}
}
