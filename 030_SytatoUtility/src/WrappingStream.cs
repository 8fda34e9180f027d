using System;
using System.IO;

namespace Sytato.Utility
{
	/// <summary>
	/// A <see cref="Stream"/> that passes every call on to another stream; subclasses override the calls they change.
	/// Disposing it disposes the wrapped stream only when it owns it.
	/// </summary>
	public class WrappingStream : Stream
	{
		/// <param name="streamBase">The wrapped stream.</param>
		/// <param name="ownership">Whether disposing this stream disposes the wrapped one.</param>
		public WrappingStream(Stream streamBase, Ownership ownership)
		{
			if (streamBase == null)
				throw new ArgumentNullException("streamBase");
			m_streamBase = streamBase;
			m_ownership = ownership;
		}

		/// <summary>
		/// Gets the wrapped stream.
		/// </summary>
		/// <exception cref="ObjectDisposedException">This stream is disposed.</exception>
		protected Stream WrappedStream
		{
			get
			{
				if (m_streamBase == null)
					throw new ObjectDisposedException(GetType().Name);
				return m_streamBase;
			}
		}

		public override bool CanRead { get { return m_streamBase != null && m_streamBase.CanRead; } }
		public override bool CanSeek { get { return m_streamBase != null && m_streamBase.CanSeek; } }
		public override bool CanWrite { get { return m_streamBase != null && m_streamBase.CanWrite; } }
		public override long Length { get { return WrappedStream.Length; } }

		public override long Position
		{
			get { return WrappedStream.Position; }
			set { WrappedStream.Position = value; }
		}

		public override void Flush() { WrappedStream.Flush(); }
		public override int Read(byte[] buffer, int offset, int count) { return WrappedStream.Read(buffer, offset, count); }
		public override int ReadByte() { return WrappedStream.ReadByte(); }
		public override long Seek(long offset, SeekOrigin origin) { return WrappedStream.Seek(offset, origin); }
		public override void SetLength(long value) { WrappedStream.SetLength(value); }
		public override void Write(byte[] buffer, int offset, int count) { WrappedStream.Write(buffer, offset, count); }
		public override void WriteByte(byte value) { WrappedStream.WriteByte(value); }

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && m_streamBase != null && m_ownership == Ownership.Owns)
					m_streamBase.Dispose();
				m_streamBase = null;
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		Stream m_streamBase;
		readonly Ownership m_ownership;
	}
}
