/*
 * Tests the HTTP and JSON helpers against an in-process HttpListener. The tests cover raw requests
 * and their bodies, typed requests that map status codes and headers onto response properties, and
 * a client base that fills a URI pattern. They also cover timeouts and cancellation, an async HTTP
 * get whose reader fails, and JSON converters for GUIDs and dates. Each test starts a
 * LoopbackServer whose handler decides the reply, and disposes it when done. The nested classes
 * are the shapes the typed requests read and write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Converters;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.Utility.Tests
{
	public partial class NetTests
	{
		[Fact]
		public void HttpHelpers_CompressAndReadResponse()
		{
			// A kilobyte of the repeating values 0 to 6. CompressStream is expected to write a
			// version byte of 1, then the original length as a four-byte integer, then gzip data;
			// the asserts below take these apart at offsets 0, 1 and 5.
			byte[] data = Enumerable.Range(0, 1024).Select(i => (byte) (i % 7)).ToArray();
			var compressed = new MemoryStream();
			CompressedWebRequestUtility.CompressStream(new MemoryStream(data), data.Length, compressed, WorkState.None);
			byte[] bytes = compressed.ToArray();
			Assert.Equal(1, bytes[0]);
			Assert.Equal(data.Length, BitConverter.ToInt32(bytes, 1));
			var decompressed = new MemoryStream();
			new GZipStream(new MemoryStream(bytes, 5, bytes.Length - 5), CompressionMode.Decompress).CopyTo(decompressed);
			Assert.Equal(data, decompressed.ToArray());

			using (var server = new LoopbackServer(c => Respond(c, 200, "text/plain; charset=utf-8", "hello")))
			using (HttpWebResponse response = new SystemWebServiceRequest(server.Uri).GetResponse())
				Assert.Equal("hello", response.ReadResponseAsString());
		}

		[Fact]
		public void ReadResponseAsString_FollowsDeclaredCharset()
		{
			// The charset of the content headers reaches the base response's CharacterSet.
			using (var server = new LoopbackServer(c => Respond(c, 200, "text/plain; charset=utf-8", "h\u00e9llo w\u00f6rld")))
			using (HttpWebResponse response = new SystemWebServiceRequest(server.Uri).GetResponse())
				Assert.Equal("h\u00e9llo w\u00f6rld", response.ReadResponseAsString());
		}

		[Fact]
		public void AutoRequest_MapsStatusAndHeaders()
		{
			using (var server = new LoopbackServer(c =>
			{
				if (c.Request.RawUrl == "/ok")
				{
					c.Response.AddHeader("ETag", "\"v1\"");
					Respond(c, 200, "application/json", "{\"name\":\"x\",\"count\":3}");
				}
				else if (c.Request.RawUrl == "/created")
				{
					Respond(c, 201, "application/json", "{\"name\":\"new\"}");
				}
				else
				{
					// Every other path gets an error status with a JSON body: /missing gets 404,
					// /denied gets 401, and /fail falls to 500.
					Respond(c, c.Request.RawUrl == "/missing" ? 404 : c.Request.RawUrl == "/denied" ? 401 : 500, "application/json", "{\"name\":\"error\"}");
				}
			}))
			{
				ItemResponse ok = new AutoWebServiceRequest<ItemResponse>(new Uri(server.Uri, "ok")).GetResponse();
				Assert.Equal("x", ok.OK.Name);
				Assert.Equal(3, ok.OK.Count);
				Assert.Equal("\"v1\"", ok.ETag);
				Assert.False(ok.NotFound);

				ItemResponse missing = new AutoWebServiceRequest<ItemResponse>(new Uri(server.Uri, "missing")).GetResponse();
				Assert.True(missing.NotFound);
				Assert.Null(missing.OK);

				// [JsonMap] names the status; a derived property hides the base class's bool Unauthorized.
				Assert.Equal("new", new AutoWebServiceRequest<ItemResponse>(new Uri(server.Uri, "created")).GetResponse().Added.Name);
				Assert.Equal("error", new AutoWebServiceRequest<ItemResponse>(new Uri(server.Uri, "denied")).GetResponse().Unauthorized.Name);

				// No ItemResponse property takes a 500, so the request throws, and the exception
				// carries the status code.
				var ex = Assert.Throws<WebServiceException>(() => new AutoWebServiceRequest<ItemResponse>(new Uri(server.Uri, "fail")).GetResponse());
				Assert.Equal(HttpStatusCode.InternalServerError, ex.ResponseStatusCode);
			}
			// The connection to port 1 is expected to fail before any response exists, so there is
			// no status code.
			var refused = Assert.Throws<WebServiceException>(() => new AutoWebServiceRequest<ItemResponse>(new Uri("http://127.0.0.1:1/")).GetResponse());
			Assert.Null(refused.ResponseStatusCode);
		}

		[Fact]
		public void AutoRequest_PostsJsonContent()
		{
			string received = null;
			using (var server = new LoopbackServer(c =>
			{
				received = c.Request.HttpMethod + " " + c.Request.ContentType + " " + new StreamReader(c.Request.InputStream).ReadToEnd();
				Respond(c, 204, null, "");
			}))
			{
				// The 204 sets NoContent, and the DTO goes out as JSON with camel-case names, as
				// the received text shows.
				NoContentResponse response = new AutoWebServiceRequest<NoContentResponse>(server.Uri).WithPostMethod().WithJsonContent(new ItemDto { Name = "a", Count = 1 }).GetResponse();
				Assert.True(response.NoContent);
				Assert.Equal("POST application/json; charset=utf-8 {\"name\":\"a\",\"count\":1}", received);
			}
		}

		[Fact]
		public void ClientBase_BuildsUriFromPattern()
		{
			string received = null;
			using (var server = new LoopbackServer(c =>
			{
				received = c.Request.RawUrl + " " + c.Request.Headers["x-test"];
				Respond(c, 204, null, "");
			}))
			{
				var client = new TestClient(new Uri(server.Uri, "api"));
				Assert.True(client.Get("a b/c", "x").NoContent);
				// The id fills {id} with the space and '/' escaped, and q becomes the query
				// string. The null skipped member is left out, and the header added in
				// OnRequestCreated arrives.
				Assert.Equal("/api/items/a%20b%2Fc?q=x yes", received);
			}
		}

		[Fact]
		public void TimeoutAndCancel_AbortRequest()
		{
			using (var released = new ManualResetEventSlim())
			using (var server = new LoopbackServer(c =>
			{
				// The handler holds each request for up to ten seconds, longer than either client
				// limit below, so both requests fail on the client side.
				released.Wait(TimeSpan.FromSeconds(10));
				Respond(c, 200, "text/plain", "late");
			}))
			using (var source = new CancellationTokenSource(TimeSpan.FromMilliseconds(300)))
			{
				// A 200 ms default timeout makes GetResponse throw a WebServiceException that
				// wraps a WebException with status Timeout.
				var request = new SystemWebServiceRequest(server.Uri) { Settings = new WebServiceRequestSettings { DefaultTimeout = TimeSpan.FromMilliseconds(200) } };
				var timedOut = Assert.Throws<WebServiceException>(() => request.GetResponse());
				Assert.Equal(WebExceptionStatus.Timeout, ((WebException) timedOut.InnerException).Status);

				// The token source cancels after 300 ms, and passing it through WorkState aborts
				// the request, which shows as RequestCanceled.
				var ex = Assert.Throws<WebServiceException>(() => new SystemWebServiceRequest(server.Uri).GetResponse(WorkState.FromCancellationToken(source.Token)));
				Assert.Equal(WebExceptionStatus.RequestCanceled, ((WebException) ex.InnerException).Status);
				released.Set();
			}
		}

		/// <summary>
		/// An async action sequence: it yields the HTTP get so the worker runs it, then returns the
		/// get's result. The reader given to the get throws on any body.
		/// </summary>
		static IEnumerable<AsyncAction> GetWithFailingReader(Uri uri)
		{
			var get = AsyncActions.WaitForHttpGet<string>(new StandardHttpWebRequestFactory(null, null), uri, stream => { throw new InvalidDataException("unreadable"); });
			yield return get;
			yield return AsyncActions.Return(get.Result);
		}

		[Fact]
		public void WaitForHttpGet_ReaderFailureReachesTheCaller()
		{
			using (var server = new LoopbackServer(c => Respond(c, 200, "text/plain", "body")))
			{
				IAsyncResult asyncResult = ApmAsyncWorker.BeginExecute<string>(new AsyncWorkGroup(), GetWithFailingReader(server.Uri), null, null);
				Assert.True(asyncResult.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10)));
				// EndExecute rethrows the reader's exception with its own type and message rather
				// than as a wrapper.
				Assert.Equal("unreadable", Assert.Throws<InvalidDataException>(() => ApmAsyncWorker.EndExecute<string>(asyncResult)).Message);
			}
		}

		[Fact]
		public void JsonUtility_RoundTripsIsoDatesAndGuid()
		{
			var value = new DatedDto
			{
				Id = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e"),
				Created = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc),
				Modified = new DateTimeOffset(2021, 6, 7, 8, 9, 10, TimeSpan.FromHours(2)),
			};
			string json = JsonUtility.ToJson(value);
			// The GUID comes out as 32 lowercase hex digits without dashes, the DateTime as UTC
			// with a Z suffix, and the DateTimeOffset with its own +02:00 offset.
			Assert.Equal("{\"id\":\"0f8fad5bd9cb469fa16570867728950e\",\"created\":\"2020-01-02T03:04:05Z\",\"modified\":\"2021-06-07T08:09:10+02:00\"}", json);
			DatedDto clone = JsonUtility.FromJson<DatedDto>(json);
			Assert.Equal(value.Id, clone.Id);
			Assert.Equal(value.Created, clone.Created);
			Assert.Equal(DateTimeKind.Utc, clone.Created.Kind);
			Assert.Equal(value.Modified, clone.Modified);
		}

		/// <summary>
		/// Writes a complete reply: the status, the content type only when one is given, and the
		/// UTF-8 body with its exact length. It then closes the response so the client sees the
		/// end.
		/// </summary>
		private static void Respond(HttpListenerContext context, int status, string contentType, string body)
		{
			context.Response.StatusCode = status;
			if (contentType != null)
				context.Response.ContentType = contentType;
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		public sealed class ItemDto
		{
			public string Name { get; set; }
			public int Count { get; set; }
		}

		/// <summary>
		/// Each property stands for one outcome of a typed request. The test shows a 200 filling OK
		/// and a 404 setting NotFound, with no attribute on either.
		/// </summary>
		public sealed class ItemResponse : LorvinixAuthenticationWebServiceResponse
		{
			public ItemDto OK { get; private set; }
			[JsonMap("201")]
			public ItemDto Added { get; private set; }
			public new ItemDto Unauthorized { get; private set; }
			public bool NotFound { get; private set; }
			public string ETag { get; private set; }
		}

		public sealed class NoContentResponse
		{
			public bool NoContent { get; set; }
		}

		public sealed class DatedDto
		{
			[JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
			public Guid Id { get; set; }

			[JsonConverter(typeof(IsoDateTimeUtcJsonConverter))]
			public DateTime Created { get; set; }

			[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
			public DateTimeOffset Modified { get; set; }
		}

		private sealed class TestClient : JsonWebServiceClientBase
		{
			public TestClient(Uri baseUri)
				: base(baseUri, null)
			{
			}

			public NoContentResponse Get(string id, string q)
			{
				return CreateRequest<NoContentResponse>("items/{id}", new { id, q, skipped = (string) null }).GetResponse();
			}

			protected override void OnRequestCreated(WebServiceRequestBase request)
			{
				request.WithAdditionalHeaders(new WebHeaderCollection { { "x-test", "yes" } });
			}
		}

		/// <summary>
		/// An HttpListener on a free loopback port that answers each request with the handler.
		/// </summary>
		private sealed class LoopbackServer : IDisposable
		{
			public LoopbackServer(Action<HttpListenerContext> handler)
			{
				// Binding a TcpListener to port 0 makes the system pick a free port, which is read
				// and then released for the HttpListener to take.
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint) probe.LocalEndpoint).Port;
				probe.Stop();
				Uri = new Uri("http://127.0.0.1:" + port + "/");
				m_listener.Prefixes.Add(Uri.AbsoluteUri);
				m_listener.Start();
				Task.Run(() =>
				{
					while (m_listener.IsListening)
					{
						HttpListenerContext context;
						try
						{
							context = m_listener.GetContext();
						}
						catch (Exception)
						{
							// GetContext throws once Dispose closes the listener, and that ends
							// the loop.
							return;
						}
						// Each request runs on its own task, so a handler that blocks, as in the
						// timeout test, does not stop the next request being accepted.
						Task.Run(() => handler(context));
					}
				});
			}

			public Uri Uri { get; private set; }

			public void Dispose()
			{
				m_listener.Close();
			}

			private readonly HttpListener m_listener = new HttpListener();
		}
	}
}
