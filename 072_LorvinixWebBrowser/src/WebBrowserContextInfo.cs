#region Using Directives

using System;

#endregion

// ReSharper disable CheckNamespace
namespace Lorvinix.WebBrowser
// ReSharper restore CheckNamespace
{
	/// <summary>
	/// Serializable context information for the WebBrowser control's context menu.
	/// </summary>
	public sealed class WebBrowserContextInfo
	{
		/// <summary>
		/// Null when the context menu was not opened over a link.
		/// </summary>
		public Uri LinkUri { get; set; }
		public string Text { get; set; }
		public bool IsEditable { get; set; }
	}
}
