/*
 * Produces Salsa20 keystream bytes from a key, an IV and a round count that the constructor
 * checks. SetUp lays the key, the IV and a constant into a sixteen-word state once. For each
 * 64-byte block, GenerateKeystream writes the 64-bit block number into two state words, calls Hash
 * to fill a shared 64-byte buffer, and copies the needed slice to the caller. Because each call
 * changes the counter words and the buffer, calls on one instance must not overlap.
 */
using System;
using System.Linq;
using System.Text;

namespace Sytato.Utility.Security.Cryptography
{
  /// <summary>
  /// Implements the Salsa20 stream cipher. This implementation is slow and is suitable only for testing purposes.
  /// </summary>
  /// <remarks>
  /// Implements the algorithm described in the Salsa20 specification.
  /// </remarks>
  public sealed class Salsa20Cipher
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Salsa20Cipher"/> class.
    /// </summary>
    /// <param name="key">The key: 16 or 32 bytes.</param>
    /// <param name="iv">The initialization vector: 8 bytes.</param>
    /// <param name="rounds">The number of rounds: 8, 12, or 20.</param>
    public Salsa20Cipher(byte[] key, byte[] iv, int rounds = 20)
    {
      if (key == null)
        throw new ArgumentNullException("key");
      if (iv == null)
        throw new ArgumentNullException("iv");
      if (key.Length != 16 && key.Length != 32)
        throw new ArgumentException("Key must be 16 or 32 bytes.", "key");
      if (iv.Length != 8)
        throw new ArgumentException("IV must be 8 bytes.", "iv");
      if (rounds != 8 && rounds != 12 && rounds != 20)
        throw new ArgumentException("Must specify 8, 12, or 20 rounds.", "rounds");

      m_state = new uint[16];
      m_rounds = rounds;
      m_buffer = new byte[64];
      SetUp(key, iv);
    }

    /// <summary>
    /// Generates the keystream.
    /// </summary>
    /// <param name="keystreamOffset">The keystream offset.</param>
    /// <param name="count">The count.</param>
    /// <param name="output">The output array.</param>
    /// <param name="outputOffset">The output offset.</param>
    public void GenerateKeystream(long keystreamOffset, int count, byte[] output, int outputOffset)
    {
      // Rounds down to the block boundary; for example, offset 100 gives blockOffset 64 and block
      // 1, so the first copy starts at byte 36 of that block.
      long blockOffset = keystreamOffset - (keystreamOffset % BlockSize);
      long block = blockOffset / BlockSize;
      while (count > 0)
      {
        m_state[8] = (uint) block;
        m_state[9] = (uint) (block >> 32);
        Hash();

        // Only the first block can start partway through; after it, keystreamOffset equals
        // blockOffset, so blockStart is 0. With offset 100 and count 50, 28 bytes come from block
        // 1 and 22 from block 2.
        int blockStart = (int) (keystreamOffset - blockOffset);
        int blockCount = Math.Min(count, 64 - blockStart);
        for (int i = 0; i < blockCount; i++)
          output[outputOffset + i] = m_buffer[blockStart + i];

        outputOffset += blockCount;
        count -= blockCount;
        blockOffset += BlockSize;
        keystreamOffset = blockOffset;
        block += 1;
      }
    }

    private void SetUp(byte[] key, byte[] iv)
    {
      // Key and IV bytes are read little-endian into words 1–4, 11–14, 6 and 7, and the constant
      // fills the diagonal words 0, 5, 10 and 15; words 8 and 9 are left for the block counter.
      m_state[1] = ToUInt32(key, 0);
      m_state[2] = ToUInt32(key, 4);
      m_state[3] = ToUInt32(key, 8);
      m_state[4] = ToUInt32(key, 12);
      int keyStart = 0;
      byte[] c;
      if (key.Length == 32)
      {
        // A 32-byte key puts its second half in words 11–14; a 16-byte key repeats its only half
        // there and is paired with the other constant.
        keyStart = 16;
        c = s_sigma;
      }
      else
      {
        c = s_tau;
      }
      m_state[11] = ToUInt32(key, keyStart);
      m_state[12] = ToUInt32(key, keyStart + 4);
      m_state[13] = ToUInt32(key, keyStart + 8);
      m_state[14] = ToUInt32(key, keyStart + 12);
      m_state[0] = ToUInt32(c, 0);
      m_state[5] = ToUInt32(c, 4);
      m_state[10] = ToUInt32(c, 8);
      m_state[15] = ToUInt32(c, 12);
      m_state[6] = ToUInt32(iv, 0);
      m_state[7] = ToUInt32(iv, 4);
    }

