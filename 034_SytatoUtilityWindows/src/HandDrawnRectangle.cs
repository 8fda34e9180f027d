/*
 * Renders a rectangle with a sketched look, building each path with
 * HandDrawnShapeUtility.GetRectangleGeometry and the RadiusX and RadiusY values. In the simple
 * case one geometry is filled and stroked. In the messy case a fill is drawn without a pen, then
 * several thinner strokes follow, each with its own seed and shifted by a shared offset plus a
 * per-stroke offset. ScaleToBounds fits every path with one shared scale and one centring
 * translation.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Sytato.Utility.Windows
{
    /// <summary>
    /// A hand drawn rectangle
    /// </summary>
    public class HandDrawnRectangle : HandDrawnShape
    {
        /// <summary>
        /// Registered with a default of 0; RadiusX and RadiusY are passed unchanged to every
        /// GetRectangleGeometry call in OnRender.
        /// </summary>
        public static readonly DependencyProperty RadiusXProperty = DependencyProperty.Register("RadiusX", typeof(double), typeof(HandDrawnRectangle), new UIPropertyMetadata((double)0));

        public static readonly DependencyProperty RadiusYProperty = DependencyProperty.Register("RadiusY", typeof(double), typeof(HandDrawnRectangle), new UIPropertyMetadata((double)0));


        /// <summary>
        /// CLR wrapper over RadiusXProperty; XAML and bindings set the dependency property
        /// directly, so logic added to this setter would not run for them.
        /// </summary>
        public double RadiusX
        {
            get
            {
                return (double)this.GetValue(RadiusXProperty);
            }

            set
            {
                this.SetValue(RadiusXProperty, value);
            }
        }

        public double RadiusY
        {
            get
            {
                return (double)this.GetValue(RadiusYProperty);
            }

            set
            {
                this.SetValue(RadiusYProperty, value);
            }
        }

        protected override void OnRender(DrawingContext dc)
        {
            // A Messiness of 0 or below also takes the simple path when there is no stroke offset;
            // in the other branch, Math.Max raises it to 1.
            if (Messiness <= 1 && StrokeOffsetRandomness == 0)
            {
                PathGeometry path = HandDrawnShapeUtility.GetRectangleGeometry(ActualWidth, ActualHeight, Seed, Randomness, RadiusX, RadiusY);
                Pen pen = new Pen(Stroke, StrokeThickness);

                if (ScaleToBounds)
                {
                    // Fits the stroked bounds to the element. A rendered width of 110 in a
                    // 100-wide element gives a ScaleX of about 0.91 and an OffsetX of about 4.5.
                    double ScaleX = ActualWidth / path.GetRenderBounds(pen).Width;
                    double ScaleY = ActualHeight / path.GetRenderBounds(pen).Height;

                    double OffsetX = ActualWidth * (1 - ScaleX) / 2;
                    double OffsetY = ActualHeight * (1 - ScaleY) / 2;

                    TransformGroup transformGroup = new TransformGroup();
                    transformGroup.Children.Add(new ScaleTransform(ScaleX, ScaleY));
                    transformGroup.Children.Add(new TranslateTransform(OffsetX, OffsetY));

                    path.Transform = transformGroup;
                }

                dc.DrawGeometry(Fill, pen, path);
            }
            else
            {
                int LocalSeed = Seed;
                double OffsetX = 0;
                double OffsetY = 0;
                if (StrokeOffsetRandomness > 0)
                {
                    // The offset uses Seed + 100 and the strokes start at Seed + 200; without
                    // StrokeOffsetRandomness, the strokes start at Seed + 100.
                    LocalSeed += 100;

                    Random rand = new Random(LocalSeed);
                    OffsetX = HandDrawnUtility.ScaleAndRandomize(0, rand, StrokeOffsetRandomness, 100);
                    OffsetY = OffsetX;
                }

                // The fill keeps the original Seed, so it matches the simple-path rectangle for
                // the same settings.
                PathGeometry InsidePath = HandDrawnShapeUtility.GetRectangleGeometry(ActualWidth, ActualHeight, Seed, Randomness, RadiusX, RadiusY);

                int LocalMessiness = Math.Max(Messiness, 1);

                StrokeGeometry[] Paths = new StrokeGeometry[LocalMessiness];
                for (int i = 0; i < LocalMessiness; i++)
                {
                    LocalSeed += 100;

                    Random rand = new Random(LocalSeed + 50);
                    // StrokeThickness 3 with Messiness 2 gives max(1.5, 1) = 1.5 for each stroke.
                    double Thickness = Math.Max(StrokeThickness / LocalMessiness, StrokeThickness / 3.0);
                    Paths[i].Geometry = HandDrawnShapeUtility.GetRectangleGeometry(ActualWidth, ActualHeight, LocalSeed, Randomness, RadiusX, RadiusY);
                    Paths[i].Pen = new Pen(Stroke, Thickness);

                    // LocalMessiness / 2 is integer division: Messiness 5 gives 2, so with
                    // StrokeThickness 1 the value passed to ScaleAndRandomize is 2.
                    Paths[i].OffsetX = OffsetX + HandDrawnUtility.ScaleAndRandomize(1, rand, Math.Max(StrokeThickness, LocalMessiness / 2), 1);
                    Paths[i].OffsetY = OffsetY + HandDrawnUtility.ScaleAndRandomize(1, rand, Math.Max(StrokeThickness, LocalMessiness / 2), 1);
                }

                double ScaleX = 1;
                double ScaleY = 1;
                if (ScaleToBounds)
                {
                    // Only the size of the fill's bounds grows, to cover each stroke's
                    // pen-inflated extent plus its absolute offset; the rect's origin is not used.
                    Rect rect = InsidePath.Bounds;

                    foreach (StrokeGeometry path in Paths)
                    {
                        Rect renderBounds = path.Geometry.GetRenderBounds(path.Pen);
                        if (renderBounds.Width + Math.Abs(path.OffsetX) > rect.Width)
                            rect.Width = renderBounds.Width + Math.Abs(path.OffsetX);
                        if (renderBounds.Height + Math.Abs(path.OffsetY) > rect.Height)
                            rect.Height = renderBounds.Height + Math.Abs(path.OffsetY);
                    }

                    ScaleX = ActualWidth / rect.Width;
                    ScaleY = ActualHeight / rect.Height;
                }

                // Centres the scaled drawing; with ScaleToBounds off, the scale is 1 and the
                // translation is 0.
                double OffsetScaleX = ActualWidth * (1 - ScaleX) / 2;
                double OffsetScaleY = ActualHeight * (1 - ScaleY) / 2;

                TransformGroup transformGroup = new TransformGroup();
                transformGroup.Children.Add(new ScaleTransform(ScaleX, ScaleY));
                transformGroup.Children.Add(new TranslateTransform(OffsetScaleX, OffsetScaleY));

                InsidePath.Transform = transformGroup;

                dc.DrawGeometry(Fill, null, InsidePath);

                foreach (StrokeGeometry path in Paths)
                {
                    transformGroup = new TransformGroup();
                    transformGroup.Children.Add(new ScaleTransform(ScaleX, ScaleY));
                    // Per-stroke offsets are added after scaling, so they stay in element units.
                    transformGroup.Children.Add(new TranslateTransform(OffsetScaleX + path.OffsetX, OffsetScaleY + path.OffsetY));

                    path.Geometry.Transform = transformGroup;

                    dc.DrawGeometry(null, path.Pen, path.Geometry);
                }
            }
        }
    }
}
