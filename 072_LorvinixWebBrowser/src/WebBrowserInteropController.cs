/*
 * Carries named requests, responses and broadcast events between this process and the CEF renderer
 * as process messages, with each payload serialized to a JSON string. An outgoing request gets a
 * numeric callback id and a pending task, which completes when a response carrying that id comes
 * back. Incoming requests go to registered handlers, and their result, cancellation or failure is
 * sent back to the sending process. OnProcessMessageReceived is the single entry point that routes
 * each message by name, so handlers must be registered before matching messages arrive.
 */
namespace Lorvinix.WebBrowser
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Threading.Tasks;
	using Sytato.Utility;
	using Sytato.Utility.Invariant;
	using Sytato.Utility.Json;
	using Newtonsoft.Json.Linq;
	using Xilium.CefGlue;

	/// <summary>
	/// Facilitates communication with the inner workings of the <see cref="WebBrowser"/>.
	/// </summary>
	internal sealed class WebBrowserInteropController
	{
		/// <summary>
		/// Shared by all instances and incremented with Interlocked, so ids stay distinct across
		/// threads; the first id produced is "1".
		/// </summary>
		static int s_callbackId;

		/// <summary>
		/// Each handler takes the parsed payload and yields response JSON already serialized, which
		/// is how handlers of different result types share one dictionary.
		/// </summary>
		readonly Dictionary<string, Func<JToken, Task<string>>> m_requestHandlers;
		/// <summary>
		/// Keyed by callback id; an entry lives from RequestAsync until its response message
		/// arrives.
		/// </summary>
		readonly Dictionary<string, PendingRequest> m_pendingRequests;
		readonly Dictionary<string, List<Action<JToken>>> m_eventHandlers;


		internal WebBrowserInteropController()
		{
			m_requestHandlers = new Dictionary<string, Func<JToken, Task<string>>>();
			m_pendingRequests = new Dictionary<string, PendingRequest>();
			m_eventHandlers = new Dictionary<string, List<Action<JToken>>>();
		}

		internal void RegisterRequestHandler<T>(string name, Func<JToken, Task<T>> handler)
		{
			// TryAdd returns false for an existing name, so a second registration throws instead
			// of replacing the first handler.
			var registered = m_requestHandlers.TryAdd(name, async x => JsonUtility.ToJson(await handler(x)));
			if (!registered)
			{
				throw new InvalidOperationException("RequestHandler already defined for '{0}'.".FormatInvariant(name));
			}
		}

		internal Task<JToken> RequestAsync(CefBrowser browser, string name, object data, CancellationToken cancellationToken)
		{
			// Argument layout is 0 = name, 1 = JSON payload, 2 = callback id; responses reuse this
			// layout and add the error flag at index 3.
			string callbackId = GenerateId();
			var message = CefProcessMessage.Create("lorvinix.interop.request");
			message.Arguments.SetString(0, name);
			message.Arguments.SetString(1, JsonUtility.ToJson(data));
			message.Arguments.SetString(2, callbackId);
			browser.SendProcessMessage(CefProcessId.Renderer, message);

			// The returned task completes when a matching "lorvinix.interop.response" message
			// reaches OnProcessMessageReceived.
			return RegisterPendingRequest(callbackId, cancellationToken);
		}

		internal void RegisterEventHandler(string name, Action<JToken> handler)
		{
			// Handlers accumulate per name, so several may listen to one event and all run in
			// registration order.
			m_eventHandlers.GetOrAddValue(name, () => new List<Action<JToken>>()).Add(handler);
		}

		public void PublishEvent(CefBrowser browser, string name, object data)
		{
			var message = CefProcessMessage.Create("lorvinix.interop.broadcast");
			message.Arguments.SetString(0, name);
			message.Arguments.SetString(1, JsonUtility.ToJson(data));
			browser.SendProcessMessage(CefProcessId.Renderer, message);
		}

		/// <summary>
		/// Returns true only for the four interop message names, so the caller can pass any other
		/// message on; exceptions thrown while dispatching propagate out of here.
		/// </summary>
		internal bool OnProcessMessageReceived(CefBrowser browser, CefProcessId sourceProcess, CefProcessMessage message)
		{
			switch (message.Name)
			{
				case "lorvinix.interop.request":
					ProcessRequestMessage(browser, sourceProcess, message);
					return true;
				case "lorvinix.interop.response":
					ProcessResponseMessage(message);
					return true;
				case "lorvinix.interop.broadcast":
					ProcessBroadcastMessage(message);
					return true;
				case "lorvinix.uncaughtException":
					ProcessException(message);
					return true;
				default:
					return false;
			}
		}

		Task ProcessRequestMessage(CefBrowser browser, CefProcessId sourceProcess, CefProcessMessage message)
		{
			CefBrowserHost host = browser.GetHost();

			string handlerName = message.Arguments.GetString(0);
			Func<JToken, Task<string>> handler;
			// An unknown name throws synchronously, and no response message is sent for this
			// callback id.
			if (!m_requestHandlers.TryGetValue(handlerName, out handler))
			{
				throw new InvalidOperationException("No RequestHandler defined for " + handlerName + ".");
			}

			string json = message.Arguments.GetString(1);
			string callbackId = message.Arguments.GetString(2);
			JToken data = ReadData(json);

			return handler(data).ContinueWith(
				(responseTask) =>
				{
					// Sent at index 3 so the receiver reads the JSON as an error description
					// rather than a result.
					bool error = responseTask.IsCanceled || responseTask.IsFaulted;

					string responseJson;
					if (responseTask.IsCanceled)
					{
						responseJson = JsonUtility.ToJson(new { type = "canceled" });
					}
					else if (responseTask.IsFaulted)
					{
						Verify.IsNotNull(responseTask.Exception);
						// A faulted task wraps its failure in an AggregateException, and the inner
						// exception is the handler's own; anything that is not already an
						// InteropError is wrapped in one.
						var exception = responseTask.Exception.InnerException;
						var interopError = exception as InteropError ?? new InteropError(exception);
						responseJson = JsonUtility.ToJson(
							new
							{
								type = "error",
								name = interopError.Name,
								message = interopError.Message
							});
					}
					else
					{
						responseJson = responseTask.Result;
					}

					var response = CefProcessMessage.Create("lorvinix.interop.response");
					response.Arguments.SetString(0, handlerName);
					response.Arguments.SetString(1, responseJson);
					response.Arguments.SetString(2, callbackId);
					response.Arguments.SetBool(3, error);

					browser = host.GetBrowser();
					browser.SendProcessMessage(sourceProcess, response);
				});
		}

		void ProcessResponseMessage(CefProcessMessage message)
		{
			var callbackId = message.Arguments.GetString(2);
			PendingRequest request;
			if (!m_pendingRequests.TryGetValue(callbackId, out request))
			{
				throw new InvalidOperationException("No callback registered for id: {0}".FormatInvariant(callbackId));
			}
			// Removed before the cancellation check, so canceled requests do not stay in the
			// dictionary.
			m_pendingRequests.Remove(callbackId);

			// A canceled TaskCompletionSource cannot also take a result or exception, so a late
			// response is dropped here.
			if (request.Task.IsCanceled)
			{
				return;
			}

			var json = message.Arguments.GetString(1);
			var error = message.Arguments.GetBool(3);
			var data = ReadData(json);

			if (error)
			{
				request.SetException(new InteropError(data));
			}
			else
			{
				request.SetResult(data);
			}
		}

		void ProcessBroadcastMessage(CefProcessMessage message)
		{
			var name = message.Arguments.GetString(0);
			var json = message.Arguments.GetString(1);

			List<Action<JToken>> eventHandlers;
			// Unhandled event names are only logged, unlike unknown request names.
			if (!m_eventHandlers.TryGetValue(name, out eventHandlers))
			{
				Console.Error.WriteLine("No EventHandler defined for " + name + ".");
				return;
			}

			var data = ReadData(json);
			foreach (var handler in eventHandlers)
			{
				handler(data);
			}
		}

		void ProcessException(CefProcessMessage message)
		{
			var file = message.Arguments.GetString(0);
			var line = message.Arguments.GetString(1);
			var column = message.Arguments.GetInt(2);
			var description = message.Arguments.GetString(3);

			// The placeholders print line and column in the brackets and the file after them, e.g.
			// file "app.js", line "12", column 5 gives "WebConsole <12:5> app.js".
			Console.WriteLine("WebConsole <{1}:{2}> {0}\n- {3}", file, line, column, description);
		}

		/// <summary>
		/// Pairs the response source with its cancellation registration and disposes the
		/// registration once a result or error is set.
		/// </summary>
		sealed class PendingRequest
		{
			readonly TaskCompletionSource<JToken> m_response;
			IDisposable m_cancellationRegistration;

			public PendingRequest(CancellationToken cancellationToken)
			{
				m_response = new TaskCompletionSource<JToken>();
				// If the token is already canceled, Register runs the callback at once and the
				// task starts out canceled.
				m_cancellationRegistration = cancellationToken.Register(m_response.SetCanceled);
			}

			public void SetResult(JToken data)
			{
				DisposableUtility.Dispose(ref m_cancellationRegistration);
				m_response.SetResult(data);
			}

			public void SetException(Exception ex)
			{
				DisposableUtility.Dispose(ref m_cancellationRegistration);
				m_response.SetException(ex);
			}

			public Task<JToken> Task
			{
				get { return m_response.Task; }
			}
		}

		Task<JToken> RegisterPendingRequest(string callbackId, CancellationToken cancellationToken)
		{
			var request = new PendingRequest(cancellationToken);
			m_pendingRequests.Add(callbackId, request);

			return request.Task;
		}

		static JToken ReadData(string json)
		{
			// Both a null string and the literal JSON text "null" yield a null token without
			// parsing.
			return string.Equals(json, null) || string.Equals(json, "null")
				? null
				: JsonUtility.FromJson<JToken>(json);
		}

		static string GenerateId()
		{
			return Interlocked.Increment(ref s_callbackId).ToInvariantString();
		}
	}
}
