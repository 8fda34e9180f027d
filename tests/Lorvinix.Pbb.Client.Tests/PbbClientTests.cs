/*
 * Runs the PBB clients against a PbbHandler registered in a ServiceHost, with the host created per
 * test and disposed afterwards. The upload client uses the registered address directly, while
 * PbbClient reads its address from its assembly's settings, which the lookup test points at the
 * host. The upload tests follow a file through hash, status, upload with progress, completion and
 * conflict, then drive the handler's properties to produce each error response.
 */
using System;
using System.IO;
using System.Text;
using Lorvinix.Pbb.Client.Models;
using ServiceStandIns;
using Sytato.Utility.Json.Web;
using Xunit;

namespace Lorvinix.Pbb.Client.Tests
{
	// The PBB clients against the PBB stand-in of stubs/ServiceHost.
	public sealed class PbbClientTests : IDisposable
	{
		/// <summary>
		/// Field initializers run first, so m_handler already exists when it is registered here.
		/// </summary>
		public PbbClientTests()
		{
			m_host = new ServiceHost();
			m_uri = m_host.Register("pbb", m_handler);
			m_client = new PbbUploadClient(m_uri, new JsonWebServiceClientSettings(), "token");
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public void LooksUpABook()
		{
			// The handler only knows books added to Books; any other id answers NotFound.
			var id = Guid.NewGuid();
			m_handler.Books.Add(id);
			// PbbClient takes its address from Properties.Settings, pointed here at the host as an app's .config would.
			var settings = (System.Configuration.ApplicationSettingsBase) typeof(PbbClient).Assembly.GetType("Lorvinix.Pbb.Client.Properties.Settings").GetProperty("Default").GetValue(null);
			// Settings.Default is a single static instance, so this address stays for any later
			// PbbClient in the process.
			settings["BaseUri"] = m_uri;
			var client = new PbbClient(new JsonWebServiceClientSettings());
			Assert.Equal(id, client.GetBook(id).Ok.BookId);
			Assert.True(client.GetBook(Guid.NewGuid()).NotFound);
		}

		[Fact]
		public void UploadsAFileVersion()
		{
			var file = new MemoryStream(Encoding.UTF8.GetBytes("a personal book"));
			string sha = m_client.CreateShaFromStream(file);
			Assert.Equal("a490248c68405a8987c271541d67dd5cb67cae1e", sha);
			Assert.True(m_client.GetUpload("LLS:MINE", sha).NotFound);
			Assert.Equal(104857600, m_client.GetMaxUploadSize().Ok.MaxUploadSize);

			// Rewinding before every upload makes each one send the file from its start.
			file.Position = 0;
			long written = 0;
			// The progress callback reports bytes written, ending at the stream length. A new
			// upload reports Processing until the handler's status is changed as on the next line.
			Assert.Equal(UploadStatusDto.Processing, m_client.Upload(file, "LLS:MINE", sha, x => written = x, null).Ok.Status);
			Assert.Equal(file.Length, written);
			m_handler.SetUploadStatus("LLS:MINE", sha, 3);
			Assert.Equal(UploadStatusDto.Complete, m_client.GetUpload("LLS:MINE", sha).Ok.Status);

			// The same version again is a conflict carrying the earlier upload.
			file.Position = 0;
			Assert.Equal(UploadStatusDto.Complete, m_client.Upload(file, "LLS:MINE", sha, null, null).Conflict.Status);
		}

		[Fact]
		public void UploadErrors()
		{
			var file = new MemoryStream(new byte[10]);
			string sha = m_client.CreateShaFromStream(file);
			file.Position = 0;
			// A hash of forty zeros does not match the content and gets a BadRequest with this
			// message; a limit of 5 bytes is below the 10-byte file.
			Assert.Equal("The file does not match its SHA-1.", m_client.Upload(file, "LLS:MINE", new string('0', 40), null, null).BadRequest.Error);
			m_handler.MaxUploadSize = 5;
			file.Position = 0;
			Assert.True(m_client.Upload(file, "LLS:MINE", sha, null, null).RequestEntityTooLarge);

			// The tuple supplies the unavailability code and Retry-After value. "busy" with a
			// number parses to Busy and RetryAfterSeconds, while an unknown code with an HTTP date
			// gives Unspecified and a UTC RetryAfterDate.
			m_handler.Unavailable = ("busy", "120");
			var details = m_client.Upload(file, "LLS:MINE", sha, null, null).ServiceUnavailableDetails;
			Assert.Equal((ServiceUnavailableCode.Busy, 120), (details.Code, details.RetryAfterSeconds.Value));
			m_handler.Unavailable = ("down", "Sun, 13 Dec 2026 12:00:00 GMT");
			details = m_client.Upload(file, "LLS:MINE", sha, null, null).ServiceUnavailableDetails;
			Assert.Equal((ServiceUnavailableCode.Unspecified, new DateTime(2026, 12, 13, 12, 0, 0, DateTimeKind.Utc)), (details.Code, details.RetryAfterDate.Value));
		}

		readonly ServiceHost m_host;
		readonly PbbHandler m_handler = new PbbHandler();
		readonly Uri m_uri;
		readonly PbbUploadClient m_client;
	}
}
