/*
 * Fade transition that only loads its shader, using just the base Input, OldImage and Progress
 * values.
 */
using System;
using System.Windows.Media.Effects;
using Sytato.Utility.Windows.Controls;

namespace Sytato.Utility.Windows.Controls.TransitionEffects
{
	public class FadeTransitionEffect : TransitionEffect
	{
		public FadeTransitionEffect()
		{
			PixelShader = new PixelShader { UriSource = new Uri("pack://application:,,,/Sytato.Utility.Windows.Controls;component/TransitionEffects/FadeTransitionEffect.ps") };
		}
	}
}
