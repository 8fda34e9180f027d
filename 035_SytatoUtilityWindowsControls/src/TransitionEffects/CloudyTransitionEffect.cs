/*
 * Base for transitions that sample a cloud texture. It loads the clouds image from the assembly's
 * resources into sampler 2 and also inherits a random-seed constant from
 * RandomizedTransitionEffect.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using Sytato.Utility.Windows.Controls;

namespace Sytato.Utility.Windows.Controls.TransitionEffects
{
	public abstract class CloudyTransitionEffect : RandomizedTransitionEffect
	{
		internal CloudyTransitionEffect()
		{
			CloudImage = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/Sytato.Utility.Windows.Controls;component/TransitionEffects/Images/clouds.png")));
			UpdateShaderValue(CloudImageProperty);
		}

		protected Brush CloudImage
		{
			get { return (Brush)GetValue(CloudImageProperty); }
			set { SetValue(CloudImageProperty, value); }
		}

		/// <summary>
		/// Sampler 2 follows Input (0) and OldImage (1). It uses bilinear sampling, unlike the
		/// nearest-neighbour base samplers.
		/// </summary>
		protected static readonly DependencyProperty CloudImageProperty = RegisterPixelShaderSamplerProperty("CloudImage", typeof(CloudyTransitionEffect), 2, SamplingMode.Bilinear);
	}
}
