/*
 * Lays out children like bricks. Each child is placed horizontally by its attached Offset and
 * Alignment, then pushed down past every earlier child it overlaps, so overlapping items stack
 * into rows. MeasureOverride computes and caches one rect per child plus the bounding size.
 * ArrangeOverride only replays that cache by index, so it relies on a measure pass over the same
 * children. BuildsFromFarEdge mirrors the stack vertically at arrange time.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
	public class BrickPanel : AlignedOffsetPanel
	{
		/// <summary>
		/// Rects from the last measure, in Children order; they are also the occupied areas that
		/// each later child is stacked against.
		/// </summary>
		private readonly List<Rect> m_listChildPositions;
		private Size m_sizeTotal;

		public BrickPanel()
		{
			m_listChildPositions = new List<Rect>();
		}

		public bool BuildsFromFarEdge
		{
			get
			{
				return (bool)GetValue(BuildsFromFarEdgeProperty);
			}
			set
			{
				SetValue(BuildsFromFarEdgeProperty, value);
			}
		}

		public static readonly DependencyProperty BuildsFromFarEdgeProperty =
			DependencyProperty.Register("BuildsFromFarEdge", typeof(bool), typeof(AlignedOffsetPanel),
				new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure));

		public double IgnoreableOffset
		{
			get
			{
				return (double)GetValue(IgnoreableOffsetProperty);
			}
			set
			{
				SetValue(IgnoreableOffsetProperty, value);
			}
		}

		public static readonly DependencyProperty IgnoreableOffsetProperty =
			DependencyProperty.Register("IgnoreableOffset", typeof(double), typeof(AlignedOffsetPanel),
				new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		public static bool GetHasFixedOffset(DependencyObject obj)
		{
			return (bool)obj.GetValue(HasFixedOffsetProperty);
		}

		public static void SetHasFixedOffset(DependencyObject obj, bool value)
		{
			obj.SetValue(HasFixedOffsetProperty, value);
		}

		public static readonly DependencyProperty HasFixedOffsetProperty = DependencyProperty.RegisterAttached(
			"HasFixedOffset", typeof(bool), typeof(AlignedOffsetPanel),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentMeasure)
			);

		/// <summary>
		/// Returns the child with the smallest attached Offset among those without HasFixedOffset,
		/// keeping the first on ties, or null if there is none; IgnoreableOffset is not applied
		/// here.
		/// </summary>
		public UIElement GetFirstChildOffset()
		{
			var dOffset = double.PositiveInfinity;
			UIElement elementRet = null;

			foreach (UIElement element in Children)
			{
				if (GetHasFixedOffset(element))
					continue;
				var d = GetOffset(element);
				if (d < dOffset)
				{
					dOffset = d;
					elementRet = element;
				}
			}

			return elementRet;
		}

		protected override Size MeasureOverride(Size sizeAvailable)
		{
			m_listChildPositions.Clear();
			m_sizeTotal.Width = 0.0;
			m_sizeTotal.Height = 0.0;
			Rect rect;
			var dIgnoreOffset = IgnoreableOffset;

			foreach (UIElement child in Children)
			{
				var fHasFixedOffset = GetHasFixedOffset(child);
				child.Measure(sizeAvailable);

				if (fHasFixedOffset)
					rect = CalculateDefaultChildPosition(child, true);
				else
				{
					// Movable children are placed with IgnoreableOffset subtracted. The rect is
					// moved instead of the attached value, which keeps its number and any binding.
					rect = CalculateDefaultChildPosition(child, true);
					rect.X -= dIgnoreOffset;
				}

				// Example: earlier rects X 0-50 Y 0-20 and X 30-80 Y 20-40; a new rect X 10-40 at
				// Y 0 hits the first and moves to Y 20, then hits the second and moves to Y 40.
				rect = StackChildPosition(rect);

				m_listChildPositions.Add(rect);

				m_sizeTotal.Width = System.Math.Max(m_sizeTotal.Width, rect.Right);
				m_sizeTotal.Height = System.Math.Max(m_sizeTotal.Height, rect.Bottom);
			}

			return m_sizeTotal;
		}

		protected override Size ArrangeOverride(Size sizeFinal)
		{
			var fBuildsFromFarEdge = BuildsFromFarEdge;

			for (int iChild = 0, cChildren = m_listChildPositions.Count; iChild < cChildren; ++iChild)
			{
				var child = Children[iChild];
				var rect = m_listChildPositions[iChild];

				if (fBuildsFromFarEdge)
					rect.Y = m_sizeTotal.Height - rect.Y - rect.Height;

				child.Arrange(rect);
			}

			return m_sizeTotal;
		}

		private Rect StackChildPosition(Rect rectChildPosition)
		{
			do
			{
			} while (AdjustIntersectingChildPosition(ref rectChildPosition));

			return rectChildPosition;
		}

		private bool AdjustIntersectingChildPosition(ref Rect rectChildPosition)
		{
			foreach (var rectBusy in m_listChildPositions)
				if (RectsIntersect(rectChildPosition, rectBusy))
				{
					rectChildPosition.Y = rectBusy.Bottom;
					return true;
				}

			return false;
		}

		public static bool RectsIntersect(Rect rectA, Rect rectB)
		{
			// Overlap must be at least .001 in both directions, so rects that only share an edge,
			// as after a move to Bottom, do not count; for disjoint rects Intersect yields
			// Rect.Empty, whose negative-infinity size fails the test.
			var rectIntersect = Rect.Intersect(rectA, rectB);

			return rectIntersect.Width >= .001 && rectIntersect.Height >= .001;
		}



	}
}
