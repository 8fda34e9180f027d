/*
 * Serves as a base panel that places each child by two attached values: a numeric Offset along one
 * axis, and an OffsetAlignment saying which point of the child sits at that offset. Both are
 * registered with AffectsParentMeasure, so setting either on a child makes the containing panel
 * measure again. Derived panels call CalculateDefaultChildPosition after measuring a child,
 * because it reads DesiredSize, and then refine the rectangle it returns.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
	public abstract class AlignedOffsetPanel : Panel
	{
		public Orientation Orientation
		{
			get
			{
				return (Orientation)GetValue(OrientationProperty);
			}
			set
			{
				SetValue(OrientationProperty, value);
			}
		}

		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
			"Orientation", typeof(Orientation), typeof(AlignedOffsetPanel),
			new FrameworkPropertyMetadata(Orientation.Vertical, FrameworkPropertyMetadataOptions.AffectsMeasure)
			);

		public static double GetOffset(DependencyObject obj)
		{
			return (double)obj.GetValue(OffsetProperty);
		}

		public static void SetOffset(DependencyObject obj, double value)
		{
			obj.SetValue(OffsetProperty, value);
		}

		public static readonly DependencyProperty OffsetProperty = DependencyProperty.RegisterAttached(
			"Offset", typeof(double), typeof(AlignedOffsetPanel),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure)
			);

		public static OffsetAlignment GetAlignment(DependencyObject obj)
		{
			return (OffsetAlignment)obj.GetValue(AlignmentProperty);
		}

		public static void SetAlignment(DependencyObject obj, OffsetAlignment value)
		{
			obj.SetValue(AlignmentProperty, value);
		}

		public static readonly DependencyProperty AlignmentProperty = DependencyProperty.RegisterAttached(
			"Alignment", typeof(OffsetAlignment), typeof(AlignedOffsetPanel),
			new FrameworkPropertyMetadata(OffsetAlignment.Near, FrameworkPropertyMetadataOptions.AffectsParentMeasure)
			);

		/// <summary>
		/// Returns a rect of the child's desired size with the other coordinate left at 0; with
		/// bVertical the offset is applied to X, otherwise to Y. Example: offset 100 and width 40
		/// give X 100 for Near (the default), 60 for Far and 80 for Center.
		/// </summary>
		protected static Rect CalculateDefaultChildPosition(UIElement child, bool bVertical)
		{
			Size sizeDesired = child.DesiredSize;

			double fOffset = GetOffset(child);
			var alignment = GetAlignment(child);
			var pointPosition = new Point(0.0, 0.0);

			if (bVertical)
			{
				if (alignment == OffsetAlignment.Far)
					pointPosition.X = fOffset - sizeDesired.Width; // Subtract width of child
				else if (alignment == OffsetAlignment.Center)
					pointPosition.X = fOffset - (sizeDesired.Width / 2.0); // Subtract half width of child
				else
					pointPosition.X = fOffset;
			}
			else
			{
				if (alignment == OffsetAlignment.Far)
					pointPosition.Y = fOffset - sizeDesired.Height; // Subtract height of child
				else if (alignment == OffsetAlignment.Center)
					pointPosition.Y = fOffset - (sizeDesired.Height / 2.0); // Subtract half height of child
				else
					pointPosition.Y = fOffset;
			}

			return new Rect(pointPosition, sizeDesired);
		}
	}
}
