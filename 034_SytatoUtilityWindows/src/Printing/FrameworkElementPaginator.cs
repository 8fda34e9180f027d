/*
 * Lays a list of elements out end to end on pages along one axis, vertical by default. Each page
 * records its visuals and how far into the first one it begins. CalculatePageCount turns scroll
 * containers into their drawn rows and feeds every piece to AddElementToPage, which fills pages
 * and slices oversized pieces. Slices are placed at descendants marked AllowPageBreak when one
 * fits. DrawPage paints each visual through a VisualBrush shifted by that offset and clipped to
 * the page's content area. Elements must be set once, before the base class's Paginate runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Sytato.Utility.Threading;

namespace Sytato.Utility.Windows.Printing
{
	public class FrameworkElementPaginator : SimpleDocumentPaginatorBase
	{
		/// <summary>
		/// Marks a descendant whose leading edge is an allowed place for a page break.
		/// </summary>
		public static readonly DependencyProperty AllowPageBreakProperty = DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(typeof(FrameworkElementPaginator), "AllowPageBreak", false);

		private List<FrameworkElement> m_elements;
		private List<PageInfo> m_pages;
		private Orientation m_orientation;

		public FrameworkElementPaginator(Size pageSize, Thickness margins)
			: base(pageSize, margins)
		{
			m_orientation = Orientation.Vertical;
		}

		public void SetElement(FrameworkElement element)
		{
			SetElements(new[] { element });
		}

		public void SetElements(IEnumerable<FrameworkElement> elements)
		{
			if (elements == null)
			{
				throw new ArgumentNullException("elements");
			}
			if (m_elements != null)
			{
				throw new InvalidOperationException("Elements may be set only once.");
			}
			if (IsPaginated)
			{
				throw new InvalidOperationException("Elements must be set before paginating.");
			}
			m_elements = elements.ToList();
		}

		public void SetOrientation(Orientation orientation)
		{
			m_orientation = orientation;
		}

		/// <summary>
		/// Adapts a plain element; its sizes include its margin, so margins take up page space.
		/// </summary>
		private sealed class WrappedElement : IActualSizeVisual
		{
			private readonly FrameworkElement m_element;

			public WrappedElement(FrameworkElement element)
			{
				m_element = element;
			}

			Visual IActualSizeVisual.Visual
			{
				get { return m_element; }
			}

			double IActualSizeVisual.ActualWidth
			{
				get { return m_element.GetActualWidthWithMargin(); }
			}

			double IActualSizeVisual.ActualHeight
			{
				get { return m_element.GetActualHeightWithMargin(); }
			}
		}

		/// <summary>
		/// Offset is how far into the first visual this page starts, the part already printed on
		/// earlier pages.
		/// </summary>
		private struct PageInfo
		{
			public ReadOnlyCollection<IActualSizeVisual> Elements { get; set; }
			public double Offset { get; set; }
		}

		public static bool GetAllowPageBreak(DependencyObject d)
		{
			return (bool)d.GetValue(AllowPageBreakProperty);
		}

		public static void SetAllowPageBreak(DependencyObject d, bool value)
		{
			d.SetValue(AllowPageBreakProperty, value);
		}

		protected override IEnumerable<AsyncAction> CalculatePageCount()
		{
			if (m_elements == null)
			{
				throw new InvalidOperationException("Elements must be set before paginating.");
			}

			m_pages = new List<PageInfo>();
			Rect pageBox = PageRectWithinMargins;

			// With no elements or a zero-size content area no pages are built, yet a count of 1 is
			// still returned below.
			if (m_elements.Count != 0 && pageBox.Height > 0 && pageBox.Width > 0)
			{
				List<IActualSizeVisual> elementsOnPage = new List<IActualSizeVisual>();
				double fTopElementOffset = 0;
				double pageLength = IsVertical ? pageBox.Height : pageBox.Width;
				double pageLengthRemaining = pageLength;

				foreach (var element in m_elements)
				{
					var containerElement = element as IScrollableContainer;

					if (containerElement != null && containerElement.ScrollableControl != null)
					{
						foreach (var child in containerElement.ScrollableControl.DrawRows())
						{
							AddElementToPage(child, pageLength, ref pageLengthRemaining, ref fTopElementOffset, elementsOnPage);
							// Yields after each row so that a long layout can be cancelled part
							// way.
							yield return AsyncActions.AllowCancel;
						}
					}
					else
					{
						AddElementToPage(new WrappedElement(element), pageLength, ref pageLengthRemaining, ref fTopElementOffset, elementsOnPage);
						yield return AsyncActions.AllowCancel;
					}
				}

				// Stores the last, partly filled page.
				if (elementsOnPage.Count != 0)
				{
					m_pages.Add(new PageInfo
					{
						Elements = new List<IActualSizeVisual>(elementsOnPage).AsReadOnly(),
						Offset = fTopElementOffset,
					});
				}
			}

			// Never reports fewer than one page; with an empty list, DrawPage draws nothing for
			// page 0.
			yield return AsyncActions.Return(Math.Max(1, m_pages.Count));
		}

		private void AddElementToPage(IActualSizeVisual element, double fPageLength, ref double fPageLengthRemaining, ref double fTopElementOffset, ICollection<IActualSizeVisual> elementsOnPage)
		{
			// A break must lie at least this far past where the element starts on the page, so no
			// page holds only a thin sliver.
			const double minimumWidowSize = 24.0;

			// Elements with zero width or height are skipped and take no space.
			if (element.ActualWidth != 0 && element.ActualHeight != 0)
			{
				var fElementLength = IsVertical ? element.ActualHeight : element.ActualWidth;
				// Only the first element on a page carries over an offset from the page before;
				// later ones start at 0.
				var fOurOffset = elementsOnPage.Count == 0 ? fTopElementOffset : 0;

				// Example: page length 100, element length 150 with nothing after offset 0 placed
				// yet; 100 < 150 so it is sliced.
				while (fPageLengthRemaining < fElementLength - fOurOffset) // While our element will be sliced in the middle
				{
					var fPageLengthRemainingCopyForLambda = fPageLengthRemaining;
					var fOurOffsetCopyForLambda = fOurOffset;
					// Candidates are the positions of AllowPageBreak descendants relative to the
					// element, plus its margin, with the element's end added. The last one between
					// offset + 24 and offset + remaining space is chosen.
					var fGoodPageBreakPointEndingHere =
						(from fValue in (element.Visual as FrameworkElement == null ? new List<double>() :
										 ((FrameworkElement)element.Visual).FindDescendants<FrameworkElement>(TreeTraversal.ParentFirst, GetAllowPageBreak).Select(child => child.TransformToAncestor(element.Visual).Transform(new Point())).Select(pos => IsVertical ? pos.Y + ((FrameworkElement)element.Visual).Margin.Top : pos.X + ((FrameworkElement)element.Visual).Margin.Left).Append(fElementLength).Distinct().Order().ToList())
						 where fValue >= (fOurOffsetCopyForLambda + minimumWidowSize) && fValue <= (fOurOffsetCopyForLambda + fPageLengthRemainingCopyForLambda)
						 select (double?)fValue).LastOrDefault();

					// If other elements already fill part of the page and no break fits, the page
					// is closed without this element, and the element starts whole on the next
					// page.
					bool m_bSplitableBeginsHere = (elementsOnPage.Count != 0) && (fGoodPageBreakPointEndingHere == null);
					if (!m_bSplitableBeginsHere)
					{
						elementsOnPage.Add(element);
					}

					m_pages.Add
						(
						new PageInfo
						{
							Elements = new List<IActualSizeVisual>(elementsOnPage).AsReadOnly(),
							Offset = fTopElementOffset
						}
					);

					// If there are no good page breaks, then use the offset from where we'll be cut off.
					if (m_bSplitableBeginsHere)
					{
						fTopElementOffset = 0;
					}
					else
					{
						// Without a break point the cut falls where the space runs out: continuing
						// the example, the next page starts at offset 0 + 100 = 100. The loop then
						// ends because 100 ≥ 150 − 100, and 50 is left.
						fTopElementOffset = fGoodPageBreakPointEndingHere ?? fOurOffset + fPageLengthRemaining;
					}

					fOurOffset = fTopElementOffset;
					elementsOnPage.Clear();
					fPageLengthRemaining = fPageLength;
				}

				// After the loop, the rest of the element from fOurOffset fits on the current
				// page.
				elementsOnPage.Add(element); // should not need to update offset
				fPageLengthRemaining = fPageLengthRemaining - (fElementLength - fOurOffset);
			}
		}

		protected override void DrawPage(int pageNumber, DrawingContext dc)
		{
			if (m_pages != null && pageNumber >= 0 && pageNumber < m_pages.Count)
			{
				PageInfo page = m_pages[pageNumber];
				Rect pageBox = PageRectWithinMargins;

				// If the last visual continues on the next page, the clip is shortened to end at
				// the cut. Example: offset 100 here and 200 on the next page, with no earlier
				// visuals, gives −100 + 0 + 200 = 100.
				if (pageNumber + 1 < m_pages.Count)
				{
					PageInfo pageNext = m_pages[pageNumber + 1];
					IActualSizeVisual firstVisualNext = pageNext.Elements.FirstOrDefault();

					if (page.Elements.Last() == firstVisualNext)
					{
						double nextPageOffset = (0 - page.Offset) + page.Elements.Take(page.Elements.Count - 1).Sum(x => IsVertical ? x.ActualHeight : x.ActualWidth) + m_pages[pageNumber + 1].Offset;

						if (IsVertical)
						{
							pageBox.Height = nextPageOffset;
						}
						else
						{
							pageBox.Width = nextPageOffset;
						}
					}
				}

				using (DrawingContextUtility.ScopedPushClip(dc, new RectangleGeometry(pageBox)))
				{
					double currentOffset = page.Offset;
					double currentTopPos = IsVertical ? pageBox.Top : pageBox.Left;

					foreach (IActualSizeVisual element in page.Elements)
					{
						// The Viewbox starts at currentOffset inside the visual along the page
						// axis, and the Viewport places that point at currentTopPos; anything past
						// the page is hidden by the clip.
						VisualBrush elementBrush = new VisualBrush(element.Visual)
						{
							Stretch = Stretch.Fill,
							AlignmentX = AlignmentX.Left,
							AlignmentY = AlignmentY.Top,
							Viewbox = new Rect(IsVertical ? 0 : currentOffset, IsVertical ? currentOffset : 0, element.ActualWidth, element.ActualHeight),
							ViewboxUnits = BrushMappingMode.Absolute,
							Viewport = new Rect(IsVertical ? pageBox.Left : currentTopPos, IsVertical ? currentTopPos : pageBox.Top, element.ActualWidth, element.ActualHeight),
							ViewportUnits = BrushMappingMode.Absolute
						};

						dc.DrawRectangle(elementBrush, null, elementBrush.Viewport);

						// Advances by the visible length only; after the first visual, offsets are
						// 0.
						currentTopPos += (IsVertical ? element.ActualHeight : element.ActualWidth) - currentOffset;
						currentOffset = 0;
					}
				}
			}
		}

		private bool IsVertical
		{
			get { return m_orientation == Orientation.Vertical; }
		}
	}
}
