/*
 * Water transition that combines its own shader with a random-seed constant and a cloud texture.
 * It declares and registers both on its own type rather than deriving from CloudyTransitionEffect.
 * Both values are pushed to the shader in the constructor so their defaults reach the GPU.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using Sytato.Utility.Windows.Controls;

namespace Sytato.Utility.Windows.Controls.TransitionEffects
{
	public class WaterTransitionEffect : TransitionEffect
	{
		public WaterTransitionEffect()
		{
			PixelShader = new PixelShader { UriSource = new Uri("pack://application:,,,/Sytato.Utility.Windows.Controls;component/TransitionEffects/WaterTransitionEffect.ps") };
			// The seed sits in constant register 1, default 0.0, while Progress keeps register 0.
			UpdateShaderValue(RandomSeedProperty);

			CloudImage = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/Sytato.Utility.Windows.Controls;component/TransitionEffects/Images/clouds.png")));
			UpdateShaderValue(CloudImageProperty);
		}

		protected double RandomSeed
		{
			get { return (double)GetValue(RandomSeedProperty); }
			set { SetValue(RandomSeedProperty, value); }
		}

		protected Brush CloudImage
		{
			get { return (Brush)GetValue(CloudImageProperty); }
			set { SetValue(CloudImageProperty, value); }
		}

		protected static readonly DependencyProperty RandomSeedProperty = DependencyProperty.Register("RandomSeed", typeof(double), typeof(WaterTransitionEffect), new UIPropertyMetadata(0.0, PixelShaderConstantCallback(1)));

		/// <summary>
		/// Sampler 2, with bilinear sampling, after the Input and OldImage samplers at 0 and 1.
		/// </summary>
		protected static readonly DependencyProperty CloudImageProperty = RegisterPixelShaderSamplerProperty("CloudImage", typeof(WaterTransitionEffect), 2, SamplingMode.Bilinear);
	}
}
