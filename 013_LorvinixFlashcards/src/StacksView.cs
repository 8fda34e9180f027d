/*
 * Main list of stacks: it starts a sync on creation when signed in, shows a banner in a WebView,
 * and lets the user delete stacks through a context menu. The view model drives the list through
 * PropertyChanged, either asking for a statistics toast under a row or reporting a selected row. A
 * selected row is added to m_currentlySelected and highlighted, then the context menu opens.
 * Deleting uses every collected index, closing the menu clears the highlights and the list, and
 * sync events only toggle the progress bar.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using MvvmCross.Droid.Views;
using MvvmCross.Binding.Droid.Views;
using Lorvinix.Flashcards.Core;
using Android.Views;
using Android.Graphics;
using System.Collections;
using Android.Content;
using MvvmCross.Platform;
using MvvmCross.Core.Views;
using MvvmCross.Core.ViewModels;
using Android.Webkit;
using MvvmCross.Plugins.WebBrowser;

namespace Lorvinix.Flashcards
{
	[Activity (Theme = "@style/Theme.AppCompat.Light", ConfigurationChanges=(ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize))]			
	public class StacksView : CompatViews.MvxActionBarActivity
	{
		private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == StacksViewModel.ShouldToastItemProperty)
			{
				if(m_viewModel.ShouldToastItem != -1)
				{
					// GetChildAt takes the index of a visible child, so the adapter position is
					// made relative to the first row on screen.
					var view = m_stacksListView.GetChildAt(m_viewModel.ShouldToastItem - m_stacksListView.FirstVisiblePosition);
					// The toast's y offset is the row's bottom within the list plus the list's top
					// and the root's top; a row off screen counts as 0.
					var toast = Toast.MakeText(ApplicationContext, "Stack Statistics", ToastLength.Short);
					toast.SetGravity(GravityFlags.Top | GravityFlags.CenterHorizontal, 0, (view != null ? view.Bottom : 0) + m_stacksListView.Top + m_rootLayout.Top);
					toast.Show();
					// Reset to -1; if this raises another change, the check above ignores it.
					m_viewModel.ShouldToastItem = -1;
				}
			}
			else if(e.PropertyName == StacksViewModel.SelectedItemProperty)
			{
				// May add a duplicate index; deletion removes duplicates with Distinct.
				m_currentlySelected.Add(m_viewModel.SelectedItem);
				foreach(int i in m_currentlySelected)
				{
					var child = m_stacksListView.GetChildAt(i - m_stacksListView.FirstVisiblePosition);
					if(child != null)
						child.Selected = true;
				}

				OpenContextMenu(m_stacksListView);
			}
		}

		public override void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
		{
			base.OnCreateContextMenu(menu, v, menuInfo);
			// One item with id 0, matched in OnContextItemSelected.
			menu.Add(0, 0, 0, "Delete"); 
		}

		public override bool OnContextItemSelected(IMenuItem item)
		{
			var info = (AdapterView.AdapterContextMenuInfo)item.MenuInfo;
			int menuItemIndex = item.ItemId;
         
			if (menuItemIndex == 0) {
				// Deletes every stack that was collected while the menu was open, not only the row
				// that was long-pressed; the last row first, as each deletion moves the rows after it.
				foreach(var id in m_currentlySelected.Distinct().OrderByDescending(i => i)){
					m_viewModel.DeleteItemAt(id);
				}
				return true;
			}

			return base.OnContextItemSelected(item);
		}

		public override void OnContextMenuClosed(IMenu menu)
		{
			// Clears the collected rows each time the menu closes, so the next long press starts a
			// fresh selection; rows scrolled off screen have no child view and are skipped.
			ResetSelection();
			base.OnContextMenuClosed(menu);
		}

		private void ResetSelection()
		{
			foreach(int i in m_currentlySelected)
			{
				var child = m_stacksListView.GetChildAt(i - m_stacksListView.FirstVisiblePosition);
				if(child != null)
					child.Selected = false;
			}
			m_currentlySelected.Clear();
		}

		public override void OnBackPressed(){
			var viewModel = ViewModel as StacksViewModel;
			// While signed in, Back sends the user to the home screen instead of finishing this
			// activity; NewTask is needed because the start comes from the application context,
			// not an activity.
			if (viewModel.IsSignedIn) {
				Intent intent = new Intent(Intent.ActionMain);
				intent.AddCategory(Intent.CategoryHome);
				intent.SetFlags (ActivityFlags.NewTask);
				Application.Context.StartActivity(intent);
			} else {
				base.OnBackPressed ();
			}
		}
		private void StartSync()
		{
			if(m_viewModel.IsSignedIn)
			{
				m_viewModel.StartSync();
				m_progressBar.Visibility = ViewStates.Visible;
			}
		}

		private void OnSyncFinished(object sender, EventArgs e)
		{
			// Sync events may arrive off the UI thread, so the progress bar is changed through
			// RunOnUiThread.
			RunOnUiThread(()=>m_progressBar.Visibility = ViewStates.Invisible);
		}

		private void OnSyncFailed(object sender, EventArgs e)
		{
			// Only a missing network hides the progress bar here; other failures leave it visible.
			if(!AndroidInternetUtility.HasActiveNetwork(this))
			{
				AndroidInternetUtility.ShowNoNetworkToast(this);
				RunOnUiThread(()=>m_progressBar.Visibility = ViewStates.Invisible);
			}
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater inflater = MenuInflater;
			inflater.Inflate(Resource.Menu.mainmenu, menu);
			return base.OnCreateOptionsMenu (menu);
		}
 
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			int itemId = item.ItemId;
			switch(itemId)
			{
				case Resource.Id.action_settings:
				// Settings opens through the MvvmCross dispatcher, while the other two items reuse
				// the view model's command and StartSync.
				var dispatcher = Mvx.Resolve<IMvxViewDispatcher>();
				dispatcher.ShowViewModel(new MvxViewModelRequest<SettingsViewModel>());
				return true;
				case Resource.Id.action_new_stack:
				m_viewModel.AddCommand.Execute(null);
				return true;
				case Resource.Id.action_sync:
				StartSync();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		private void GetViews()
		{
			m_rootLayout = FindViewById<RelativeLayout>(Resource.Id.sectionsViewRoot);
			m_stacksListView = FindViewById<MvxListView>(Resource.Id.stacksListView);
			m_progressBar = FindViewById<ProgressBar> (Resource.Id.progressBar);
			m_adView = FindViewById<WebView> (Resource.Id.webView1);
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.StacksView);
			this.Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);

			GetViews ();

			var typeface = Typeface.CreateFromAsset (Assets, "Aller_Rg.ttf");
			AndroidTypefaceUtility.SetTypefaceOfViewGroup (m_rootLayout, typeface);

			m_viewModel = ViewModel as StacksViewModel;
			// Handlers are attached before StartSync so a quick finish or failure isn't missed,
			// and the selection list exists before any selection event.
			m_viewModel.PropertyChanged += ViewModelPropertyChanged;

			m_viewModel.SyncFailed += OnSyncFailed;
			m_viewModel.SyncFinished += OnSyncFinished;
			m_currentlySelected = new List<int> ();

			// Needed so that OpenContextMenu on the list shows the Delete menu.
			RegisterForContextMenu (m_stacksListView);

			StartSync ();

			m_adView.SetWebViewClient (new OurWebViewClient ());
			m_adView.HorizontalScrollBarEnabled = false;
			m_adView.VerticalScrollBarEnabled = false;
			// The format takes the zone and a fresh random number, so each creation builds a
			// different URL.
			var webUri = new Uri(string.Format (c_adUrlFormat, c_adZone, s_random.Next()));
			m_adView.LoadUrl (webUri.AbsoluteUri);
		}

		private class OurWebViewClient : WebViewClient
        {
			/// <summary>
			/// Links followed in the banner open in the external browser; returning true stops the
			/// WebView from loading them itself.
			/// </summary>
			public override bool ShouldOverrideUrlLoading (WebView view, string url)
			{
				Mvx.Resolve<IMvxWebBrowserTask> ().ShowWebPage (url);
				return true;
			}
        }

		private static readonly Random s_random = new Random();
		private const string c_adUrlFormat = "http://serve.ads.example/www/delivery/afr.php?zoneid={0}&cb={1}";
		private const string c_adZone = "267";
		private StacksViewModel m_viewModel;
		private MvxListView m_stacksListView;
		private ProgressBar m_progressBar;
		private RelativeLayout m_rootLayout;
		private List<int> m_currentlySelected;
		private WebView m_adView;
	}
}
