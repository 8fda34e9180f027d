/*
 * Landscape tutorial activity that turns swipes into card actions and plays pronunciation audio
 * supplied by its view model. Touches pass through a gesture detector to OnFling, which starts a
 * flip, a previous-card slide or a skip. The view model then raises property changes that
 * ViewModelPropertyChange turns into next-card slides, face updates, font changes or audio
 * playback. Every animation hides the overlay ovals and shows them again after its duration, and
 * each finished animation advances the tutorial frame. Audio is written to a temporary file and
 * played by one reused MediaPlayer; when playback completes or fails, the card is skipped and the
 * next touch leaves the activity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Media;
using Android.Views.Animations;
using Java.IO;
using Java.Lang;
using Exception = System.Exception;
using Lorvinix.Flashcards.Core;
using MvvmCross.Droid.Views;

namespace Lorvinix.Flashcards
{
    /// <summary>
    /// Listing orientation, screen size and keyboard changes means the activity handles them itself
    /// instead of being recreated, so the player and the view state survive them.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Landscape, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden)]
    public class TutorialView : MvxActivity, AudioManager.IOnAudioFocusChangeListener, GestureDetector.IOnGestureListener
    {
        /// <summary>
        /// Minimum swipe travel, in the pixel units that MotionEvent coordinates use, along one
        /// axis.
        /// </summary>
        private const int c_swipeMinDistance = 100;

        private AudioManager m_audioManager;
        /// <summary>
        /// Set when a flip starts and cleared in its AnimationEnd handler. It blocks a second flip
        /// meanwhile and lets FrontIsShowing changes update the faces mid-flip.
        /// </summary>
        private bool m_flipIsAnimating;

        //Views
        private FrameLayout m_flashcardContainer;
        private FrameLayout m_flashcardBackView;
        private FrameLayout m_flashcardFrontView;
        private FrameLayout m_nextFlashcardFrontView;
        private FrameLayout m_nextFlashcardBackView;
        private FrameLayout m_nextFlashcardContainer;
        private GestureDetectorCompat m_gestureDetector;
        private FrameLayout m_rootLayout;
        /// <summary>
        /// Set once audio completes or errors; after that, any touch-down closes the screen.
        /// </summary>
        private bool m_tutorialIsComplete;
        private Typeface m_lorvinixType;
        private MediaPlayer m_mediaPlayer;
        /// <summary>
        /// Guards PrepareMediaPlayer against re-entry until the Prepared handler gets audio focus
        /// or the player is released.
        /// </summary>
        private bool m_mediaPlayerIsPreparing;
        private TutorialViewModel m_viewModel;
        private OverlayImageView m_overlayImageView;

        /// <summary>
        /// Any gain resumes playback; a transient loss pauses the player and every other focus
        /// change stops it. All are skipped while no player exists.
        /// </summary>
        public void OnAudioFocusChange(AudioFocus focusChange)
        {
            if (focusChange == AudioFocus.Gain || focusChange == AudioFocus.GainTransient || focusChange == AudioFocus.GainTransientMayDuck)
            {
                m_mediaPlayer?.Start();
                return;
            }
            if (focusChange == AudioFocus.LossTransient || focusChange == AudioFocus.LossTransientCanDuck)
            {
                m_mediaPlayer?.Pause();
                return;
            }
            m_mediaPlayer?.Stop();
        }

        public bool OnDown(MotionEvent e)
        {
            if (m_tutorialIsComplete)
            {
               // After the tutorial ends, the first touch-down acts like the back button.
               OnBackPressed();
            }
            return true;
        }

        public bool OnFling(MotionEvent startPosition, MotionEvent endPosition, float velocityX, float velocityY)
        {         
            // Start minus end, so a positive deltaX means the finger moved left and a positive
            // deltaY means it moved up; for example, x going from 500 to 350 gives 150.
            float deltaX = startPosition.GetX() - endPosition.GetX(); 
            float deltaY = startPosition.GetY() - endPosition.GetY();
            // Horizontal checks come first, so a diagonal fling long enough on both axes flips
            // rather than changing cards. Flips are also refused while one is still running.
            if (m_viewModel.RightGestureEnabled && deltaX >= c_swipeMinDistance && !m_flipIsAnimating)
            {
                m_flipIsAnimating = true;
                FlipCardAnimation(AndroidFlipAnimation.FlipDirection.Right_Left);
                return true;
            }
            if (m_viewModel.LeftGestureEnabled && deltaX <= c_swipeMinDistance * -1 && !m_flipIsAnimating)
            {
                m_flipIsAnimating = true;
                FlipCardAnimation(AndroidFlipAnimation.FlipDirection.Left_Right);
                return true;
            }
            // A downward swipe of at least 100 px goes back a card. It is not blocked by a running
            // flip.
            if (deltaY <= c_swipeMinDistance*-1 && m_viewModel.DownGestureEnabled)
            {
                PreviousCardAnimation();
                return true;
            }
            if (deltaY >= c_swipeMinDistance && m_viewModel.UpGestureEnabled)
            {
                m_viewModel.SkipCard();
                return true;
            }
            return false;
        }

       protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Window features must be requested before SetContentView, which is why this precedes
            // the layout call.
            RequestWindowFeature(WindowFeatures.NoTitle);
            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);

            // ViewModel must be a TutorialViewModel here, because the next line dereferences the
            // cast result.
            m_viewModel = ViewModel as TutorialViewModel;
            m_viewModel.PropertyChanged += ViewModelPropertyChange;
            SetContentView(Resource.Layout.TutorialView);

            // GetViews must run after SetContentView and before any of the view fields below are
            // used.
            GetViews();

            //typeface for root layout
            Typeface robotoTypeface = Typeface.CreateFromAsset(Assets, "Aller_Rg.ttf");
            // Sets one typeface on the whole tree first; SelectFont then overrides the four card
            // text views, so this order keeps their separate font.
            m_rootLayout.SetTypefaceOfViewGroup(robotoTypeface);

            m_overlayImageView.ViewModel = m_viewModel;

            m_audioManager = (AudioManager)GetSystemService(AudioService);
            m_gestureDetector = new GestureDetectorCompat(this, this);

            m_lorvinixType = Typeface.CreateFromAsset(Assets, "SkolarLorvinix_Regular_2_9.ttf");
            SelectFont();
            // Both containers start showing the face that matches FrontIsShowing.
            UpdateFlashcardViews();
            UpdateNextCardViews();
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Sensor landscape lets either landscape direction be used, following the device
            // sensor.
            RequestedOrientation = ScreenOrientation.SensorLandscape;
        }

        protected override void OnStop()
        {
            base.OnStop();
            if (m_mediaPlayer != null)
            {
                // The player is released whenever the activity stops, and a later audio change
                // builds a new one.
                m_mediaPlayer.Release();
                m_mediaPlayer = null;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            System.GC.Collect();
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            //call the gesture detector first
            m_gestureDetector.OnTouchEvent(e);
            // Every touch is reported as consumed, whatever the detector decides.
            return true;
        }

        private void PreviousCardAnimation()
        {
            // The view model is forced to the front face before the next-card container is
            // refreshed, so the incoming card slides in front side up; only then does the view
            // model move back a card.
            m_viewModel.FrontIsShowing = true;
            UpdateNextCardViews();
            m_viewModel.PreviousCard();

            AndroidNextCardAnimation animation = new AndroidNextCardAnimation(true, true);
            // The main card's faces are updated only when the slide ends, while the sliding
            // container still covers them.
            animation.AnimationEnd += delegate
            {
                UpdateFlashcardViews();
                m_nextFlashcardContainer.Visibility = ViewStates.Gone;
                m_viewModel.SetUpNextTutorialFrame();
            };
            m_nextFlashcardContainer.Visibility = ViewStates.Visible;
            ResetOverlay(animation.Duration);
            m_nextFlashcardContainer.StartAnimation(animation);
        }

        private void NextCardAnimation()
        {
            AndroidNextCardAnimation animation = new AndroidNextCardAnimation(true);
            animation.AnimationEnd += delegate
            {
                m_nextFlashcardContainer.Visibility = ViewStates.Gone;
                m_viewModel.SetUpNextTutorialFrame();
            };
            m_nextFlashcardContainer.Visibility = ViewStates.Visible;
            ResetOverlay(animation.Duration);
            m_nextFlashcardContainer.StartAnimation(animation);
            // Unlike the previous-card slide, the main card's faces are updated straight away,
            // after the slide has started.
            UpdateFlashcardViews();
        }

        private void FlipCardAnimation(AndroidFlipAnimation.FlipDirection flipDirection)
        {
            // The display width is passed along with the view model and direction.
            AndroidFlipAnimation animation = new AndroidFlipAnimation(m_viewModel, flipDirection, WindowManager.DefaultDisplay.Width);
            animation.AnimationEnd += delegate 
            {
                // Clearing the flag here re-enables swipes, and refreshing the next-card faces
                // keeps the next slide matching the face now showing.
                m_flipIsAnimating = false;
                UpdateNextCardViews();
                m_viewModel.SetUpNextTutorialFrame();
            };
            ResetOverlay(animation.Duration);
            m_flashcardContainer.StartAnimation(animation);
        }

        /// <summary>
        /// thte overlay stops the animation when it is drawn so we want to make sure
        /// that it is hidden by the time the animation has completed
        /// </summary>
        private void ResetOverlay(long duration)
        {
            m_overlayImageView.DrawOvals = false;
            m_overlayImageView.Invalidate();
            // The Handler is created on the calling thread's looper. After the animation's
            // duration it clears the main card container's animation and shows the ovals again,
            // whichever container was animating.
            new Handler().PostDelayed(() => { m_flashcardContainer.ClearAnimation(); m_overlayImageView.DrawOvals = true; m_overlayImageView.Invalidate(); }, duration);
        }

        private void SelectFont()
        {
            // add your TextView Ids in the List
            List<TextView> lorvinixTypeFaceItems = new List<TextView>();
            lorvinixTypeFaceItems.Add(FindViewById<TextView>(Resource.Id.tutorial_front_top_text));
            lorvinixTypeFaceItems.Add(FindViewById<TextView>(Resource.Id.tutorial_back_top_text));
            lorvinixTypeFaceItems.Add(FindViewById<TextView>(Resource.Id.tutorial_next_front_top_text));
            lorvinixTypeFaceItems.Add(FindViewById<TextView>(Resource.Id.tutorial_next_back_top_text));
            foreach (var textview in lorvinixTypeFaceItems)
            {
                // All four top texts on the current and next cards, both faces, get the
                // view-model-selected typeface loaded in OnCreate.
                textview.Typeface = m_lorvinixType;
            }
        }

        private void ViewModelPropertyChange(object sender, PropertyChangedEventArgs changedArgs)
        {
            if (changedArgs.PropertyName == CardViewModel.AnimateToNextCardProperty)
            {
                // The next-card container is refreshed from the face shown before the reset, so
                // the outgoing card's visible side is what slides. The main card is then reset to
                // its front.
                UpdateNextCardViews();
                m_viewModel.FrontIsShowing = true;
                NextCardAnimation();
            }
            else if (changedArgs.PropertyName == CardViewModel.FrontIsShowingProperty && m_flipIsAnimating)
            {
                // Outside a flip, face changes are applied by the animation methods instead.
                UpdateFlashcardViews();
            }
            else if (changedArgs.PropertyName == CardViewModel.CardFontProperty)
            {
                SelectFont();
            }
            else if(changedArgs.PropertyName == CardViewModel.AudioBufferProperty)
            {
                // The audio bytes go to a temporary mp3 in the cache directory; its file
                // descriptor is what the player reads.
                var tempAudio = File.CreateTempFile("temp", ".mp3", CacheDir);
                tempAudio.DeleteOnExit();
                var fos = new FileOutputStream(tempAudio);
                fos.Write(m_viewModel.AudioBuffer);
                fos.Close();
                var fis = new FileInputStream(tempAudio);

                SetupMediaPlayer(fis.FD);
                PrepareMediaPlayer();

                // Blocks the thread that raised the property change for one second after playback
                // is started.
                System.Threading.Thread.Sleep(1000);
            }
        }

        private void UpdateFlashcardViews()
        {
            if (m_viewModel.FrontIsShowing)
            {
                m_flashcardFrontView.Visibility = ViewStates.Visible;
                m_flashcardBackView.Visibility = ViewStates.Gone;
            }
            else
            {
                m_flashcardFrontView.Visibility = ViewStates.Gone;
                m_flashcardBackView.Visibility = ViewStates.Visible;
            }
        }

        private void UpdateNextCardViews()
        {
            if (m_viewModel.FrontIsShowing)
            {
                m_nextFlashcardFrontView.Visibility = ViewStates.Visible;
                m_nextFlashcardBackView.Visibility = ViewStates.Gone;
            }
            else
            {
                m_nextFlashcardFrontView.Visibility = ViewStates.Gone;
                m_nextFlashcardBackView.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Prepares a new mediaplayer for the given audio data
        /// </summary>
        private void SetupMediaPlayer(FileDescriptor audioData)
        {
            // With no active network nothing is set up, and PrepareMediaPlayer does nothing if no
            // player was ever created.
            if (!this.HasActiveNetwork())
            {
                return;
            }

            if (m_mediaPlayer == null)
            {
                m_mediaPlayer = new MediaPlayer();
            }
            else
            {
                // An existing player is reset and reused rather than replaced.
                m_mediaPlayer.Reset();
            }
            m_mediaPlayer.SetAudioStreamType(Stream.Music);
            m_mediaPlayer.SetDataSource(audioData);
            m_mediaPlayer.SetDisplay(null);

            // Playback goes through audio focus: only a granted transient request starts the
            // player, through the Gain branch of OnAudioFocusChange, and clears the preparing
            // flag.
            m_mediaPlayer.Prepared += (sender, e) =>
            {
                var focusResult = m_audioManager.RequestAudioFocus(this, Stream.Music, AudioFocus.GainTransient);
                if (focusResult == AudioFocusRequest.Granted)
                {
                    OnAudioFocusChange(AudioFocus.GainTransient);
                    m_mediaPlayerIsPreparing = false;
                }
            };
            // Completion and error end the tutorial the same way: skip the card, release the
            // player and let the next touch-down leave.
            m_mediaPlayer.Completion += (sender, e) =>
            {
                m_viewModel.SkipCard();
                ReleaseMediaPlayer();
                m_tutorialIsComplete = true;
            };
            m_mediaPlayer.Error += (sender, e) =>
            {
                m_viewModel.SkipCard();
                ReleaseMediaPlayer();
                m_tutorialIsComplete = true;
            };
        }

        /// <summary>
        /// Prepares and begins playing a mediaplayer if there is one to prepare
        /// </summary>
        private void PrepareMediaPlayer()
        {
            if (m_mediaPlayerIsPreparing || !m_viewModel.HasPronunciation || m_mediaPlayer == null)
            {
                return;
            }
            // Prepare is synchronous, so Start runs as soon as it returns.
            m_mediaPlayerIsPreparing = true;
            m_mediaPlayer.Prepare();
            m_mediaPlayer.Start();
        }

        /// <summary>
        /// Called when you want to release the mediaplayer for immediate cleanup
        /// </summary>
        private void ReleaseMediaPlayer()
        {
            if (m_mediaPlayer != null)
            {
                m_mediaPlayer.Release();
                m_mediaPlayer = null;
            }
            // Cleared even when no player exists, so a later PrepareMediaPlayer is not blocked.
            m_mediaPlayerIsPreparing = false;
        }

        private void GetViews()
        {
            // Every id comes from the TutorialView layout, so this must run after SetContentView.
            m_rootLayout = FindViewById<FrameLayout>(Resource.Id.tutorial_frameLayout);

            //flip flashcard views
            m_flashcardContainer = FindViewById<FrameLayout>(Resource.Id.flashcardViewContainer);
            m_flashcardFrontView = FindViewById<FrameLayout>(Resource.Id.flashcardViewFront);
            m_flashcardBackView = FindViewById<FrameLayout>(Resource.Id.flashcardViewBack);

            //next flashcard views
            m_nextFlashcardContainer = FindViewById<FrameLayout>(Resource.Id.nextFlashcardViewContainer);
            m_nextFlashcardFrontView = FindViewById<FrameLayout>(Resource.Id.nextFlashcardViewFront);
            m_nextFlashcardBackView = FindViewById<FrameLayout>(Resource.Id.nextFlashcardViewBack);
            m_overlayImageView = FindViewById<OverlayImageView>(Resource.Id.tutorial_overlay_image);
        }

        /// <summary>
        /// The remaining gesture callbacks are required by the listener interface; they do nothing,
        /// and the bool ones report the event as handled.
        /// </summary>
        public void OnLongPress(MotionEvent e)
        {
        }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return true;
        }

        public void OnShowPress(MotionEvent e)
        {
        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            return true;
        }
    }
}
