/*
 * Links a WPF Slider to an AudioVideoPlayerView through the attached VideoViewModel property, so
 * the slider value and the model's MediaPosition follow each other. Setting the property stores a
 * per-slider MediaPlayerSliderInfo and hooks model and slider events, and clearing it unhooks
 * them. Model position changes reach the slider under a guard flag. Slider changes go back to the
 * model through a delayed call. A left-button press pauses playback and makes the value follow the
 * pointer until release, and playback resumes if it was running before.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sytato.DigitalLibrary.Resources.Media.Display;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Resources.Media
{
    public static class AudioVideoPlayerViewSliderUtility
    {
        /// <summary>
        /// Per-slider state kept in a private attached property, because every handler here is
        /// static and must read the state back from the sender.
        /// </summary>
        class MediaPlayerSliderInfo
        {
            public AudioVideoPlayerView Model { get; set; }
            /// <summary>
            /// Stored so that the same lambda, which captures the slider, can later be removed from
            /// the old model.
            /// </summary>
            public PropertyChangedEventHandler ModelTicksChanged { get; set; }
            public DispatcherCaller CallerSetScrubValue { get; set; }
            public bool WasPlaying { get; set; }
            /// <summary>
            /// True while the slider is being set from the model, so Slider_ValueChanged does not
            /// send the value back.
            /// </summary>
            public bool IsUpdatingSliderFromModel { get; set; }
            /// <summary>
            /// True from a slider change until its delayed write runs, so model updates cannot
            /// overwrite the slider during that time.
            /// </summary>
            public bool IsUpdatingModelFromSlider { get; set; }
        }

        /// <summary>
        /// Setting this on a Slider wires it to a player model; changing or clearing it runs
        /// VideoViewModelSliderUtility_VideoViewModelChanged.
        /// </summary>
        public static readonly DependencyProperty VideoViewModelProperty =
            DependencyPropertyUtility.RegisterAttached<AudioVideoPlayerView, Slider>(
                typeof (AudioVideoPlayerViewSliderUtility),
                "VideoViewModel",
                default(AudioVideoPlayerView),
                VideoViewModelSliderUtility_VideoViewModelChanged);

        public static AudioVideoPlayerView GetVideoViewModel(DependencyObject d)
        {
            return (AudioVideoPlayerView)d.GetValue(VideoViewModelProperty);
        }

        public static void SetVideoViewModel(DependencyObject d, AudioVideoPlayerView value)
        {
            d.SetValue(VideoViewModelProperty, value);
        }

        /// <summary>
        /// Only Left and Right are used: they are taken off the slider width when the mouse X is
        /// mapped to a value.
        /// </summary>
        public static readonly DependencyProperty ScrubbingMarginProperty =
            DependencyPropertyUtility.RegisterAttached<Thickness, Slider>(
                typeof(AudioVideoPlayerViewSliderUtility),
                "ScrubbingMargin",
                new Thickness(0d));

        public static Thickness GetScrubbingMargin(DependencyObject d)
        {
            return (Thickness)d.GetValue(ScrubbingMarginProperty);
        }

        public static void SetScrubbingMargin(DependencyObject d, Thickness value)
        {
            d.SetValue(ScrubbingMarginProperty, value);
        }
        
        private static readonly DependencyProperty MediaPlayerSliderInfoProperty =
            DependencyPropertyUtility.RegisterAttached<MediaPlayerSliderInfo, Slider>(
                typeof(AudioVideoPlayerViewSliderUtility),
                "MediaPlayerSliderInfo",
                default(MediaPlayerSliderInfo));
        
        private static void VideoViewModelSliderUtility_VideoViewModelChanged(Slider slider, AudioVideoPlayerView modelOld, AudioVideoPlayerView modelNew)
        {
            if (modelOld != null)
            {
                // Info is read before it is cleared because its stored handler is needed to
                // unsubscribe from the old model.
                var info = GetMediaPlayerSliderInfo(slider);
                SetMediaPlayerSliderInfo(slider, null);
                modelOld.PropertyChanged -= info.ModelTicksChanged;

                slider.ValueChanged -= Slider_ValueChanged;
                slider.PreviewMouseLeftButtonDown -= Slider_PreviewMouseLeftButtonDown;
                slider.PreviewMouseLeftButtonUp -= Slider_PreviewMouseLeftButtonUp;
            }
            if (modelNew != null)
            {
                var info = new MediaPlayerSliderInfo();
                SetMediaPlayerSliderInfo(slider, info);

                info.Model = modelNew;
                var onModelTicksChanged = new PropertyChangedEventHandler((sender, e) => VideoViewModel_PropertyChanged(slider, e));
                info.ModelTicksChanged = onModelTicksChanged;
                modelNew.PropertyChanged += onModelTicksChanged;
                // Runs before ValueChanged is hooked, so this first sync does not queue a write
                // back to the model.
                UpdateSliderValue(slider);

                slider.ValueChanged += Slider_ValueChanged;
                slider.PreviewMouseLeftButtonDown += Slider_PreviewMouseLeftButtonDown;
                slider.PreviewMouseLeftButtonUp += Slider_PreviewMouseLeftButtonUp;
            }
        }

        private static void VideoViewModel_PropertyChanged(Slider slider, PropertyChangedEventArgs argsVideoViewModel)
        {
            if (NotifyPropertyChangedUtility.HasChanged(argsVideoViewModel, AudioVideoPlayerView.MediaPositionProperty))
            {
                UpdateSliderValue(slider);
            }
        }

        private static void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var slider = ((Slider)sender);
            var info = GetMediaPlayerSliderInfo(slider);
            // Skips values that come from the model, and any change while Maximum is exactly 10;
            // the new value is truncated to a long.
            if (!info.IsUpdatingSliderFromModel && slider.Maximum != 10d)
            {
                SetScrubValue(info, (long)e.NewValue);
            }
        }
        
        private static void Slider_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var slider = ((Slider) sender);
            var info = GetMediaPlayerSliderInfo(slider);
            var model = info.Model;

            // Capture keeps MouseMove and the button release going to the slider while the pointer
            // is outside it.
            slider.CaptureMouse();
            slider.MouseMove += Slider_MouseMove;
            // Moves the value to the click point at once, which raises ValueChanged and so starts
            // a scrub.
            UpdateSliderPosition(slider);

            info.WasPlaying = model.IsPlaying;
            if (info.WasPlaying)
            {
                model.Pause();
            }

            e.Handled = true;
        }

        private static void Slider_MouseMove(object sender, MouseEventArgs e)
        {
            UpdateSliderPosition((Slider) sender);
            e.Handled = true;
        }

        private static void Slider_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var slider = (Slider)sender;
            var info = GetMediaPlayerSliderInfo(slider);

            // Undoes what mouse-down set up, and resumes playback only if it was running when the
            // press began.
            slider.MouseMove -= Slider_MouseMove;
            Mouse.Capture(null);

            if (info.WasPlaying)
            {
                info.Model.Play();
            }

            e.Handled = true;
        }

        private static void UpdateSliderPosition(Slider slider)
        {
            var info = GetMediaPlayerSliderInfo(slider);

            var scrubbingMargin = GetScrubbingMargin(slider);
            // Maps the pointer X inside the track, which is the width minus both margins, to a
            // fraction of Maximum. Example: ActualWidth 220, margins 10 and 10, X 110, Maximum
            // 1000 gives (110-10)/200*1000 = 500. A point outside the track gives a value below 0
            // or above Maximum, and the Slider coerces it into its range.
            var pctPosition =
                (Mouse.GetPosition(slider).X - scrubbingMargin.Left) / (slider.ActualWidth - scrubbingMargin.Left - scrubbingMargin.Right)
                *
                slider.Maximum;

            slider.Value = (long)pctPosition;
        }

        private static void UpdateSliderValue(Slider slider)
        {
            var info = GetMediaPlayerSliderInfo(slider);
            // While a slider write is pending, model updates are ignored so the thumb does not
            // jump back to the old position.
            if (!info.IsUpdatingModelFromSlider)
            {
                info.IsUpdatingSliderFromModel = true;
                slider.Value = info.Model.MediaPosition;
                info.IsUpdatingSliderFromModel = false;
            }
        }

        private static void SetScrubValue(MediaPlayerSliderInfo info, long nNewTicks)
        {
            // Each new value cancels the pending caller and queues a new one with a 50 ms delay,
            // so a value still waiting is replaced by the newer one. The callback clears the flag
            // and the stored caller.
            info.IsUpdatingModelFromSlider = true;
            if (info.CallerSetScrubValue != null)
            {
                info.CallerSetScrubValue.Cancel();
            }
            info.CallerSetScrubValue = new DispatcherCaller(TimeSpan.FromMilliseconds(50),
                                                            () =>
                                                                 {
                                                                     info.Model.MediaPosition = nNewTicks;
                                                                     info.IsUpdatingModelFromSlider = false;
                                                                     info.CallerSetScrubValue = null;
                                                                 });
            info.CallerSetScrubValue.CallSoon();
        }

        private static MediaPlayerSliderInfo GetMediaPlayerSliderInfo(DependencyObject dependencyObject)
        {
            return (MediaPlayerSliderInfo)dependencyObject.GetValue(MediaPlayerSliderInfoProperty);
        }

        private static void SetMediaPlayerSliderInfo(DependencyObject dependencyObject, MediaPlayerSliderInfo value)
        {
            dependencyObject.SetValue(MediaPlayerSliderInfoProperty, value);
        }
    }
}
