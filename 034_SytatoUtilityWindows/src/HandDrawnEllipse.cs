/*
 * Renders an ellipse with a sketched look, built from seeded random paths that
 * HandDrawnShapeUtility supplies. When Messiness is at most 1 and there is no stroke offset, one
 * path is filled and stroked in a single call. Otherwise a fill path is drawn without a pen,
 * followed by several thinner strokes, each with its own seed and shift. With ScaleToBounds set,
 * every path shares one scale taken from the stroked extents, so the drawing fits ActualWidth and
 * ActualHeight and stays centred.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Sytato.Utility.Windows
{
    /// <summary>
    /// A hand drawn drawn ellipse.
    /// </summary>
    public class HandDrawnEllipse : HandDrawnShape
    {

        protected override void OnRender(DrawingContext dc)
        {
            if (Messiness <= 1 && StrokeOffsetRandomness == 0)
            {
                PathGeometry path = HandDrawnShapeUtility.GetEllipseGeometry(ActualWidth, ActualHeight, Seed, Randomness);
                Pen pen = new Pen(Stroke, StrokeThickness);

                if (ScaleToBounds)
                {
                    // Render bounds include the pen, so the stroke is fitted and not only the bare
                    // geometry; the translation then recentres the scaled shape.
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
                    // Bumping the seed first makes the offset use Seed + 100 and the first stroke
                    // Seed + 200. Without offset randomness, the first stroke uses Seed + 100.
                    LocalSeed += 100;

                    Random rand = new Random(LocalSeed);
                    OffsetX = HandDrawnUtility.ScaleAndRandomize(0, rand, StrokeOffsetRandomness, 100);
                    // X and Y share one offset, so every stroke moves along the diagonal.
                    OffsetY = OffsetX;
                }

                // The fill path keeps the original Seed, so it matches the path drawn by the
                // simple branch.
                PathGeometry InsidePath = HandDrawnShapeUtility.GetEllipseGeometry(ActualWidth, ActualHeight, Seed, Randomness);

                int LocalMessiness = Math.Max(Messiness, 1);

                StrokeGeometry[] Paths = new StrokeGeometry[LocalMessiness];
                for (int i = 0; i < LocalMessiness; i++)
                {
                    LocalSeed += 100;
                    Random rand = new Random(LocalSeed + 50);
                    // Each stroke gets an equal share of StrokeThickness, but never less than a
                    // third of it: thickness 6 with Messiness 4 gives max(1.5, 2) = 2.
                    double Thickness = Math.Max((StrokeThickness / LocalMessiness), (StrokeThickness / 3.0));
                    Paths[i].Geometry = HandDrawnShapeUtility.GetEllipseGeometry(ActualWidth, ActualHeight, LocalSeed, Randomness);
                    Paths[i].Pen = new Pen(Stroke, Thickness);

                    // Each stroke adds its own jitter to the shared offset. The jitter comes from
                    // a Random seeded at LocalSeed + 50, which differs from the seed used for that
                    // stroke's geometry.
                    Paths[i].OffsetX = OffsetX + HandDrawnUtility.ScaleAndRandomize(1, rand, Math.Max(StrokeThickness, LocalMessiness), 1);
                    Paths[i].OffsetY = OffsetY + HandDrawnUtility.ScaleAndRandomize(1, rand, Math.Max(StrokeThickness, LocalMessiness), 1);
                }

                double ScaleX = 1;
                double ScaleY = 1;
                if (ScaleToBounds)
                {
                    // Starts from the fill's geometric bounds and only widens or heightens them to
                    // cover the largest stroke extent plus its absolute offset; the rect's
                    // position is ignored.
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

                // Centres the scaled drawing: ActualWidth 100 and a widest extent of 125 give
                // ScaleX 0.8 and OffsetScaleX 10. Without ScaleToBounds, the scale is 1 and the
                // offset is 0.
                double OffsetScaleX = ActualWidth * (1 - ScaleX) / 2;
                double OffsetScaleY = ActualHeight * (1 - ScaleY) / 2;

                TransformGroup transformGroup = new TransformGroup();
                transformGroup.Children.Add(new ScaleTransform(ScaleX, ScaleY));
                transformGroup.Children.Add(new TranslateTransform(OffsetScaleX, OffsetScaleY));

                InsidePath.Transform = transformGroup;

                // The fill is drawn first and without a pen, so the strokes drawn after it form
                // the only outline.
                dc.DrawGeometry(Fill, null, InsidePath);

                foreach (StrokeGeometry path in Paths)
                {
                    transformGroup = new TransformGroup();
                    transformGroup.Children.Add(new ScaleTransform(ScaleX, ScaleY));
                    // The stroke's own offset is applied after the scale, so it is not shrunk
                    // along with the shape.
                    transformGroup.Children.Add(new TranslateTransform(OffsetScaleX + path.OffsetX, OffsetScaleY + path.OffsetY));

                    path.Geometry.Transform = transformGroup;

                    dc.DrawGeometry(null, path.Pen, path.Geometry);
                }
            }
        }

        private void ApplyScaleToBounds(ref PathGeometry Geometry, Pen Pen, double OffsetX, double OffsetY)
        {
            ApplyScaleToBounds(ref Geometry, Pen, OffsetX, OffsetY, true);
        }

        /// <summary>
        /// Replaces the geometry's transform with an optional fit-to-bounds scale, then a
        /// translation, then a rotation by 0 to 359 degrees drawn from Seed, about the point given
        /// by Width and Height. When Pen is given, the fit uses the stroked bounds.
        /// </summary>
        private void ApplyScaleToBounds(ref PathGeometry Geometry, Pen Pen, double OffsetX, double OffsetY, bool ApplyOffset)
        {
            TransformGroup transformGroup = new TransformGroup();

            double ScaleX = 1;
            double ScaleY = 1;
            if (ScaleToBounds)
            {
                if (Pen != null)
                {
                    ScaleX = ActualWidth / (Geometry.GetRenderBounds(Pen).Width + Math.Abs(OffsetX));
                    ScaleY = ActualHeight / (Geometry.GetRenderBounds(Pen).Height + Math.Abs(OffsetY));
                }
                else
                {
                    ScaleX = ActualWidth / (Geometry.Bounds.Width + Math.Abs(OffsetX));
                    ScaleY = ActualHeight / (Geometry.Bounds.Height + Math.Abs(OffsetY));
                }

                transformGroup.Children.Add(new ScaleTransform(ScaleX, ScaleY));
            }

            if (ApplyOffset)
                transformGroup.Children.Add(new TranslateTransform(OffsetX + ScaleX / 2.0, OffsetY + ScaleY / 2.0));
            else
                transformGroup.Children.Add(new TranslateTransform(ScaleX / 2.0, ScaleY / 2.0));

            Random rand = new Random(Seed);
            int angle = rand.Next(360);
            Transform transform = new RotateTransform(angle, Width / 2.0, Height / 2.0);
            transformGroup.Children.Add(transform);

            Geometry.Transform = transformGroup;
        }
    }
}
