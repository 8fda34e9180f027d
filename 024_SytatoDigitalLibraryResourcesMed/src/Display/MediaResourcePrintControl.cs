/*
 * Lays out one printed page of a media item as a dock panel that is built the first time it is
 * measured. The constructor only stores its inputs. MeasureOverride calls BuildPage while the
 * panel has no children. BuildPage settles the orientation, docks the texts through AddText, and
 * lets the item's viewbox fill the rest.
 */
using System;
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
	/// <summary>
	/// One printed page of a media item: its title, the item scaled to fit the printable area (turned to
	/// landscape when the item is wider than high), then its credits and description.
	/// </summary>
	internal sealed class MediaResourcePrintControl : DockPanel
	{
		public MediaResourcePrintControl(double fPrintableWidth, double fPrintableHeight, PageBorderless? borderless, FrameworkElement element,
			double fNaturalWidth, double fNaturalHeight, IEnumerable<RichTextElement> title, IEnumerable<RichTextElement> credits,
			IEnumerable<RichTextElement> description)
		{
			m_fPrintableWidth = fPrintableWidth;
			m_fPrintableHeight = fPrintableHeight;
			m_borderless = borderless;
			m_element = element;
			m_fNaturalWidth = fNaturalWidth;
			m_fNaturalHeight = fNaturalHeight;
			m_title = title;
			m_credits = credits;
			m_description = description;
		}

		/// <summary>
		/// Gets or sets the page orientation; unset, it follows the item's shape when the page is built.
		/// </summary>
		public PageOrientation? PrintPageOrientation { get; set; }

		protected override Size MeasureOverride(Size constraint)
		{
			// Building during the first measure creates the children before layout sizes them, and
			// a later measure finds them present and adds nothing twice.
			if (Children.Count == 0)
				BuildPage();
			return base.MeasureOverride(constraint);
		}

		private void BuildPage()
		{
			// An unset or Unknown orientation follows the natural size: 800 by 600 gives
			// Landscape, while 600 by 800 or a square gives Portrait.
			if (PrintPageOrientation == null || PrintPageOrientation == PageOrientation.Unknown)
				PrintPageOrientation = m_fNaturalWidth > m_fNaturalHeight ? PageOrientation.Landscape : PageOrientation.Portrait;

			LastChildFill = true;
			AddText(m_title, Dock.Top, 14);
			// Docked to the bottom first, the description takes the bottom edge, and the credits
			// added next sit just above it.
			AddText(m_description, Dock.Bottom, 10);
			AddText(m_credits, Dock.Bottom, 9);
			// Added last, the viewbox fills the space left; DownOnly shrinks a large item to fit
			// but never enlarges a small one.
			Children.Add(new Viewbox { Child = m_element, Stretch = Stretch.Uniform, StretchDirection = StretchDirection.DownOnly, Margin = new Thickness(m_borderless == PageBorderless.Borderless ? 0 : 12) });
		}

		private void AddText(IEnumerable<RichTextElement> text, Dock dock, double fFontSize)
		{
			if (text == null)
				return;
			string strText = RichTextToPlainText.Convert(text);
			// Text that converts to nothing adds no block, so it takes no space on the page.
			if (string.IsNullOrEmpty(strText))
				return;
			var block = new TextBlock { Text = strText, FontSize = fFontSize, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 4, 0, 4) };
			SetDock(block, dock);
			Children.Add(block);
		}

		readonly double m_fPrintableWidth;
		readonly double m_fPrintableHeight;
		readonly PageBorderless? m_borderless;
		readonly FrameworkElement m_element;
		readonly double m_fNaturalWidth;
		readonly double m_fNaturalHeight;
		readonly IEnumerable<RichTextElement> m_title;
		readonly IEnumerable<RichTextElement> m_credits;
		readonly IEnumerable<RichTextElement> m_description;
	}
}
