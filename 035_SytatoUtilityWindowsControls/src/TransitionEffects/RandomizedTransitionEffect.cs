/*
 * Base for transitions whose shader takes a seed value. The seed is pushed to the shader on
 * construction so its default reaches the GPU.
 */
using System.Windows.Media.Effects;

namespace Sytato.Utility.Windows.Controls.TransitionEffects
{
	public abstract class RandomizedTransitionEffect : TransitionEffect
	{
		internal RandomizedTransitionEffect()
		{
			UpdateShaderValue(RandomSeedProperty);
		}

		protected double RandomSeed
		{
			get { return (double)GetValue(RandomSeedProperty); }
			set { SetValue(RandomSeedProperty, value); }
		}

		/// <summary>
		/// Constant register 1, default 0.0. Progress keeps register 0.
		/// </summary>
		protected static readonly System.Windows.DependencyProperty RandomSeedProperty = System.Windows.DependencyProperty.Register("RandomSeed", typeof(double), typeof(RandomizedTransitionEffect), new System.Windows.UIPropertyMetadata(0.0, System.Windows.Media.Effects.ShaderEffect.PixelShaderConstantCallback(1)));
	}
}
