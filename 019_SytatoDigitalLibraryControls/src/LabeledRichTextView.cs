/*
 * A WPF control that shows rich text, with an optional leading label, in one wrapping TextBlock,
 * and stacks an optional trailing label in a second TextBlock below it. Every dependency property
 * change calls UpdateOutput. That method does nothing until the control is loaded, and the Loaded
 * handler then builds the first output. Each build clears both blocks' inlines and converts all
 * three element sequences again with the shared Settings, so the shown text matches the current
 * property values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.Windows.Converters;

namespace Sytato.DigitalLibrary.Controls
{
	public class LabeledRichTextView : UserControl
	{
		/// <summary>
		/// Line height in units of font size, used for both the LineHeight binding and the MaxLines
		/// height cap.
		/// </summary>
		const double c_fLineHeight = 1.2;

		/// <summary>
		/// The callbacks ignore the old and new values and rebuild all output through UpdateOutput.
		/// </summary>
		public static readonly DependencyProperty RichTextProperty = DependencyPropertyUtility<LabeledRichTextView>.Register(x => x.RichText, (IEnumerable<RichTextElement>)null, x => (o, n) => x.UpdateOutput());
		public static readonly DependencyProperty LeadingLabelProperty = DependencyPropertyUtility<LabeledRichTextView>.Register(x => x.LeadingLabel, (IEnumerable<RichTextElement>)null, x => (o, n) => x.UpdateOutput());
		public static readonly DependencyProperty TrailingLabelProperty = DependencyPropertyUtility<LabeledRichTextView>.Register(x => x.TrailingLabel, (IEnumerable<RichTextElement>)null, x => (o, n) => x.UpdateOutput());
		public static readonly DependencyProperty MaxLinesProperty = DependencyPropertyUtility<LabeledRichTextView>.Register(x => x.MaxLines, (int?)null, x => (o, n) => x.UpdateOutput());
		public static readonly DependencyProperty HangingIndentProperty = DependencyPropertyUtility<LabeledRichTextView>.Register(x => x.HangingIndent, 0.0, x => (o, n) => x.UpdateOutput());
		public static readonly DependencyProperty SettingsProperty = DependencyPropertyUtility<LabeledRichTextView>.Register(x => x.Settings, (RichTextToTextElementsSettings)null, x => (o, n) => x.UpdateOutput());

		readonly TextBlock m_tbLeadingLabelAndRichText;
		readonly TextBlock m_tbTrailingLabel;

		public LabeledRichTextView()
		{
			m_tbLeadingLabelAndRichText = new TextBlock
			{
				TextWrapping = TextWrapping.Wrap,
				TextTrimming = TextTrimming.WordEllipsis,
				LineStackingStrategy = LineStackingStrategy.BlockLineHeight
			};
			// Binds LineHeight to this block's own FontSize through ScaleValue with c_fLineHeight,
			// so line height follows font size. BlockLineHeight stacking makes every line use that
			// fixed height, which the MaxLines cap relies on.
			m_tbLeadingLabelAndRichText.SetBinding(TextBlock.LineHeightProperty,
				new Binding { Path = new PropertyPath(TextBlock.FontSizeProperty), RelativeSource = new RelativeSource(RelativeSourceMode.Self), Converter = CommonConverters.ScaleValue, ConverterParameter = c_fLineHeight });

			m_tbTrailingLabel = new TextBlock
			{
				TextWrapping = TextWrapping.Wrap
			};

			var stackPanel = new StackPanel();
			stackPanel.Children.Add(m_tbLeadingLabelAndRichText);
			stackPanel.Children.Add(m_tbTrailingLabel);

			Content = stackPanel;

			Loaded += LabeledRichTextView_Loaded;
		}

		public IEnumerable<RichTextElement> RichText
		{
			get { return (IEnumerable<RichTextElement>)GetValue(RichTextProperty); }
			set { SetValue(RichTextProperty, value); }
		}

		public IEnumerable<RichTextElement> LeadingLabel
		{
			get { return (IEnumerable<RichTextElement>)GetValue(LeadingLabelProperty); }
			set { SetValue(LeadingLabelProperty, value); }
		}

		public IEnumerable<RichTextElement> TrailingLabel
		{
			get { return (IEnumerable<RichTextElement>)GetValue(TrailingLabelProperty); }
			set { SetValue(TrailingLabelProperty, value); }
		}

		public int? MaxLines
		{
			get { return (int?)GetValue(MaxLinesProperty); }
			set { SetValue(MaxLinesProperty, value); }
		}

		public double HangingIndent
		{
			get { return (double)GetValue(HangingIndentProperty); }
			set { SetValue(HangingIndentProperty, value); }
		}

		public RichTextToTextElementsSettings Settings
		{
			get { return (RichTextToTextElementsSettings)GetValue(SettingsProperty); }
			set { SetValue(SettingsProperty, value); }
		}

		void UpdateOutput()
		{
			if (IsLoaded)
			{
				// For MaxLines 3 the parameter is (3 + .5) * 1.2 = 4.2, half a line more than
				// three 1.2 lines. Text past the cap is trimmed with a word ellipsis. When
				// MaxLines is null, the binding is cleared so the height is unlimited.
				if (MaxLines != null)
					m_tbLeadingLabelAndRichText.SetBinding(MaxHeightProperty,
						new Binding
						{
							Path = new PropertyPath(TextBlock.FontSizeProperty),
							RelativeSource = new RelativeSource(RelativeSourceMode.Self),
							Converter = CommonConverters.ScaleValue,
							ConverterParameter = (MaxLines.Value + .5) * c_fLineHeight
						});
				else
					BindingOperations.ClearBinding(m_tbLeadingLabelAndRichText, MaxHeightProperty);

				var leadingLabelAndRichText = m_tbLeadingLabelAndRichText.Inlines;
				leadingLabelAndRichText.Clear();

				var trailingLabel = m_tbTrailingLabel.Inlines;
				trailingLabel.Clear();

				// Takes the first enumerated sequence that begins with a RichTextRun, which is the
				// first run with its ancestry. The result is null when RichText is null or has no
				// run.
				var RichTextContents =
					RichText == null
						? null
						: Sytato.RichText.RichTextUtility.EnumerateWithAncestry(RichText).FirstOrDefault(x => x.First() is RichTextRun);

				// Only the last non-null FlowDirection among the RichTextContent items in that
				// sequence counts. No run, or no explicit direction, gives left-to-right.
				bool bRtl =
					RichTextContents != null &&
					RichTextContents.OfType<RichTextContent>().Select(x => x.FlowDirection).WhereNotNull().LastOrDefault() == RichTextFlowDirection.Rtl;
				
				m_tbLeadingLabelAndRichText.FlowDirection = bRtl ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
				// The label is converted first into the same inline collection, so it comes before
				// the rich text and wraps with it.
				if (LeadingLabel != null)
				{
					RichTextToTextElements.Convert(LeadingLabel, leadingLabelAndRichText, Settings);

					// add directional mark so the space we add is always in the same direction even if the rich text is RTL
					leadingLabelAndRichText.Add(new Run(bRtl ? " \u200F" : " "));
				}
				if (RichText != null)
				{
					RichTextToTextElements.Convert(RichText, leadingLabelAndRichText, Settings);
				}

				// The trailing label has its own block, so neither MaxLines nor trimming applies
				// to it.
				if (TrailingLabel != null)
				{
					RichTextToTextElements.Convert(TrailingLabel, trailingLabel, Settings);
					m_tbTrailingLabel.TextAlignment = TextAlignment.Right;
					m_tbTrailingLabel.Visibility = Visibility.Visible;
				}
				else
				{
					// Collapsed rather than hidden, so a missing trailing label takes no space in
					// the StackPanel.
					m_tbTrailingLabel.Visibility = Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// Changes made before loading were skipped by UpdateOutput, so the first real build
		/// happens here.
		/// </summary>
		void LabeledRichTextView_Loaded(object sender, RoutedEventArgs e)
		{
			UpdateOutput();
		}
	}
}