    private void Hash()
    {
      // Works on a copy so that m_state keeps the key and counter for the final feed-forward
      // addition.
      uint[] x = ArrayUtility.Clone(m_state);
      // Each pass is a column round followed by a row round, so 20 rounds run as 10 passes.
      for (int i = m_rounds; i > 0; i -= 2)
      {
        x[4] ^= Rotate(Add(x[0], x[12]), 7);
        x[8] ^= Rotate(Add(x[4], x[0]), 9);
        x[12] ^= Rotate(Add(x[8], x[4]), 13);
        x[0] ^= Rotate(Add(x[12], x[8]), 18);
        x[9] ^= Rotate(Add(x[5], x[1]), 7);
        x[13] ^= Rotate(Add(x[9], x[5]), 9);
        x[1] ^= Rotate(Add(x[13], x[9]), 13);
        x[5] ^= Rotate(Add(x[1], x[13]), 18);
        x[14] ^= Rotate(Add(x[10], x[6]), 7);
        x[2] ^= Rotate(Add(x[14], x[10]), 9);
        x[6] ^= Rotate(Add(x[2], x[14]), 13);
        x[10] ^= Rotate(Add(x[6], x[2]), 18);
        x[3] ^= Rotate(Add(x[15], x[11]), 7);
        x[7] ^= Rotate(Add(x[3], x[15]), 9);
        x[11] ^= Rotate(Add(x[7], x[3]), 13);
        x[15] ^= Rotate(Add(x[11], x[7]), 18);
        x[1] ^= Rotate(Add(x[0], x[3]), 7);
        x[2] ^= Rotate(Add(x[1], x[0]), 9);
        x[3] ^= Rotate(Add(x[2], x[1]), 13);
        x[0] ^= Rotate(Add(x[3], x[2]), 18);
        x[6] ^= Rotate(Add(x[5], x[4]), 7);
        x[7] ^= Rotate(Add(x[6], x[5]), 9);
        x[4] ^= Rotate(Add(x[7], x[6]), 13);
        x[5] ^= Rotate(Add(x[4], x[7]), 18);
        x[11] ^= Rotate(Add(x[10], x[9]), 7);
        x[8] ^= Rotate(Add(x[11], x[10]), 9);
        x[9] ^= Rotate(Add(x[8], x[11]), 13);
        x[10] ^= Rotate(Add(x[9], x[8]), 18);
        x[12] ^= Rotate(Add(x[15], x[14]), 7);
        x[13] ^= Rotate(Add(x[12], x[15]), 9);
        x[14] ^= Rotate(Add(x[13], x[12]), 13);
        x[15] ^= Rotate(Add(x[14], x[13]), 18);
      }
      // Adding the original state back and writing each word little-endian gives the 64 keystream
      // bytes of this block.
      for (int i = 0; i < 16; i++)
        ToBytes(Add(x[i], m_state[i]), m_buffer, 4 * i);
    }

    private static uint Rotate(uint v, int c)
    {
      // Only the shifts 7, 9, 13 and 18 are passed, so neither shift reaches 32.
      return (v << c) | (v >> (32 - c));
    }

    private static uint Add(uint v, uint w)
    {
      // Wraps modulo 2^32 in the default unchecked context.
      return v + w;
    }

    private static uint ToUInt32(byte[] input, int inputOffset)
    {
      return
        (uint) input[inputOffset] |
        (((uint) input[inputOffset + 1]) << 8) |
        (((uint) input[inputOffset + 2]) << 16) |
        (((uint) input[inputOffset + 3]) << 24);
    }

    private static void ToBytes(uint input, byte[] output, int outputOffset)
    {
      output[outputOffset] = (byte) input;
      output[outputOffset + 1] = (byte) (input >> 8);
      output[outputOffset + 2] = (byte) (input >> 16);
      output[outputOffset + 3] = (byte) (input >> 24);
    }

    private const long BlockSize = 64;

    private readonly uint[] m_state;
    private readonly int m_rounds;
    private readonly byte[] m_buffer;

    private static readonly byte[] s_sigma = Encoding.ASCII.GetBytes("expand 32-byte k");
    private static readonly byte[] s_tau = Encoding.ASCII.GetBytes("expand 16-byte k");
  }
}
