/*
 * Shows a 1-based page range of another paginator as its own zero-based document; page size and
 * source are passed through to the inner paginator.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Sytato.Utility.Windows.Printing
{
	public sealed class PageRangeDocumentPaginator : DocumentPaginator
	{
		private PageRange m_range;
		private readonly DocumentPaginator m_paginator;

		public PageRangeDocumentPaginator(DocumentPaginator paginator, PageRange range)
		{
			if (paginator == null)
			{
				throw new ArgumentNullException("paginator");
			}
			// PageFrom must be at least 1 and PageTo no more than the inner page count; a PageTo
			// of 0 passes this check.
			if (range.PageFrom < 1 || range.PageTo > paginator.PageCount)
			{
				throw new ArgumentOutOfRangeException("range");
			}
			m_paginator = paginator;
			m_range = range;
		}

		public override DocumentPage GetPage(int pageNumber)
		{
			// Example: PageFrom 3 and outer page 0 give inner page 2, the third page.
			int innerPageNumber = this.m_range.PageFrom + pageNumber - 1;
			// Returns null past the inner paginator's last page.
			if (innerPageNumber >= this.m_paginator.PageCount)
			{
				return null;
			}
			return this.m_paginator.GetPage(innerPageNumber);
		}

		public override bool IsPageCountValid
		{
			// Always true, without asking the inner paginator.
			get { return true; }
		}

		public override int PageCount
		{
			// A PageTo of 0 or less means through the last page: PageFrom 3 of 10 pages gives 8;
			// PageFrom 3 with PageTo 5 gives 3.
			get { return (m_range.PageTo > 0 ? m_range.PageTo : m_paginator.PageCount) - m_range.PageFrom + 1; }
		}

		public override Size PageSize
		{
			get { return this.m_paginator.PageSize; }
			set { this.m_paginator.PageSize = value; }
		}

		public override IDocumentPaginatorSource Source
		{
			get { return this.m_paginator.Source; }
		}
	}
}
