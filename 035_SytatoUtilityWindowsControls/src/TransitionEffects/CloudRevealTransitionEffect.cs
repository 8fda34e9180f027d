/*
 * Cloud reveal transition that only supplies its own shader, inheriting the cloud texture and seed
 * from CloudyTransitionEffect.
 */
using System;
using System.Windows.Media.Effects;
using Sytato.Utility.Windows.Controls;

namespace Sytato.Utility.Windows.Controls.TransitionEffects
{
	public class CloudRevealTransitionEffect : CloudyTransitionEffect
	{
		public CloudRevealTransitionEffect()
		{
			PixelShader = new PixelShader { UriSource = new Uri("pack://application:,,,/Sytato.Utility.Windows.Controls;component/TransitionEffects/CloudRevealTransitionEffect.ps") };
		}
	}
}
