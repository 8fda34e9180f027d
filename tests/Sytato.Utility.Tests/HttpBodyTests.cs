/*
 * Sends request bodies to a loopback server and checks what arrives. A plain UTF-8 body is echoed
 * back with its length and type. A compressed body arrives under a wrapping content type as a
 * one-byte version, a 32-bit original length and a gzip stream. A response without a usable
 * charset decodes as ISO-8859-1. The LoopbackServer and Respond helpers come from the other part
 * of NetTests.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using Sytato.Utility.Net;
using Xunit;

namespace Sytato.Utility.Tests
{
	public partial class NetTests
	{
		[Fact]
		public void U21_NonAsciiBodyIsSentAndReadBack()
		{
			// Only the first contentLength bytes of the buffer are sent.
			byte[] body = Encoding.UTF8.GetBytes("Grüße, Ἐν ἀρχῇ");
			// Two trailing bytes make the buffer longer than the body, so a wrong length would
			// show both in the echo and in the recorded ContentLength64.
			byte[] buffer = body.Concat(new byte[] { 0x21, 0x21 }).ToArray();
			string received = null;
			using (var server = new LoopbackServer(c =>
			{
				byte[] bytes;
				using (var stream = new MemoryStream())
				{
					c.Request.InputStream.CopyTo(stream);
					bytes = stream.ToArray();
				}
				received = c.Request.ContentLength64 + " " + c.Request.ContentType;
				c.Response.ContentType = c.Request.ContentType;
				c.Response.OutputStream.Write(bytes, 0, bytes.Length);
				c.Response.Close();
			}))
			using (HttpWebResponse response = new SystemWebServiceRequest(server.Uri).WithPostMethod()
				.WithContent(WebServiceContent.Create("text/plain; charset=utf-8", buffer, body.Length)).GetResponse())
			{
				Assert.Equal("Grüße, Ἐν ἀρχῇ", response.ReadResponseAsString());
				Assert.Equal(body.Length + " text/plain; charset=utf-8", received);
			}
		}

		[Fact]
		public void U21_CompressedBodyCarriesOriginalTypeAndLength()
		{
			byte[] body = Encoding.UTF8.GetBytes("Grüße");
			byte[] buffer = body.Concat(new byte[] { 0x21 }).ToArray();
			string received = null;
			using (var server = new LoopbackServer(c =>
			{
				// The header is read first through BinaryReader, and the rest of the same input
				// stream is gzip data, so decompression starts right after the five header bytes.
				var reader = new BinaryReader(c.Request.InputStream);
				byte version = reader.ReadByte();
				int length = reader.ReadInt32();
				var decompressed = new MemoryStream();
				new GZipStream(c.Request.InputStream, CompressionMode.Decompress).CopyTo(decompressed);
				received = c.Request.ContentType + " " + version + " " + length + " " + Encoding.UTF8.GetString(decompressed.ToArray());
				Respond(c, 204, null, "");
			}))
			using (new SystemWebServiceRequest(server.Uri).WithPostMethod().WithContentCompression()
				.WithContent(WebServiceContent.Create("text/plain; charset=utf-8", buffer, body.Length)).GetResponse())
			{
				Assert.Equal("application/x-vnd.lorvinix.compressed; type=\"text/plain; charset=utf-8\" 1 " + body.Length + " Grüße", received);
			}
		}

		/// <summary>
		/// é is the two UTF-8 bytes 0xC3 0xA9, and ISO-8859-1 maps each byte to a character of its
		/// own, giving Ã and ©.
		/// </summary>
		[Theory]
		[InlineData("text/plain")]
		[InlineData("text/plain; charset=")]
		public void ReadResponseAsString_FallsBackToLatin1WithoutCharset(string contentType)
		{
			// The body is the UTF-8 bytes of "hé"; without a charset (or a blank one) they are read as ISO-8859-1.
			using (var server = new LoopbackServer(c => Respond(c, 200, contentType, "h\u00e9")))
			using (HttpWebResponse response = new SystemWebServiceRequest(server.Uri).GetResponse())
				Assert.Equal("h\u00c3\u00a9", response.ReadResponseAsString());
		}
	}
}
