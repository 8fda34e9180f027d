/*
 * Animates a double by calling a pluggable easing function each frame, which defaults to a
 * straight line. The function receives the elapsed seconds, the start value, the change and the
 * total seconds. From and To left at NaN fall back to the values the animation system supplies,
 * and an optional callback sees every computed value before it is returned.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Sytato.Utility.Windows.Animations
{
	public class CustomDoubleAnimation : DoubleAnimationBase
	{
		/// <summary>
		/// CreateInstanceCore uses this parameterless constructor when WPF clones or freezes the
		/// animation.
		/// </summary>
		public CustomDoubleAnimation()
		{
		}

		public CustomDoubleAnimation(Func<double, double, double, double, double> fnEquation, double fFrom, double fTo)
		{
			Equation = fnEquation;
			From = fFrom;
			To = fTo;
		}

		public CustomDoubleAnimation(Func<double, double, double, double, double> fnEquation, double fFrom, double fTo, Duration duration)
		{
			Equation = fnEquation;
			From = fFrom;
			To = fTo;
			Duration = duration;
		}

		public CustomDoubleAnimation(Func<double, double, double, double, double> fnEquation, double fFrom, double fTo, Duration duration, Action<CustomDoubleAnimation, double> fnCallback)
		{
			Equation = fnEquation;
			From = fFrom;
			To = fTo;
			Duration = duration;
			ValueUpdatingCallback = fnCallback;
		}

		protected override double GetCurrentValueCore(double fDefaultStartValue, double fDefaultEndValue, AnimationClock clock)
		{
			var dFrom = From;
			// NaN is the unset marker for From, so the animation starts from the default start
			// value the animation system passes in.
			if(double.IsNaN(dFrom))
			{
				dFrom = fDefaultStartValue;
			}

			var dTo = To;
			if(double.IsNaN(dTo))
			{
				dTo = fDefaultEndValue;
			}

			// Passes the change (To − From) rather than To itself. Duration must hold a concrete
			// TimeSpan, because Duration.TimeSpan throws for Automatic or Forever.
			var dCurrent = Equation(clock.CurrentTime.Value.TotalSeconds, dFrom, (dTo - dFrom), Duration.TimeSpan.TotalSeconds);

			if(ValueUpdatingCallback != null)
			{
				ValueUpdatingCallback(this, dCurrent);
			}

			return dCurrent;
		}

		#region Freezable
		protected override Freezable CreateInstanceCore()
		{
			return new CustomDoubleAnimation();
		}
		#endregion

		public static readonly DependencyProperty EquationProperty = DependencyPropertyUtility.Register<Func<double, double, double, double, double>, CustomDoubleAnimation>("Equation", LinearEquation);
		/// <summary>
		/// Linear interpolation: with From 0, To 10 and a 4 s duration, at 1 s it returns 10 × 1 /
		/// 4 + 0 = 2.5.
		/// </summary>
		public static double LinearEquation(double fCurrentTime, double fFrom, double fBy, double fDuration)
		{
			return (fBy * fCurrentTime / fDuration) + fFrom;
		}
		public Func<double, double, double, double, double> Equation
		{
			get { return (Func<double, double, double, double, double>) GetValue(EquationProperty); }
			set { SetValue(EquationProperty, value); }
		}

		public static readonly DependencyProperty ValueUpdatingCallbackProperty = DependencyPropertyUtility.Register<Action<CustomDoubleAnimation, double>, CustomDoubleAnimation>("ValueUpdatingCallback");
		public Action<CustomDoubleAnimation, double> ValueUpdatingCallback
		{
			get { return (Action<CustomDoubleAnimation, double>) GetValue(ValueUpdatingCallbackProperty); }
			set { SetValue(ValueUpdatingCallbackProperty, value); }
		}

		/// <summary>
		/// Defaults to NaN so that an unset From or To is detected in GetCurrentValueCore.
		/// </summary>
		public static readonly DependencyProperty FromProperty = DependencyPropertyUtility.Register<double, CustomDoubleAnimation>("From", double.NaN);
		public double From
		{
			get { return (double) GetValue(FromProperty); }
			set { SetValue(FromProperty, value); }
		}

		public static readonly DependencyProperty ToProperty = DependencyPropertyUtility.Register<double, CustomDoubleAnimation>("To", double.NaN);
		public double To
		{
			get { return (double) GetValue(ToProperty); }
			set { SetValue(ToProperty, value); }
		}
	}
}
