using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.ViewModels
{
    /// <summary>
    /// ViewModel that contains all of the state associated with a tag cloud board of
    /// a given size.
    /// </summary>
    [Sytato.Utility.ObjectiveCVisible]
    public sealed class TagCloudBoard
    {
        private readonly BitGrid m_gridHorizontal;
        private readonly BitGrid m_gridVertical;
        private readonly Double[] m_afBoardAttractorWeights;

        /// <summary>
        /// Creates a new <see cref="TagCloudBoard" />.
        /// </summary>
        /// <param name="nWidth">The width of the board.</param>
        /// <param name="nHeight">The height of the board.</param>
        public TagCloudBoard(Int32 nWidth, Int32 nHeight)
        {
            m_gridHorizontal = new BitGrid(nWidth, nHeight);

            // Rotate the same grid 90 degrees for vertical words, as it is easier to represent
            // the logic for the vertical direction with the grid sideways.
            m_gridVertical = new BitGrid(nHeight, nWidth);

            // This value is the negative of the size of all non-verticalized words summed.
            // A vertical word on top of this will therefore result in a value close to zero.
            m_afBoardAttractorWeights = new Double[nWidth * nHeight];
        }

        /// <summary>
        /// The horizontal <see cref="BitGrid" />.
        /// </summary>
        public BitGrid HorizontalGrid
        {
            get
            {
                return m_gridHorizontal;
            }
        }

        /// <summary>
        /// The vertical <see cref="BitGrid" />.
        /// </summary>
        public BitGrid VerticalGrid
        {
            get
            {
                return m_gridVertical;
            }
        }

        /// <summary>
        /// The boards attractor weights.
        /// </summary>
        public Double[] AttractorWeights
        {
            // This is the live array, not a copy; writes through it change what
            // GetAttractorWeightForHorizontalPosition returns.
            get
            {
                return m_afBoardAttractorWeights;
            }
        }

        /// <summary>
        /// Gets the attractor weight at the specified point.
        /// </summary>
        /// <param name="nX">The X position.</param>
        /// <param name="nY">The Y position.</param>
        /// <returns>The attractor weight.</returns>
        public Double GetAttractorWeightForHorizontalPosition(Int32 nX, Int32 nY)
        {
            Int32 nGridWidth = m_gridHorizontal.Width;
            Int32 nGridHeight = m_gridHorizontal.Height;

            // Do horizontal bounds checking
            if (nX < 0 || nY < 0 || nX >= nGridWidth || nY >= nGridHeight)
            {
                // Off-board points get a strongly negative weight instead of an exception, so
                // callers can test any position.
                return -9999d;
            }

            // The weights are stored column by column. On a board 4 wide and 3 high, (2, 1) maps
            // to 1 + 3 * 2 = 7 in an array of 12.
            Int32 nOffset = nY + nGridHeight * nX;
            return m_afBoardAttractorWeights[nOffset];
        }
    }
}
