namespace Sytato.Utility
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// A data structure used for testing pixel intersections against a binary representation of a truetype or cff glyph.
    /// Improves performance by using bit addressing instead of byte boundaries for pixels.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class BitGrid
    {
        #region internal constants

        /// <summary>
        /// c_nBitsPerStripPowerOfTwo must stay the base-2 log of this value. Several methods also
        /// hard-code 8.
        /// </summary>
        private const int c_nBitsPerStrip = 8;
        private const int c_nBitsPerStripPowerOfTwo = 3;

        #endregion internal constants

        #region internal members

        /// <summary>
        /// The packed bit strips of the bit grid.
        /// </summary>
        private byte[] m_anStrips;

        /// <summary>
        /// Width of the bit grid in bits.
        /// </summary>
        private int m_nWidth;

        /// <summary>
        /// Height of the bit grid in bits.
        /// </summary>
        private int m_nHeight;
        /// <summary>
        /// m_nStripsWide is the number of whole bytes across, and m_nStripsHigh always equals the
        /// pixel height.
        /// </summary>
        private int m_nStripsWide;
        private int m_nStripsHigh;

        #endregion internal members

        #region constructor/destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BitGrid"/> class.
        /// </summary>
        public BitGrid()
        {
            // Allocates an empty store, so m_anStrips is never null.
            Resize(0, 0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitGrid"/> class.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public BitGrid(int width, int height)
        {
            Resize(width, height);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitGrid"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="offset">The offset.</param>
        public BitGrid(BitGrid source, int offset)
        {
            CopyWithOffset(source, offset);
        }

        #endregion constructor/destructor

        #region public properties

        /// <summary>
        /// Gets the width (pixels) of the bit grid.
        /// </summary>
        public int Width
        {
            get { return m_nWidth; }
        }

        /// <summary>
        /// Gets the height (pixels) of the bit grid.
        /// </summary>
        public int Height
        {
            get { return m_nHeight; }
        }

        /// <summary>
        /// Gets the width of the bitgrid in stripes. A stripe is a unit of packed bits.
        /// </summary>
        public int StripeWidth
        {
            get { return m_nStripsWide; }
        }

        /// <summary>
        /// Gets the height of the bitgrid in stripes.
        /// </summary>
        public int StripeHeight
        {
            get { return m_nStripsHigh; }
        }

        #endregion public properties

        #region public operations

        /// <summary>
        /// Gets a bit at the specified coordinate in a bit array. The result should be treated as a boolean.
        /// </summary>
        /// <param name="nX">The X coordinate.</param>
        /// <param name="nY">The Y coordinate.</param>
        /// <returns>The bit value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1023:IndexersShouldNotBeMultidimensional", Justification = "Preferred API.")]
        public byte this[int nX, int nY]
        {
            get
            {
                if (nX >= m_nStripsWide)
                {
                    throw new ArgumentOutOfRangeException("nX");
                }
                if (nY >= m_nStripsHigh)
                {
                    throw new ArgumentOutOfRangeException("nY");
                }
                // Strips are stored column by column. Each strip column holds m_nStripsHigh rows,
                // one byte per row. Here nX counts strips, not pixels, and negative values are
                // only caught by the array.
                int nIndex = nY + (m_nStripsHigh * nX);
                if (nIndex >= m_anStrips.Length)
                {
                    throw new ArgumentOutOfRangeException("nIndex", StringUtility.FormatInvariant("{0}x{1} >= {2}x{3} ({4} >= {5})", nX, nY, m_nStripsWide, m_nStripsHigh, nIndex, m_anStrips.Length));
                }
                return m_anStrips[nIndex];
            }
            set
            {
                if (nX >= m_nStripsWide)
                {
                    throw new ArgumentOutOfRangeException("nX");
                }
                if (nY >= m_nStripsHigh)
                {
                    throw new ArgumentOutOfRangeException("nY");
                }
                int nIndex = nY + (m_nStripsHigh * nX);
                if (nIndex >= m_anStrips.Length)
                {
                    throw new ArgumentOutOfRangeException("nIndex", StringUtility.FormatInvariant("{0}x{1} >= {2}x{3} ({4} >= {5})", nX, nY, m_nStripsWide, m_nStripsHigh, nIndex, m_anStrips.Length));
                }
                m_anStrips[nIndex] = value;
            }
        }

        /// <summary>
        /// Shrinks the BitGrid's internal data store to remove empty space on the right side of the bit array.
        /// Useful for reducing memory usage when the glyph's RightSideBearing is small.
        /// </summary>
        public void ShrinkWrapToFit()
        {
            int nNewStripsWide = 0;
            // Scans from the rightmost strip column and stops at the first one with any bit set.
            // If every strip is zero, the width drops to 0 and the store becomes empty.
            for (int iStrip = m_nStripsWide - 1; iStrip >= 0; --iStrip)
            {
                byte nValue = 0;
                for (int iRow = 0; iRow < m_nStripsHigh; ++iRow)
                {
                    nValue |= this[iStrip, iRow];
                }
                if (nValue != 0)
                {
                    nNewStripsWide = iStrip + 1;
                    break;
                }
            }
            // Only the width can change here, because Resize always makes m_nStripsHigh equal to
            // m_nHeight.
            int nHeight = m_nHeight;
            int nNewStripsHigh = nHeight;
            int nNewStripsWide1 = nNewStripsWide;
            // The width is rounded to whole strips. A 20-pixel grid whose set bits all lie in the
            // first two strips becomes 16 wide.
            int nNewWidth = nNewStripsWide1 * 8;
            if ((nNewStripsHigh != m_nStripsHigh) || (nNewStripsWide1 != m_nStripsWide))
            {
                int nNewSize = nNewStripsWide1 * nNewStripsHigh;
                byte[] anNew = new byte[nNewSize];

                for (int y = 0; y < nNewStripsHigh; ++y)
                {
                    int nOldIndex = y;
                    for (int x = 0; x < nNewStripsWide1; ++x)
                    {
                        int nX = x;
                        int nOldRealIndex = nOldIndex + (m_nStripsHigh * nX);
                        int nNewRealIndex = y + (nNewStripsHigh * x);
                        if ((nOldRealIndex >= 0)
                          && (nOldRealIndex < (m_nStripsHigh * m_nStripsWide))
                          && (nNewRealIndex >= 0)
                          && (nNewRealIndex < nNewSize))
                        {
                            anNew[nNewRealIndex] = m_anStrips[nOldRealIndex];
                        }
                    }
                }

                m_anStrips = anNew;
                m_nHeight = nHeight;
                m_nWidth = nNewWidth;
                m_nStripsHigh = nNewStripsHigh;
                m_nStripsWide = nNewStripsWide1;
            }
        }

        /// <summary>
        /// Copies with offset.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="offsetX">The offset X.</param>
        public void CopyWithOffset(BitGrid source, int offsetX)
        {
            int nWidthInStripes = source.m_nStripsWide;
            int nNewWidthInStripes = nWidthInStripes + 1;

            // Resize clears every strip, so the loop below can OR the two halves of each shifted
            // byte into place. The result is always one strip wider than the source, whatever the
            // offset.
            this.Resize(nNewWidthInStripes * c_nBitsPerStrip, source.m_nHeight);

            // Bits are moved left by offsetX inside each byte, which is a move right in pixels.
            // For offsetX 3: nShift is 5, nToLeftMask is 0x1F and nToRightMask is 0xE0. The masks
            // split each byte correctly only for offsetX from 0 through 8.
            int nShift = 8 - offsetX;
            byte nToLeftMask = (byte)((1 << nShift) - 1);
            byte nToRightMask = (byte)(255 - nToLeftMask);
            for (int y = 0; y < source.m_nStripsHigh; ++y)
            {
                for (int x = 0; x < source.m_nStripsWide; ++x)
                {
                    byte nValue = source[x, y];
                    this[x, y] = (byte)(this[x, y] | (byte)((nValue & nToLeftMask) << offsetX));
                    // The high bits that leave a strip become the low bits of the next strip to
                    // the right. The extra strip added by Resize holds what leaves the last source
                    // column.
                    this[x + 1, y] = (byte)(this[x + 1, y] | (byte)((nValue & nToRightMask) >> nShift));
                }
            }
        }

        /// <summary>
        /// Sets a bit True at the specified coordinate in a bit array.
        /// </summary>
        /// <param name="nX">The X coordinate.</param>
        /// <param name="nY">The Y coordinate.</param>
        public void SetBitAt(int nX, int nY)
        {
            // Pixel nX falls in strip nX / 8, at bit nX % 8, and the lowest bit is the leftmost
            // pixel. For nX 19, nY 2 and 10 rows: strip 2, index 22, mask 0x08. No bounds check is
            // made beyond the array's own.
            int nIndex = ((nX >> c_nBitsPerStripPowerOfTwo) * m_nStripsHigh) + nY;
            m_anStrips[nIndex] |= (byte)(1 << (nX & (c_nBitsPerStrip - 1)));
        }

        /// <summary>
        /// Gets the nonzero bit at the specified coordinate in a bit array.
        /// </summary>
        /// <param name="nX">The X coordinate.</param>
        /// <param name="nY">The Y coordinate.</param>
        /// <returns>The nonzero bit.</returns>
        public byte GetBitAt(int nX, int nY)
        {
            int nIndex = ((nX >> c_nBitsPerStripPowerOfTwo) * m_nStripsHigh) + nY;
            // Returns the masked bit itself, such as 0x08, not 1. Callers should test for nonzero.
            return (byte)(m_anStrips[nIndex] & (1 << (nX & (c_nBitsPerStrip - 1))));
        }

        /// <summary>
        /// Resizes the specified width.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public void Resize(int width, int height)
        {
            m_nWidth = width;
            m_nHeight = height;
            // The width is rounded up to whole strips, so width 20 gives 3 strips. The previous
            // contents are discarded.
            m_nStripsWide = (width + c_nBitsPerStrip - 1) / c_nBitsPerStrip;
            m_nStripsHigh = height;
            int nSize = m_nStripsWide * m_nStripsHigh;
            m_anStrips = new byte[nSize];
        }

        #endregion public operations
    }
}
