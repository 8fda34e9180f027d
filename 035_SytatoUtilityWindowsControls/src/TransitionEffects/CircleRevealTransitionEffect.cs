/*
 * Circle reveal transition. Loads its compiled shader from the control assembly's resources and
 * adds a FuzzyAmount constant on top of the base Input, OldImage and Progress values.
 */
using System;
using System.Windows;
using System.Windows.Media.Effects;
using Sytato.Utility.Windows.Controls;

namespace Sytato.Utility.Windows.Controls.TransitionEffects
{
	public class CircleRevealTransitionEffect : TransitionEffect
	{
		public CircleRevealTransitionEffect()
		{
			PixelShader = new PixelShader { UriSource = new Uri("pack://application:,,,/Sytato.Utility.Windows.Controls;component/TransitionEffects/CircleRevealTransitionEffect.ps") };
			UpdateShaderValue(FuzzyAmountProperty);
		}

		public double FuzzyAmount
		{
			get { return (double)GetValue(FuzzyAmountProperty); }
			set { SetValue(FuzzyAmountProperty, value); }
		}

		/// <summary>
		/// Bound to constant register 1, since register 0 already holds Progress. Defaults to 0.5
		/// and is pushed to the shader in the constructor.
		/// </summary>
		public static readonly DependencyProperty FuzzyAmountProperty = DependencyProperty.Register("FuzzyAmount", typeof(double), typeof(CircleRevealTransitionEffect), new UIPropertyMetadata(0.5, PixelShaderConstantCallback(1)));
	}
}
