/*
 * Opens hyperlinks in the system's default browser: setting the attached LaunchDefaultBrowser to
 * true on an element sends its Hyperlink RequestNavigate events through LaunchDefaultBrowser,
 * which shows the AppStarting cursor, passes the Uri through UriRewriter if one is set, and hands
 * it to ProcessUtility.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;

namespace Sytato.Utility.Windows
{
	public static class HyperlinkUtility
	{
		public static readonly DependencyProperty LaunchDefaultBrowserProperty =
			DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(
				typeof(HyperlinkUtility),
				"LaunchDefaultBrowser",
				false,
				HyperlinkUtility_LaunchDefaultBrowserChanged);

		public static bool GetLaunchDefaultBrowser(DependencyObject d)
		{
			return (bool)d.GetValue(LaunchDefaultBrowserProperty);
		}

		public static void SetLaunchDefaultBrowser(DependencyObject d, bool value)
		{
			d.SetValue(LaunchDefaultBrowserProperty, value);
		}

		public static bool LaunchDefaultBrowser(Uri uri)
		{
			using (MouseUtility.OverrideCursor(Cursors.AppStarting))
			{
				uri = UriRewriter == null ? uri : UriRewriter(uri);

				return ProcessUtility.LaunchDefaultBrowser(uri);
			}
		}

		/// <summary>
		/// Applied to every Uri before launch, including direct calls to LaunchDefaultBrowser; null
		/// leaves Uris unchanged.
		/// </summary>
		public static Func<Uri, Uri> UriRewriter { get; set; }

		static private void HyperlinkUtility_LaunchDefaultBrowserChanged(DependencyObject d, bool bOld, bool bNew)
		{
			ElementUtility.AddOrRemoveHandler(
				bNew,
				d,
				Hyperlink.RequestNavigateEvent,
				new RequestNavigateEventHandler(Hyperlink_RequestNavigateEvent));
		}

		private static void Hyperlink_RequestNavigateEvent(object sender, RequestNavigateEventArgs e)
		{
			// The event is marked handled only when the launch reports success, so otherwise it
			// keeps routing.
			e.Handled = LaunchDefaultBrowser(e.Uri);
		}
	}
}
