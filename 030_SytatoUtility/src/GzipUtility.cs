using System.IO;
using System.IO.Compression;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for gzip streams.
	/// </summary>
	public static class GzipUtility
	{
		/// <summary>
		/// Returns a stream that gzip-compresses what is written to it into the given stream; disposing it finishes the
		/// gzip data and disposes the given stream only when it is owned.
		/// </summary>
		public static Stream CreateCompressingWriteStream(Stream stream, Ownership ownership)
		{
			return new GZipStream(stream, CompressionMode.Compress, ownership != Ownership.Owns);
		}

		/// <summary>
		/// Returns a stream that reads the gzip data of the given stream decompressed.
		/// </summary>
		public static Stream CreateDecompressingReadStream(Stream stream, Ownership ownership)
		{
			return new GZipStream(stream, CompressionMode.Decompress, ownership != Ownership.Owns);
		}
	}
}
