/*
 * Measures its single child against a fixed target width and height instead of the constraint the
 * parent passes in, using the parent's value on any axis whose target is NaN. It then reports the
 * child's rendered size as its own desired size, widened to the bounding box of the child's layout
 * transform when the child has one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Sytato.Utility;

namespace Sytato.Utility.Windows
{
	public class TargetSizeDecorator : Decorator
	{
		public static readonly DependencyProperty TargetWidthProperty = DependencyPropertyUtility.Register<double, TargetSizeDecorator>("TargetWidth", Double.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure);

		public double TargetWidth
		{
			get { return (double)GetValue(TargetWidthProperty); }
			set { SetValue(TargetWidthProperty, value); }
		}

		public static readonly DependencyProperty TargetHeightProperty = DependencyPropertyUtility.Register<double, TargetSizeDecorator>("TargetHeight", Double.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure);

		public double TargetHeight
		{
			get { return (double)GetValue(TargetHeightProperty); }
			set { SetValue(TargetHeightProperty, value); }
		}

		protected override Size MeasureOverride(Size sizeConstraint)
		{
			UIElement child = Child;
			if (child == null)
			{
				return new Size();
			}

			// NaN, the default, means "use the incoming constraint" on that axis; for example,
			// TargetWidth 200, TargetHeight NaN and a constraint of 500x300 measure the child at
			// 200x300.
			Size constraintActual = new Size(TargetWidth, TargetHeight);
			if (Double.IsNaN(constraintActual.Width))
			{
				constraintActual.Width = sizeConstraint.Width;
			}
			if (Double.IsNaN(constraintActual.Height))
			{
				constraintActual.Height = sizeConstraint.Height;
			}

			child.Measure(constraintActual);
			// RenderSize is set only by Arrange, so the child is arranged at its desired size here
			// so that the read below reflects this measure.
			child.Arrange(new Rect(child.DesiredSize));

			Size renderSize = child.RenderSize;
			FrameworkElement frameworkElement = child as FrameworkElement;
			Transform transform = (frameworkElement == null) ? null : frameworkElement.LayoutTransform;
			if (transform != null)
			{
				// Takes the axis-aligned bounds of the transformed rectangle; a 100x40 size under
				// a 90 degree rotation becomes 40x100.
				renderSize = transform.TransformBounds(new Rect(renderSize)).Size;
			}

			return renderSize;
		}
	}
}
