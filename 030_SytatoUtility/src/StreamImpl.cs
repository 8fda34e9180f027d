using System;

namespace Sytato.Utility
{
	/// <summary>
	/// Argument checks shared by Stream implementations.
	/// </summary>
	public static class StreamImpl
	{
		/// <summary>
		/// Checks the arguments of <see cref="System.IO.Stream.Read"/>, then that the stream is open and readable.
		/// </summary>
		public static void CheckReadParameters(byte[] buffer, int offset, int count, bool isOpen, bool canRead)
		{
			CheckBufferParameters(buffer, offset, count);
			if (!isOpen)
				throw new ObjectDisposedException(null, "The stream is closed.");
			if (!canRead)
				throw new NotSupportedException("The stream does not support reading.");
		}

		/// <summary>
		/// Checks the arguments of <see cref="System.IO.Stream.Write"/>, then that the stream is open and writable.
		/// </summary>
		public static void CheckWriteParameters(byte[] buffer, int offset, int count, bool isOpen, bool canWrite)
		{
			CheckBufferParameters(buffer, offset, count);
			if (!isOpen)
				throw new ObjectDisposedException(null, "The stream is closed.");
			if (!canWrite)
				throw new NotSupportedException("The stream does not support writing.");
		}

		static void CheckBufferParameters(byte[] buffer, int offset, int count)
		{
			if (buffer == null)
				throw new ArgumentNullException("buffer");
			if (offset < 0)
				throw new ArgumentOutOfRangeException("offset");
			if (count < 0)
				throw new ArgumentOutOfRangeException("count");
			if (buffer.Length - offset < count)
				throw new ArgumentException("offset and count exceed the buffer.");
		}
	}
}
