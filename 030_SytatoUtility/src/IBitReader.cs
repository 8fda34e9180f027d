using System;

namespace Sytato.Utility
{
	/// <summary>
	/// Reads bits, most significant bit of each byte first, from a seekable source.
	/// </summary>
	public interface IBitReader : IDisposable
	{
		/// <summary>
		/// Gets or sets the position in bits.
		/// </summary>
		long BitPosition { get; set; }

		/// <summary>
		/// Reads one bit.
		/// </summary>
		int ReadBit();

		/// <summary>
		/// Reads a number of bits (up to 32) as a number, most significant first.
		/// </summary>
		int ReadInt32(int nBitCount);
	}
}
