/*
 * Exercises the embedded-browser layer in three groups. The first group covers the interop
 * controller, which carries request and response messages between the host and the page. The
 * second covers the CEF request and resource handlers and cookie copying, and the third covers the
 * factory that starts the CEF runtime. The interop tests stand in for the renderer with a delegate
 * that completes a task with the next message sent to it. Each of those tests sends or receives a
 * message, awaits that task and checks the positional arguments: name, JSON payload, callback id,
 * then an error flag. The factory test depends on process-wide state, namely a runtime load switch
 * and a single engine per process.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Mime;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Lorvinix.WebBrowser.CefSupport;
using Newtonsoft.Json.Linq;
using Xilium.CefGlue;
using Xunit;

namespace Lorvinix.WebBrowser.Tests
{
	public class InteropTests
	{
		// A browser whose scripted renderer hands over the next message sent to it.
		static CefBrowser CreateBrowser(out Task<CefProcessMessage> sent)
		{
			// The completion source exists before the browser so the renderer delegate can
			// complete it; TrySetResult keeps the first message and quietly ignores any later one
			// instead of throwing.
			var source = new TaskCompletionSource<CefProcessMessage>();
			sent = source.Task;
			return new CefBrowser(null) { Renderer = m => source.TrySetResult(m) };
		}

		/// <summary>
		/// Argument positions match the params positions; a bool is stored as a bool and every
		/// other value is cast to string, so only bools and strings may be passed.
		/// </summary>
		static CefProcessMessage Message(string name, params object[] args)
		{
			var message = CefProcessMessage.Create(name);
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] is bool)
					message.Arguments.SetBool(i, (bool) args[i]);
				else
					message.Arguments.SetString(i, (string) args[i]);
			}
			return message;
		}

		[Fact]
		public async Task RequestFromPageIsAnsweredByHandler()
		{
			var controller = new WebBrowserInteropController();
			// The handler ignores its input and always yields 5, so a "5" in the response proves
			// this handler ran.
			controller.RegisterRequestHandler("add", x => Task.FromResult(5));
			Task<CefProcessMessage> sent;
			var browser = CreateBrowser(out sent);

			// Arguments are handler name, JSON input and callback id "7"; a true return means the
			// controller took the message.
			Assert.True(controller.OnProcessMessageReceived(browser, CefProcessId.Renderer, Message(MessageKinds.LorvinixInterop_Request, "add", "{}", "7")));
			var response = await sent;

			Assert.Equal(MessageKinds.LorvinixInterop_Response, response.Name);
			// The response echoes the name and callback id, carries the result serialized as JSON
			// ("5"), and sets the error flag to false.
			Assert.Equal(new object[] { "add", "5", "7", false },
				new object[] { response.Arguments.GetString(0), response.Arguments.GetString(1), response.Arguments.GetString(2), response.Arguments.GetBool(3) });
			// Handler names are unique per controller, so registering "add" again throws.
			Assert.Throws<InvalidOperationException>(() => controller.RegisterRequestHandler("add", x => Task.FromResult(6)));
		}

		[Fact]
		public async Task FaultedHandlerAnswersWithError()
		{
			var controller = new WebBrowserInteropController();
			// Task.Yield leaves the handler's task pending when it is returned, so the failure
			// arrives as a later fault of an awaited task.
			controller.RegisterRequestHandler<int>("add", async x => { await Task.Yield(); throw new InvalidOperationException("bad"); });
			Task<CefProcessMessage> sent;
			var browser = CreateBrowser(out sent);

			controller.OnProcessMessageReceived(browser, CefProcessId.Renderer, Message(MessageKinds.LorvinixInterop_Request, "add", "{}", "7"));
			var response = await sent;

			// On a fault, the payload slot holds a JSON object with type "error", the exception's
			// type name and its message instead of a result.
			var error = JObject.Parse(response.Arguments.GetString(1));
			Assert.Equal("error", (string) error["type"]);
			Assert.Equal("InvalidOperationException", (string) error["name"]);
			Assert.Equal("bad", (string) error["message"]);
			Assert.Equal("7", response.Arguments.GetString(2));
			Assert.True(response.Arguments.GetBool(3));
		}

		[Fact]
		public async Task RequestToPageEndsWithInteropErrorOfResponse()
		{
			var controller = new WebBrowserInteropController();
			Task<CefProcessMessage> sent;
			var browser = CreateBrowser(out sent);

			// The request goes out as soon as RequestAsync is called; the returned task stays
			// pending until a response with the same callback id arrives.
			var result = controller.RequestAsync(browser, "lookup", new { id = 3 }, CancellationToken.None);
			var request = await sent;
			Assert.Equal(MessageKinds.LorvinixInterop_Request, request.Name);
			Assert.Equal(3, (int) JObject.Parse(request.Arguments.GetString(1))["id"]);
			// The controller generates the callback id, so it is read from the sent request rather
			// than assumed.
			string callbackId = request.Arguments.GetString(2);
			// The true error flag together with an error payload makes the pending task fault
			// instead of completing.
			controller.OnProcessMessageReceived(browser, CefProcessId.Renderer,
				Message(MessageKinds.LorvinixInterop_Response, "lookup", "{\"type\":\"error\",\"name\":\"TypeError\",\"message\":\"x is undefined\"}", callbackId, true));

			// The JSON error's name and message become the InteropError's Name and Message.
			var error = await Assert.ThrowsAsync<InteropError>(() => result);
			Assert.Equal("TypeError", error.Name);
			Assert.Equal("x is undefined", error.Message);
		}

		[Fact]
		public void ResponseForUnknownIdThrows()
		{
			var controller = new WebBrowserInteropController();
			// A response whose callback id matches no pending request throws rather than being
			// dropped.
			Assert.Throws<InvalidOperationException>(() =>
				controller.OnProcessMessageReceived(new CefBrowser(null), CefProcessId.Renderer, Message(MessageKinds.LorvinixInterop_Response, "add", "5", "no-such-id", false)));
		}
	}

	public class CefSupportTests
	{
		static CefRequest Request(string url)
		{
			var request = CefRequest.Create();
			request.Url = url;
			return request;
		}

		[Fact]
		public void OnlyResourcesMatchingTheWhitelistLoad()
		{
			// True cancels the load: with no whitelist every resource is cancelled.
			var handler = new LorvinixRequestHandler();
			Assert.True(handler.BeforeResourceLoad(null, null, Request("http://x/a.js")));

			// In these patterns '*' matches any run of characters and '?' matches one character.
			// So "a?c*e" accepts "abcdde" but not "abcd", which lacks the final 'e', and the empty
			// pattern accepts the empty URL.
			handler.SetUriWhitelist(new[] { "http://x/*", "a?c*e", "" });
			Assert.False(handler.BeforeResourceLoad(null, null, Request("http://x/a.js")));
			Assert.False(handler.BeforeResourceLoad(null, null, Request("abcdde")));
			Assert.False(handler.BeforeResourceLoad(null, null, Request("")));
			// Matching covers the whole URL, so a URL on another host is still cancelled.
			Assert.True(handler.BeforeResourceLoad(null, null, Request("http://y/a.js")));
			Assert.True(handler.BeforeResourceLoad(null, null, Request("abcd")));
		}

		[Fact]
		public void NavigationToAppSchemesIsCancelled()
		{
			var handler = new LorvinixRequestHandler();
			// True cancels: navigation to this app scheme is stopped, while the https URL goes
			// ahead.
			Assert.True(handler.BeforeBrowse(null, null, Request("lorvinix4://open/x"), false));
			Assert.False(handler.BeforeBrowse(null, null, Request("https://example.com/"), false));
		}

		sealed class Response : IWebBrowserCustomResponse
		{
			public ContentType ContentType { get; set; }
			public bool Success { get; set; }
			public Stream Stream { get; set; }
			public void Dispose() { }
		}

		/// <summary>
		/// Records the URI it was asked for and hands back whatever Result was preset.
		/// </summary>
		sealed class RequestHandler : IWebBrowserCustomRequestHandler
		{
			public IWebBrowserCustomResponse Result;
			public Uri Requested;
			public IWebBrowserCustomResponse GetResponse(Uri uri) { Requested = uri; return Result; }
		}

		/// <summary>
		/// Drives a resource handler through its first two steps, processing the request and then
		/// filling the headers and content length; the handler is passed out so the caller can go
		/// on to read the body.
		/// </summary>
		static CefResponse Serve(IWebBrowserCustomResponse result, out long length, out LorvinixCustomResourceHandler resourceHandler)
		{
			var requestHandler = new RequestHandler { Result = result };
			resourceHandler = new LorvinixCustomResourceHandler(requestHandler);
			Assert.True(resourceHandler.ProcessRequestCore(Request("lorvinix-test://host/page.html"), new CefCallback()));
			Assert.Equal(new Uri("lorvinix-test://host/page.html"), requestHandler.Requested);
			var response = new CefResponse();
			string redirectUrl;
			resourceHandler.GetResponseHeadersCore(response, out length, out redirectUrl);
			return response;
		}

		[Fact]
		public void CustomResponseGivesStatusAndContent()
		{
			long length;
			LorvinixCustomResourceHandler handler;
			// An unsuccessful custom response becomes status 404 with a content length of 0.
			Assert.Equal(404, Serve(new Response { Success = false }, out length, out handler).Status);
			Assert.Equal(0, length);

			var response = Serve(new Response { Success = true, ContentType = new ContentType("text/html; charset=utf-8"), Stream = new MemoryStream(Encoding.UTF8.GetBytes("hello")) }, out length, out handler);
			Assert.Equal(200, response.Status);
			// Only the media type becomes the MIME type, with the charset parameter dropped; the
			// length is the stream's 5 bytes for "hello".
			Assert.Equal("text/html", response.MimeType);
			Assert.Equal(5, length);
			var content = new MemoryStream();
			int bytesRead;
			// One read with a 4096-byte buffer copies all 5 bytes; the next read returns false,
			// which marks the end of the body.
			Assert.True(handler.ReadResponseCore(content, 4096, out bytesRead, new CefCallback()));
			Assert.Equal("hello", Encoding.UTF8.GetString(content.ToArray()));
			Assert.False(handler.ReadResponseCore(content, 4096, out bytesRead, new CefCallback()));
		}

		[Fact]
		public void CookieIsCopiedAsHttpOnly()
		{
			var cookie = new Cookie("session", "abc", "/app", "example.com") { Secure = true, Expires = new DateTime(2030, 1, 2) };
			var cefCookie = LorvinixCefCookieUtility.CookieToCefCookie(cookie);
			// HttpOnly is true on the CEF cookie even though the source cookie never set it; the
			// other fields are copied unchanged.
			Assert.True(cefCookie.HttpOnly);
			Assert.Equal(new object[] { "session", "abc", "/app", "example.com", true, new DateTime(2030, 1, 2) },
				new object[] { cefCookie.Name, cefCookie.Value, cefCookie.Path, cefCookie.Domain, cefCookie.Secure, cefCookie.Expires });
		}
	}

	public class WebBrowserFactoryTests
	{
		[Fact]
		public void FactoryStartsEngineOncePerProcess()
		{
			// Reading CurrentDispatcher creates a dispatcher for the test thread if it has none,
			// and VerifyAccess confirms this thread owns it.
			Dispatcher.CurrentDispatcher.VerifyAccess();
			string binFolder = Path.GetDirectoryName(typeof(WebBrowserFactory).Assembly.Location);
			Directory.CreateDirectory(Path.Combine(binFolder, "CefLocales"));
			File.WriteAllText(Path.Combine(binFolder, "CefLocales", "en-US.pak"), "");
			// Each run gets a fresh folder under the temp path, which the factory itself creates,
			// as the Directory.Exists check shows.
			string logFolder = Path.Combine(Path.GetTempPath(), "Lorvinix.WebBrowser.Tests", Guid.NewGuid().ToString("N"));
			var settings = new WebBrowserFactorySettings { LogFolderPath = logFolder, UserDataFolderPath = Path.Combine(logFolder, "cache") };

			// This process-wide switch lets CefRuntime load; it is switched off again below to
			// reach the no-engine path.
			AppContext.SetSwitch(CefRuntime.AllowLoadSwitch, true);
			using (new WebBrowserFactory(settings))
			{
				var cefSettings = CefRuntime.Settings;
				// The subprocess path resolves beside the assembly, the log file sits in the log
				// folder as cef.log, and the cache path is used as given.
				Assert.Equal(Path.Combine(binFolder, "LorvinixCEF.exe"), cefSettings.BrowserSubprocessPath);
				Assert.Equal(Path.Combine(logFolder, "cef.log"), cefSettings.LogFile);
				Assert.Equal(settings.UserDataFolderPath, cefSettings.CachePath);
				Assert.True(cefSettings.WindowlessRenderingEnabled);
				Assert.True(Directory.Exists(logFolder));
				// Only one factory may be alive per process, so a second construction throws.
				Assert.Throws<InvalidOperationException>(() => new WebBrowserFactory(settings));
			}
			// Disposing the factory clears CefRuntime.Settings.
			Assert.Null(CefRuntime.Settings);

			// Without an engine the factory refuses to start (and, as its comments say, no later one can).
			AppContext.SetSwitch(CefRuntime.AllowLoadSwitch, false);
			// With loading disallowed, the constructor throws with a message that begins "CEF dll
			// not found".
			var e = Assert.Throws<InvalidOperationException>(() => new WebBrowserFactory(settings));
			Assert.StartsWith("CEF dll not found", e.Message);
		}
	}
}
