using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// The base of the hand-drawn shapes: the properties that shape their randomness. The shapes draw themselves in
	/// OnRender.
	/// </summary>
	public abstract class HandDrawnShape : Shape
	{
		public static readonly DependencyProperty SeedProperty = DependencyProperty.Register("Seed", typeof(int), typeof(HandDrawnShape),
			new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty RandomnessProperty = DependencyProperty.Register("Randomness", typeof(double), typeof(HandDrawnShape),
			new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty MessinessProperty = DependencyProperty.Register("Messiness", typeof(int), typeof(HandDrawnShape),
			new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty StrokeOffsetRandomnessProperty = DependencyProperty.Register("StrokeOffsetRandomness", typeof(double), typeof(HandDrawnShape),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty ScaleToBoundsProperty = DependencyProperty.Register("ScaleToBounds", typeof(bool), typeof(HandDrawnShape),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// The seed of the pseudo-random shape; one seed always gives one shape.
		/// </summary>
		public int Seed
		{
			get { return (int) GetValue(SeedProperty); }
			set { SetValue(SeedProperty, value); }
		}

		/// <summary>
		/// How far the outline strays from the exact shape.
		/// </summary>
		public double Randomness
		{
			get { return (double) GetValue(RandomnessProperty); }
			set { SetValue(RandomnessProperty, value); }
		}

		/// <summary>
		/// How many strokes are layered over the fill.
		/// </summary>
		public int Messiness
		{
			get { return (int) GetValue(MessinessProperty); }
			set { SetValue(MessinessProperty, value); }
		}

		/// <summary>
		/// How far the strokes are shifted from the fill.
		/// </summary>
		public double StrokeOffsetRandomness
		{
			get { return (double) GetValue(StrokeOffsetRandomnessProperty); }
			set { SetValue(StrokeOffsetRandomnessProperty, value); }
		}

		/// <summary>
		/// Whether the drawing is scaled to fill the shape's bounds.
		/// </summary>
		public bool ScaleToBounds
		{
			get { return (bool) GetValue(ScaleToBoundsProperty); }
			set { SetValue(ScaleToBoundsProperty, value); }
		}

		/// <summary>
		/// The shapes draw in OnRender, so the geometry Shape would draw is empty.
		/// </summary>
		protected override Geometry DefiningGeometry
		{
			get { return Geometry.Empty; }
		}

		/// <summary>
		/// One stroke pass: its geometry, pen and shift.
		/// </summary>
		protected struct StrokeGeometry
		{
			public PathGeometry Geometry;
			public Pen Pen;
			public double OffsetX;
			public double OffsetY;
		}
	}
}
