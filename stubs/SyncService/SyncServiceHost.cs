// Stand-in host for the maker's sync service: an HttpListener on this machine that hands each request to
// SyncServiceHandler.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace SyncService.StandIn
{
	/// <summary>
	/// Serves a <see cref="SyncServiceHandler"/> at http://127.0.0.1:{port}/ until disposed.
	/// </summary>
	public sealed class SyncServiceHost : IDisposable
	{
		public SyncServiceHost(SyncServiceHandler handler, int port = 0)
		{
			Handler = handler;
			if (port == 0)
			{
				var socket = new TcpListener(IPAddress.Loopback, 0);
				socket.Start();
				port = ((IPEndPoint) socket.LocalEndpoint).Port;
				socket.Stop();
			}
			BaseUri = new Uri("http://127.0.0.1:" + port + "/");
			m_listener = new HttpListener();
			m_listener.Prefixes.Add(BaseUri.AbsoluteUri);
			m_listener.Start();
			Task.Run(ServeAsync);
		}

		public SyncServiceHandler Handler { get; }

		public Uri BaseUri { get; }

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
					if (!Handler.TryHandle(context))
					{
						context.Response.StatusCode = 404;
						context.Response.Close();
					}
				}
				catch (Exception)
				{
					context.Response.StatusCode = 500;
					context.Response.Close();
				}
			}
		}

		readonly HttpListener m_listener;
	}
}
