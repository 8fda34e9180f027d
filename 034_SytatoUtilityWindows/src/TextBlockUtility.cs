/*
 * Attached properties for TextBlock. BindableText copies its value into Text. ObserveTextTrimming
 * keeps the read-only IsTextTrimmed current by re-coercing it whenever Text changes, on Loaded and
 * on SizeChanged. ShowTextTrimmedToolTip and TextTrimmedToolTip hook MouseEnter so that ToolTip is
 * filled in only when the text is actually trimmed. IsTextTrimmed has no stored value: it is
 * computed in its coerce callback, so every refresh goes through CoerceValue.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Sytato.Utility.Windows
{
	public static class TextBlockUtility
	{
		/// <summary>
		/// Gives a bindable source for the text while Text itself stays unbound; IsTextTrimmed
		/// gives up on a TextBlock whose Text is data-bound.
		/// </summary>
		public static readonly DependencyProperty BindableTextProperty = DependencyPropertyUtility.RegisterAttached<string, TextBlock>(typeof(TextBlockUtility), "BindableText", null, BindableTextChanged);

		public static string GetBindableText(DependencyObject dependencyObject)
		{
			return (string)dependencyObject.GetValue(TextBlockUtility.BindableTextProperty);
		}

		public static void SetBindableText(DependencyObject dependencyObject, string value)
		{
			dependencyObject.SetValue(TextBlockUtility.BindableTextProperty, value);
		}

		public static readonly DependencyProperty ObserveTextTrimmingProperty = DependencyPropertyUtility.RegisterAttached<bool, TextBlock>(typeof(TextBlockUtility), "ObserveTextTrimming", false, ObserveTextTrimmingChanged);

		public static bool GetObserveTextTrimming(DependencyObject d)
		{
			return (bool)d.GetValue(TextBlockUtility.ObserveTextTrimmingProperty);
		}

		public static void SetObserveTextTrimming(DependencyObject d, bool value)
		{
			d.SetValue(TextBlockUtility.ObserveTextTrimmingProperty, value);
		}

		/// <summary>
		/// The default stays False and the coerce callback supplies the real value, so callers
		/// refresh it with CoerceValue rather than by setting it.
		/// </summary>
		private static readonly DependencyPropertyKey IsTextTrimmedPropertyKey =
			DependencyProperty.RegisterAttachedReadOnly("IsTextTrimmed", typeof(bool), typeof(TextBlockUtility),
				new PropertyMetadata(Boxes.False, null, CoerceIsTextTrimmed));

		public static readonly DependencyProperty IsTextTrimmedProperty = IsTextTrimmedPropertyKey.DependencyProperty;

		public static bool GetIsTextTrimmed(DependencyObject d)
		{
			return (bool)d.GetValue(TextBlockUtility.IsTextTrimmedProperty);
		}

		public static bool IsTextTrimmed(TextBlock tb)
		{
			if (tb == null)
			{
				throw new ArgumentNullException("tb");
			}
			// Without a trimming mode the text cannot be trimmed, so the layout walk below is
			// skipped.
			if (tb.TextTrimming == TextTrimming.None)
			{
				return false;
			}

			if(BindingOperations.IsDataBound(tb, TextBlock.TextProperty))
			{
				Log.Error( "TextBlockUtility.IsTextTrimmed breaks Text bindings; use TextBlockUtility.BindableText instead.");
				return false;
			}

			TextPointer pointerPrev = tb.ContentEnd;
			// Character rectangles need a valid layout; before the first layout this reports
			// false, and a later Loaded or SizeChanged re-coerce corrects it.
			if (!pointerPrev.HasValidLayout)
			{
				return false;
			}
			// Starts from the last insertion position and steps backward until the position ahead
			// is text or an embedded element, which is the last character laid out.
			pointerPrev = pointerPrev.GetInsertionPosition(LogicalDirection.Backward);

			bool bNoWrap = (tb.TextWrapping == TextWrapping.NoWrap);
			while (true)
			{
				TextPointer pointerCur = pointerPrev.GetNextInsertionPosition(LogicalDirection.Backward);
				if (pointerCur == null)
				{
					// No trimming found
					return false;
				}

				TextPointerContext context = pointerCur.GetPointerContext(LogicalDirection.Forward);
				if (context == TextPointerContext.Text || context == TextPointerContext.EmbeddedElement)
				{
					// Found text when looking back from all previous positions.
					Rect rectCharStart = pointerCur.GetCharacterRect(LogicalDirection.Forward);
					Rect rectPrevCharStart = pointerPrev.GetCharacterRect(LogicalDirection.Backward);
					// The text counts as trimmed if the last character starts beyond the block's
					// actual bounds (for example Right 112 when ActualWidth is 100). For NoWrap
					// text, it also counts as trimmed if the last character's start and end
					// rectangles share the same left and top, meaning the character has collapsed
					// to zero width.
					bool bIsTrimmed =
						((rectCharStart.Bottom > tb.ActualHeight) || (rectCharStart.Right > tb.ActualWidth)) ||
						(bNoWrap && (rectCharStart.Left == rectPrevCharStart.Left) && (rectCharStart.Top == rectPrevCharStart.Top))
						;
					return bIsTrimmed;
				}

				// Not yet starting to process text...
				pointerPrev = pointerCur;
			}
		}

		/// <summary>
		/// The base value is ignored; each coercion recomputes the result from the current layout.
		/// </summary>
		private static object CoerceIsTextTrimmed(DependencyObject d, object objIgnored)
		{
			return IsTextTrimmed( (TextBlock)d);
		}

		static void BindableTextChanged( TextBlock target, string oldValue, string newValue)
		{
			target.Text = newValue;
		}

		/// <summary>
		/// The old hookup is removed before the new one is added, so switching the value off and on
		/// does not attach the handlers twice.
		/// </summary>
		private static void ObserveTextTrimmingChanged(TextBlock target, bool bObserveOld, bool bObserveNew)
		{
			if (bObserveOld)
			{
				BindingOperations.ClearBinding(target, ObservedTextBlockTextProperty);
				target.Loaded -= ObservedTextBlock_UpdateIsTextTrimmed;
				target.SizeChanged -= ObservedTextBlock_UpdateIsTextTrimmed;
			}
			if (bObserveNew)
			{
				Binding binding = new Binding()
				{
					RelativeSource = RelativeSource.Self,
					Path = new PropertyPath(TextBlock.TextProperty),
					Mode = BindingMode.OneWay
				};
				// This one-way self binding mirrors Text into a private attached property; its
				// change callback re-coerces IsTextTrimmed each time Text changes.
				BindingOperations.SetBinding(target, ObservedTextBlockTextProperty, binding);
				target.Loaded += ObservedTextBlock_UpdateIsTextTrimmed;
				target.SizeChanged += ObservedTextBlock_UpdateIsTextTrimmed;
			}
		}

		private static readonly DependencyProperty ObservedTextBlockTextProperty = DependencyPropertyUtility.RegisterAttached<string, TextBlock>(typeof(TextBlockUtility), "ObservedTextBlockText", null, (tb, o, n) => ObservedTextBlockTextChanged(tb));

		private static void ObservedTextBlockTextChanged(TextBlock tb)
		{
			tb.CoerceValue(TextBlockUtility.IsTextTrimmedProperty);
		}

		private static void ObservedTextBlock_UpdateIsTextTrimmed(object sender, EventArgs e)
		{
			((TextBlock)sender).CoerceValue(TextBlockUtility.IsTextTrimmedProperty);
		}

		public static readonly DependencyProperty ShowTextTrimmedToolTipProperty =
			DependencyPropertyUtility.RegisterAttached<bool?, TextBlock>(typeof(TextBlockUtility), "ShowTextTrimmedToolTip", null, (tb, o, n) => TextTrimmedToolTipChanged(tb));

		public static bool? GetShowTextTrimmedToolTip(DependencyObject d)
		{
			return (bool?)d.GetValue(TextBlockUtility.ShowTextTrimmedToolTipProperty);
		}

		public static void SetShowTextTrimmedToolTip(DependencyObject d, bool? value)
		{
			d.SetValue(TextBlockUtility.ShowTextTrimmedToolTipProperty, value);
		}

		public static readonly DependencyProperty TextTrimmedToolTipProperty =
			DependencyPropertyUtility.RegisterAttached<object, TextBlock>(typeof(TextBlockUtility), "TextTrimmedToolTip", null, (tb, o, n) => TextTrimmedToolTipChanged(tb));

		public static object GetTextTrimmedToolTip(DependencyObject d)
		{
			return d.GetValue(TextBlockUtility.TextTrimmedToolTipProperty);
		}

		public static void SetTextTrimmedToolTip(DependencyObject d, object value)
		{
			d.SetValue(TextBlockUtility.TextTrimmedToolTipProperty, value);
		}

		private static void TextTrimmedToolTipChanged(TextBlock tb)
		{
			bool? bShowTextTrimmedToolTipRaw = GetShowTextTrimmedToolTip(tb);
			object objectTextTrimmedToolTip = GetTextTrimmedToolTip(tb);

			// Automatic tooltips are on when ShowTextTrimmedToolTip is true or a custom tooltip is
			// set. When both are null they are off, and ToolTip is cleared, including any value
			// set on ToolTip directly.
			bool bAutoShowTextTrimmedToolTip = ((bShowTextTrimmedToolTipRaw == true) || (objectTextTrimmedToolTip != null));

			ElementUtility.AddOrRemoveHandler(
				bAutoShowTextTrimmedToolTip,
				tb,
				FrameworkElement.MouseEnterEvent,
				new System.Windows.Input.MouseEventHandler(ObservedTextBlock_MouseEnter)
			);

			if (!bAutoShowTextTrimmedToolTip)
			{
				tb.ClearValue(TextBlock.ToolTipProperty);
			}
		}

		private static readonly Sytato.Utility.Logging.Logger Log = Sytato.Utility.Logging.LogManager.GetLogger("TextBlockUtility");

		private static void ObservedTextBlock_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
		{
			UpdateTextTrimmedToolTip((TextBlock)sender);
		}

		private static void UpdateTextTrimmedToolTip(TextBlock tb)
		{
			// Re-coerces first so the decision below uses the layout as it is when the mouse
			// enters.
			tb.CoerceValue(TextBlockUtility.IsTextTrimmedProperty);

			bool? bShowTextTrimmedToolTipRaw = GetShowTextTrimmedToolTip(tb);
			object objectTextTrimmedToolTip = GetTextTrimmedToolTip(tb);

			bool bAutoShowTextTrimmedToolTip = ((bShowTextTrimmedToolTipRaw == true) || (objectTextTrimmedToolTip != null));
			if (bAutoShowTextTrimmedToolTip)
			{
				// A null Show value with a custom tooltip counts as true. An explicit false with a
				// custom tooltip still enters this branch but always sets ToolTip to null.
				bool bDoShowTextTrimmedToolTip = (bShowTextTrimmedToolTipRaw ?? true) && GetIsTextTrimmed(tb);
				if (bDoShowTextTrimmedToolTip)
				{
					// The tooltip content falls back in order: the custom tooltip, then
					// BindableText, then Text.
					tb.ToolTip = objectTextTrimmedToolTip ?? GetBindableText(tb) ?? tb.Text;
				}
				else
				{
					tb.ToolTip = null;
				}
			}
		}
	}
}
