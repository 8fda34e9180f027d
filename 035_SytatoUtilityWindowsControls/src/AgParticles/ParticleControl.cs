using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media;

namespace Sytato.Utility.Windows.Controls.AgParticles
{
	/// <summary>
	/// A small glowing particle that twinkles until StopAnimation; ParticleVisualCue moves two of them from the cue's
	/// start point to its end point.
	/// </summary>
	public class ParticleControl : FrameworkElement
	{
		public ParticleControl()
		{
			Width = c_fSize;
			Height = c_fSize;
			Loaded += (sender, e) => BeginAnimation(OpacityProperty,
				new DoubleAnimation(1.0, 0.4, TimeSpan.FromSeconds(0.15)) { AutoReverse = true, RepeatBehavior = RepeatBehavior.Forever });
		}

		/// <summary>
		/// Stops the twinkling and hides the particle.
		/// </summary>
		public void StopAnimation()
		{
			BeginAnimation(OpacityProperty, null);
			Visibility = Visibility.Collapsed;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			drawingContext.DrawEllipse(s_brush, null, new Point(c_fSize / 2, c_fSize / 2), c_fSize / 2, c_fSize / 2);
		}

		const double c_fSize = 12;

		static readonly Brush s_brush = FreezableUtility.Frozen(new RadialGradientBrush(Color.FromArgb(0xFF, 0xFF, 0xF0, 0x80), Color.FromArgb(0x00, 0xFF, 0xD7, 0x00)));
	}
}
