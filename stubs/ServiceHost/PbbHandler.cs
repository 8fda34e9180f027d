// Stand-in for the maker's personal-book (PBB) service, as Lorvinix.Pbb.Client (061) calls it: the books a test
// adds, and file versions uploaded by resource id and SHA-1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// GET books/{id} answers {"id"} or 404. GET uploads/maxsize, GET uploads/{res}/versions/{sha} (the upload's
	/// {"canRetryUpload", "status"} or 404) and PUT of the same path with the file: 200 with status Processing, 409 with
	/// the earlier upload when that version was already uploaded, 413 past <see cref="MaxUploadSize"/>, 400 {"error"}
	/// when the body's SHA-1 is not the path's, and 503 {"code"} with Retry-After while <see cref="Unavailable"/> is set.
	/// </summary>
	public sealed class PbbHandler : ServiceHandler
	{
		public HashSet<Guid> Books { get; } = new HashSet<Guid>();

		public int MaxUploadSize { get; set; } = 100 * 1024 * 1024;

		/// <summary>
		/// Set by a test: uploads answer 503 with this code ("busy", "maintenance") and Retry-After value.
		/// </summary>
		public (string Code, string RetryAfter)? Unavailable { get; set; }

		public override bool TryHandle(HttpListenerContext context, string path)
		{
			if (context.Request.HttpMethod == "PUT" && Unavailable != null)
			{
				context.Response.Headers["Retry-After"] = Unavailable.Value.RetryAfter;
				new ServiceReply(503, new JObject { ["code"] = Unavailable.Value.Code }).Write(context.Response);
				return true;
			}
			return base.TryHandle(context, path);
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			string[] s = request.Path.Split('/');
			lock (m_uploads)
			{
				if (request.Method == "GET" && s.Length == 2 && s[0] == "books")
					return Guid.TryParse(s[1], out Guid id) && Books.Contains(id) ? new ServiceReply(200, new JObject { ["id"] = id.ToString("N") }) : new ServiceReply(404);
				if (request.Method == "GET" && request.Path == "uploads/maxsize")
					return new ServiceReply(200, new JObject { ["maxUploadSize"] = MaxUploadSize });
				if (s.Length != 4 || s[0] != "uploads" || s[2] != "versions")
					return null;

				string key = s[1] + "/" + s[3];
				m_uploads.TryGetValue(key, out var upload);
				if (request.Method == "GET")
					return upload == null ? new ServiceReply(404) : new ServiceReply(200, upload);
				if (request.Method != "PUT")
					return null;
				if (upload != null && (int) upload["status"] != 4)
					return new ServiceReply(409, upload);
				if (request.Content.Length > MaxUploadSize)
					return new ServiceReply(413);
				using (var sha1 = SHA1.Create())
				{
					if (string.Concat(sha1.ComputeHash(request.Content).Select(x => x.ToString("x2"))) != s[3])
						return new ServiceReply(400, new JObject { ["error"] = "The file does not match its SHA-1." });
				}
				m_uploads[key] = new JObject { ["canRetryUpload"] = false, ["status"] = 1 };
				return new ServiceReply(200, m_uploads[key]);
			}
		}

		/// <summary>
		/// Sets the status of an upload (0 Uploading, 1 Processing, 2 Reviewing, 3 Complete, 4 Failed), as the service's processing would.
		/// </summary>
		public void SetUploadStatus(string resourceId, string sha, int status, bool canRetryUpload = false)
		{
			lock (m_uploads)
				m_uploads[resourceId.Replace(':', '$') + "/" + sha] = new JObject { ["canRetryUpload"] = canRetryUpload, ["status"] = status };
		}

		readonly Dictionary<string, JObject> m_uploads = new Dictionary<string, JObject>();
	}
}
