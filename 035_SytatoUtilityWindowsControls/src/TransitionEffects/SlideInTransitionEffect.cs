/*
 * Slide transition whose shader takes a direction vector in constant register 1. Setting
 * SlideDirection runs its change callback, which maps the enum to a unit Point and stores it in
 * SlideAmount. The shader callback then forwards that Point to the GPU. The default direction is
 * Right and the default vector (1,0) matches it.
 */
using System;
using System.Windows;
using System.Windows.Media.Effects;
using Sytato.Utility.Windows.Controls;

namespace Sytato.Utility.Windows.Controls.TransitionEffects
{
	public class SlideInTransitionEffect : TransitionEffect
	{
		/// <summary>
		/// Only rewrites SlideAmount when the direction really changes. For example, going from
		/// Right to Top sets it to (0,-1).
		/// </summary>
		private void SlideDirectionPropertyChanged(SlideDirections oldValue, SlideDirections newValue)
		{
			if (newValue != oldValue)
			{
				SlideAmount = GetAmountFromDirection(newValue);
			}
		}

		/// <summary>
		/// Returns a unit vector with negative x for Left and negative y for Top. Any value outside
		/// the four named cases yields (1,0), the same as Right.
		/// </summary>
		private static Point GetAmountFromDirection(SlideDirections direction)
		{
			switch (direction)
			{
				case SlideDirections.Left:
					return new Point(-1, 0);
				case SlideDirections.Right:
					return new Point(1, 0);
				case SlideDirections.Top:
					return new Point(0, -1);
				case SlideDirections.Bottom:
					return new Point(0, 1);
			}

			return new Point(1, 0);
		}

		public SlideInTransitionEffect()
		{
			PixelShader = new PixelShader { UriSource = new Uri("pack://application:,,,/Sytato.Utility.Windows.Controls;component/TransitionEffects/SlideInTransitionEffect.ps") };
			UpdateShaderValue(SlideAmountProperty);
		}

		/// <summary>
		/// If the direction is Right, SlideDirection stays at its default and the callback does not
		/// run. SlideAmount then keeps (1,0), which is the right vector anyway.
		/// </summary>
		public SlideInTransitionEffect(SlideDirections direction)
		{
			PixelShader = new PixelShader { UriSource = new Uri("pack://application:,,,/Sytato.Utility.Windows.Controls;component/TransitionEffects/SlideInTransitionEffect.ps") };
			SlideDirection = direction;
			UpdateShaderValue(SlideAmountProperty);
		}

		public enum SlideDirections
		{
			Left,
			Right,
			Top,
			Bottom
		}

		internal Point SlideAmount
		{
			get { return (Point)GetValue(SlideAmountProperty); }
			set { SetValue(SlideAmountProperty, value); }
		}

		internal SlideDirections SlideDirection
		{
			get { return (SlideDirections)GetValue(SlideDirectionProperty); }
			set { SetValue(SlideDirectionProperty, value); }
		}

		internal static readonly DependencyProperty SlideAmountProperty = DependencyProperty.Register("SlideAmount", typeof(Point), typeof(SlideInTransitionEffect), new UIPropertyMetadata(new Point(1, 0), PixelShaderConstantCallback(1)));

		/// <summary>
		/// The lambda hooks the instance change handler that updates SlideAmount.
		/// </summary>
		internal static DependencyProperty SlideDirectionProperty = DependencyPropertyUtility.Register<SlideDirections, SlideInTransitionEffect>("SlideDirection", SlideDirections.Right, x => x.SlideDirectionPropertyChanged);

	}
}
