/*
 * Full-screen landscape activity that shows one flashcard at a time and is driven by a
 * FlashcardViewModel through its PropertyChanged events. Touches go to a gesture detector, and
 * OnFling turns swipes into actions: horizontal swipes flip the card, a downward swipe goes back a
 * card or shakes it, and an upward swipe skips it. Two stacked containers, the current card and
 * the previous card, are swapped and animated during card changes, and every animation toggles
 * m_flashcardIsAnimating, which blocks new gestures. Pronunciation audio arrives as a byte buffer,
 * is written to a temporary mp3, and is played by one reused MediaPlayer after audio focus is
 * granted. GetViews must run before any method that touches the view fields.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;

using Android.OS;
using Android.Support.V4.View;

using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Lorvinix.Flashcards.Core;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views;

namespace Lorvinix.Flashcards
{
	[Activity(
		ScreenOrientation = ScreenOrientation.SensorLandscape,
		ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden)]
	public class FlashcardView : MvxActivity, GestureDetector.IOnGestureListener, AudioManager.IOnAudioFocusChangeListener
	{
		/// <summary>
		/// Every touch is handed to the gesture detector and always reported as consumed, so the
		/// activity itself never passes touches on.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent e)
		{
			m_gestureDetector.OnTouchEvent(e);
			return true;
		}

		protected override void OnCreate(Bundle bundle)
		{
	    	base.OnCreate(bundle);

			// Remove the Flashcards title bar
			RequestWindowFeature(WindowFeatures.NoTitle);
			
			//Remove the notification area
			Window.AddFlags(WindowManagerFlags.Fullscreen);

			// The layout must be set before GetViews, because GetViews looks up its child views by
			// id.
			SetContentView(Resource.Layout.Flashcard);

			GetViews();

			var lightFont = Typeface.CreateFromAsset(Assets, "Aller_Rg.ttf");
			AndroidTypefaceUtility.SetTypefaceOfViewGroup(m_rootLayout, lightFont);

			m_audioManager = (AudioManager)GetSystemService(Context.AudioService);

		    m_viewModel = ViewModel as FlashcardViewModel;

		    // Without a FlashcardViewModel, setup stops here, leaving the gesture detector,
		    // dialog, fonts and shake animation unset.
		    if(m_viewModel == null)
		        return;
		    
            
			m_viewModel.PropertyChanged += ViewModelPropertyChange;

			m_gestureDetector = new GestureDetectorCompat(this, this);

		    CreateProgressDialog();

			// Used to switch fonts for Hebrew and Greek cards
			m_hebrewType = Typeface.CreateFromAsset(Assets, "SBL_Hbrw.ttf");
			m_lorvinixType = Typeface.CreateFromAsset(Assets, "SkolarLorvinix_Regular_2_9.ttf");

			// Shake used for a blocked "previous" swipe: the card rotates between -2 and +2
			// degrees about its own centre, over 100 ms.
			m_cardShakeAnimation = new RotateAnimation(-2.0f, 2.0f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f);
			m_cardShakeAnimation.RepeatMode = RepeatMode.Reverse;
			m_cardShakeAnimation.Duration = 100L;
			m_cardShakeAnimation.AnimationStart += StartAnimationEventHandler;
			m_cardShakeAnimation.AnimationEnd += EndAnimationEventHandler;
			
			// make sure this view model class is set to landscape
			RequestedOrientation = ScreenOrientation.SensorLandscape;

		    // Without valid custom settings, the background falls back to the card_1 drawable.
		    if (!m_viewModel.HasValidCustomBackgroundSettings)
		    {
		        // reset the view as there is no valid custom background settings
		        m_flashcardViewBackground.SetBackgroundResource(Resource.Drawable.card_1);
		    }

		    // If cards are already loaded they are shown now; otherwise the spinner stays up until
		    // the IsLoading property change reports completion.
		    if (m_viewModel.IsLoaded)
		    {
		        RevealFlashcard();
		    }
		    else
		    {
		        m_progressDialog.Show();
		    }

		    // SetViewReady runs on a thread-pool task that OnCreate does not wait for.
		    Task.Run(async () =>
            {
                await m_viewModel.SetViewReady();
            });
		}

		protected override void OnPause()
		{
			base.OnPause();

            // On every pause, the view model is told the view is being dismissed.
            m_viewModel.OnDismiss();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (m_mediaPlayer != null)
			{
                // Clearing the prepared flag keeps later code from starting a released player.
                m_mediaPlayerIsPrepared = false;
				m_mediaPlayer.Release();
				m_mediaPlayer = null;
			}
		}
		
		/// <summary>
		/// Before the view model moves back, the previous container takes the current card's face.
		/// The current container then shows the earlier card and animates in on top, and the
		/// previous container is hidden when the animation ends.
		/// </summary>
		private void AnimateToPreviousCard()
		{
			UpdatePreviousCardViews();
			UpdateFlashcardViewVisibility();
			// This changes the view model's current card, so the step must follow the
			// previous-card view updates, which copy the face being left.
			m_viewModel.PreviousCard();
			m_flashcardContainer.BringToFront();
			m_flashcardContainer.Visibility = ViewStates.Visible;
			m_previousFlashcardContainer.Visibility = ViewStates.Visible;
			var flipAnimation = new AndroidNextCardAnimation(true, true);
			flipAnimation.AnimationStart += StartAnimationEventHandler;
			flipAnimation.AnimationEnd += EndAnimationEventHandler;

			flipAnimation.AnimationEnd += (sender, e) =>
			{
				m_previousFlashcardContainer.Visibility = ViewStates.Gone;
			};
			m_flashcardContainer.StartAnimation(flipAnimation);
		}

		/// <summary>
		/// The previous container already shows the outgoing card (ViewModelPropertyChange updates
		/// it first), so it is raised above the new card and animated away, revealing the current
		/// container beneath.
		/// </summary>
		private void AnimateToNextCard()
		{
			var flipAnimation = new AndroidNextCardAnimation(true);
			flipAnimation.AnimationStart += StartAnimationEventHandler;
			flipAnimation.AnimationEnd += EndAnimationEventHandler;

			flipAnimation.AnimationEnd += (sender, e) =>
			{
				m_previousFlashcardContainer.Visibility = ViewStates.Gone;
			};
			m_previousFlashcardContainer.BringToFront();
			m_previousFlashcardContainer.Visibility = ViewStates.Visible;
			m_previousFlashcardContainer.StartAnimation(flipAnimation);
			UpdateFlashcardViewVisibility();
		}

		/// <summary>
		/// The animation receives the view model and the display width, and on completion the
		/// previous container is synced to whichever face is now showing.
		/// </summary>
		private void FlipCardAround(AndroidFlipAnimation.FlipDirection flipDirection)
		{
			// This adjusts the flip to be in terms of x and y instead of width and height of the display.
			var currentDisplay = WindowManager.DefaultDisplay;
			var axisWidth = currentDisplay.Width;
			var flipAnimation = new AndroidFlipAnimation(m_viewModel, flipDirection, axisWidth);
			flipAnimation.AnimationStart += StartAnimationEventHandler;
			flipAnimation.AnimationEnd += EndAnimationEventHandler;
			flipAnimation.AnimationEnd += (sender, e) =>
			{
				UpdatePreviousCardViews();
			};
			m_flashcardContainer.StartAnimation(flipAnimation);
		}

		/// <summary>
		/// The meaning and back-quote text views of both containers get the same typeface, so the
		/// outgoing card matches the incoming one during an animation.
		/// </summary>
		private void SelectFont()
		{
			var textViews = new List<TextView>();
			textViews.Add(FindViewById<TextView>(Resource.Id.flashcardMeaning));
			textViews.Add(FindViewById<TextView>(Resource.Id.flashcardBackQuote));
			textViews.Add(FindViewById<TextView>(Resource.Id.previousFlashcardMeaning));
			textViews.Add(FindViewById<TextView>(Resource.Id.previousFlashcardBackQuote));

			if (m_viewModel.IsHebrewCardFont)
			{
				foreach (var textView in textViews)
					textView.Typeface = m_hebrewType;
			}
			else
			{
				foreach (var textView in textViews)
					textView.Typeface = m_lorvinixType;
			}
		}

        /// <summary>
        /// Nothing is set up without an active network. An existing player is reset and reused
        /// instead of being created again.
        /// </summary>
        private void SetupMediaPlayer(Java.IO.FileDescriptor fileDescriptor)
        {
            if(!AndroidInternetUtility.HasActiveNetwork(this))
                return;

            if (m_mediaPlayer == null)
                m_mediaPlayer = new MediaPlayer();
            else
                m_mediaPlayer.Reset();
            m_mediaPlayer.SetAudioStreamType(Stream.Music);
			m_mediaPlayer.SetDataSource(fileDescriptor);
			m_mediaPlayer.SetDisplay(null);

			// Once preparation completes, transient music focus is requested. On a grant,
			// OnAudioFocusChange disables the audio buttons and starts playback, then the flags
			// are marked prepared before PrepareMediaPlayer runs.
			m_mediaPlayer.Prepared += (sender, e) =>
				{
					var focusRequest = m_audioManager.RequestAudioFocus(this, Stream.Music, AudioFocus.GainTransient);
					if (focusRequest == AudioFocusRequest.Granted)
					{
						OnAudioFocusChange(AudioFocus.GainTransient);
                        m_mediaPlayerIsPreparing = false;
					    m_mediaPlayerIsPrepared = true;
                        PrepareMediaPlayer();
					}
				};

			// When autoplay is 'false', this enables the audio button when playback completes.
			m_mediaPlayer.Completion += (sender, e) =>
				{
					SetAudioButtonEnabledTo(true);
				};

			// Enable the audio button if there is an error
			m_mediaPlayer.Error += (sender, e) =>
				{
					ReleaseMediaPlayer();
				};
        }

	    /// <summary>
	    /// Three states: while preparing, or with no pronunciation, nothing happens; once prepared,
	    /// playback starts; otherwise an existing player begins asynchronous preparation, and the
	    /// Prepared handler in SetupMediaPlayer finishes the job.
	    /// </summary>
	    private void PrepareMediaPlayer()
	    {
	        if(m_mediaPlayerIsPreparing || !m_viewModel.HasPronunciation)
                return;

            // The media player has already been prepared and is ready to play
            if(m_mediaPlayerIsPrepared && m_viewModel.HasPronunciation)
            {
                m_mediaPlayer.Start();
                return;
            }

            if (m_mediaPlayer != null)
            {
                // Prepare the media player in order to play the audio
                m_mediaPlayer.PrepareAsync();
                m_mediaPlayerIsPreparing = true;
            }
	    }

		/// <summary>
		/// Both flags are cleared so the next audio buffer goes through setup and preparation
		/// again. The buttons are re-enabled because no playback is left to wait for.
		/// </summary>
		private void ReleaseMediaPlayer()
		{
			if (m_mediaPlayer != null)
			{
				m_mediaPlayer.Release();
				m_mediaPlayer = null;
			}

			m_mediaPlayerIsPreparing = false;
			m_mediaPlayerIsPrepared = false;
			
			SetAudioButtonEnabledTo(true);
		}

	    private void RevealFlashcard()
	    {
            var noCardsView = FindViewById(Resource.Id.flashcardsEmpty);
	        // With cards, the font, visible face, previous-card face and audio button are set up
	        // and the empty-state view is hidden; with none, only the empty-state view is shown.
	        if (m_viewModel.HasItems)
	        {
	            SelectFont();
	            UpdateFlashcardViewVisibility();
	            UpdatePreviousCardViews();
	            UpdateAudioButtonVisibility();

	            noCardsView.Visibility = ViewStates.Gone;
	            return;
	        }
            
	        noCardsView.Visibility = ViewStates.Visible;
	    }

	    void ViewModelPropertyChange(object sender, PropertyChangedEventArgs changedArgs)
	    {
	        // The previous container first copies the current face so it can stand in for the
	        // outgoing card during the animation. The new card is then set to show its front.
	        if (changedArgs.PropertyName == CardViewModel.AnimateToNextCardProperty)
	        {
	            UpdatePreviousCardViews();
	            AnimateToNextCard();

	            m_viewModel.FrontIsShowing = true;
            }
	        else if (changedArgs.PropertyName == CardViewModel.FrontIsShowingProperty)
	        {
	            UpdateFlashcardViewVisibility();
	        }
	        else if (changedArgs.PropertyName == CardViewModel.CardFontProperty)
	        {
	            SelectFont();
	        }
            else if (changedArgs.PropertyName == CardViewModel.AudioUrlProperty || changedArgs.PropertyName == FlashcardViewModel.HasPronunciationProperty)
	        {
	            // A new pronunciation drops the cached file descriptor and releases the player.
	            // The next AudioBuffer change then writes a fresh temp file instead of replaying
	            // the old audio.
	            if (m_viewModel.HasPronunciation && AndroidInternetUtility.HasActiveNetwork(this))
	            {
	                m_audioFileDescriptor = null;
	                ReleaseMediaPlayer();
	                UpdateAudioButtonVisibility();
	            }
	        }
	        else if (changedArgs.PropertyName == FlashcardViewModel.IsLoadingProperty)
	        {
	            if (m_viewModel.IsLoaded)
	            {
                    RevealFlashcard();
	                m_progressDialog.Dismiss();
	            }
	            else if (m_progressDialog != null && !m_progressDialog.IsShowing)
                    m_progressDialog.Show();
	        }
            else if(changedArgs.PropertyName == CardViewModel.AudioBufferProperty)
            {
                // The buffer is written to a temp mp3 in the cache directory only when no
                // descriptor is cached. The file is then reopened for reading, and its descriptor
                // is handed to the player before the stream is closed.
                if (m_audioFileDescriptor == null)
                {
                    var tempFile = Java.IO.File.CreateTempFile("temporary", ".mp3", CacheDir);
                    tempFile.DeleteOnExit();
                    var fileOutStream = new Java.IO.FileOutputStream(tempFile);
                    fileOutStream.Write(m_viewModel.AudioBuffer);
                    fileOutStream.Close();
                    var audioStream = new Java.IO.FileInputStream(tempFile);
                    m_audioFileDescriptor = audioStream.FD;
                    SetupMediaPlayer(m_audioFileDescriptor);
                    audioStream.Close();
                }

                // This runs on every buffer change, so a buffer arriving for already-prepared
                // audio just plays it again.
                PrepareMediaPlayer();
            }
	    }

	    private void CreateProgressDialog()
	    {
	        if (m_progressDialog == null)
	            m_progressDialog = new ProgressDialog(this);

	        // Cancelling the spinner also cancels the load in the view model and leaves the screen
	        // via back navigation.
	        m_progressDialog.SetCancelable(true);
	        m_progressDialog.CancelEvent += (sender, e) =>
	        {
                m_viewModel.CancelFlashcardLoad();
	            OnBackPressed();
	        };
	        m_progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
	        m_progressDialog.SetTitle("Loading Flashcards");
	        m_progressDialog.SetMessage("This will take a few seconds.");
	    }

		private void SetAudioButtonEnabledTo(bool isEnabled)
		{
			// Both containers' audio buttons are kept in step, because either container may be
			// visible.
			m_flashcardAudioButton.Enabled = isEnabled;
			m_previousFlashcardAudioButton.Enabled = isEnabled;
		}

		private void UpdateAudioButtonVisibility()
		{
			// Invisible rather than Gone, so the card layout keeps the button's space when there
			// is no pronunciation.
			if (m_viewModel.HasPronunciation)
			{
				m_flashcardAudioButton.Visibility = ViewStates.Visible;
				m_previousFlashcardAudioButton.Visibility = ViewStates.Visible;
			}
			else
			{
				m_flashcardAudioButton.Visibility = ViewStates.Invisible;
				m_previousFlashcardAudioButton.Visibility = ViewStates.Invisible;
			}
		}

		private void UpdateFlashcardViewVisibility()
		{
			if(m_viewModel.FrontIsShowing)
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

		private void UpdatePreviousCardViews()
		{
			if (m_viewModel.FrontIsShowing)
			{
				m_previousFlashcardFrontView.Visibility = ViewStates.Visible;
				m_previousFlashcardBackView.Visibility = ViewStates.Gone;
			}
			else
			{
				m_previousFlashcardFrontView.Visibility = ViewStates.Gone;
				m_previousFlashcardBackView.Visibility = ViewStates.Visible;
			}
		}

		/// <summary>
		/// Caches the views both containers need; the same ids are used by the visibility and
		/// animation methods.
		/// </summary>
		private void GetViews()
		{
			m_rootLayout = FindViewById<FrameLayout>(Resource.Id.rootLayout);
			m_flashcardViewBackground = FindViewById<MvxImageView>(Resource.Id.flashcardViewBackground);
			m_flashcardContainer = FindViewById<FrameLayout>(Resource.Id.flashcardContainer);
			m_flashcardFrontView = FindViewById<FrameLayout>(Resource.Id.flashcardFront);
			m_flashcardBackView = FindViewById<FrameLayout>(Resource.Id.flashcardBack);
			m_flashcardAudioButton = FindViewById<ImageView>(Resource.Id.flashcardAudio);
			m_previousFlashcardContainer = FindViewById<FrameLayout>(Resource.Id.previousFlashcardContainer);
			m_previousFlashcardFrontView = FindViewById<FrameLayout>(Resource.Id.previousFlashcardFront);
			m_previousFlashcardBackView = FindViewById<FrameLayout>(Resource.Id.previousFlashcardBack);
			m_previousFlashcardAudioButton = FindViewById<ImageView>(Resource.Id.previousFlashcardAudio);
		}

	    public void OnLongPress(MotionEvent e)
	    {
	    }

	    public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
	    {
	        return false;
	    }

	    public void OnShowPress(MotionEvent e)
	    {
	    }

	    public bool OnSingleTapUp(MotionEvent e)
	    {
	        return false;
	    }

	    #region GestureDetector.IOnGestureListener Members

		/// <summary>
		/// Returning true from OnDown lets the detector keep tracking the gesture, so OnFling can
		/// be delivered.
		/// </summary>
		public bool OnDown(MotionEvent e)
		{
			return true;
		}

		/// <summary>
		/// Deltas are start minus end, so a finger moving left or up gives positive values. A swipe
		/// counts as horizontal when deltaY is zero or |deltaX/deltaY| &gt; 2. Example: start
		/// (500,300), end (350,320) gives deltaX 150 and deltaY -20, a ratio of 7.5, so the card
		/// flips Right_Left. Start (300,200), end (310,350) gives deltaX -10 and deltaY -150, not
		/// horizontal, so it goes to the previous card or shakes.
		/// </summary>
		public bool OnFling(MotionEvent startPosition, MotionEvent endPosition, float velocityX, float velocityY)
		{
			var deltaX = startPosition.GetX() - endPosition.GetX();
			var deltaY = startPosition.GetY() - endPosition.GetY();
			var isSwipeHorizontal = (deltaY == 0) || (Math.Abs(deltaX / deltaY) > 2);

			if (deltaX >= c_swipeMinDistance & isSwipeHorizontal && deltaX > deltaY && !m_flashcardIsAnimating)
			{
				FlipCardAround(AndroidFlipAnimation.FlipDirection.Right_Left);
				return true;
			}
			if (deltaX <= -c_swipeMinDistance & isSwipeHorizontal && deltaX < deltaY && !m_flashcardIsAnimating)
			{
				FlipCardAround(AndroidFlipAnimation.FlipDirection.Left_Right);
				return true;
			}
			// A downward swipe is consumed even while animating, so it never falls through to the
			// skip check.
			if (deltaY <= -c_swipeMinDistance)
			{
				if (m_viewModel.HasPreviousItem && !m_flashcardIsAnimating)
				{
					AnimateToPreviousCard();
				}
				else if(!m_flashcardIsAnimating)
				{
					ShakeCardAnimation();
				}
				return true;
			}
			if (deltaY >= c_swipeMinDistance && !m_flashcardIsAnimating)
			{
                m_viewModel.SkipCard();
				return true;
			}
			return false;
		}
		#endregion

		#region AudioManager.IOnAudioFocusChangeListener Members
		/// <summary>
		/// Any gain disables the audio buttons and starts playback. A transient loss pauses the
		/// player, and any other loss stops it and clears the prepared flag, so the next play
		/// prepares again.
		/// </summary>
		public void OnAudioFocusChange(AudioFocus focusChange)
		{
			if (focusChange == AudioFocus.Gain || focusChange == AudioFocus.GainTransient || focusChange == AudioFocus.GainTransientMayDuck)
			{
				SetAudioButtonEnabledTo(false);
				if (m_mediaPlayer != null)
					m_mediaPlayer.Start();
			}
			else
			{
				SetAudioButtonEnabledTo(true);
				if (m_mediaPlayer != null && (focusChange == AudioFocus.LossTransient || focusChange == AudioFocus.LossTransientCanDuck))
					m_mediaPlayer.Pause();
				else if (m_mediaPlayer != null)
				{
					m_mediaPlayer.Stop();
					m_mediaPlayerIsPrepared = false;
				}
			}
		}
		#endregion

	    private RotateAnimation m_cardShakeAnimation;

		private ImageView m_flashcardAudioButton;
		private FrameLayout m_flashcardBackView;
		private FrameLayout m_flashcardContainer;
		private FrameLayout m_flashcardFrontView;
		private MvxImageView m_flashcardViewBackground;
		private ImageView m_previousFlashcardAudioButton;
		private FrameLayout m_previousFlashcardBackView;
		private FrameLayout m_previousFlashcardContainer;
		private FrameLayout m_previousFlashcardFrontView;

		private FrameLayout m_rootLayout;

		/// <summary>
		/// Minimum fling travel in pixels, measured from MotionEvent coordinates.
		/// </summary>
		private const int c_swipeMinDistance = 100;

		private GestureDetectorCompat m_gestureDetector;

		private MediaPlayer m_mediaPlayer;
        private bool m_mediaPlayerIsPreparing;
	    private bool m_mediaPlayerIsPrepared;

        private Java.IO.FileDescriptor m_audioFileDescriptor;

		private AudioManager m_audioManager;
		private Typeface m_hebrewType;
		private Typeface m_lorvinixType;
        private ProgressDialog m_progressDialog;

	    private FlashcardViewModel m_viewModel;

	    /// <summary>
	    /// Set by every animation's start handler and cleared by its end handler; OnFling checks it
	    /// to ignore swipes mid-animation.
	    /// </summary>
	    private bool m_flashcardIsAnimating = false;

	    private void ShakeCardAnimation()
	    {
	        m_flashcardContainer.StartAnimation(m_cardShakeAnimation);
	    }

	    private void StartAnimationEventHandler(object sender, Animation.AnimationStartEventArgs e)
	    {
	        m_flashcardIsAnimating = true;
	    }

	    private void EndAnimationEventHandler(object sender, Animation.AnimationEndEventArgs e)
	    {
	        m_flashcardIsAnimating = false;
	    }
	}
}
