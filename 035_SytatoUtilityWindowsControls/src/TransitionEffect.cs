/*
 * Base pixel-shader effect for content transitions. The new content is bound to sampler 0 as Input
 * and a snapshot of the old content to sampler 1 as OldImage. Progress goes to constant register
 * 0, which each subclass's shader uses to blend between the two.
 */
using System;
using System.Windows;
using Sytato.Utility;
using Sytato.Utility.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Sytato.Utility.Windows.Controls
{
	public abstract class TransitionEffect : ShaderEffect
	{
		/// <summary>
		/// Pushes each property's current value to the shader right away. The constant and sampler
		/// callbacks fire only when a value changes, so defaults would otherwise never reach the
		/// GPU.
		/// </summary>
		internal TransitionEffect()
		{
			UpdateShaderValue(InputProperty);
			UpdateShaderValue(OldImageProperty);
			UpdateShaderValue(ProgressProperty);
		}

		public Brush Input
		{
			get { return (Brush)GetValue(InputProperty); }
			set { SetValue(InputProperty, value); }
		}

		public Brush OldImage
		{
			get { return (Brush)GetValue(OldImageProperty); }
			set { SetValue(OldImageProperty, value); }
		}

		public double Progress
		{
			get { return (double)GetValue(ProgressProperty); }
			set { SetValue(ProgressProperty, value); }
		}

		public static readonly DependencyProperty InputProperty = RegisterPixelShaderSamplerProperty("Input", typeof(TransitionEffect), 0, SamplingMode.NearestNeighbor);

		public static readonly DependencyProperty OldImageProperty = RegisterPixelShaderSamplerProperty("OldImage", typeof(TransitionEffect), 1, SamplingMode.NearestNeighbor);

		/// <summary>
		/// Defaults to 1.0, the value TransitionElement writes when a transition finishes, so an
		/// idle effect shows only the new content.
		/// </summary>
		public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register("Progress", typeof(double), typeof(TransitionEffect), new UIPropertyMetadata(1.0, PixelShaderConstantCallback(0)));
	}
}
