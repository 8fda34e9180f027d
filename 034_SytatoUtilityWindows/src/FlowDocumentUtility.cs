/*
 * Holds FlowDocument helpers for pagination, column layout, serializing a TextRange in a named
 * format, and converting between TextPointers and 1-based line and character positions. Line
 * positions rest on an array from GetLineBreakingElements: a depth-first, document-order list of
 * the elements whose types are flagged as line-breaking in the type table. That array must be
 * built first and passed to both conversion methods. Its entries are in ContentStart order, which
 * the binary search in GetLineAndCharacterIndexFromTextPointer depends on. Column helpers use the
 * same defaults where document values are NaN: 20 times the font size for column width, and the
 * effective line height for gap and side padding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using Wintellect.PowerCollections;

namespace Sytato.Utility.Windows {
	public static class FlowDocumentUtility {
		/// <summary>
		/// Type table used by the tree walk. Subclasses match through IsAssignableFrom, so Bold or
		/// Hyperlink use the Span entry, and Figure or Floater use the AnchoredBlock entry. Only
		/// BlockUIContainer, Paragraph and LineBreak start a new line.
		/// </summary>
		private static readonly TextElementInfo[] s_ainfoTextElements = new TextElementInfo[] {
			new TextElementInfo(typeof(BlockUIContainer), null, true),
			new TextElementInfo(typeof(List), (TextElement elem) => ((List)elem).ListItems, false),
			new TextElementInfo(typeof(Paragraph), (TextElement elem) => ((Paragraph)elem).Inlines, true),
			new TextElementInfo(typeof(Section), (TextElement elem) => ((Section)elem).Blocks, false),
			new TextElementInfo(typeof(Table), (TextElement elem) => ((Table)elem).RowGroups, false),

			new TextElementInfo(typeof(AnchoredBlock), (TextElement elem) => ((AnchoredBlock)elem).Blocks, false),
			new TextElementInfo(typeof(InlineUIContainer), null, false),
			new TextElementInfo(typeof(LineBreak), null, true),
			new TextElementInfo(typeof(Run), null, false),
			new TextElementInfo(typeof(Span), (TextElement elem) => ((Span)elem).Inlines, false),

			new TextElementInfo(typeof(ListItem), (TextElement elem) => ((ListItem)elem).Blocks, false),
			new TextElementInfo(typeof(TableCell), (TextElement elem) => ((TableCell)elem).Blocks, false),
			new TextElementInfo(typeof(TableRow), (TextElement elem) => ((TableRow)elem).Cells, false),
			new TextElementInfo(typeof(TableRowGroup), (TextElement elem) => ((TableRowGroup)elem).Rows, false),
		};

		/// <summary>
		/// Describes one element type: a child accessor, which is null for leaf types, and whether
		/// the type starts a line.
		/// </summary>
		private struct TextElementInfo {
			public TextElementInfo(Type type, Converter<TextElement, IEnumerable> fnGetChildren, bool bLineBreaking) {
				TextElementType = type;
				GetChildren = fnGetChildren;
				LineBreaking = bLineBreaking;
			}

			public readonly Type TextElementType;
			public readonly Converter<TextElement, IEnumerable> GetChildren;
			public readonly bool LineBreaking;
		};


		/// <summary>
		/// Computes the page count for an IDocumentPaginatorSource.
		/// </summary>
		/// <param name="document">Document to compute.</param>
		/// <returns>Number of pages for the document.</returns>
		public static int ComputePageCount(IDocumentPaginatorSource document) {
			// Pagination is forced synchronously before PageCount is read, so the count reflects
			// the full document.
			DocumentPaginator paginator = document.DocumentPaginator;
			paginator.ComputePageCount();
			return paginator.PageCount;
		}

		/// <summary>
		/// Returns the approximate column width for the specified FlowDocument.
		/// </summary>
		public static double GetApproximateColumnWidth(FlowDocument document) {
			double fColumnWidth = document.ColumnWidth;
			if (double.IsNaN(fColumnWidth)) {
				// For example, a 16-unit font with no ColumnWidth set gives 320.
				fColumnWidth = 20d * document.FontSize;
			}

			return fColumnWidth;
		}

		/// <summary>
		/// Returns the column count for the specified FlowDocument and the specified page width.
		/// </summary>
		public static int GetColumnCount(FlowDocument document, double fPageWidth) {
			double fFontSize = document.FontSize;
			double fLineHeight = GetEffectiveLineHeight(document);

			// Set up page width and column width/gap. Account for page padding, but maintain
			// aspect ratio of height by using a consistent pageWidth/column Width/column Gap
			// accross all printer resolutions.
			Thickness thick = document.PagePadding;
			if (Double.IsNaN(thick.Left)) {
				thick.Left = fLineHeight;
			}
			if (Double.IsNaN(thick.Right)) {
				thick.Right = fLineHeight;
			}

			double fColumnGap = document.ColumnGap;
			if (Double.IsNaN(fColumnGap)) {
				fColumnGap = fLineHeight;
			}

			double fColumnWidth = document.ColumnWidth;
			if (Double.IsNaN(fColumnWidth)) {
				fColumnWidth = fFontSize * 20;
			}

			fPageWidth -= (thick.Left + thick.Right);
			// n columns need n widths and n-1 gaps, so n*(w+g) ≤ width+g. For example, 816 wide
			// with 20 padding per side leaves 776; with width 320 and gap 20 that gives
			// (776+20)/340 = 2.34, truncated to 2. The result is never less than 1.
			int nColumns = (int)((fPageWidth + fColumnGap) / (fColumnWidth + fColumnGap));
			if (nColumns < 1) {
				nColumns = 1;
			}

			return nColumns;
		}

		/// <summary>
		/// Returns the maximum column width for the specified column count, given the minimum
		/// column width and the column gap.
		/// </summary>
		public static double GetMaxColumnWidth(int nColumns, double fMinColumnWidth, double fColumnGap) {
			// Traced: 2 columns, minimum 100, gap 10 gives (100 + 2*110)/2 = 160.
			return ((fMinColumnWidth + nColumns * (fMinColumnWidth + fColumnGap)) / nColumns);
		}

		/// <summary>
		/// Returns the effective column gap for the specified FlowDocument.
		/// </summary>
		public static double GetEffectiveColumnGap(FlowDocument document) {
			if (Double.IsNaN(document.ColumnGap)) {
				return GetEffectiveLineHeight(document);
			}
			return document.ColumnGap;
		}

		/// <summary>
		/// Returns the effective line height for the specified FlowDocument.
		/// </summary>
		public static double GetEffectiveLineHeight(FlowDocument document) {
			double fFontSize = document.FontSize;
			double fLineHeight = document.LineHeight;

			// Compute raw line spacing
			double fRawLineHeight = fFontSize * document.FontFamily.LineSpacing;

			if (Double.IsNaN(fLineHeight)) {
				// Line height not set, so use font-based line spacing
				fLineHeight = fRawLineHeight;
			} else if (document.LineStackingStrategy == LineStackingStrategy.MaxHeight) {
				// Line height set with max height strategy
				fLineHeight = Math.Max(fLineHeight, fRawLineHeight);
			}

			return fLineHeight;
		}

		public static string GetTextRangeContent(TextRange tr, string strFormat) {
			using (MemoryStream ms = new MemoryStream()) {
				tr.Save(ms, strFormat);
				// The stream must be rewound after Save, or the reader would start at the end and
				// return an empty string.
				ms.Seek(0, SeekOrigin.Begin);
				using (StreamReader sr = new StreamReader(ms)) {
					return sr.ReadToEnd();
				}
			}
		}

		public static void SetTextRangeContent(TextRange tr, string strData, string strFormat) {
			using (MemoryStream ms = new MemoryStream()) {
				using (StreamWriter sw = new StreamWriter(ms, Encoding.UTF8)) {
					sw.Write(strData);
					sw.Flush();
					// Rewinding after the flush lets Load read the UTF-8 bytes from the beginning.
					ms.Seek(0, System.IO.SeekOrigin.Begin);
					try {
						tr.Load(ms, strFormat);
					} catch (Exception ex) {
						//Something went wrong while attempting to load the text, so show the error message instead.
						tr.Text = ex.Message;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Only doc.Blocks is walked, so element order in the result follows document order.
		/// </summary>
		public static TextElement[] GetLineBreakingElements(FlowDocument doc) {
			List<TextElement> list = new List<TextElement>();
			AddLineBreakingElementsToList(doc.Blocks, list);

			return list.ToArray();
		}

		private static void AddLineBreakingElementsToList(IEnumerable coll, List<TextElement> list) {
			// Every table entry whose type matches is applied. A parent is added before its
			// descendants, which keeps the list in ContentStart order. Elements matching no entry
			// are skipped together with their children.
			foreach (TextElement elem in coll) {
				foreach (TextElementInfo info in s_ainfoTextElements) {
					if (info.TextElementType.IsAssignableFrom(elem.GetType())) {
						if (info.LineBreaking) {
							list.Add(elem);
						}
						if (info.GetChildren != null) {
							AddLineBreakingElementsToList(info.GetChildren(elem), list);
						}
					}
				}
			}
		}

		public static Pair<int,int> GetLineAndCharacterIndexFromTextPointer(FlowDocument doc, TextElement[] aelemLineBreaks, TextPointer tp) {
			if (doc == null) {
				throw new ArgumentNullException("doc");
			}
			if (aelemLineBreaks == null) {
				throw new ArgumentNullException("aelemLineBreaks");
			}
			if (tp == null) {
				throw new ArgumentNullException("tp");
			}

			int nLineIndex;
			if (ListUtility.BinarySearchForKey(aelemLineBreaks, tp, CompareTextElementToTextPointer, out nLineIndex) == 0) {
				--nLineIndex;
			}
			if (nLineIndex < 0) {
				return new Pair<int, int>(1, 1);
			}
			
			int nCharacterIndex = 0;

			TextPointer tpStart = aelemLineBreaks[nLineIndex].ContentStart;
			int nCompare = tpStart.CompareTo(tp);
			// A pointer at or before the line's start is column 1 of that line.
			if (nCompare >= 0) {
				return new Pair<int, int>(nLineIndex + 1, 1);
			}

			// Walks context positions from the line start and adds each forward text run length
			// until it reaches or passes tp. Non-text contexts contribute run length 0.
			while (nCompare < 0) {
				nCharacterIndex += tpStart.GetTextRunLength(LogicalDirection.Forward);
				tpStart = tpStart.GetNextContextPosition(LogicalDirection.Forward);
				nCompare = tpStart.CompareTo(tp);
			}
			// Overshooting means tp lies inside the last counted run. Its remaining forward run
			// length is subtracted, leaving the offset of tp itself.
			if (nCompare > 0) {
				nCharacterIndex -= tp.GetTextRunLength(LogicalDirection.Forward);
			}

			return new Pair<int, int>(nLineIndex + 1, nCharacterIndex + 1);
		}

		/// <summary>
		/// Takes 1-based line and character numbers, the same numbering
		/// GetLineAndCharacterIndexFromTextPointer returns. A line beyond the array maps to the
		/// document end.
		/// </summary>
		public static TextPointer GetTextPointerFromLineAndCharacterIndex(FlowDocument doc, TextElement[] aelemLineBreaks, int nLineIndex, int nCharacterIndex) {
			if (doc == null) {
				throw new ArgumentNullException("doc");
			}
			if (aelemLineBreaks == null) {
				throw new ArgumentNullException("aelemLineBreaks");
			}
			if (nLineIndex < 1) {
				throw new ArgumentOutOfRangeException("nLineIndex");
			}
			if (nCharacterIndex < 1) {
				throw new ArgumentOutOfRangeException("nCharacterIndex");
			}

			if (nLineIndex > aelemLineBreaks.Length) {
				return doc.ContentEnd;
			}

			--nLineIndex;
			--nCharacterIndex;

			TextPointer tpCur = aelemLineBreaks[nLineIndex].ContentStart;
			// An element's ContentStart can sit before the first caret position, as in a Paragraph
			// whose first child is a Run. Moving forward to an insertion position makes counting
			// start at the text.
			if (!tpCur.IsAtInsertionPosition) {
				tpCur = tpCur.GetNextInsertionPosition(LogicalDirection.Forward);
			}

			while (true) {
				int nRunLength = tpCur.GetTextRunLength(LogicalDirection.Forward);
				// The offset is consumed run by run. For example, 0-based offset 4 with a first
				// run of 3 leaves 1, which is applied within a later run.
				if (nCharacterIndex <= nRunLength) {
					return tpCur.GetPositionAtOffset(nCharacterIndex, LogicalDirection.Forward);
				}

				nCharacterIndex -= nRunLength;
				TextPointer tpNext = tpCur.GetNextContextPosition(LogicalDirection.Forward);
				// GetNextContextPosition returns null at the end of content. An offset past the
				// remaining text then yields the last pointer reached instead of failing.
				if (tpNext == null) {
					return tpCur;
				}

				tpCur = tpNext;
			}
		}


		/// <summary>
		/// Compares by the element's ContentStart, matching the order of the array built by
		/// GetLineBreakingElements.
		/// </summary>
		private static int CompareTextElementToTextPointer(TextElement elem, TextPointer tp) {
			return elem.ContentStart.CompareTo(tp);
		}
	}
}
