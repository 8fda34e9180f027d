// Stands in for Xilium.CefGlue's request, response and custom scheme types (CefRequest, CefResponse, CefCallback,
// CefResourceHandler, CefSchemeHandlerFactory) and its cookie store (CefCookie, CefCookieManager, here an
// in-memory store). The internal members are how the stand-in browser, and tests playing the engine, call the
// host's handlers.
using System;
using System.Collections.Generic;
using System.IO;

namespace Xilium.CefGlue
{
	public sealed class CefRequest
	{
		CefRequest()
		{
		}

		public static CefRequest Create()
		{
			return new CefRequest();
		}

		public string Url { get; set; }
	}

	public sealed class CefResponse
	{
		internal CefResponse()
		{
		}

		public int Status { get; set; }
		public string StatusText { get; set; }
		public string MimeType { get; set; }
	}

	/// <summary>
	/// Lets a handler tell CEF to go on with a request it has answered.
	/// </summary>
	public sealed class CefCallback
	{
		internal CefCallback()
		{
		}

		public void Continue()
		{
			IsContinued = true;
		}

		internal bool IsContinued { get; private set; }
	}

	public abstract class CefResourceHandler : IDisposable
	{
		/// <summary>
		/// Begins the request; true once handled, after which callback.Continue() lets CEF read the headers.
		/// </summary>
		protected abstract bool ProcessRequest(CefRequest request, CefCallback callback);

		/// <summary>
		/// Fills the response; responseLength is -1 when unknown, 0 when there is no content.
		/// </summary>
		protected abstract void GetResponseHeaders(CefResponse response, out long responseLength, out string redirectUrl);

		/// <summary>
		/// Writes up to bytesToRead bytes of content to response; false when the content is complete.
		/// </summary>
		protected abstract bool ReadResponse(Stream response, int bytesToRead, out int bytesRead, CefCallback callback);

		protected abstract bool CanGetCookie(CefCookie cookie);
		protected abstract bool CanSetCookie(CefCookie cookie);
		protected abstract void Cancel();

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		internal bool ProcessRequestCore(CefRequest request, CefCallback callback)
		{
			return ProcessRequest(request, callback);
		}

		internal void GetResponseHeadersCore(CefResponse response, out long responseLength, out string redirectUrl)
		{
			GetResponseHeaders(response, out responseLength, out redirectUrl);
		}

		internal bool ReadResponseCore(Stream response, int bytesToRead, out int bytesRead, CefCallback callback)
		{
			return ReadResponse(response, bytesToRead, out bytesRead, callback);
		}
	}

	public abstract class CefSchemeHandlerFactory
	{
		/// <summary>
		/// A handler for one request of the registered scheme, or null to let CEF handle it.
		/// </summary>
		protected abstract CefResourceHandler Create(CefBrowser browser, CefFrame frame, string schemeName, CefRequest request);

		internal CefResourceHandler CreateCore(CefBrowser browser, CefFrame frame, string schemeName, CefRequest request)
		{
			return Create(browser, frame, schemeName, request);
		}
	}

	public sealed class CefCookie
	{
		public string Name { get; set; }
		public string Value { get; set; }
		public string Domain { get; set; }
		public string Path { get; set; }
		public bool Secure { get; set; }
		public bool HttpOnly { get; set; }
		public DateTime Creation { get; set; }
		public DateTime? Expires { get; set; }
	}

	/// <summary>
	/// The cookie store of the browsers; cookies with the same domain, path and name replace each other.
	/// </summary>
	public sealed class CefCookieManager
	{
		static readonly CefCookieManager s_global = new CefCookieManager();

		readonly Dictionary<string, CefCookie> m_cookies = new Dictionary<string, CefCookie>();

		CefCookieManager()
		{
		}

		public static CefCookieManager Global
		{
			get { return s_global; }
		}

		/// <summary>
		/// Stores the cookie for the URL; false when the URL is not absolute.
		/// </summary>
		public bool SetCookie(string url, CefCookie cookie)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
				return false;
			string domain = string.IsNullOrEmpty(cookie.Domain) ? uri.Host : cookie.Domain;
			string path = string.IsNullOrEmpty(cookie.Path) ? "/" : cookie.Path;
			lock (m_cookies)
				m_cookies[domain + "\n" + path + "\n" + cookie.Name] = cookie;
			return true;
		}
	}
}
