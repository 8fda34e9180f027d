using System;
using System.Windows.Media.Effects;
using Sytato.Utility.Windows.Controls;

namespace Sytato.Utility.Windows.Controls.TransitionEffects
{
	/// <summary>
	/// Reveals the new image line by line; its pixel shader is this part's LineRevealTransitionEffect.ps, as for the
	/// other transition effects.
	/// </summary>
	public class LineRevealTransitionEffect : TransitionEffect
	{
		public LineRevealTransitionEffect()
		{
			PixelShader = new PixelShader { UriSource = new Uri("pack://application:,,,/Sytato.Utility.Windows.Controls;component/TransitionEffects/LineRevealTransitionEffect.ps") };
		}
	}
}
