/*
 * Talks to the upload service: it reads the maximum allowed upload size, queries an upload's state
 * for a resource id and content hash, and PUTs a stream as that version. Resource ids are made
 * route-safe by replacing colons, and every request gets the auth-version header plus an optional
 * Authorization header in OnRequestCreated. CreateShaFromStream reads a stream from its current
 * position to the end and leaves it there.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Lorvinix.Pbb.Client.Models;
using Lorvinix.Pbb.Client.Properties;
using Newtonsoft.Json;

namespace Lorvinix.Pbb.Client
{
	public class PbbUploadClient : JsonWebServiceClientBase
	{
		private readonly string m_authorizationHeader;

		public PbbUploadClient(JsonWebServiceClientSettings clientSettings, string authorizationHeader = null)
			: this(Settings.Default.PbbUploadBaseUri, clientSettings, authorizationHeader)
		{
		}

		public PbbUploadClient(Uri baseUri, JsonWebServiceClientSettings clientSettings, string authorizationHeader = null)
			: base(baseUri, clientSettings)
		{
			m_authorizationHeader = authorizationHeader;
		}

		public GetMaxUploadSizeResponse GetMaxUploadSize()
		{
			var request = CreateRequest<GetMaxUploadSizeResponse>("uploads/maxsize");

			return request.GetResponse();
		}

		public GetUploadResponse GetUpload(string resourceId, string sha)
		{
			// This throws for null or empty ids before any request is built, while sha is inserted
			// into the route as given.
			resourceId = ToUrlSafeResourceId(resourceId);

			var request = CreateRequest<GetUploadResponse>("uploads/{resourceId}/versions/{sha}", new
				{
					resourceId,
					sha,
				});

			return request.GetResponse();
		}

		public UploadResponse Upload(Stream stream, string resourceId, string sha, Action<long> bytesWrittenNotifier, IWorkState state)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");

			if (resourceId == null)
				throw new ArgumentNullException("resourceId");

			if (sha == null)
				throw new ArgumentNullException("sha");

			// A null state becomes WorkState.None, so the catch block can read state.Canceled
			// without a null check.
			state = state ?? WorkState.None;

			resourceId = ToUrlSafeResourceId(resourceId);

			var request = CreateRequest<UploadResponse>("uploads/{resourceId}/versions/{sha}", new
				{
					resourceId,
					sha,
				});

			request = request.WithPutMethod();

			// The content reports progress through bytesWrittenNotifier and takes its length from
			// the stream, so the stream must support Length.
			request = request.WithContent(new StreamWebServiceContent(stream, bytesWrittenNotifier));

			try
			{
				return request.GetResponse(state);
			}
			catch (WebServiceException ex)
			{
				// A cancellation requested through state surfaces as a WebException with
				// RequestCanceled inside the service exception. That case returns null rather than
				// throwing, so callers must handle a null result. Any other failure, or one while
				// not canceled, is rethrown.
				if (state.Canceled)
				{
					var webException = ex.InnerException as WebException;

					if (webException != null && webException.Status == WebExceptionStatus.RequestCanceled)
						return null;
				}

				throw;
			}
		}

		public string CreateShaFromStream(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");

			// The stream is hashed in 8 KB chunks, so large streams are never held in memory
			// whole.
			using (var service = new SHA1CryptoServiceProvider())
			{
				var buffer = new byte[8192];
				int bytesRead;

				while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
					service.TransformBlock(buffer, 0, bytesRead, buffer, 0);

				// The empty final block completes the hash, and service.Hash cannot be read before
				// this call.
				service.TransformFinalBlock(buffer, 0, 0);

				// Each byte becomes two lowercase hex digits with the separators removed, so bytes
				// 0A-1F give "0a1f" and SHA-1's 20 bytes give 40 characters.
				return BitConverter.ToString(service.Hash)
					.ToLowerInvariant()
					.Replace("-", ""); // NB Not dashes, but hyphens
			}
		}

		protected override void OnRequestCreated(WebServiceRequestBase request)
		{
			var headers = new WebHeaderCollection
			{
				{ "x-lorvinix-auth-version", "1.0" }
			};

			if (m_authorizationHeader != null)
				headers["Authorization"] = m_authorizationHeader;

			request.WithAdditionalHeaders(headers);
		}

		private static string ToUrlSafeResourceId(string resourceId)
		{
			if (resourceId == null)
				throw new ArgumentNullException("resourceId");
			if (resourceId.Length == 0)
				throw new ArgumentException("resourceId cannot be empty", "resourceId");

			// Colons are swapped for dollar signs, so "a:b" becomes "a$b", and all other
			// characters pass through unchanged.
			return resourceId.Replace(':', '$');
		}

		public sealed class GetMaxUploadSizeResponse : PbbUploadClientResponse
		{
			public MaxUploadSizeDto Ok { get; set; }
		}

		public sealed class GetUploadResponse : PbbUploadClientResponse
		{
			public UploadDto Ok { get; set; }
		}

		/// <summary>
		/// Besides Ok, an upload can report an existing version through Conflict, or a body
		/// rejected for size.
		/// </summary>
		public sealed class UploadResponse : PbbUploadClientResponse
		{
			public UploadDto Ok { get; set; }
			public UploadDto Conflict { get; set; }
			public bool RequestEntityTooLarge { get; set; }
		}

		/// <summary>
		/// Supplies the caller's stream as a raw PUT body, with no ownership of the stream passed
		/// to this class.
		/// </summary>
		private class StreamWebServiceContent : WebServiceContent
		{
			private readonly Stream m_stream;
			private readonly Action<long> m_bytesWrittenNotifier;

			public StreamWebServiceContent(Stream stream, Action<long> bytesWrittenNotifier)
			{
				m_stream = stream;
				m_bytesWrittenNotifier = bytesWrittenNotifier;
			}

			public override string ContentType
			{
				get { return "application/octet-stream"; }
			}

			public override long? ContentLength
			{
				get { return m_stream.Length; }
			}

			public override Stream CreateStream()
			{
				// The wrapper is built with Ownership.None, so disposing it in WriteToStream is
				// paired with keeping m_stream open for the caller.
				return new WrappingStream(m_stream, Ownership.None);
			}

			public override void WriteToStream(Stream stream, IWorkState state)
			{
				// This copies Length bytes in 4 KB chunks, passing state for cancellation and the
				// notifier for progress.
				using (var streamContent = CreateStream())
					streamContent.CopyStream(stream, streamContent.Length, 4096, state, m_bytesWrittenNotifier);
			}
		}
	}
}
