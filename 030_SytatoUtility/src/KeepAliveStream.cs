using System.IO;

namespace Sytato.Utility
{
	/// <summary>
	/// A stream that keeps another object alive (from garbage collection) for as long as the stream is open, such as the
	/// resource that a stream reads from.
	/// </summary>
	public sealed class KeepAliveStream : WrappingStream
	{
		/// <summary>
		/// Wraps the stream (which the result owns) so that it keeps <paramref name="keepAlive"/> alive; null gives null.
		/// </summary>
		public static Stream Wrap(Stream stream, object keepAlive)
		{
			return stream == null ? null : new KeepAliveStream(stream, keepAlive);
		}

		private KeepAliveStream(Stream stream, object keepAlive)
			: base(stream, Ownership.Owns)
		{
			m_keepAlive = keepAlive;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			m_keepAlive = null;
		}

		object m_keepAlive;
	}
}
