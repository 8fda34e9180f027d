/*
 * Settings screen that mirrors two view-model switches, custom background and spaced repetition,
 * and offers a slide-up photo menu for picking or taking a background picture. OnCreate finds the
 * views, seeds the switches, then wires animations, handlers and command bindings. Switch changes
 * flow to the view model through CheckedChange, and only UseCustomBackground flows back through
 * PropertyChanged. The photo menu's visibility is shared state checked by the preview click, the
 * content touch, Back and OnPause.
 */
using System.ComponentModel;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Views;
using MvvmCross.Binding.Droid.Views;
using Lorvinix.Flashcards.Core;
using Android.Views;
using Android.Views.Animations;
using Android.Content;
using Android.Graphics;

namespace Lorvinix.Flashcards
{
	[Activity (Theme = "@style/Theme.AppCompat.Light", ConfigurationChanges=(ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden), ParentActivity=typeof(StacksView))]
	[MetaData("android.support.PARENT_ACTIVITY", Value="lorvinix.flashcards.StacksView")]
	public class SettingsView : CompatViews.MvxActionBarActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.SettingsView);
			GetViews();

			m_viewModel = (SettingsViewModel)ViewModel;
			m_viewModel.PropertyChanged += ViewModelPropertyChange;
			// These are seeded before InitializeDelegates attaches CheckedChange, so the
			// assignments don't write back to the view model.
			m_useCustomBackgroundButton.Checked = m_viewModel.UseCustomBackground;
			m_useSpacedRepetitionButton.Checked = m_viewModel.UseSpacedRepetition;

			var typeface = Typeface.CreateFromAsset(Assets, "Aller_Rg.ttf");
			AndroidTypefaceUtility.SetTypefaceOfViewGroup(m_rootLayout, typeface);

			// Either a back or a front camera enables taking a picture.
			if (PackageManager.HasSystemFeature(PackageManager.FeatureCamera) || 
				PackageManager.HasSystemFeature(PackageManager.FeatureCameraFront))
			{
				m_cameraButton.Enabled = true;
			}
			else
			{
				m_cameraButton.Enabled = false;
			}

			InitializeAnimations();
			InitializeDelegates();
		}

		public override void OnBackPressed()
		{
			// Back closes an open photo menu instead of leaving the screen.
			if (m_photoMenu.Visibility == ViewStates.Visible)
			{
				m_photoMenu.Visibility = ViewStates.Gone;
				m_photoMenu.StartAnimation(m_photoMenuReverseAnimation);
			}
			else
			{
				base.OnBackPressed();
			}
		}

		protected override void OnStart()
		{
			base.OnStart();
			// Runs each time the screen becomes visible; the sign-in button stays usable only
			// while signed out.
			m_signedInButton.Enabled = !m_viewModel.IsSignedIn;
			if (!m_viewModel.PictureIsValid)
			{
				m_backgroundPreview.SetBackgroundResource(Resource.Drawable.default_background);
			}
		}

		protected override void OnPause()
		{
			// Hides the menu so it is closed when the screen comes back.
			m_photoMenu.Visibility = ViewStates.Gone;
			base.OnPause ();
		}

		private void InitializeAnimations()
		{
			// Slides in from one own height below its resting place; the reverse slides down by
			// one own height, and both take 500 ms.
			m_photoMenuAnimation = new TranslateAnimation(Dimension.RelativeToSelf, 0, Dimension.RelativeToSelf, 0, Dimension.RelativeToSelf, 1, Dimension.RelativeToSelf, 0);
			m_photoMenuAnimation.Duration = 500;
			m_photoMenuAnimation.Interpolator = new AccelerateDecelerateInterpolator();

			m_photoMenuReverseAnimation = new TranslateAnimation(Dimension.RelativeToSelf, 0, Dimension.RelativeToSelf, 0, Dimension.RelativeToSelf, 0, Dimension.RelativeToSelf, 1);
			m_photoMenuReverseAnimation.Duration = 500;
			m_photoMenuReverseAnimation.Interpolator = new AccelerateDecelerateInterpolator();
			// Hides the menu once the slide-down ends, which is how the content touch handler
			// closes it.
			m_photoMenuReverseAnimation.AnimationEnd += (sender, e) =>
			{
				m_photoMenu.Visibility = ViewStates.Gone;
			};
		}

		private void InitializeDelegates()
		{
			m_backgroundPreview.Click += (o, e) =>
			{
				if (m_photoMenu.Visibility == ViewStates.Visible)
				{
					return;
				}

				m_photoMenu.Visibility = ViewStates.Visible;
				m_photoMenu.StartAnimation(m_photoMenuAnimation);
			};

			// A touch anywhere in the content while the menu is open starts the slide-down.
			m_contentLayout.Touch += (sender, e) =>
			{
				if (m_photoMenu.Visibility == ViewStates.Visible)
				{
					m_photoMenu.StartAnimation(m_photoMenuReverseAnimation);
				}
			};

			m_useSpacedRepetitionButton.CheckedChange += (sender, e) =>
			{
				m_viewModel.UseSpacedRepetition = m_useSpacedRepetitionButton.Checked;
			};

			m_useCustomBackgroundButton.CheckedChange += (sender, e) =>
			{
				m_viewModel.UseCustomBackground = m_useCustomBackgroundButton.Checked;
			};

			var bindingSet = this.CreateBindingSet<SettingsView, SettingsViewModel>();
			// With no target property named, the buttons bind to the commands through MvvmCross's
			// default Click binding.
			bindingSet.Bind(m_photoLibraryButton).To(vm => vm.ChooseBackgroundCommand);
			bindingSet.Bind(m_cameraButton).To(vm => vm.TakePictureCommand);

			bindingSet.Apply();
		}

		private void ViewModelPropertyChange(object sender, PropertyChangedEventArgs changedArgs)
		{
			// Setting Checked fires CheckedChange when the state differs, and that handler writes
			// the same value back to the view model.
			if (changedArgs.PropertyName == SettingsViewModel.UseCustomBackgroundProperty)
			{
				m_useCustomBackgroundButton.Checked = m_viewModel.UseCustomBackground;
			}
		}

		private void GetViews()
		{
			// This must run before anything else touches these fields; each id comes from the
			// SettingsView layout set just before.
			m_signedInButton = FindViewById<Button>(Resource.Id.signed_in_button);
			m_backgroundPreview = FindViewById<MvxImageView>(Resource.Id.background_imageview);
			m_photoMenu = FindViewById<LinearLayout>(Resource.Id.photo_linear_layout);
			m_contentLayout = FindViewById<LinearLayout>(Resource.Id.settings_view_linear_layout);
			m_rootLayout = FindViewById<FrameLayout>(Resource.Id.settingsRootView);
			m_photoLibraryButton = FindViewById<Button>(Resource.Id.photo_library_button);
			m_cameraButton = FindViewById<Button>(Resource.Id.camera_button);
			m_useCustomBackgroundButton = FindViewById<CompoundButton>(Resource.Id.use_custom_background_button);
			m_useSpacedRepetitionButton = FindViewById<CompoundButton>(Resource.Id.use_srs_button);
		}

		private SettingsViewModel m_viewModel;
		private MvxImageView m_backgroundPreview;
		private LinearLayout m_contentLayout;
		private LinearLayout m_photoMenu;
		private FrameLayout m_rootLayout;
		private Button m_photoLibraryButton;
		private Button m_cameraButton;
		private Button m_signedInButton;
		private CompoundButton m_useCustomBackgroundButton;
		private CompoundButton m_useSpacedRepetitionButton;
		private TranslateAnimation m_photoMenuAnimation;
		private TranslateAnimation m_photoMenuReverseAnimation;
	}
}
