// Stand-in for the LZMA SDK's decoder (SevenZip.Compression.LZMA.Decoder), which no registry serves: the members
// 018 calls, handing the work on to SharpCompress's LzmaStream.
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip
{
	/// <summary>
	/// Receives the progress of a coder (sizes in bytes).
	/// </summary>
	public interface ICodeProgress
	{
		void SetProgress(long inSize, long outSize);
	}
}

namespace SevenZip.Compression.LZMA
{
	/// <summary>
	/// Decodes a raw LZMA stream, given the 5 coder property bytes that were stored beside it.
	/// </summary>
	public class Decoder
	{
		public void SetDecoderProperties(byte[] properties)
		{
			m_properties = (byte[]) properties.Clone();
		}

		/// <summary>
		/// Decodes inSize bytes of inStream (all of it if negative) into outSize bytes of outStream.
		/// </summary>
		public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
		{
			using (var lzma = new LzmaStream(m_properties, inStream, inSize, outSize))
			{
				var buffer = new byte[81920];
				long nTotal = 0;
				int nRead;
				while ((outSize < 0 || nTotal < outSize) && (nRead = lzma.Read(buffer, 0, buffer.Length)) > 0)
				{
					outStream.Write(buffer, 0, nRead);
					nTotal += nRead;
					progress?.SetProgress(inStream.Position, nTotal);
				}
			}
		}

		byte[] m_properties;
	}
}
