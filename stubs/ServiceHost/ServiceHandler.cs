// Part of the stand-in host for the maker's web services: the base of a service's handler, with the request
// it reads and the reply it writes.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using Facility.Core.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// One service of the host. A handler answers <see cref="Handle"/>, or overrides <see cref="TryHandle"/>
	/// to work on the listener's context itself.
	/// </summary>
	public abstract class ServiceHandler
	{
		/// <summary>
		/// Answers a request whose path is relative to the handler's prefix; false leaves the host's 404.
		/// </summary>
		public virtual bool TryHandle(HttpListenerContext context, string path)
		{
			ServiceReply reply = Handle(new ServiceRequest(context.Request, path));
			if (reply == null)
				return false;
			reply.Write(context.Response);
			return true;
		}

		/// <summary>
		/// The reply to a request, or null when the service has no such route.
		/// </summary>
		protected abstract ServiceReply Handle(ServiceRequest request);

		/// <summary>
		/// Hands a request, with its Authorization header, to a service's own HTTP handler and writes its response;
		/// false when the handler has no such route.
		/// </summary>
		protected static bool TryHandleWith(ServiceHttpHandler handler, HttpListenerContext context, string path)
		{
			var request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), new Uri(new Uri("http://localhost/"), path + context.Request.Url.Query));
			var body = new MemoryStream();
			context.Request.InputStream.CopyTo(body);
			request.Content = new ByteArrayContent(body.ToArray());
			if (context.Request.Headers["Authorization"] is string authorization)
				request.Headers.TryAddWithoutValidation("Authorization", authorization);
			var response = handler.TryHandleHttpRequestAsync(request, CancellationToken.None).GetAwaiter().GetResult();
			if (response == null)
				return false;
			byte[] content = response.Content?.ReadAsByteArrayAsync().GetAwaiter().GetResult() ?? new byte[0];
			return WriteBody(context, (int) response.StatusCode, "application/json; charset=utf-8", content);
		}

		/// <summary>
		/// Writes a response with the status, content type and body, and closes it.
		/// </summary>
		protected static bool WriteBody(HttpListenerContext context, int status, string contentType, byte[] body)
		{
			context.Response.StatusCode = status;
			context.Response.ContentType = contentType;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
			return true;
		}
	}

	/// <summary>
	/// A request as a handler reads it.
	/// </summary>
	public sealed class ServiceRequest
	{
		public ServiceRequest(HttpListenerRequest request, string path)
		{
			Method = request.HttpMethod;
			Path = path;
			Query = request.QueryString;
			Headers = request.Headers;
			ContentType = request.ContentType;
			using (var stream = new MemoryStream())
			{
				request.InputStream.CopyTo(stream);
				Content = stream.ToArray();
			}
		}

		public string Method { get; }

		/// <summary>
		/// The path below the handler's prefix, without a leading '/'.
		/// </summary>
		public string Path { get; }

		public NameValueCollection Query { get; }

		public NameValueCollection Headers { get; }

		public string ContentType { get; }

		public byte[] Content { get; }

		/// <summary>
		/// The body parsed as JSON, or null when there is no JSON body.
		/// </summary>
		public JToken Json => Content.Length == 0 || ContentType?.IndexOf("json", StringComparison.OrdinalIgnoreCase) < 0 ? null : JToken.Parse(Encoding.UTF8.GetString(Content));
	}

	/// <summary>
	/// A status and an optional JSON body.
	/// </summary>
	public sealed class ServiceReply
	{
		public ServiceReply(int statusCode, JToken content = null)
		{
			StatusCode = statusCode;
			Content = content;
		}

		public int StatusCode { get; }

		public JToken Content { get; }

		/// <summary>
		/// An error in the services' form: {"message": …}.
		/// </summary>
		public static ServiceReply Error(int statusCode, string message)
		{
			return new ServiceReply(statusCode, new JObject { ["message"] = message, ["exceptionType"] = null });
		}

		public void Write(HttpListenerResponse response)
		{
			response.StatusCode = StatusCode;
			if (Content != null)
			{
				byte[] bytes = Encoding.UTF8.GetBytes(Content.ToString(Formatting.None));
				response.ContentType = "application/json; charset=utf-8";
				response.ContentLength64 = bytes.Length;
				response.OutputStream.Write(bytes, 0, bytes.Length);
			}
			response.Close();
		}
	}
}
