/*
 * Animates a double along one of the easing functions below. On each tick WPF calls
 * GetCurrentValueCore, which resolves From and To, falling back to the origin and destination the
 * animation system supplies when either is NaN. It then picks the function for Equation through
 * GetEquation and evaluates it with the elapsed seconds, the start, the change (to − from) and the
 * duration in seconds. Equation, From and To are dependency properties, so they are copied when
 * the Freezable is cloned, which relies on CreateInstanceCore returning this type.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;

namespace Sytato.Utility.Windows.Animations
{
	/// <summary>
	/// A double animation eased by one of Robert Penner's easing equations. Each equation takes (t, b, c, d): the
	/// time elapsed, the start value, the change and the duration, and returns the value at t.
	/// </summary>
	public class PennerDoubleAnimation : DoubleAnimationBase
	{
		/// <summary>
		/// The easing equations.
		/// </summary>
		[TypeConverter(typeof(PennerDoubleAnimationTypeConverter))]
		public enum Equations
		{
			Linear,
			QuadEaseOut,
			QuadEaseInOut,
			CubicEaseIn,
			CubicEaseOut,
			QuartEaseOut,
			QuartEaseInOut,
			CircEaseOut,
			CircEaseInOut,
		}

		/// <summary>
		/// Defaults are Linear easing, and NaN for From and To, so an unset end takes the value the
		/// animation system supplies.
		/// </summary>
		public static readonly DependencyProperty EquationProperty = DependencyProperty.Register("Equation", typeof(Equations), typeof(PennerDoubleAnimation),
			new PropertyMetadata(Equations.Linear));
		public static readonly DependencyProperty FromProperty = DependencyProperty.Register("From", typeof(double), typeof(PennerDoubleAnimation),
			new PropertyMetadata(double.NaN));
		public static readonly DependencyProperty ToProperty = DependencyProperty.Register("To", typeof(double), typeof(PennerDoubleAnimation),
			new PropertyMetadata(double.NaN));

		public PennerDoubleAnimation()
		{
		}

		public PennerDoubleAnimation(Equations equation, double from, double to, Duration duration)
		{
			Equation = equation;
			From = from;
			To = to;
			Duration = duration;
		}

		public Equations Equation
		{
			get { return (Equations) GetValue(EquationProperty); }
			set { SetValue(EquationProperty, value); }
		}

		/// <summary>
		/// The start value; NaN takes the animation system's start value.
		/// </summary>
		public double From
		{
			get { return (double) GetValue(FromProperty); }
			set { SetValue(FromProperty, value); }
		}

		/// <summary>
		/// The end value; NaN takes the animation system's end value.
		/// </summary>
		public double To
		{
			get { return (double) GetValue(ToProperty); }
			set { SetValue(ToProperty, value); }
		}

		/// <summary>
		/// Returns the equation's function.
		/// </summary>
		public static Func<double, double, double, double, double> GetEquation(Equations equation)
		{
			switch (equation)
			{
			case Equations.Linear: return Linear;
			case Equations.QuadEaseOut: return QuadEaseOut;
			case Equations.QuadEaseInOut: return QuadEaseInOut;
			case Equations.CubicEaseIn: return CubicEaseIn;
			case Equations.CubicEaseOut: return CubicEaseOut;
			case Equations.QuartEaseOut: return QuartEaseOut;
			case Equations.QuartEaseInOut: return QuartEaseInOut;
			case Equations.CircEaseOut: return CircEaseOut;
			case Equations.CircEaseInOut: return CircEaseInOut;
			// Reached only by an integer cast to Equations that matches no member above.
			default: throw new ArgumentOutOfRangeException("equation");
			}
		}

		public static double Linear(double t, double b, double c, double d)
		{
			// For example, t = 0.25, b = 10, c = 40 and d = 1 give 40 × 0.25 + 10 = 20.
			return c * t / d + b;
		}

		public static double QuadEaseOut(double t, double b, double c, double d)
		{
			t /= d;
			// With t normalized to 0..1 this is b + c·t(2 − t), so t = 0.5, b = 0 and c = 100 give
			// 75, already three quarters of the way.
			return -c * t * (t - 2) + b;
		}

		public static double QuadEaseInOut(double t, double b, double c, double d)
		{
			// Dividing by half the duration makes t run 0..2, so t < 1 is the accelerating first
			// half.
			t /= d / 2;
			if (t < 1)
				return c / 2 * t * t + b;
			// Shifts the second half back to 0..1. With t = 0.75, d = 1 and c = 100, the scaled t
			// is 1.5 and becomes 0.5, giving −50 × (0.5 × −1.5 − 1) = 87.5; at the end the result
			// is 100.
			t--;
			return -c / 2 * (t * (t - 2) - 1) + b;
		}

		public static double CubicEaseIn(double t, double b, double c, double d)
		{
			t /= d;
			return c * t * t * t + b;
		}

		public static double CubicEaseOut(double t, double b, double c, double d)
		{
			// Shifting t to −1..0 makes t³ + 1 run from 0 to 1, so the result goes from b to b +
			// c.
			t = t / d - 1;
			return c * (t * t * t + 1) + b;
		}

		public static double QuartEaseOut(double t, double b, double c, double d)
		{
			t = t / d - 1;
			return -c * (t * t * t * t - 1) + b;
		}

		public static double QuartEaseInOut(double t, double b, double c, double d)
		{
			t /= d / 2;
			if (t < 1)
				return c / 2 * t * t * t * t + b;
			// Moves t to −1..0, where t⁴ − 2 runs from −1 to −2, taking the result from b + c/2 to
			// b + c.
			t -= 2;
			return -c / 2 * (t * t * t * t - 2) + b;
		}

		public static double CircEaseOut(double t, double b, double c, double d)
		{
			t = t / d - 1;
			return c * Math.Sqrt(1 - t * t) + b;
		}

		public static double CircEaseInOut(double t, double b, double c, double d)
		{
			t /= d / 2;
			// The first half is a quarter circle from b at t = 0 to b + c/2 at t = 1.
			if (t < 1)
				return -c / 2 * (Math.Sqrt(1 - t * t) - 1) + b;
			t -= 2;
			// In the second half t lies in −1..0, and the result rises from b + c/2 to b + c.
			return c / 2 * (Math.Sqrt(1 - t * t) + 1) + b;
		}

		protected override double GetCurrentValueCore(double defaultOriginValue, double defaultDestinationValue, AnimationClock animationClock)
		{
			double from = double.IsNaN(From) ? defaultOriginValue : From;
			double to = double.IsNaN(To) ? defaultDestinationValue : To;
			// Duration must hold a TimeSpan, because Duration.TimeSpan throws for Automatic or
			// Forever.
			return GetEquation(Equation)(animationClock.CurrentTime.Value.TotalSeconds, from, to - from, Duration.TimeSpan.TotalSeconds);
		}

		protected override Freezable CreateInstanceCore()
		{
			return new PennerDoubleAnimation();
		}
	}
}
