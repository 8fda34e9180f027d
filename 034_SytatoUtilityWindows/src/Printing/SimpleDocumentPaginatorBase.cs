/*
 * Base for paginators that work out their page count once, through a sequence of async steps, and
 * then draw any page on demand into a DrawingVisual. Paginate runs the subclass's
 * CalculatePageCount and stores the result. Until that finishes, PageCount is 0 and GetPage
 * returns DocumentPage.Missing. Page size and margins are fixed at construction, and the page size
 * setter is refused.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sytato.Utility.Threading;

namespace Sytato.Utility.Windows.Printing
{
	public abstract class SimpleDocumentPaginatorBase : DocumentPaginator
	{
		/// <summary>
		/// Null until Paginate finishes; IsPaginated tests this field.
		/// </summary>
		private int? m_pageCount = null;
		private readonly Size m_pageSize;
		private readonly Rect m_contentBox;
		private readonly Thickness m_margins;

		protected abstract IEnumerable<AsyncAction> CalculatePageCount();

		protected abstract void DrawPage(int pageNumber, DrawingContext dc);

		protected SimpleDocumentPaginatorBase(Size pageSize, Thickness margins)
		{
			m_pageSize = pageSize;
			m_margins = margins;
			// Clamped so large margins give zero, not negative: width 100 with margins 60 and 60
			// gives 0 rather than −20.
			m_contentBox = new Rect(margins.Left, margins.Top, Math.Max(0, pageSize.Width - margins.Left - margins.Right), Math.Max(0, pageSize.Height - margins.Top - margins.Bottom));
		}

		public bool IsPaginated
		{
			get { return m_pageCount != null; }
		}

		public IEnumerable<AsyncAction> Paginate()
		{
			if (IsPaginated)
			{
				throw new InvalidOperationException("Already paginated.");
			}
			AsyncWorkItem<int> wi;
			// The work item is checked with Verify before its Result is stored, so the count is
			// set only after that check.
			yield return AsyncActions.Execute(CalculatePageCount(), out wi);
			wi.Verify();
			m_pageCount = wi.Result;
		}

		public override DocumentPage GetPage(int pageNumber)
		{
			if (pageNumber < 0) {
				throw new ArgumentOutOfRangeException("pageNumber");
			}
			// A null count makes this comparison false, so pages asked for before pagination are
			// Missing.
			if (!(pageNumber < m_pageCount)) {
				return DocumentPage.Missing;
			}
			DrawingVisual drawingVisual = new DrawingVisual();
			using (DrawingContext dc = drawingVisual.RenderOpen()) {
				DrawPage(pageNumber, dc);
			}
			// No bleed box is given; the clamped content box is passed as the content area.
			return new DocumentPage(drawingVisual, m_pageSize, Rect.Empty, m_contentBox);
		}

		public BitmapSource GetPageAsBitmap(int pageNumber)
		{
			if (pageNumber < 0)
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}
			if (!(pageNumber < m_pageCount))
			{
				return null;
			}
			DrawingVisual drawingVisual = new DrawingVisual();
			using (DrawingContext dc = drawingVisual.RenderOpen())
			{
				// Fills the page white first so the bitmap has a white background; GetPage does
				// not do this.
				dc.DrawRectangle(Brushes.White, null, new Rect(PageSize));
				DrawPage(pageNumber, dc);
			}
			return BitmapSourceUtility.CreateFromDrawingVisualWithBestQuality(drawingVisual, m_pageSize.Width, m_pageSize.Height, BitmapRenderQuality.Print);
		}

		public sealed override bool IsPageCountValid
		{
			get { return IsPaginated; }
		}

		public sealed override int PageCount
		{
			get { return m_pageCount ?? 0; }
		}

		public sealed override Size PageSize
		{
			get { return m_pageSize; }
			set { throw new NotSupportedException(); }
		}

		public Thickness Margins
		{
			get { return m_margins; }
		}

		public Rect PageRectWithinMargins
		{
			get
			{
				Thickness margins = m_margins;
				// Unlike the content box, these sizes are not clamped at zero.
				return new Rect(margins.Left, m_margins.Top, m_pageSize.Width - m_margins.Left - m_margins.Right, m_pageSize.Height - m_margins.Top - m_margins.Bottom);
			}
		}

		public sealed override IDocumentPaginatorSource Source
		{
			get { return null; }
		}
	}
}
