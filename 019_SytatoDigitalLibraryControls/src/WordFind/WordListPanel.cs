/*
 * Lays out its children in row-major order across Columns columns, as a table whose columns all
 * share the widest child's width and whose rows each take the height of their tallest child.
 * Measuring offers each child an equal share of the available space. Arranging ignores the space
 * offered, recomputes the same widths and heights from the children's desired sizes, then places
 * each child and aligns it within its column by the panel's own horizontal alignment.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sytato.DigitalLibrary.Documents.WordFind;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Controls.WordFind
{
    public sealed class WordListPanel : Panel
    {
        /// <summary>
        /// Changing the count runs both measure and arrange again. It defaults to 1 and must be at
        /// least 1, since child indexes are divided by it.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyPropertyUtility<WordListPanel>.Register(x => x.Columns, 1,
            FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange);

        public int Columns
        {
            get
            {
                return (int)GetValue(ColumnsProperty);
            }
            set
            {
                SetValue(ColumnsProperty, value);
            }
        }

        protected override Size MeasureOverride(Size sizeAvailable)
        {
            Size sizeReturn = new Size();

            // Rows round up, so 7 children in 3 columns give 3 rows, and each child is offered a
            // third of the width and a third of the height. With no children nRows is 0 and the
            // height share comes from a division by zero, but the loop never runs and the result
            // is 0 by 0.
            int nRows = (int)Math.Ceiling((double)InternalChildren.Count / Columns);
            Size sizePerControl = new Size(sizeAvailable.Width / Columns, sizeAvailable.Height / nRows);

            double fWidth = 0;
            Dictionary<int, double> dictHeights = new Dictionary<int, double>();

            for (int i = 0; i < InternalChildren.Count; ++i)
            {
                UIElement element = InternalChildren[i];
                // Child i sits in row i / Columns, so with 3 columns child 4 is in row 1.
                int nRow = i / Columns;

                element.Measure(sizePerControl);

                if (element.DesiredSize.Width > fWidth)
                {
                    fWidth = element.DesiredSize.Width;
                }

                if (!dictHeights.ContainsKey(nRow))
                {
                    dictHeights.Add(nRow, element.DesiredSize.Height);
                }
                else
                {
                    if (element.DesiredSize.Height > dictHeights[nRow])
                    {
                        dictHeights[nRow] = element.DesiredSize.Height;
                    }
                }

            }
            // Width counts every column even when there are fewer children than Columns: 2
            // children 50 wide in 3 columns ask for 150. Height sums the tallest child of each
            // row.
            sizeReturn.Width = Columns * fWidth;
            sizeReturn.Height = dictHeights.Values.Sum();

            return sizeReturn;
        }

        protected override Size ArrangeOverride(Size sizeAvailable)
        {
            Size sizeReturn = new Size();

            double fWidth = 0;
            Dictionary<int, double> dictHeights = new Dictionary<int, double>();

            // This pass repeats the measure pass's width and row heights, using the DesiredSize
            // each child kept from its last Measure.
            for (int i = 0; i < InternalChildren.Count; ++i)
            {
                UIElement element = InternalChildren[i];
                int nRow = i / Columns;

                if (element.DesiredSize.Width > fWidth)
                {
                    fWidth = element.DesiredSize.Width;
                }

                if (!dictHeights.ContainsKey(nRow))
                {
                    dictHeights.Add(nRow, element.DesiredSize.Height);
                }
                else
                {
                    if (element.DesiredSize.Height > dictHeights[nRow])
                    {
                        dictHeights[nRow] = element.DesiredSize.Height;
                    }
                }

            }

            for (int i = 0; i < InternalChildren.Count; ++i)
            {
                UIElement element = InternalChildren[i];
                int nRow = i / Columns;
                int nColumn = i % Columns;
                double horizontalOffset = 0;

                // Left and Stretch leave the offset at 0.
                if (HorizontalAlignment == HorizontalAlignment.Center)
                {
                    horizontalOffset = Math.Max(0, (fWidth - element.DesiredSize.Width) / 2);
                }
                else if (HorizontalAlignment == HorizontalAlignment.Right)
                {
                    horizontalOffset = Math.Max(0, fWidth - element.DesiredSize.Width);
                }

                // Top is the sum of the heights of the rows above, so rows 20 and 30 tall put row
                // 2 at 50. The slot narrows by the offset: with a column 100 wide and a child 60
                // wide, Center gives offset 20 and width 80, and Right gives offset 40 and width
                // 60.
                element.Arrange(new Rect(nColumn * fWidth + horizontalOffset, Enumerable.Range(0, nRow).Sum(r => dictHeights[r]),
                    fWidth - horizontalOffset, dictHeights[nRow]));
            }

            // The returned size ignores sizeAvailable and equals what MeasureOverride asked for.
            sizeReturn.Width = Columns * fWidth;
            sizeReturn.Height = dictHeights.Values.Sum();

            return sizeReturn;
        }
    }
}
