/*
 * Exposes a sequential, non-seekable byte stream over a run of fixed-size blocks kept by a
 * StreamBlockManager, with the run given as a list of block numbers in stream order. Reads and
 * writes go through one in-memory buffer holding the block that contains the current position.
 * LoadCurrentBlock swaps blocks as the position crosses a block boundary, first writing the old
 * buffer back if it is dirty. Writing past the last block appends a newly allocated block to the
 * list, so the caller's list grows. Flush and Dispose push the pending block and then flush the
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

using Sytato.Utility;

namespace Sytato.SearchEngine
{
  sealed class BlockRunStream : Stream
  {
    /// <summary>
    /// The list is used and extended in place rather than copied, and the manager's block size must
    /// equal the 65536-byte size this class hard-codes.
    /// </summary>
    internal BlockRunStream(StreamBlockManager blockManager, List<int> listBlocks, BlockRunStreamFlags flags)
    {
      m_blockManager = blockManager;
      m_listBlocks = listBlocks;
      // -1 means no block is buffered yet, so the first read or write always loads one.
      m_nLoadedBlockIndex = -1;
      m_flags = flags;

      Verify.IsTrue(m_blockManager.BlockSize == c_nBlockSize); // Should have been checked by parent
    }

    protected override void Dispose(bool disposing)
    {
      try
      {
        // A null list marks the stream as disposed, so a second Dispose does not flush again.
        if (m_listBlocks != null && disposing)
        {
          // Flushing before the references are dropped writes out the last dirty block, which
          // would otherwise be lost.
          Flush();
          m_listBlocks = null;
          m_abyBuffer = null;
        }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    // METHODS ////////////////////////////////////////////////////////////
    
    public override void Flush()
    {
      ThrowIfDisposed();

      WriteCurrentBlock();
      
      // No empty-flag check is attempted here since partial buffers are allowed
      // to be written masquerading as complete buffers.

      m_blockManager.Flush();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
      throw new NotSupportedException();
    }

    public override void SetLength(long value)
    {
      throw new NotSupportedException();
    }

    public override int ReadByte()
    {
      ThrowIfDisposed();

      // Reads never grow the run, so a position past the last block reports end of stream.
      if (!LoadCurrentBlock(false))
        return -1;

      int nPos = GetCurrentPositionInBlock();

      m_nPosition ++;

      return m_abyBuffer[nPos];
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
      StreamImpl.CheckReadParameters(buffer, offset, count, m_listBlocks != null, m_blockManager.CanRead);

      int nTotalItemsLeft = count;
      int nTotalItemsRead = 0;
      while (nTotalItemsLeft > 0)
      {
        if (!LoadCurrentBlock(false))
          break;

        int nPos = GetCurrentPositionInBlock();

        // The copy stops at the block boundary; reading 10 bytes at position 65530 takes 6 bytes
        // from block 0, then the loop loads block 1 for the other 4.
        int nLengthInThisBlock = Math.Min(nTotalItemsLeft, c_nBlockSize - nPos);

        Array.Copy(m_abyBuffer, nPos, buffer, offset, nLengthInThisBlock);

        nTotalItemsRead += nLengthInThisBlock;
        offset += nLengthInThisBlock;

        m_nPosition += nLengthInThisBlock;
        nTotalItemsLeft -= nLengthInThisBlock;
      }

      return nTotalItemsRead;
    }

    public override void WriteByte(byte value)
    {
      ThrowIfDisposed();

      // Passing true lets a write at the end of the run allocate a fresh block.
      Verify.IsTrue(LoadCurrentBlock(true));

      int nPos = GetCurrentPositionInBlock();

      m_abyBuffer[nPos] = value;
      m_bDirty = true;

      m_nPosition++;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
      StreamImpl.CheckWriteParameters(buffer, offset, count, m_listBlocks != null, m_blockManager.CanWrite);

      int nTotalItemsLeft = count;
      while (nTotalItemsLeft > 0)
      {
        Verify.IsTrue(LoadCurrentBlock(true));

        int nPos = GetCurrentPositionInBlock();

        int nLengthInThisBlock = Math.Min(nTotalItemsLeft, c_nBlockSize - nPos);

        Array.Copy(buffer, offset, m_abyBuffer, nPos, nLengthInThisBlock);
        m_bDirty = true;

        offset += nLengthInThisBlock;

        m_nPosition += nLengthInThisBlock;
        nTotalItemsLeft -= nLengthInThisBlock;
      }
    }

    // PROPERTIES /////////////////////////////////////////////////////////

    public override bool CanRead
    {
      get { return m_blockManager.CanRead; }
    }

    public override bool CanSeek
    {
      get { return false; }
    }

    public override bool CanWrite
    {
      get { return m_blockManager.CanWrite; }
    }

    public override long Length
    {
      get { throw new NotSupportedException(); }
    }

    public override long Position
    {
      get { return m_nPosition; }
      set { throw new NotSupportedException(); }
    }

    // SUBROUTINES ////////////////////////////////////////////////////////

    bool LoadCurrentBlock(bool bGrowRun)
    {
      // The high bits pick the block and the low 16 bits the offset; position 70000 is block 1,
      // offset 4464.
      int nBlockIndex = (int)(m_nPosition >> c_nLog2BlockSize);

      if (nBlockIndex != m_nLoadedBlockIndex)
      {
        // The dirty buffer must be written back before it is cleared or overwritten for the next
        // block.
        WriteCurrentBlock();

        // The buffer is allocated once and then reused; clearing it means a newly appended block
        // starts as all zeros.
        if (m_abyBuffer == null)
          m_abyBuffer = new byte[c_nBlockSize];
        else
          Array.Clear(m_abyBuffer, 0, m_abyBuffer.Length);

        bool bLoadNextBlock = true;

        if (nBlockIndex >= m_listBlocks.Count)
        {
          // Only the block just past the end can be appended; any index further out, or any read
          // beyond the end, returns false.
          if (bGrowRun && nBlockIndex == m_listBlocks.Count)
          {
            int nNewBlock = m_blockManager.AllocateBlock();
            m_listBlocks.Add(nNewBlock);
            // A fresh block has no stored contents, so the read is skipped and the zeroed buffer
            // stands in for it.
            bLoadNextBlock = false;
          }
          else
          {
            return false;
          }
        }

        if (bLoadNextBlock)
        {
          m_blockManager.ReadBlock(m_listBlocks[nBlockIndex], m_abyBuffer);

          // With FreeAfterRead, each block goes back to the manager as soon as its contents are
          // copied into the buffer.
          if ((m_flags & BlockRunStreamFlags.FreeAfterRead) != 0)
          {
            m_blockManager.FreeBlock(m_listBlocks[nBlockIndex]);
          }
        }

        m_nLoadedBlockIndex = nBlockIndex;
      }

      return true;
    }

    void WriteCurrentBlock()
    {
      // Nothing is written until a block has been loaded and changed.
      if (m_bDirty && m_nLoadedBlockIndex != -1)
      {
        m_blockManager.WriteBlock(m_listBlocks[m_nLoadedBlockIndex], m_abyBuffer);
        m_bDirty = false;
      }
    }

    void ThrowIfDisposed()
    {
      if (m_listBlocks == null)
        throw new ObjectDisposedException(GetType().Name);
    }

    int GetCurrentPositionInBlock()
    {
      // Masking with 65535 keeps the offset within the buffered block.
      return (int)(m_nPosition & c_nBlockOffsetMask);
    }

    // DATA MEMBERS ///////////////////////////////////////////////////////

    readonly StreamBlockManager m_blockManager;
    /// <summary>
    /// Doubles as the disposed flag: ThrowIfDisposed and the Read/Write parameter checks test it
    /// for null.
    /// </summary>
    List<int> m_listBlocks;
    long m_nPosition;
    byte[] m_abyBuffer;
    int m_nLoadedBlockIndex;
    bool m_bDirty;
    readonly BlockRunStreamFlags m_flags;

    /// <summary>
    /// Block size is 1 &lt;&lt; 16 = 65536 bytes, and the mask 65535 extracts the offset within a
    /// block.
    /// </summary>
    const int c_nLog2BlockSize = 16;
    const int c_nBlockSize = 1 << c_nLog2BlockSize;
    const int c_nBlockOffsetMask = c_nBlockSize - 1;
  }
}
