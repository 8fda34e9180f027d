using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Sytato.Utility.Windows.Panels
{
	/// <summary>
	/// Lays children out along Orientation and starts a new line when a line is full or has reached
	/// ItemsPerLine items.
	/// </summary>
	public sealed class WrapGrid : Panel
	{
		#region Attached Properties
		/// <summary>
		/// The default is 0, which sets no limit, so lines break by length alone. MeasureOverride
		/// and ArrangeOverride both read it.
		/// </summary>
		public static readonly DependencyProperty ItemsPerLineProperty = DependencyProperty.Register(
			"ItemsPerLine",
			typeof(int),
			typeof(WrapGrid),
			new UIPropertyMetadata(0));

		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
			"Orientation",
			typeof(Orientation),
			typeof(WrapGrid),
			new UIPropertyMetadata(Orientation.Vertical)
			);
		#endregion

		#region Constructor
		public WrapGrid()
		{
			m_listLineLength = new List<int>();
		}
		#endregion

		#region Accesor
		public int ItemsPerLine
		{
			get { return (int)GetValue(ItemsPerLineProperty); }
			set { SetValue(ItemsPerLineProperty, value); }
		}

		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// Returns the item count of a closed line as recorded by the last measure pass. The final
		/// open line is never added.
		/// </summary>
		public int GetLineLength(int nIndex)
		{
			if(nIndex < 0 || nIndex >= m_listLineLength.Count)
				throw new ArgumentOutOfRangeException("nIndex");

			return m_listLineLength[nIndex];
		}
		#endregion
		
		// Measure the children
		protected override Size MeasureOverride(Size constraint)
		{
			OrientedSize lineSize = new OrientedSize(this.Orientation);
			OrientedSize panelSize = new OrientedSize(this.Orientation);
			OrientedSize bounds = new OrientedSize(this.Orientation, constraint);

			UIElementCollection children = this.InternalChildren;
			int nChildren = children.Count;
			int nItemsThisLine = 0;
			
			m_listLineLength.Clear();
			for (int i = 0; i < nChildren; i++)
			{
				UIElement child = children[i];
				child.Measure(constraint);
				OrientedSize sz = new OrientedSize(this.Orientation, child.DesiredSize);

				// When a line breaks, the child that caused the break becomes the first item of
				// the new line.
				if((this.ItemsPerLine > 0 && nItemsThisLine >= this.ItemsPerLine) || lineSize.U + sz.U > bounds.U) //need to switch to another line
				{
					m_listLineLength.Add(nItemsThisLine);
					nItemsThisLine = 0;

					panelSize.U = Math.Max(lineSize.U, panelSize.U);
					panelSize.V += lineSize.V;
					lineSize = sz;

					// A child longer than the bounds takes a whole line by itself, and the next
					// child starts fresh.
					if (sz.U > bounds.U) //the element is wider then the constraint - give it a separate line
					{
						panelSize.U = Math.Max(sz.U, panelSize.U);
						panelSize.V += sz.V;
						lineSize = new OrientedSize(this.Orientation);
						continue;
					}
				}
				else //continue to accumulate a line
				{
					lineSize.U += sz.U;
					lineSize.V = Math.Max(sz.V, lineSize.V);
				}

				nItemsThisLine++;
			}

			//need to accumulate the dimensions for the current line
			panelSize.U = Math.Max(lineSize.U, panelSize.U);
			panelSize.V += lineSize.V;

			return new Size(panelSize.Width, panelSize.Height);
		}

		//position the children
		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			int firstInLine = 0;
			double accumulatedV = 0;
			OrientedSize currentLineSize = new OrientedSize(this.Orientation);
			OrientedSize arrangeSize = new OrientedSize(this.Orientation, arrangeBounds);
			UIElementCollection children = this.InternalChildren;

			for (int nIndex = 0, count = children.Count; nIndex < count; nIndex++)
			{
				UIElement child = children[nIndex];
				OrientedSize sz = new OrientedSize(this.Orientation, child.DesiredSize);

				if((this.ItemsPerLine > 0 && nIndex - firstInLine >= this.ItemsPerLine) || currentLineSize.U + sz.U > arrangeSize.U) // need to switch to another line
				{
					ArrangeLine(accumulatedV, currentLineSize.V, firstInLine, nIndex);
					firstInLine = nIndex;

					accumulatedV += currentLineSize.V;
					currentLineSize = sz;

					// Render 1 element per row if its width is bigger than the container.
					if (sz.U > arrangeSize.U)
					{
						// start a new line with a new element
						ArrangeLine(accumulatedV, sz.V, nIndex, nIndex + 1);
						accumulatedV += sz.V;
						currentLineSize = new OrientedSize(this.Orientation);
						firstInLine = nIndex + 1;
					}
				}
				else // continue to accumulate a line
				{
					currentLineSize.U += sz.U;
					currentLineSize.V = Math.Max(sz.V, currentLineSize.V);
				}
			}

			//arrange the last line, if any
			if (firstInLine < children.Count)
			{
				ArrangeLine(accumulatedV, currentLineSize.V, firstInLine, children.Count);
			}

			return arrangeBounds;
		}

		private void ArrangeLine(double v, double lineV, int startIndex, int endIndex)
		{
			double u = 0;
			bool isHorizontal = (this.Orientation == Orientation.Horizontal);

			UIElementCollection children = this.InternalChildren;
			for (int i = startIndex; i < endIndex; i++)
			{
				UIElement child = children[i];
				OrientedSize sz = new OrientedSize(this.Orientation, child.DesiredSize);
				// Converts the (u, v) coordinates back to x and y. Every child in a line gets the
				// full line thickness lineV across the line.
				child.Arrange(new Rect(
					isHorizontal ? u : v,
					isHorizontal ? v : u,
					isHorizontal ? sz.U : lineV,
					isHorizontal ? lineV : sz.U));
				u += sz.U;
			}
		}

		private List<int> m_listLineLength;
	}
}
