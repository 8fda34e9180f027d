/*
 * Lays out, styles and draws one graph text item: a node placed in a grid cell, or a title
 * spanning a whole grid row. Every visual value is looked up in the style sheet by the item's
 * current class list. Hover and selection change the look only by adding or removing prefixed
 * classes and then rebuilding the cached formatted text. The grid must already hold this item's
 * column and row sizes before bounds are computed. Hover and selection spread through the parent,
 * child and link lists built with AddChild and AddLinked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;
using System.Windows;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
	/// <summary>
	/// Encapsulates the visual state and operations for a node or title
	/// </summary>
	[ObjectiveCVisible]
	public sealed class GraphTextVisualization
	{
		#region fields

		readonly SelectionManager m_selectionManager;
		readonly GridVisualization m_grid;
		readonly GraphText m_text;

		/// <summary>
		/// Style classes passed to every style-sheet lookup; index 0 starts as the text's own
		/// class, and state classes added later are inserted in front of it.
		/// </summary>
		readonly List<string> m_listClasses;

		/// <summary>
		/// Filled only when another item calls AddChild with this one, so descendant-hover can walk
		/// upward.
		/// </summary>
		readonly List<GraphTextVisualization> m_listParents;
		readonly List<GraphTextVisualization> m_listChildren;
		readonly List<GraphTextVisualization> m_listLinked;

		readonly GraphStyleSheet m_stylesheet;

		FormattedText m_textFormatted;

		/// <summary>
		/// Flag to track whether mouse is over actual node bounds
		/// </summary>
		bool m_bIsMouseOver;

		/// <summary>
		/// Flag to track whether mouse is over an ancestor node
		/// </summary>
		bool m_bIsMouseOverAncestor;

		/// <summary>
		/// Flag to track whether mouse is over a descendant node
		/// </summary>
		bool m_bIsMouseOverDescendant;

		#endregion

		#region constructors

		public GraphTextVisualization(GraphText text, GridVisualization grid, GraphStyleSheet stylesheet, SelectionManager selectionManager)
		{
			m_selectionManager = selectionManager;
			m_grid = grid;
			m_text = text;
			m_stylesheet = stylesheet;

			m_listClasses = new List<string> { m_text.Class };
			m_listChildren = new List<GraphTextVisualization>();
			m_listParents = new List<GraphTextVisualization>();
			m_listLinked = new List<GraphTextVisualization>();

			UpdateFormattedText();
		}

		#endregion

		#region properties

		public GraphText Text
		{
			get { return m_text; }
		}

		public int? Column
		{
			// Titles have no column and span the full row, so they return null; GetBounds reads
			// Value only for GraphNode items.
			get { return !(m_text is GraphTitle) ? m_text.Column : (int?) null; }
		}

		public int Row
		{
			get { return m_text.Line; }
		}

		/// <summary>
		/// This property describes which node this node links to, if any.
		/// </summary>
		public GraphTextVisualization TargetNode { get; set; }

		/// <summary>
		/// Describes whether node is visible per css rules
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return m_stylesheet.GetVisibility(m_listClasses) == Visibility.Visible;
			}
		}

		public Thickness Padding
		{
			get { return m_stylesheet.GetPadding(m_listClasses); }
		}

		public Thickness Margin
		{
			get { return m_stylesheet.GetMargin(m_listClasses); }
		}

		public ReadOnlyCollection<string> Classes
		{
			get
			{
				return m_listClasses.AsReadOnly();
			}
		}

		public ReadOnlyCollection<GraphTextVisualization> Children
		{
			get
			{
				return m_listChildren.AsReadOnly();
			}
		}

		public ReadOnlyCollection<GraphTextVisualization> Linked
		{
			get
			{
				return m_listLinked.AsReadOnly();
			}
		}

		public bool IsMouseOver
		{
			get { return m_bIsMouseOver; }
		}

		public bool IsSelected
		{
			get { return m_selectionManager.IsSelected(m_text); }
		}

		public bool IsMouseOverDescendant
		{
			get { return m_bIsMouseOverDescendant; }
		}

		public bool IsMouseOverAncestor
		{
			get { return m_bIsMouseOverAncestor; }
		}

		#endregion

		#region public methods

		/// <summary>
		/// Measures the text once at normal weight and once at bold and keeps the larger width, so
		/// the reserved size is the same whether a state class draws it bold or not; the height
		/// comes from the bold measure.
		/// </summary>
		public Size GetTextSize()
		{
			m_textFormatted.TextAlignment = TextAlignment.Left;
			m_textFormatted.SetFontWeight(FontWeights.Normal);
			var fWidthNormal = m_textFormatted.Width;

			m_textFormatted.SetFontWeight(FontWeights.Bold);

			var szExpected = new Size(Math.Max(fWidthNormal, m_textFormatted.Width), m_textFormatted.Height);

			// Measuring changed the cached text's alignment and weight, so it is rebuilt from the
			// style sheet before returning; callers reading TextAlignment afterwards get the
			// styled value, not Left.
			UpdateFormattedText();

			return szExpected;
		}

		public FontFamily GetFontFamily()
		{
			return m_stylesheet.GetFontFamily(m_listClasses, m_text.Language);
		}

		public double GetFontSize()
		{
			return m_stylesheet.GetFontSize(m_listClasses);
		}

		public TextAlignment GetTextAlignment()
		{
			return m_stylesheet.GetTextAlignment(m_listClasses, m_text.Language);
		}

		public string GetTextAlignmentName()
		{
			return m_stylesheet.GetTextAlignmentName(m_listClasses, m_text.Language);
		}

		public void AddChild(GraphTextVisualization node)
		{
			m_listChildren.Add(node);
			node.AddParent(this);
		}

		public void AddLinked(GraphTextVisualization node)
		{
			m_listLinked.Add(node);
		}

		public void Render(DrawingContext dc)
		{
			var corAxisColor = m_stylesheet.GetBorderColor(m_listClasses);

			var brushBackground = m_stylesheet.GetBackground(m_listClasses);
			var cornerRadius = m_stylesheet.GetCornerRadius(m_listClasses);

			var rectBounds = GetBounds();

			// The top-left radius is used as the horizontal corner radius and the bottom-right as
			// the vertical one; the border pen is one unit wide in the style sheet's border
			// colour.
			dc.DrawRoundedRectangle(
				brushBackground,
				new Pen(new SolidColorBrush(corAxisColor), 1),
				rectBounds,
				cornerRadius.TopLeft,
				cornerRadius.BottomRight);

			dc.DrawText(m_textFormatted, GetGlyphLocation(rectBounds));
		}

		/// <summary>
		/// Returns Rect.Empty when the style sheet hides the item; otherwise a box just large
		/// enough for the text plus padding, placed inside its container by alignment and margins
		/// and centred vertically.
		/// </summary>
		public Rect GetBounds()
		{
			var rectResult = Rect.Empty;

			if (IsVisible)
			{
				var thickPadding = Padding;
				var thickMargins = Margin;

				Rect rectContainer;
				if (m_text is GraphNode)
				{
					rectContainer = m_grid.GetCellBounds(
						Column.Value,
						Row);
				}
				else
				{
					rectContainer = new Rect(
						0,
						m_grid.GetRowOffset(Row),
						m_grid.TotalWidth,
						m_grid.GetRowHeight(Row));
				}

				var szTextSize = GetTextSize();

				var fHorizContent = thickPadding.Left + thickPadding.Right + szTextSize.Width;
				var fVert = szTextSize.Height + thickPadding.Top + thickPadding.Bottom;

				double fSrcX;
				// Reads the styled alignment restored by GetTextSize. Center and Justify take the
				// default, centring between the margins: container X 100, width 200, margins 10
				// and 10, content 80 gives 100 + 10 + (200 - 80 - 20) / 2 = 160.
				switch (m_textFormatted.TextAlignment)
				{
					case TextAlignment.Left: fSrcX = rectContainer.X + thickMargins.Left; break;
					case TextAlignment.Right: fSrcX = rectContainer.Right - thickMargins.Right - fHorizContent; break;
					default: fSrcX = rectContainer.X + thickMargins.Left + (rectContainer.Width - fHorizContent - thickMargins.Left - thickMargins.Right) / 2; break;
				}

				rectResult = new Rect(
					fSrcX,
					rectContainer.Y + (rectContainer.Height - fVert) / 2,
					fHorizContent,
					fVert);
			}

			return rectResult;
		}

		/// <summary>
		/// Convenience method to simply get location where we should draw glyph
		/// </summary>
		public Point GetGlyphLocation()
		{
			return GetGlyphLocation(GetBounds());
		}

		/// <summary>
		/// Hover spreads three ways: children and their subtrees get ancestor-hover, linked items
		/// get the full hover in turn, and parents up the chain get descendant-hover.
		/// </summary>
		public void MouseOver()
		{
			m_bIsMouseOver = true;
			AddClass("over");

			Children.ForEach(c => c.MouseOverAncestor());
			Linked.ForEach(l => l.MouseOver());
			m_listParents.ForEach(p => p.MouseOverDescendant());
		}

		public void MouseLeave()
		{
			m_bIsMouseOver = false;
			RemoveClass("over");

			Linked.ForEach(l => l.MouseLeave());
			Children.ForEach(c => c.MouseLeaveAncestor());
			m_listParents.ForEach(p => p.MouseLeaveDescendant());
		}

		/// <summary>
		/// Selection is registered with the shared selection manager and repeated on every linked
		/// item and every child, so a whole subtree is selected; Deselect undoes it along the same
		/// paths.
		/// </summary>
		public void Select()
		{
			m_selectionManager.AddToSelection(m_text);
			AddClass("selected");

			Linked.ForEach(l => l.Select());
			Children.ForEach(c => c.Select());
		}

		public void Deselect()
		{
			m_selectionManager.RemoveFromSelection(m_text);
			RemoveClass("selected");

			Linked.ForEach(l => l.Deselect());
			Children.ForEach(c => c.Deselect());
		}

		#endregion

		#region private methods

		/// <summary>
		/// Marks this item and, recursively, its children and linked items as lying under a hovered
		/// item.
		/// </summary>
		void MouseOverAncestor()
		{
			m_bIsMouseOverAncestor = true;

			AddClass("overancestor");

			Children.ForEach(c => c.MouseOverAncestor());
			Linked.ForEach(l => l.MouseOverAncestor());
		}

		void MouseLeaveAncestor()
		{
			m_bIsMouseOverAncestor = false;

			RemoveClass("overancestor");

			Linked.ForEach(l => l.MouseLeaveAncestor());
			Children.ForEach(c => c.MouseLeaveAncestor());
		}

		/// <summary>
		/// Walks upward through parents, and sideways through links, marking each as containing the
		/// hovered item.
		/// </summary>
		void MouseOverDescendant()
		{
			m_bIsMouseOverDescendant = true;

			AddClass("overdescendant");

			Linked.ForEach(l => l.MouseOverDescendant());
			m_listParents.ForEach(p => p.MouseOverDescendant());
		}

		void MouseLeaveDescendant()
		{
			m_bIsMouseOverDescendant = false;

			RemoveClass("overdescendant");

			Linked.ForEach(l => l.MouseLeaveDescendant());
			m_listParents.ForEach(p => p.MouseLeaveDescendant());
		}

		void AddParent(GraphTextVisualization node)
		{
			m_listParents.Add(node);
		}

		/// <summary>
		/// The class is prefixed with the text's own class, so own class "node" plus "over" gives
		/// "nodeover"; it is inserted at the front only once, and the text is rebuilt so lookups
		/// see it.
		/// </summary>
		void AddClass(string strClass)
		{
			strClass = m_text.Class + strClass;

			if (!m_listClasses.Contains(strClass))
			{
				m_listClasses.Insert(0, strClass);
			}

			UpdateFormattedText();
		}

		void RemoveClass(string strClass)
		{
			strClass = m_text.Class + strClass;

			m_listClasses.Remove(strClass);

			UpdateFormattedText();
		}

		/// <summary>
		/// Rebuilds the cached text from the current classes: typeface, size and alignment from the
		/// style sheet, plus a frozen foreground brush in the style-sheet colour that replaces the
		/// background brush given to the constructor.
		/// </summary>
		void UpdateFormattedText()
		{
			var ftFont = new Typeface(
				GetFontFamily(),
				m_stylesheet.GetFontStyle(m_listClasses),
				m_stylesheet.GetFontWeight(m_listClasses),
				FontStretches.Normal);

			var fFontSize = GetFontSize();

			var brushFill = m_stylesheet.GetBackground(m_listClasses);

			// Right-to-left only when the first rich-text run is marked RTL; text with no run is
			// drawn left to right.
			var fd =
				m_text.Text.FirstOrDefault(x => x is RichTextRun)
				is RichTextRun runText && runText.FlowDirection == RichTextFlowDirection.RTL
					? FlowDirection.RightToLeft
					: FlowDirection.LeftToRight;
			
			m_textFormatted = new FormattedText(
				m_text.DisplayText,
				CultureInfo.CurrentCulture,
				fd,
				ftFont,
				fFontSize,
				brushFill)
			{
				TextAlignment = GetTextAlignment()
			};
			m_textFormatted.SetFontTypeface(ftFont);
			m_textFormatted.SetFontStyle(m_stylesheet.GetFontStyle(m_listClasses));
			m_textFormatted.SetFontWeight(m_stylesheet.GetFontWeight(m_listClasses));
			m_textFormatted.SetForegroundBrush(new SolidColorBrush(m_stylesheet.GetColor(m_listClasses)).Frozen());
		}

		/// <summary>
		/// Picks the origin that the text alignment anchors to, with flow direction mirroring left
		/// and right; bounds X 160, width 80, left padding 5 with left-aligned left-to-right text
		/// gives X 165. Y is the top plus top padding; empty bounds give (0, 0).
		/// </summary>
		Point GetGlyphLocation(Rect rectBounds)
		{
			var pt = new Point();

			if (!rectBounds.IsEmpty)
			{
				double fXOffset = 0;
				if (m_textFormatted.TextAlignment == TextAlignment.Center)
				{
					fXOffset = rectBounds.Width / 2;
				}
				else if (m_textFormatted.TextAlignment == TextAlignment.Right)
				{
					fXOffset = m_textFormatted.FlowDirection == FlowDirection.LeftToRight ? rectBounds.Width - Padding.Right : Padding.Right;
				}
				else
				{
					fXOffset = m_textFormatted.FlowDirection == FlowDirection.LeftToRight ? Padding.Left : rectBounds.Width - Padding.Left;
				}

				pt = new Point(rectBounds.X + fXOffset, rectBounds.Y + Padding.Top);
			}

			return pt;
		}

		#endregion
	}
}
