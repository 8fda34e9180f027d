using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Controls
{
	/// <summary>
	/// Creates a <see cref="DocumentPaginator"/> for printing one or more <see cref="ResourceTextRange"/>s in a <see cref="ResourceDisplay"/> element.
	/// </summary>
	public sealed class ResourceDisplayDocumentPaginator : DocumentPaginator, IResourceDisplayDocumentPaginator, IDisposable
	{
		/// <summary>
		/// Creates a new instance of <see cref="ResourceDisplayDocumentPaginator"/> with the specified display element.
		/// </summary>
		public ResourceDisplayDocumentPaginator(IResourceDisplayPaginator displayElement)
		{			
			if (displayElement == null)
				throw new ArgumentNullException("displayElement");

			m_displayElement = displayElement;
		}

		/// <summary>
		/// Gets the <see cref="ResourceDisplay"/> this <see cref="ResourceDisplayDocumentPaginator"/> is paginating.
		/// </summary>
		public ResourceDisplay Display
		{
			get
			{
				this.VerifyNotDisposed();
				return m_displayElement.ResourceDisplay;
			}
		}

		/// <summary>
		/// Gets the source that is being paginated.
		/// </summary>		
		public override IDocumentPaginatorSource Source
		{
			get
			{
				this.VerifyNotDisposed();
				return null;
			}
		}

		/// <summary>
		/// Gets and sets the size of the pages being paginated.
		/// </summary>
		public override Size PageSize
		{
			get
			{
				this.VerifyNotDisposed();
				return m_sizePage;
			}
			set
			{
				throw new InvalidOperationException("PageSize is not directly settable for StandardResourceDisplayDocumentPaginator; call Layout instead.");
			}
		}

		/// <summary>
		/// Gets whether the <see cref="PageCount"/> is defined yet (result of paginating the resources).
		/// </summary>
		public override bool IsPageCountValid
		{
			get
			{
				this.VerifyNotDisposed();
				return m_listPages != null;
			}
		}

		/// <summary>
		/// Gets the number of pages of that are part of the document being paginated.
		/// </summary>
		/// <returns>
		/// If <see cref="IsPageCountValid"/> is false, a return value of zero means there are no pages.
		/// If the <see cref="IsPageCountValid"/> is true, a return value of zero means the page count is not known.
		/// </returns>		
		public override int PageCount
		{
			get
			{
				this.VerifyNotDisposed();
				if (m_listPages == null)
					return 0;
				return m_listPages.Count;
			}
		}

		/// <summary>
		/// Performs the layout of the ranges, preparing <see cref="PageCount"/> and <see cref="PageSize"/>.
		/// </summary>		
		public IEnumerable<AsyncAction> Layout(Size sizePage, Thickness thicknessMargins, IEnumerable<ResourceTextRange> seqRanges, IEnumerable<RichTextElement> citationRichText, StandardTextParagraphProperties paragraphProperties)
		{
			// Layout is an iterator, so this check and everything below runs only once the caller
			// starts enumerating the returned actions.
			this.VerifyNotDisposed();

			if (seqRanges == null)
				throw new ArgumentNullException("seqRanges");

			// Results are cleared first, so IsPageCountValid stays false until this layout
			// finishes and no earlier layout's pages are returned in the meantime.
			m_listPages = null;
			m_listPrintedRanges = null;
			m_sizePage = sizePage;
			var listPages = new List<DocumentPage>();			
			var listPrintedRanges = new List<ResourceTextRange>();

			// The left and top offsets are clamped to [0, size - 1], and the usable width and
			// height never drop below 1. For example, a width of 816 with 96 left and right
			// margins gives a left offset of 96 and a width of 624.
			double fMarginLeft = Math.Max(0.0, Math.Min(thicknessMargins.Left, sizePage.Width - 1.0));
			double fMarginTop = Math.Max(0.0, Math.Min(thicknessMargins.Top, sizePage.Height - 1.0));
			double fMaximumWidth = Math.Max(1.0, sizePage.Width - thicknessMargins.Left - thicknessMargins.Right);
			double fMaximumHeight = Math.Max(1.0, sizePage.Height - thicknessMargins.Top - thicknessMargins.Bottom);

			var richTextTextSource = RichTextTextSource.Create(citationRichText, paragraphProperties.DefaultTextRunProperties);

			var lines = new List<TextLine>();

			TextFormatter textFormatter;

			// Both usings end when the block exits, including when the enumerator is disposed
			// early; the second one disposes every formatted citation line.
			using (TextFormatterUtility.GetOrCreateTextFormatterForDispatcher(out textFormatter))			
			using (Scope.Create(() => { lines.ForEach(line => { line.Dispose(); }); }))
			{
				TextLineBreak previousLineBreak = null;
				TextRunCache formatterTextRunCache = new TextRunCache();
				int nCurrentCharacterIndex = 0;
				while (nCurrentCharacterIndex < richTextTextSource.Length)
				{
					// Each line receives the previous line's break state, and that break is
					// disposed only after the next line has been formatted from it.
					TextLine line = textFormatter.FormatLine(richTextTextSource, nCurrentCharacterIndex, fMaximumWidth, paragraphProperties, previousLineBreak, formatterTextRunCache);
					DisposableUtility.Dispose(ref previousLineBreak);

					previousLineBreak = line.GetTextLineBreak();
					lines.Add(line);
					nCurrentCharacterIndex += line.Length;
				}
				DisposableUtility.Dispose(ref previousLineBreak);

				// With empty citation text no lines are formatted, so the citation takes no space
				// and the display gets the full height.
				double citationSpace = lines.Sum(l => l.Height);

				// The display fills the height above the citation. For example, a height of 864
				// with three 16-high citation lines leaves 816.
				double resourceDisplayTop = fMaximumHeight - citationSpace;
				Point startingPoint = new Point(0.0, resourceDisplayTop);
				// now add my convenience point as the actual starting point for the display.				
				startingPoint.Offset(0, LengthUtility.InchesToPixels(0.25));

				// Displays may have added an annotation whose ink went end-to-end - so we need to use
				//  exactly sized displays or else the annotation will be too darn big.  The downside
				//  is that the citations get chopped off if the displays are long.
				// We're required to get the same results every time, even if the paginator's inputs
				//  don't change.  Font smoothing is our bane.  But GetDisplayedRange handles all that.

				foreach (ResourceTextRange rangeCurrent in seqRanges)
				{													
					IResourceDisplayRenderProgress resourceDisplayRenderProgress = m_displayElement.PrepareForRender(rangeCurrent);

					yield return AsyncActions.SwitchToThreadPoolAfterDelay(s_waitBeforeResuming);
					yield return AsyncActions.SwitchToSyncContextWithPriority(ExecutionPriority.Normal);

					// RenderTo advances the progress through its ref argument, so each pass of
					// this loop produces one page until the range is fully rendered.
					while (!resourceDisplayRenderProgress.IsCompleted)
					{
						DrawingVisual drawingVisual = new DrawingVisual();
						using (DrawingContext dc = drawingVisual.RenderOpen())
						{
							dc.PushTransform(new TranslateTransform(fMarginLeft, fMarginTop));
							// The clip is widened and the display is shifted left by the same 16,
							// so the display's left 16 units fall outside the clip.
							dc.PushClip(new RectangleGeometry(new Rect(0.0, 0.0, fMaximumWidth + c_fDefaultResourceDisplayMargins, resourceDisplayTop)));
							dc.PushTransform(new TranslateTransform(-c_fDefaultResourceDisplayMargins, 0.0));
							m_displayElement.RenderTo(dc, new Size(fMaximumWidth + c_fDefaultResourceDisplayMargins, resourceDisplayTop), ref resourceDisplayRenderProgress);
							// These two pops undo the shift and the clip in reverse order. The
							// citation is drawn under the margin translation only and is not
							// clipped.
							dc.Pop();
							dc.Pop();

							Point currentPoint = startingPoint;

							foreach (var line in lines)
							{
								line.Draw(dc, currentPoint, InvertAxes.None);
								currentPoint.Offset(0, line.Height);
							}

							// This pops the margin translation pushed first.
							dc.Pop();
						}
						
						listPages.Add(new DocumentPage(drawingVisual, sizePage, System.Windows.Rect.Empty, new System.Windows.Rect(fMarginLeft, fMarginTop, fMaximumWidth, fMaximumHeight)));

						// The page cap ends the current range here, and the matching check below
						// ends the loop over the remaining ranges.
						if (listPages.Count == c_nMaximumNumberOfPagesPerJob)
							break;

						// The code pauses every third page so the dispatcher can process other
						// work.
						if (listPages.Count % c_nPagesToRenderBeforeYieldingThread == 0)
						{
							yield return AsyncActions.SwitchToThreadPoolAfterDelay(s_waitBeforeResuming);
							yield return AsyncActions.SwitchToSyncContextWithPriority(ExecutionPriority.Normal);
						}
					}

					// A range cut short by the page cap is still recorded, as whatever
					// GetDisplayedRange reports was displayed.
					listPrintedRanges.Add(resourceDisplayRenderProgress.GetDisplayedRange());

					if (listPages.Count == c_nMaximumNumberOfPagesPerJob)
						break;
				}
			}

			// Results are published only after every range is processed; if the caller stops
			// enumerating earlier, the page and range lists stay null.
			m_listPages = listPages.AsReadOnly();
			m_listPrintedRanges = listPrintedRanges.AsReadOnly();
		}

		/// <summary>
		/// Gets the list of ranges that were printed.
		/// </summary>
		/// <remarks>
		/// Caller must call Layout first to paginate the ranges; Layout is required to be deterministic.
		/// </remarks>
		public ReadOnlyCollection<ResourceTextRange> GetLayoutRanges()
		{
			this.VerifyNotDisposed();
			return m_listPrintedRanges ?? ListUtility.CreateReadOnlyCollection<ResourceTextRange>();
		}

		/// <summary>
		/// Gets the page for the corresponding page number.
		/// </summary>
		/// <param name="pageNumber">Page number for the requested page. This number is zero-based.</param>
		/// <returns>
		/// The element that makes up the page at the specified page number, or System.Windows.Documents.DocumentPage.Missing if the page
		/// does not exist.
		/// </returns>
		public override DocumentPage GetPage(int pageNumber)
		{
			this.VerifyNotDisposed();

			if (m_listPages == null)
				return DocumentPage.Missing;

			if (pageNumber >= m_listPages.Count)
				return DocumentPage.Missing;

			return m_listPages[pageNumber];
		}

		/// <inheritdoc/>
		public void Dispose()
		{
			DisposableUtility.Dispose(ref m_displayElement);
		}

		private void VerifyNotDisposed()
		{
			// A null display element is treated as disposed.
			if (m_displayElement == null)
				throw new ObjectDisposedException("ResourceDisplayDocumentPaginator");
		}

		// Some drivers may get confused if the job contains too many pages.
		private const int c_nMaximumNumberOfPagesPerJob = 100;

		// Be conservative - yield back the thread every few pages of text to keep
		// pauses to roughly every 300ms. This doesn't take into account whether the page is complex at all.
		private const int c_nPagesToRenderBeforeYieldingThread = 3;

		private const double c_fDefaultResourceDisplayMargins = 16;
		
		private static readonly Logger Log = LogManager.GetLogger("ResourceDisplayDocumentPaginator");

		// wait 300 ms
		private static readonly TimeSpan s_waitBeforeResuming = TimeSpan.FromMilliseconds(300.0);

		private IResourceDisplayPaginator m_displayElement;
		private ReadOnlyCollection<DocumentPage> m_listPages;
		private ReadOnlyCollection<ResourceTextRange> m_listPrintedRanges;
		private Size m_sizePage;
	}
}
