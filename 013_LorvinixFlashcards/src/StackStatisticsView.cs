/*
 * Action-bar activity showing statistics for a stack, with StacksView as its up-navigation parent.
 * OnCreate binds to the StackStatisticsViewModel, applies the font, and builds a yes/no dialog for
 * resetting statistics and a cancelable loading spinner. OnStart and the IsLoaded property change
 * switch between the spinner and the content, and Yes in the dialog asks the view model to reset
 * the statistics.
 */
using System;
using System.ComponentModel;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Lorvinix.Flashcards.Core;
using MvvmCross.Core.ViewModels;

using NavUtils = Android.Support.V4.App.NavUtils;

namespace Lorvinix.Flashcards
{
    [Activity(
        Theme = "@style/Theme.AppCompat.Light",
        ConfigurationChanges = ConfigChanges.Orientation|ConfigChanges.ScreenSize|ConfigChanges.Keyboard|ConfigChanges.KeyboardHidden,
        ParentActivity= typeof(StacksView))]
    [MetaData("android.support.PARENT_ACTIVITY", Value="lorvinix.flashcards.StacksView")]
	public class StackStatisticsView : CompatViews.MvxActionBarActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
            base.OnCreate(bundle);
            SetContentView (Resource.Layout.FlashcardStatistics);

		    m_viewModel = ViewModel as StackStatisticsViewModel;

		    // Without a StackStatisticsViewModel, the views, font, dialogs and reset button are
		    // left unset.
		    if (m_viewModel == null)
		        return;

		    m_viewModel.PropertyChanged += ViewModelPropertyChange;

            GetViews();
			var lightFont = Typeface.CreateFromAsset(Assets, "Aller_Rg.ttf");
			AndroidTypefaceUtility.SetTypefaceOfViewGroup(m_rootLayout, lightFont);

			var builder = new AlertDialog.Builder(this);
			builder.SetTitle("Reset Statistics");
			builder.SetPositiveButton("Yes", OnResetStatistics);
			builder.SetNegativeButton ("No", OnResetCancel);
		    m_alertDialog = builder.Create();

            // The reset button only opens the confirmation dialog; the actual reset waits for its
            // Yes button.
            m_resetButton.Click += (sender, e) => { m_alertDialog.Show(); };

		    CreateProgressDialog();
		}

	    protected override void OnStart()
	    {
	        base.OnStart();
	        // Runs on every start, so returning to the screen re-checks whether loading has
	        // finished.
	        if (m_viewModel.IsLoaded)
	        {
	            UpdateVisibility();
	        }
	        else
	        {
	            m_progressDialog.Show();
	        }
	    }

	    private void GetViews()
		{
			m_rootLayout = FindViewById<LinearLayout>(Resource.Id.rootLayout);
			m_resetButton = FindViewById<Button>(Resource.Id.resetButton);
		}

		private void OnResetStatistics (Object sender, DialogClickEventArgs args)
		{
			m_viewModel.ResetStatistics();
		}

		private void OnResetCancel (Object sender, DialogClickEventArgs args)
		{
			// Cancels the dialog only when it exists and is showing.
			if ((m_alertDialog != null) && m_alertDialog.IsShowing)
				m_alertDialog.Cancel();
		}

	    private void ViewModelPropertyChange(object sender, PropertyChangedEventArgs changedArgs)
	    {
	        // Once loaded, the content is updated and the spinner dismissed; when not loaded, the
	        // spinner is shown unless it already is.
	        if (changedArgs.PropertyName == StackStatisticsViewModel.IsLoadedProperty)
	        {
	            if (m_viewModel.IsLoaded)
	            {
	                UpdateVisibility();
	                m_progressDialog.Dismiss();
	            }
	            else if (m_progressDialog != null && !m_progressDialog.IsShowing)
	                m_progressDialog.Show();
	        }
	    }

	    private void UpdateVisibility()
	    {
	        // Only hides: with no memorized entries, the memorized and reset sections are hidden
	        // and the empty message is shown; nothing here shows them again.
	        if (!m_viewModel.HasEntriesMemorized)
	        {
	            FindViewById<LinearLayout>(Resource.Id.entriesMemorizedLinearLayout).Visibility = ViewStates.Gone;
	            FindViewById<LinearLayout>(Resource.Id.resetLinearLayout).Visibility = ViewStates.Gone;

	            FindViewById<TextView>(Resource.Id.noEntriesMemorizedTextView).Visibility = ViewStates.Visible;
	        }
	    }

	    private void CreateProgressDialog()
	    {
	        if (m_progressDialog == null)
	            m_progressDialog = new ProgressDialog(this);

	        // Cancelling the spinner cancels the statistics load in the view model and leaves via
	        // back navigation.
	        m_progressDialog.SetCancelable(true);
	        m_progressDialog.CancelEvent += (sender, e) =>
	        {
	            m_viewModel.CancelStackStatisticsLoad();
	            OnBackPressed();
	        };
	        m_progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
	        m_progressDialog.SetTitle("Loading Statistics");
	        m_progressDialog.SetMessage("This will take a few seconds.");
	    }

	    private AlertDialog m_alertDialog;
		private LinearLayout m_rootLayout;
		private Button m_resetButton;

	    private StackStatisticsViewModel m_viewModel;
	    private ProgressDialog m_progressDialog;
	}
}
