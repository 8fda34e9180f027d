/*
 * Animates a GridLength by running a pluggable easing function over its numeric value and
 * rebuilding the GridLength with the start's unit type. From and To default to a double.MinValue
 * sentinel, which defers to the start and end values supplied by the animation system. An optional
 * callback receives each computed length.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Sytato.Utility.Windows.Animations
{
	public class CustomGridLengthAnimation : ObjectAnimationBase
	{
		protected override object GetCurrentValueCore(object objDefaultStartValue, object objDefaultEndValue, AnimationClock clock)
		{
			var gridLengthFrom = From;
			if(gridLengthFrom.Value == double.MinValue)
			{
				gridLengthFrom = (GridLength) objDefaultStartValue;
			}

			var gridLengthTo = To;
			if(gridLengthTo.Value == double.MinValue)
			{
				gridLengthTo = (GridLength) objDefaultEndValue;
			}

			// Both ends must use the same unit and the start must not be Auto, because only the
			// numeric value is interpolated and the From unit is reused for the result.
			Verify.IsTrue(gridLengthFrom.GridUnitType == gridLengthTo.GridUnitType);
			Verify.IsFalse(gridLengthFrom.IsAuto);

			// For From 100 px, To 300 px, a 2 s duration and linear timing, at 0.5 s the value is
			// 200 × 0.5 / 2 + 100 = 150, giving GridLength(150, Pixel).
			var dCurrent = Equation(clock.CurrentTime.Value.TotalSeconds, gridLengthFrom.Value, gridLengthTo.Value - gridLengthFrom.Value, Duration.TimeSpan.TotalSeconds);
			var gridLength = new GridLength(dCurrent, gridLengthFrom.GridUnitType);

			if(ValueUpdatingCallback != null)
			{
				ValueUpdatingCallback(this, gridLength);
			}

			return gridLength;
		}

		#region Freezable
		protected override Freezable CreateInstanceCore()
		{
			return new CustomGridLengthAnimation();
		}
		#endregion

		public static readonly DependencyProperty EquationProperty = DependencyPropertyUtility.Register<Func<double, double, double, double, double>, CustomGridLengthAnimation>("Equation", LinearEquation);
		public static double LinearEquation(double fCurrentTime, double fFrom, double fBy, double fDuration)
		{
			return fBy * fCurrentTime / fDuration + fFrom;
		}
		public Func<double, double, double, double, double> Equation
		{
			get { return (Func<double, double, double, double, double>) GetValue(EquationProperty); }
			set { SetValue(EquationProperty, value); }
		}

		public static readonly DependencyProperty ValueUpdatingCallbackProperty = DependencyPropertyUtility.Register<Action<CustomGridLengthAnimation, GridLength>, CustomGridLengthAnimation>("ValueUpdatingCallback");
		public Action<CustomGridLengthAnimation, GridLength> ValueUpdatingCallback
		{
			get { return (Action<CustomGridLengthAnimation, GridLength>) GetValue(ValueUpdatingCallbackProperty); }
			set { SetValue(ValueUpdatingCallbackProperty, value); }
		}

		/// <summary>
		/// double.MinValue marks an unset From or To, so a length that really has that value would
		/// also be treated as unset.
		/// </summary>
		public static readonly DependencyProperty FromProperty = DependencyPropertyUtility.Register<GridLength, CustomGridLengthAnimation>("From", new GridLength(double.MinValue));
		public GridLength From
		{
			get { return (GridLength) GetValue(FromProperty); }
			set { SetValue(FromProperty, value); }
		}

		public static readonly DependencyProperty ToProperty = DependencyPropertyUtility.Register<GridLength, CustomGridLengthAnimation>("To", new GridLength(double.MinValue));
		public GridLength To
		{
			get { return (GridLength) GetValue(ToProperty); }
			set { SetValue(ToProperty, value); }
		}
	}
}
