#region Using Directives

using System;
using Sytato.Utility;
using System.IO;
using Xilium.CefGlue;

#endregion

namespace Lorvinix.WebBrowser.CefSupport
{
	/// <summary>
	/// Serves one request for a registered custom scheme by asking the app's handler for a response
	/// and streaming it back to CEF.
	/// </summary>
	internal sealed class LorvinixCustomResourceHandler : CefResourceHandler
	{
		#region Private Fields

		private readonly IWebBrowserCustomRequestHandler m_handler;
		private IWebBrowserCustomResponse m_response;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LorvinixCustomResourceHandler" /> class.
		/// </summary>
		/// <param name="handler">The handler.</param>
		public LorvinixCustomResourceHandler(IWebBrowserCustomRequestHandler handler)
		{
			m_handler = handler;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Begin processing the request.
		/// </summary>
		protected override bool ProcessRequest(CefRequest request, CefCallback callback)
		{
			// This method could be called on either the IO or UI thread.
			System.Uri uri;
			// A URL that cannot be parsed as absolute leaves no response, which GetResponseHeaders
			// reports as 404.
			if (System.Uri.TryCreate(request.Url, UriKind.Absolute, out uri))
				m_response = m_handler.GetResponse(uri);
			else
				m_response = null;
			// The response is already fetched synchronously, so headers can be read at once.
			callback.Continue();
			return true;
		}

		/// <summary>
		/// Retrieve response header information.
		/// </summary>
		protected override void GetResponseHeaders(CefResponse response, out long responseLength, out string redirectUrl)
		{
			// This method could be called on either the IO or UI thread.
			redirectUrl = null;

			// A missing or failed response becomes an empty 404, so no data is read.
			if (m_response == null || !m_response.Success)
			{
				response.Status = 404;
				responseLength = 0;
				return;
			}

			response.MimeType = m_response.ContentType.MediaType;
			response.Status = 200;
			response.StatusText = "OK";
			// The length comes from the stream, so it must be seekable and positioned at its
			// start.
			responseLength = m_response.Stream.Length;
		}

		/// <summary>
		/// Read response data.
		/// </summary>
		protected override bool ReadResponse(Stream response, int bytesToRead, out int bytesRead, CefCallback callback)
		{
			// This method could be called on either the IO or UI thread.
			// Return false to indicate completion.

			bytesRead = (int) StreamUtility.CopyStream(m_response.Stream, response, bytesToRead);
			// A zero-byte copy returns false, which tells CEF the response is complete.
			return bytesRead > 0;
		}

		/// <summary>
		/// Indicate whether the handler supports the specified cookie.
		/// </summary>
		protected override bool CanGetCookie(CefCookie cookie)
		{
			// This method could be called on either the IO or UI thread.
			return false;
		}

		/// <summary>
		/// Indicate whether the handler supports the specified cookie.
		/// </summary>
		protected override bool CanSetCookie(CefCookie cookie)
		{
			// This method could be called on either the IO or UI thread.
			return false;
		}

		/// <summary>
		/// Request processing has been canceled.
		/// </summary>
		protected override void Cancel()
		{
			// This method could be called on either the IO or UI thread.
		}

		/// <summary>
		/// Releases the response stream only on explicit disposal; the base dispose runs even if
		/// that throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
					DisposableUtility.Dispose(ref m_response);
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		#endregion
	}
}
