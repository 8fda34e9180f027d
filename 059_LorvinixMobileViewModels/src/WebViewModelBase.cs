using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Sytato.Utility;
using Sytato.Utility.Logging;
using MvvmCross.Core.ViewModels;

namespace Lorvinix.Mobile.ViewModels
{
	public abstract class WebViewModelBase
		: ViewModelBase
	{
		public class NavigationStatusEventArgs : EventArgs
		{
			public bool Success;
		}

		static readonly Logger Log = LogManager.GetLogger(typeof(WebViewModelBase).Name);

		public static string RequestedUriProperty = "RequestedUri";
		public static string ActualUriProperty = "ActualUri";
		public static string TitleProperty = "Title";
		public static string IsLoadingProperty = "IsLoading";
		public static string ShowLoadingProperty = "ShowLoading";
		public static string HasErrorProperty = "HasError";

		public static string NavigateForwardRequestedEvent = "NavigateForwardRequested";
		public static string NavigateBackRequestedEvent = "NavigateBackRequested";
		public static string ReloadRequestedEvent = "ReloadRequested";

		readonly DelayedTaskCaller m_stopShowLoading;

		/// <summary>
		/// RequestedUri is what the view model asked the browser to show. ActualUri is what the
		/// browser reports it actually shows.
		/// </summary>
		Uri m_requestedUri;
		Uri m_loadingRequestedUri;
		Uri m_actualUri;
		string m_title;
		bool m_isLoading;
		bool m_showLoading;
		bool m_hasError;
		bool m_shouldLoadTitle;

		MvxCommand m_navigateForwardCommand;
		MvxCommand m_navigateBackCommand;
		MvxCommand m_reloadCommand;

		protected WebViewModelBase()
		{
			// hide "loading" indicator after 500 ms delay
			m_stopShowLoading = new DelayedTaskCaller(TimeSpan.FromMilliseconds(500),
				() =>
				{
					m_showLoading = false;
					RaisePropertyChanged(ShowLoadingProperty);
				},
				TaskScheduler.FromCurrentSynchronizationContext());
		}

		public Uri RequestedUri
		{
			get
			{
				return m_requestedUri;
			}
		}

		public Uri ActualUri
		{
			get
			{
				return m_actualUri;
			}

			set
			{
				Log.Info("Setting ActualUri to {0}, requested = {1}", value, m_requestedUri);

				// uri has been loaded by browser, so it is safe to clear requested value
				if (m_loadingRequestedUri != null && m_loadingRequestedUri == m_requestedUri)
				{
					Log.Info("Clearing requested uri");
					this.SetPropertyField(RequestedUriProperty, (Uri)null, ref m_requestedUri);
					m_loadingRequestedUri = null;
				}

				this.SetPropertyField(ActualUriProperty, value, ref m_actualUri);
			}
		}

		public string Title
		{
			get
			{
				// The title is read lazily from the page only once loading has finished without
				// error, and then only once per load.
				if (m_shouldLoadTitle && !m_isLoading && !m_hasError)
				{
					m_title = EvaluateScript("document.title");
					m_shouldLoadTitle = false;
				}

				// Shows a loading title while loading and an empty string otherwise, but never
				// null.
				return m_title ?? (m_isLoading ? OurResources.BrowserLoadingTitle : string.Empty);
			}

			set
			{
				this.SetPropertyField(TitleProperty, value, ref m_title);
			}
		}

		public bool IsLoading
		{
			get
			{
				return m_isLoading;
			}

			set
			{
				bool isLoadingChanged = this.SetPropertyField(IsLoadingProperty, value, ref m_isLoading);

				// Runs on every set, not only on change, so a repeated true cancels any pending
				// delayed hide.
				ShowLoading = value;

				// title becomes available when loading is complete without error
				if (isLoadingChanged)
				{
					bool triggerTitleChange = !m_isLoading && !m_hasError;

					// force title to be refreshed from the web view
					if (triggerTitleChange && m_title == null)
						m_shouldLoadTitle = true;

					RaisePropertyChanged(TitleProperty);

					if (triggerTitleChange)
						FinishedLoading();
				}
			}
		}

		public bool ShowLoading
		{
			get
			{
				return m_showLoading;
			}

			private set
			{
				// showing is immediate but hiding is delayed
				if (value)
				{
					m_stopShowLoading.Cancel();
					this.SetPropertyField(ShowLoadingProperty, true, ref m_showLoading);
				}
				else if (m_showLoading)
				{
					m_stopShowLoading.CallSoon();
				}
			}
		}

		public bool HasError
		{
			get
			{
				return m_hasError;
			}
			
			set
			{
				this.SetPropertyField(HasErrorProperty, value, ref m_hasError);
			}
		}

		public ICommand NavigateForwardCommand
		{
			get
			{
				return m_navigateForwardCommand ?? (m_navigateForwardCommand = new MvxCommand(NavigateForward));
			}
		}

		public ICommand NavigateBackCommand
		{
			get
			{
				return m_navigateBackCommand ?? (m_navigateBackCommand = new MvxCommand(NavigateBack));
			}
		}

		public ICommand ReloadCommand
		{
			get
			{
				return m_reloadCommand ?? (m_reloadCommand = new MvxCommand(Reload));
			}
		}

		public Func<string, string> ScriptEvaluator { get; set; }
		public Action<string> ScriptExecutor { get; set; }

		public event EventHandler<NavigationStatusEventArgs> NavigateForwardRequested;
		public event EventHandler<NavigationStatusEventArgs> NavigateBackRequested;
		public event EventHandler ReloadRequested;

		/// <summary>
		/// Request the view model to set <see cref="RequestedUri"/> to the specified value. If the value is different
		/// from the current <see cref="ActualUri"/>, the user must be navigated to this uri immediately. Once the user
		/// has actually been navigated to this uri properly, <see cref="OnLoadingRequestedUri"/> must be called so that
		/// <see cref="ActualUri"/> will be set to the same value later.
		/// ViewModel will set uri to the uri requested by the user, which will retain case, whereas
		/// uri from webview will output lower cased one
		/// </summary>
		public void RequestUri(Uri uri)
		{
			Log.Info("Requesting to set uri to {0}, actual = {1}", uri, m_actualUri);

			// Raising even when uri equals the current request makes the view navigate again if
			// the browser has moved away from it.
			if (uri != m_requestedUri || uri != m_actualUri)
			{
				m_requestedUri = uri;
				RaisePropertyChanged(RequestedUriProperty); // direct view to navigate to requested uri
			}
		}

		public void OnLoadingRequestedUri()
		{
			Log.Info("OnLoadingRequestedUri, requested = {0}", m_requestedUri);
			m_loadingRequestedUri = m_requestedUri;
		}

		public void NavigateForward()
		{
			NavigateForwardCore();
		}

		public bool NavigateForwardWithStatus()
		{
			return NavigateForwardCore();
		}

		public void NavigateBack()
		{
			NavigateBackCore();
		}

		public bool NavigateBackWithStatus()
		{
			return NavigateBackCore();
		}

		public void Reload()
		{
			ReloadCore();
		}

		public NavigationRequestStatus HandleNavigationRequest(HttpMethod method, Uri uri, NavigationRequestType navigationRequestType)
		{
			if (method == null)
				throw new ArgumentNullException("method");
			if (uri == null)
				throw new ArgumentNullException("uri");

			return HandleNavigationRequestCore(method, uri, navigationRequestType);
		}

		protected string EvaluateScript(string script)
		{
			if (ScriptEvaluator != null)
				return ScriptEvaluator(script);

			Log.Warn("ScriptEvaluator not set");
			return null;
		}

		protected void ExecuteScript(string script)
		{
			if (ScriptExecutor != null)
				ScriptExecutor(script);
			else
				Log.Warn("ScriptExecutor not set");
		}

		protected virtual void FinishedLoading()
		{
		}

		protected virtual NavigationRequestStatus HandleNavigationRequestCore(HttpMethod method, Uri uri, NavigationRequestType navigationRequestType)
		{
			// A GET to any scheme other than http or https is cancelled, so such links never reach
			// the browser. Other methods are always left to the default handling.
			return method == HttpMethod.Get && uri.Scheme != "http" && uri.Scheme != "https" ? NavigationRequestStatus.Cancel : NavigationRequestStatus.Default;
		}

		protected virtual bool NavigateForwardCore()
		{
			// Success starts true, so with no subscriber navigation counts as successful. A
			// handler sets it false to report failure.
			var e = new NavigationStatusEventArgs { Success = true };
			EventHandlerUtility.Raise(NavigateForwardRequested, this, e);
			return e.Success;
		}

		protected virtual bool NavigateBackCore()
		{
			var e = new NavigationStatusEventArgs { Success = true };
			EventHandlerUtility.Raise(NavigateBackRequested, this, e);
			return e.Success;
		}

		protected virtual void ReloadCore()
		{
			EventHandlerUtility.Raise(ReloadRequested, this);
		}
	}
}
