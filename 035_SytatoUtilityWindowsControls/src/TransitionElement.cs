/*
 * Element that hosts one ContentControl child and animates content changes with a pixel-shader
 * transition. When Content changes, the current child is rendered to a frozen bitmap brush, which
 * becomes the effect's OldImage. Progress is then reset to 0 and the new content is assigned.
 * After the child's next layout pass, a per-frame Rendering handler eases Progress from 0 to 1
 * over Duration and then unhooks itself. TransitionKind picks which effect instance is placed on
 * the child. ContentTemplate and ContainerTemplate are forwarded to the child as-is.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Animations;
using Sytato.Utility.Windows.Controls.TransitionEffects;

namespace Sytato.Utility.Windows.Controls
{
	public class TransitionElement : FrameworkElement
	{
		private void ContainerTemplatePropertyChanged(ControlTemplate oldValue, ControlTemplate newValue)
		{
			m_child.Template = newValue;
		}

		private void ContentTemplatePropertyChanged(DataTemplate oldValue, DataTemplate newValue)
		{
			m_child.ContentTemplate = newValue;
		}

		/// <summary>
		/// Builds a fresh effect instance on each change and hands it the latest snapshot so a
		/// switch mid-use keeps the old image. A null effect means content swaps instantly.
		/// </summary>
		private void TransitionKindPropertyChanged(TransitionEffectKind oldValue, TransitionEffectKind newValue)
		{
			m_transition = GetEffectFromKind(newValue);
			if (m_transition != null)
			{
				m_transition.OldImage = m_oldImage;
			}
			m_child.Effect = m_transition;
		}

		/// <summary>
		/// Returns null for None and for any kind not listed here.
		/// </summary>
		private static TransitionEffect GetEffectFromKind(TransitionEffectKind kind)
		{
			switch (kind)
			{
				case TransitionEffectKind.CircleReveal:
					return new CircleRevealTransitionEffect();	

				case TransitionEffectKind.CloudReveal:
					return new CloudRevealTransitionEffect();

				case TransitionEffectKind.Fade:
					return new FadeTransitionEffect();

				case TransitionEffectKind.LineReveal:
					return new LineRevealTransitionEffect();

				case TransitionEffectKind.SlideIn:
					return new SlideInTransitionEffect();
				case TransitionEffectKind.SlideRight:
					return new SlideInTransitionEffect(SlideInTransitionEffect.SlideDirections.Right);
				case TransitionEffectKind.SlideLeft:
					return new SlideInTransitionEffect(SlideInTransitionEffect.SlideDirections.Left);
				case TransitionEffectKind.SlideTop:
					return new SlideInTransitionEffect(SlideInTransitionEffect.SlideDirections.Top);
				case TransitionEffectKind.SlideBottom:
					return new SlideInTransitionEffect(SlideInTransitionEffect.SlideDirections.Bottom);

				case TransitionEffectKind.Water:
					return new WaterTransitionEffect();
			}

			return null;
		}
		/// <summary>
		/// Runs once per content change. Waiting for layout ensures the new content is measured and
		/// rendered before animating. The handler removes itself so later layout passes do not
		/// restart the transition.
		/// </summary>
		private void ChildLayoutUpdated(object sender, EventArgs e)
		{
			if (m_transition != null)
			{
				StartAnimating();
			}

			m_child.LayoutUpdated -= ChildLayoutUpdated;
		}

		/// <summary>
		/// The flag prevents subscribing to Rendering twice while an animation is running.
		/// </summary>
		private void StartAnimating()
		{
			if (!m_bAnimating)
			{
				m_bAnimating = true;
				m_nStartTickCount = Environment.TickCount;
				CompositionTarget.Rendering += CompositionTarget_Rendering;
			}
		}

		private void StopAnimating()
		{
			CompositionTarget.Rendering -= CompositionTarget_Rendering;
			m_bAnimating = false;
		}
		/// <summary>
		/// Called every frame while animating and turns elapsed milliseconds into Progress.
		/// </summary>
		private void CompositionTarget_Rendering(object sender, EventArgs e)
		{
			const int c_nTicksPerSecond = 1000;

			var nNow = Environment.TickCount;
			// If no start time was recorded, elapsed is 0.
			var nDeltaTicks = nNow - (m_nStartTickCount ?? nNow);

			var nSeconds = nDeltaTicks/(double) c_nTicksPerSecond;
			var nDuration = Duration.TimeSpan.TotalSeconds;

			// For example, with the default 1 s Duration, 400 ticks gives 0.4 s, so Progress gets
			// an eased value. At 1200 ticks Progress is set to exactly 1 and the handler is
			// removed.
			if (nSeconds < nDuration)
			{
				m_transition.Progress = PennerDoubleAnimation.QuadEaseInOut(nSeconds, 0, 1, nDuration);
			}
			else
			{
				m_transition.Progress = 1;
				StopAnimating();
			}
		}

		public static readonly DependencyProperty ContentProperty = DependencyPropertyUtility.Register<object, TransitionElement>("Content", null, FrameworkPropertyMetadataOptions.AffectsMeasure, x => x.ContentPropertyChanged);

		/// <summary>
		/// Any running animation is stopped first, so the snapshot and Progress reset start from a
		/// clean state.
		/// </summary>
		private void ContentPropertyChanged(object oldValue, object newValue)
		{
			StopAnimating();
			if (m_child.Content != null)
			{
				// The child is snapshotted at its current pixel size, so the old image lines up
				// with the new content in the shader.
				var renderBitmap = RenderTargetBitmapUtility.Create((int)m_child.ActualWidth, (int)m_child.ActualHeight);
				renderBitmap.Render(m_child);
				m_oldImage = new ImageBrush(renderBitmap).Frozen<ImageBrush>();
				if (m_transition != null)
				{
					m_transition.Progress = 0;
					m_transition.OldImage = m_oldImage;
				}
			}
			else if (m_transition != null && AllowTransitionFromNullContent)
			{
				// With no old content but transitions from null allowed, the new content is
				// revealed over no image at all.
				m_transition.Progress = 0;
				m_transition.OldImage = null;
			}
			else if (m_transition != null)
			{
				// With no old content and the option off, Progress is set to the end state and the
				// content is swapped without animating. Any pending layout hook is also removed.
				m_transition.Progress = 1;
				m_child.LayoutUpdated -= ChildLayoutUpdated;
				m_child.Content = newValue;
				return;
			}
			
			m_child.Content = newValue;

			// Hooked after the content swap so the next layout pass of the new content starts the
			// animation.
			m_child.LayoutUpdated += ChildLayoutUpdated;
		}

		public static readonly DependencyProperty ContentTemplateProperty = DependencyPropertyUtility.Register<DataTemplate, TransitionElement>("ContentTemplate", null, FrameworkPropertyMetadataOptions.AffectsMeasure, x => x.ContentTemplatePropertyChanged);

		public static readonly DependencyProperty ContainerTemplateProperty = DependencyPropertyUtility.Register<ControlTemplate, TransitionElement>("ContainerTemplate", null, FrameworkPropertyMetadataOptions.AffectsMeasure, x => x.ContainerTemplatePropertyChanged);

		public TransitionElement()
		{
			m_child = new ContentControl();

			AddVisualChild(m_child);
			AddLogicalChild(m_child);
		}

		protected override Visual GetVisualChild(int index)
		{
			return m_child;
		}

		protected override int VisualChildrenCount { get { return 1; } }

		protected override IEnumerator LogicalChildren
		{
			get
			{
				return m_child.Enumerate().GetEnumerator();
			}
		}
		/// <summary>
		/// An infinite dimension sets the child to NaN so it sizes to its content. A finite one
		/// forces the child to fill exactly the available space.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			var size = availableSize;
			m_child.Height = double.IsInfinity(size.Height) ? double.NaN : size.Height;
			m_child.Width = double.IsInfinity(size.Width) ? double.NaN : size.Width;
			m_child.Measure(availableSize);
			return m_child.DesiredSize;
		}

		/// <summary>
		/// The child is placed at the origin with its desired size, and its rendered size is
		/// reported back.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			m_child.Arrange(new Rect(m_child.DesiredSize));
			return m_child.RenderSize;
		}

		public static DependencyProperty TransitionKindProperty = DependencyPropertyUtility.Register<TransitionEffectKind, TransitionElement>("TransitionKind", TransitionEffectKind.None, FrameworkPropertyMetadataOptions.AffectsMeasure, x => x.TransitionKindPropertyChanged);

		public static readonly DependencyProperty DurationProperty = DependencyPropertyUtility.Register<Duration, TransitionElement>("Duration", new Duration(TimeSpan.FromSeconds(1)));

		public static readonly DependencyProperty AllowTransitionFromNullContentProperty = DependencyPropertyUtility.Register<bool, TransitionElement>("AllowTransitionFromNullContent", false);

		/// <summary>
		/// Clipping is on by default, so the effect's output is kept within the element's bounds.
		/// </summary>
		static TransitionElement()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TransitionElement), new FrameworkPropertyMetadata(typeof(TransitionElement)));
			ClipToBoundsProperty.OverrideMetadata(typeof(TransitionElement), new FrameworkPropertyMetadata(true));
		}

		public object Content
		{
			get { return GetValue(ContentProperty); }
			set { SetValue(ContentProperty, value); }
		}

		public DataTemplate ContentTemplate
		{
			get { return (DataTemplate)GetValue(ContentTemplateProperty); }
			set { SetValue(ContentTemplateProperty, value); }
		}

		public ControlTemplate ContainerTemplate
		{
			get { return (ControlTemplate)GetValue(ContainerTemplateProperty); }
			set { SetValue(ContainerTemplateProperty, value); }
		}

		public TransitionEffectKind TransitionKind
		{
			get { return (TransitionEffectKind)GetValue(TransitionKindProperty); }
			set { SetValue(TransitionKindProperty, value); }
		}

		public Duration Duration
		{
			get { return (Duration)GetValue(DurationProperty); }
			set { SetValue(DurationProperty, value); }
		}

		public bool AllowTransitionFromNullContent
		{
			get { return (bool)GetValue(AllowTransitionFromNullContentProperty); }
			set { SetValue(AllowTransitionFromNullContentProperty, value); }
		}

		private readonly ContentControl m_child;
	    /// <summary>
	    /// Null until the first animation starts, so the elapsed time is treated as zero.
	    /// </summary>
	    private int? m_nStartTickCount;
	    private bool m_bAnimating;
	    private TransitionEffect m_transition;
	    private Brush m_oldImage;
	}
}
