// Stand-in host for the maker's web services (not available here): an HttpListener on this machine that hands
// each request to the handler registered for the first segment(s) of its path.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace ServiceStandIns
{
	/// <summary>
	/// Serves the registered <see cref="ServiceHandler"/>s at http://127.0.0.1:{port}/{prefix}/ until disposed.
	/// </summary>
	public sealed class ServiceHost : IDisposable
	{
		/// <summary>
		/// Starts listening; port 0 picks a free port.
		/// </summary>
		public ServiceHost(int port = 0)
		{
			if (port == 0)
			{
				var socket = new TcpListener(IPAddress.Loopback, 0);
				socket.Start();
				port = ((IPEndPoint) socket.LocalEndpoint).Port;
				socket.Stop();
			}
			BaseUri = new Uri("http://127.0.0.1:" + port + "/");
			m_handlers = new Dictionary<string, ServiceHandler>(StringComparer.OrdinalIgnoreCase);
			m_listener = new HttpListener();
			m_listener.Prefixes.Add(BaseUri.AbsoluteUri);
			m_listener.Start();
			Task.Run(ServeAsync);
		}

		/// <summary>
		/// Starts a host with the stand-ins of this folder and serves until Enter is pressed.
		/// </summary>
		public static void Main(string[] args)
		{
			using (var host = new ServiceHost(args.Length == 0 ? 5000 : int.Parse(args[0])))
			{
				host.Register("accounts", new AccountServicesHandler());
				host.Register("oauth", new OAuthHandler());
				host.Register("userevents", new UserEventsHandler());
				host.Register("atlas", new AtlasHandler());
				host.Register("books", new BooksHandler());
				host.Register("customdictionary", new CustomDictionaryHandler());
				host.Register("sync", new AtomSyncHandler());
				host.Register("lbid", new LbidHandler());
				host.Register("fogbugz", new FogbugzHandler("user@example.com", "password"));
				host.Register("documentnotes", new DocumentNotesHandler());
				host.Register("readingplans", new ReadingPlansHandler());
				host.Register("documentsharing", new DocumentSharingHandler());
				host.Register("interlinear", new InterlinearDocumentsHandler());
				host.Register("bibliography", new ItemRevisionsHandler());
				host.Register("notesitems", new NotesItemsHandler());
				host.Register("custom", new CustomResourceMetadataHandler());
				host.Register("styles", new HighlightingStylesHandler());
				host.Register("touchpoints", new TouchPointsHandler());
				host.Register("notes", new NotesHandler());
				host.Register("guidedlearning", new GuidedLearningHandler());
				host.Register("deviceservices", new DeviceServicesHandler());
				host.Register("libraryresources", new LibraryResourcesHandler());
				host.Register("pbb", new PbbHandler());
				host.Register("resourceviewtracking", new ResourceViewTrackingHandler());
				host.Register("sendtokindle", new SendToKindleHandler());
				host.Register("usertagging", new UserTaggingHandler());
				host.Register("websections", new WebSectionsHandler());
				host.Register("flashcards", new FlashcardsHandler());
				host.Register("sermonwriter", new SermonWriterHandler());
				host.Register("clippings", new ClippingsHandler());
				host.Register("visualfilters", new VisualFiltersHandler());
				host.Register("libapi", new LibApiHandler());
				host.Register("bookstore", new BookstoreHandler());
				host.Register("freebase", new FreebaseHandler());
				host.Register("feedback", new FeedbackHandler());
				host.Register("topics", new TopicsHandler());
				// 020's document kinds that sync at their own base (appSettings Secure{Name}: the host's root for
				// handouts/sync, searches/sync, wordfinds/sync, diagrams/sync; {root}/{prefix}/ for the others)
				foreach (string prefix in new[] { "handouts", "searches", "wordfinds", "diagrams", "wordlists", "prayerlists", "code", "readingplandocs" })
					host.Register(prefix, new SyncServiceHandler());
				foreach (string prefix in host.m_handlers.Keys)
					Console.WriteLine(host.GetServiceUri(prefix));
				Console.ReadLine();
			}
		}

		public Uri BaseUri { get; }

		/// <summary>
		/// Serves a handler under a path prefix such as "accounts" or "notes/v2".
		/// </summary>
		public Uri Register(string prefix, ServiceHandler handler)
		{
			lock (m_handlers)
				m_handlers[prefix.Trim('/')] = handler;
			return GetServiceUri(prefix);
		}

		/// <summary>
		/// The base address of the service registered under the prefix (it ends with '/').
		/// </summary>
		public Uri GetServiceUri(string prefix)
		{
			return new Uri(BaseUri, prefix.Trim('/') + "/");
		}

		public void Dispose()
		{
			m_listener.Close();
		}

		private async Task ServeAsync()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await m_listener.GetContextAsync().ConfigureAwait(false);
				}
				catch (Exception) when (!m_listener.IsListening)
				{
					return;
				}
				catch (HttpListenerException)
				{
					return;
				}

				try
				{
					string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
					KeyValuePair<string, ServiceHandler> entry;
					lock (m_handlers)
					{
						entry = m_handlers.Where(x => path.Equals(x.Key, StringComparison.OrdinalIgnoreCase) || path.StartsWith(x.Key + "/", StringComparison.OrdinalIgnoreCase))
							.OrderByDescending(x => x.Key.Length).FirstOrDefault();
					}
					if (entry.Value == null || !entry.Value.TryHandle(context, path.Substring(Math.Min(path.Length, entry.Key.Length + 1))))
						ServiceReply.Error(404, "No route for " + context.Request.HttpMethod + " /" + path + ".").Write(context.Response);
				}
				catch (Exception exception)
				{
					ServiceReply.Error(500, exception.Message).Write(context.Response);
				}
			}
		}

		readonly HttpListener m_listener;
		readonly Dictionary<string, ServiceHandler> m_handlers;
	}
}
