/*
 * Sets up a browser screen: Init asks the web base to navigate to a given address and sets whether
 * controls are visible.
 */
using System;
using Sytato.Utility.Logging;

namespace Lorvinix.Mobile.ViewModels.Browser
{
	public class BrowserViewModel
		: WebViewModelBase
	{
		static readonly Logger Log = LogManager.GetLogger(typeof(BrowserViewModel).Name);

		bool m_showControls;

		public BrowserViewModel()
		{
		}

		public bool ShowControls
		{
			get { return m_showControls; }
			private set { this.SetPropertyField(() => ShowControls, value, ref m_showControls); }
		}

		public void Init(string uri, bool showControls = true)
		{
			Log.Info("Initialized with uri {0}", uri);

			// A null or empty uri skips navigation; a malformed string throws from the Uri
			// constructor.
			if (!string.IsNullOrEmpty(uri))
				RequestUri(new Uri(uri));

			ShowControls = showControls;
		}
	}
}
