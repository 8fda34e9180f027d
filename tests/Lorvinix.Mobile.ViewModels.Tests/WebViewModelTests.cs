/*
 * Exercises BrowserViewModel: which navigation requests it cancels, how ActualUri clears a pending
 * RequestedUri, how the title and loading indicator follow IsLoading, setup from request
 * parameters, and back and reload events. Every test builds its browser in the constructor after
 * resetting the static MvvmCross container and setting a synchronization context on the current
 * thread. The assembly attribute makes xUnit run the test collections one after another, which
 * matters because each constructor resets that static container.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using Lorvinix.Mobile.ViewModels;
using Lorvinix.Mobile.ViewModels.Browser;
using Lorvinix.Mobile.ViewModels.Util;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lorvinix.Mobile.ViewModels.Tests
{
	public sealed class WebViewModelTests
	{
		/// <summary>
		/// Records property names in the order PropertyChanged raises them, for the ordering
		/// assertion.
		/// </summary>
		readonly List<string> m_changes = new List<string>();
		readonly BrowserViewModel m_browser;

		public WebViewModelTests()
		{
			MvxSimpleIoCContainer.Initialize();
			// WebViewModelBase runs its delayed hide on the context current at construction.
			SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
			m_browser = new BrowserViewModel();
			m_browser.PropertyChanged += (s, e) => m_changes.Add(e.PropertyName);
		}

		[Fact]
		public void NonHttpGetIsCanceled()
		{
			// Only a GET to a scheme other than http or https is canceled. Mailto with GET gives
			// Cancel, https with GET gives Default, and ftp with POST also gives Default because
			// the method is not GET. A null method throws ArgumentNullException.
			Assert.Equal(NavigationRequestStatus.Cancel, m_browser.HandleNavigationRequest(HttpMethod.Get, new Uri("mailto:a@example.com"), NavigationRequestType.LinkClicked));
			Assert.Equal(NavigationRequestStatus.Default, m_browser.HandleNavigationRequest(HttpMethod.Get, new Uri("https://example.com/"), NavigationRequestType.LinkClicked));
			Assert.Equal(NavigationRequestStatus.Default, m_browser.HandleNavigationRequest(HttpMethod.Post, new Uri("ftp://example.com/"), NavigationRequestType.Other));
			Assert.Throws<ArgumentNullException>(() => m_browser.HandleNavigationRequest(null, new Uri("http://example.com/"), NavigationRequestType.Other));
		}

		[Fact]
		public void ActualUriClearsTheRequestOnceItIsLoading()
		{
			var uri = new Uri("http://example.com/Page");
			// A different ActualUri leaves the request pending. Only after OnLoadingRequestedUri
			// does an ActualUri equal to the request clear it. The change list shows RequestUri
			// raising RequestedUri, each ActualUri set raising ActualUri, and the clearing raising
			// RequestedUri before ActualUri.
			m_browser.RequestUri(uri);
			m_browser.ActualUri = new Uri("http://example.com/other");
			Assert.Equal(uri, m_browser.RequestedUri);

			m_browser.OnLoadingRequestedUri();
			m_browser.ActualUri = uri;
			Assert.Null(m_browser.RequestedUri);
			Assert.Equal(new[] { "RequestedUri", "ActualUri", "RequestedUri", "ActualUri" }, m_changes);
		}

		[Fact]
		public void TitleAndLoadingIndicatorFollowLoading()
		{
			int evaluations = 0;
			// Counts evaluations and answers "Page" only for the document.title script.
			m_browser.ScriptEvaluator = script => { evaluations++; return script == "document.title" ? "Page" : null; };

			m_browser.IsLoading = true;
			Assert.True(m_browser.ShowLoading);
			Assert.Equal("Loading…", m_browser.Title);

			// When loading ends, ShowLoading stays true until the delayed hide posted to the
			// constructor's synchronization context runs, which SpinUntil waits up to 5000 ms for.
			// The title comes from one script evaluation and the second read does not evaluate
			// again.
			m_browser.IsLoading = false;
			Assert.True(m_browser.ShowLoading);
			Assert.Equal("Page", m_browser.Title);
			Assert.Equal("Page", m_browser.Title);
			Assert.Equal(1, evaluations);
			Assert.True(SpinWait.SpinUntil(() => !m_browser.ShowLoading, 5000));

			// With HasError set, a load cycle leaves the title empty even though the evaluator
			// would return "Page".
			m_browser.HasError = true;
			m_browser.Title = null;
			m_browser.IsLoading = true;
			m_browser.IsLoading = false;
			Assert.Equal("", m_browser.Title);
		}

		[Fact]
		public void BrowserIsInitializedFromItsRequestParameters()
		{
			// Bundle entries feed the view model: "uri" sets RequestedUri and "False" turns off
			// ShowControls. A null bundle leaves no request and ShowControls true.
			var browser = MvxViewModelUtility.LoadViewModel<BrowserViewModel>(new MvxBundle(new Dictionary<string, string> { { "uri", "http://example.com/a" }, { "showControls", "False" } }), null);
			Assert.Equal(new Uri("http://example.com/a"), browser.RequestedUri);
			Assert.False(browser.ShowControls);

			browser = MvxViewModelUtility.LoadViewModel<BrowserViewModel>(null, null);
			Assert.Null(browser.RequestedUri);
			Assert.True(browser.ShowControls);
		}

		[Fact]
		public void NavigationCommandsReportTheHandlersStatus()
		{
			// Returns true when no handler is attached; a handler that sets e.Success to false
			// makes it return false.
			Assert.True(m_browser.NavigateBackWithStatus());
			m_browser.NavigateBackRequested += (s, e) => e.Success = false;
			Assert.False(m_browser.NavigateBackWithStatus());
			bool reloaded = false;
			m_browser.ReloadRequested += (s, e) => reloaded = true;
			m_browser.ReloadCommand.Execute(null);
			Assert.True(reloaded);
		}
	}
}
