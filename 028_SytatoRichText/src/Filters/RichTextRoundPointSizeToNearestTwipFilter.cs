/*
 * Rounds every point size in a rich text stream to the nearest twentieth of a point, one twip.
 * ExecuteCore hands each element to one reused visitor, whose Visit method sets Substitute to a
 * rounded clone, or to null when nothing changed, in which case the original element is yielded.
 * Bordered blocks round the four sides of margin, border thickness and padding, then font size;
 * paragraphs also round text indent; runs, spans, rows and data round only font size. The visitor
 * writes only to clones, and an element is cloned at most once, the first time a rounded value
 * differs.
 */
using System;
using System.Collections.Generic;

namespace Sytato.RichText.Filters
{
	[Sytato.Utility.ObjectiveCVisible]
	public class RichTextRoundPointSizeToNearestTwipFilter : RichTextFilter
	{
		public RichTextRoundPointSizeToNearestTwipFilter()
		{}

		protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
		{
			OurVisitor visitor = new OurVisitor(this);

			foreach (RichTextElement element in seqRichText)
			{
				// Each Visit method assigns Substitute, so the value read next belongs to this
				// element and not to an earlier one.
				element.Accept(visitor);
				yield return visitor.Substitute ?? element;
			}
		}

		private sealed class OurVisitor : IRichTextVisitor
		{
			public OurVisitor(RichTextRoundPointSizeToNearestTwipFilter filter)
			{
				m_filter = filter;
			}

			public RichTextElement Substitute { get; set; }

			public bool Visit(RichTextParagraph para)
			{
				RichTextParagraph paraSub = null;

				// Both sides are nullable, so a null indent rounds to null, compares equal and
				// never causes a clone.
				if (para.TextIndent != RoundPointSize(para.TextIndent))
				{
					if (paraSub == null)
						paraSub = para.Clone();

					paraSub.TextIndent = RoundPointSize(para.TextIndent);
				}

				// paraSub is passed by ref so the bordered-block step reuses the clone made for
				// the indent instead of cloning again.
				VisitBorderedBlock(para, ref paraSub);

				Substitute = paraSub;
				return true;
			}

			public bool Visit(RichTextSection section)
			{
				RichTextSection sectionSub = null;
				VisitBorderedBlock(section, ref sectionSub);
				Substitute = sectionSub;
				return true;
			}

			public bool Visit(RichTextTable table)
			{
				RichTextTable tableSub = null;
				VisitBorderedBlock(table, ref tableSub);
				Substitute = tableSub;
				return true;
			}

			public bool Visit(RichTextTableRow row)
			{
				RichTextTableRow rowSub = null;
				VisitContent(row, ref rowSub);
				Substitute = rowSub;
				return true;
			}

			public bool Visit(RichTextTableCell cell)
			{
				RichTextTableCell cellSub = null;
				VisitBorderedBlock(cell, ref cellSub);
				Substitute = cellSub;
				return true;
			}

			public bool Visit(RichTextList list)
			{
				RichTextList listSub = null;
				VisitBorderedBlock(list, ref listSub);
				Substitute = listSub;
				return true;
			}

			public bool Visit(RichTextListItem item)
			{
				RichTextListItem itemSub = null;
				VisitBorderedBlock(item, ref itemSub);
				Substitute = itemSub;
				return true;
			}

			public bool Visit(RichTextRun run)
			{
				RichTextRun runSub = null;
				VisitContent(run, ref runSub);
				Substitute = runSub;
				return true;
			}

			public bool Visit(RichTextInterlinearRun run)
			{
				RichTextInterlinearRun runSub = null;
				VisitContent(run, ref runSub);
				Substitute = runSub;
				return true;
			}

			public bool Visit(RichTextInterlinearLine line)
			{
				RichTextInterlinearLine lineSub = null;
				VisitContent(line, ref lineSub);
				Substitute = lineSub;
				return true;
			}

			public bool Visit(RichTextInterlinearColumnSeparator separator)
			{
				// Elements with no point size to round here keep the original by clearing
				// Substitute.
				Substitute = null;
				return true;
			}

			public bool Visit(RichTextInlineStart inlineStart)
			{
				Substitute = null;
				return true;
			}

			public bool Visit(RichTextInlineEnd inlineEnd)
			{
				Substitute = null;
				return true;
			}

			public bool Visit(RichTextTab tab)
			{
				Substitute = null;
				return true;
			}

