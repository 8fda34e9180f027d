using System;
using System.IO;
using Sytato.Utility.Threading;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for <see cref="Stream"/>.
	/// </summary>
	public static class StreamUtility
	{
		/// <summary>
		/// Wraps the stream so that the object stays alive while the stream is in use (see <see cref="KeepAliveStream"/>).
		/// </summary>
		public static Stream Wrap(this Stream stream, object keepAlive)
		{
			return KeepAliveStream.Wrap(stream, keepAlive);
		}

		/// <summary>
		/// Copies the rest of the source to the destination; returns the number of bytes copied.
		/// </summary>
		public static long CopyStream(this Stream source, Stream destination)
		{
			return CopyStream(source, destination, long.MaxValue);
		}

		/// <summary>
		/// Copies up to <paramref name="count"/> bytes (fewer if the source ends); returns the number copied.
		/// </summary>
		public static long CopyStream(this Stream source, Stream destination, long count)
		{
			return CopyStream(source, destination, count, c_nDefaultBufferSize, null, null);
		}

		/// <summary>
		/// As <see cref="CopyStream(Stream, Stream, long)"/>, stopping with <see cref="OperationCanceledException"/> when the
		/// work state is canceled.
		/// </summary>
		public static long CopyStream(this Stream source, Stream destination, long count, int bufferSize, IWorkState workState)
		{
			return CopyStream(source, destination, count, bufferSize, workState, null);
		}

		/// <summary>
		/// As <see cref="CopyStream(Stream, Stream, long, int, IWorkState)"/>, reporting the bytes copied so far after each
		/// buffer to <paramref name="progress"/> (which may be null).
		/// </summary>
		public static long CopyStream(this Stream source, Stream destination, long count, int bufferSize, IWorkState workState, Action<long> progress)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (destination == null)
				throw new ArgumentNullException("destination");
			if (bufferSize <= 0)
				throw new ArgumentOutOfRangeException("bufferSize");

			byte[] buffer = new byte[(int) Math.Min(bufferSize, Math.Max(count, 1))];
			long nCopied = 0;
			while (nCopied < count)
			{
				ThrowIfCanceled(workState);
				int nRead = source.Read(buffer, 0, (int) Math.Min(buffer.Length, count - nCopied));
				if (nRead == 0)
					break;
				destination.Write(buffer, 0, nRead);
				nCopied += nRead;
				if (progress != null)
					progress(nCopied);
			}
			return nCopied;
		}

		/// <summary>
		/// Writes the bytes in batches of at most <paramref name="batchSize"/>, checking the work state before each.
		/// </summary>
		public static void WriteBatched(this Stream stream, byte[] buffer, int offset, int count, int batchSize, IWorkState workState)
		{
			while (count > 0)
			{
				ThrowIfCanceled(workState);
				int nBatch = Math.Min(count, batchSize);
				stream.Write(buffer, offset, nBatch);
				offset += nBatch;
				count -= nBatch;
			}
		}

		/// <summary>
		/// Reads exactly <paramref name="count"/> bytes into the buffer.
		/// </summary>
		/// <exception cref="EndOfStreamException">The stream ends first.</exception>
		public static void ReadExactly(this Stream stream, byte[] buffer, int offset, int count)
		{
			while (count > 0)
			{
				int nRead = stream.Read(buffer, offset, count);
				if (nRead == 0)
					throw new EndOfStreamException();
				offset += nRead;
				count -= nRead;
			}
		}

		/// <summary>
		/// Reads exactly <paramref name="count"/> bytes.
		/// </summary>
		/// <exception cref="EndOfStreamException">The stream ends first.</exception>
		public static byte[] ReadExactly(this Stream stream, int count)
		{
			byte[] buffer = new byte[count];
			ReadExactly(stream, buffer, 0, count);
			return buffer;
		}

		/// <summary>
		/// Reads the rest of the stream.
		/// </summary>
		public static byte[] ReadAllBytes(this Stream stream)
		{
			return CopyToMemoryStream(stream).ToArray();
		}

		/// <summary>
		/// Copies the rest of the stream into a new memory stream, positioned at its start.
		/// </summary>
		public static MemoryStream CopyToMemoryStream(this Stream stream)
		{
			var memoryStream = new MemoryStream();
			CopyStream(stream, memoryStream);
			memoryStream.Position = 0;
			return memoryStream;
		}

		/// <summary>
		/// Returns the memory stream's buffer when it is exposed (it may be longer than the stream), else a copy of its bytes.
		/// </summary>
		public static byte[] GetBufferOrArray(this MemoryStream stream)
		{
			ArraySegment<byte> buffer;
			return stream.TryGetBuffer(out buffer) && buffer.Offset == 0 ? buffer.Array : stream.ToArray();
		}

		private static void ThrowIfCanceled(IWorkState workState)
		{
			if (workState != null && workState.Canceled)
				throw new OperationCanceledException();
		}

		const int c_nDefaultBufferSize = 81920;
	}
}
