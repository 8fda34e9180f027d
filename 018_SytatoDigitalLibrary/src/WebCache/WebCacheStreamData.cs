using System;
using System.IO;
using System.Net;

namespace Sytato.DigitalLibrary.WebCache
{
	/// <summary>
	/// An opened web cache stream: the content (null if it could not be opened), its remaining length
	/// and the HTTP response that holds it, if any.
	/// </summary>
	public sealed class WebCacheStreamData : IDisposable
	{
		public WebCacheStreamData(Stream stream, long length, HttpWebResponse response)
		{
			m_stream = stream;
			m_length = length;
			m_response = response;
		}

		public Stream Stream { get { return m_stream; } }

		public long Length { get { return m_length; } }

		public HttpWebResponse Response { get { return m_response; } }

		public void Dispose()
		{
			if (m_stream != null)
				m_stream.Dispose();
			if (m_response != null)
				m_response.Close();
		}

		private readonly Stream m_stream;
		private readonly long m_length;
		private readonly HttpWebResponse m_response;
	}
}