			public bool Visit(RichTextSpan span)
			{
				RichTextSpan spanSub = null;
				VisitContent(span, ref spanSub);
				Substitute = spanSub;
				return true;
			}

			public bool Visit(RichTextData data)
			{
				RichTextData dataSub = null;
				VisitContent(data, ref dataSub);
				Substitute = dataSub;
				return true;
			}

			public bool Visit(RichTextInlineObject obj)
			{
				Substitute = null;
				return true;
			}

			public bool Visit(RichTextEndElement end)
			{
				Substitute = null;
				return true;
			}

			private double? RoundPointSize(double? size)
			{
				if (size == null)
					return null;

				return RoundPointSize(size.Value);
			}
			private double RoundPointSize(double size)
			{
				// Multiplying by 20 counts twips before rounding; e.g. 10.03 pt gives 200.6,
				// rounds to 201 and returns 10.05 pt. Math.Round rounds exact halves to even, so
				// 0.625 pt gives 12.5, then 12, and returns 0.6 pt.
				return Math.Round(size * 20.0) / 20.0;
			}

			/// <summary>
			/// A null thickness is skipped; otherwise a thickness is replaced only if a rounded
			/// side differs from the stored one. blockSub may already hold the caller's clone,
			/// which is then reused.
			/// </summary>
			private void VisitBorderedBlock<T>(T block, ref T blockSub) where T : RichTextBorderedBlock
			{
				// margin
				if (block.Margin != null)
				{
					double newLeft		= RoundPointSize(block.Margin.Value.Left);
					double newRight		= RoundPointSize(block.Margin.Value.Right);
					double newTop		= RoundPointSize(block.Margin.Value.Top);
					double newBottom	= RoundPointSize(block.Margin.Value.Bottom);

					// The constructor takes left, top, right, bottom, which is not the order in
					// which the locals are computed.
					RichTextFrameThickness newThickness = new RichTextFrameThickness(newLeft, newTop, newRight, newBottom);

					// The comparison is against the original block, so an already rounded
					// thickness leaves blockSub untouched.
					if (block.Margin != newThickness)
					{
						if (blockSub == null)
							blockSub = (T) block.Clone();

						blockSub.Margin = newThickness;
					}
				}

				// borderthickness
				if (block.BorderThickness != null)
				{
					double newLeft		= RoundPointSize(block.BorderThickness.Value.Left);
					double newRight		= RoundPointSize(block.BorderThickness.Value.Right);
					double newTop		= RoundPointSize(block.BorderThickness.Value.Top);
					double newBottom	= RoundPointSize(block.BorderThickness.Value.Bottom);

					RichTextFrameThickness newThickness = new RichTextFrameThickness(newLeft, newTop, newRight, newBottom);

					if (block.BorderThickness != newThickness)
					{
						if (blockSub == null)
							blockSub = (T) block.Clone();

						blockSub.BorderThickness = newThickness;
					}
				}

				// padding
				if (block.Padding != null)
				{
					double newLeft		= RoundPointSize(block.Padding.Value.Left);
					double newRight		= RoundPointSize(block.Padding.Value.Right);
					double newTop		= RoundPointSize(block.Padding.Value.Top);
					double newBottom	= RoundPointSize(block.Padding.Value.Bottom);

					RichTextFrameThickness newThickness = new RichTextFrameThickness(newLeft, newTop, newRight, newBottom);

					if (block.Padding != newThickness)
					{
						if (blockSub == null)
							blockSub = (T) block.Clone();

						blockSub.Padding = newThickness;
					}
				}

				// Font size is handled last so it shares whatever clone the thickness steps
				// created.
				VisitContent(block, ref blockSub);
			}

			private void VisitContent<T>(T content, ref T contentSub) where T : RichTextContent
			{
				if (content.FontSize != null)
				{
					double newFontSize = RoundPointSize(content.FontSize.Value);

					// Comparing with the original value means a size like 12 pt, already on a
					// twip, never creates a clone.
					if (content.FontSize.Value != newFontSize)
					{
						if (contentSub == null)
							contentSub = (T) content.Clone();

						contentSub.FontSize = newFontSize;
					}
				}
			}

			private readonly RichTextRoundPointSizeToNearestTwipFilter m_filter;
		}
		//	private sealed class OurVisitor : IRichTextVisitor
	}
	//	public class RichTextRoundPointSizeToNearestTwipFilter : RichTextFilter
}
