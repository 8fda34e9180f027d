using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Sytato.DigitalLibrary;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels
{
	[ObjectiveCVisible]
	public sealed class TagCloudViewModel
	{
		/// <summary>
		/// Builds the placement board only for non-flat clouds; a flat cloud leaves the board,
		/// random source and pixels-per-node unset, so GenerateCloud must not run on it.
		/// </summary>
		public TagCloudViewModel(IEnumerable<TagCloudElement> elements, TagCloudSettings settings)
		{
			settings.Validate();

			m_settings = settings;
			m_collElements = elements.ToList().AsReadOnly();
			m_fMinFontSize = m_settings.MinFontSize;
			m_fMaxFontSize = m_settings.MaxFontSize;

			if (!settings.IsFlatCloud)
			{
				m_random = new Random();
				m_fAspectRatio = (double)m_settings.Width / (double)m_settings.Height;
				// Each quality step halves the node size: quality 0 gives 32 pixels per node,
				// quality 5 gives 1.
				m_nPixelsPerNode = 1 << (5 - (int)m_settings.Quality);

				int nHeight = settings.Height / m_nPixelsPerNode;
				// Width is derived from the height and aspect ratio, rounded up: an 800x600 area
				// at 8 pixels per node gives 75 rows and ceil(1.333 * 75) = 100 columns.
				int nWidth = (int)Math.Ceiling(m_fAspectRatio * nHeight);

				m_boardGrid = new TagCloudBoard(nWidth, nHeight);
			}
		}

		public ReadOnlyCollection<TagCloudElement> Elements
		{
			get	{ return m_collElements; }
		}

		/// <summary>
		/// Iterator of async steps: sizes and weights are computed first, then each word is
		/// rendered, measured and placed in collection order, so earlier elements claim the best
		/// spots.
		/// </summary>
		public IEnumerable<AsyncAction> GenerateCloud()
		{
			ComputeWordHeights();
			AssignNodeAttractorWeights();

			int cElementsPlaced = 0;

			foreach (TagCloudElement element in m_collElements.UntilCanceled(AsyncWorkItem.Current))
			{
				int nCenterX = m_settings.Width / 2;
				// Sizes at or below 1 are clamped to 1, so the doubling loop below always grows
				// and cannot spin on zero.
				int nSize = unchecked((int)((element.FontSize > 1d) ? element.FontSize : 1.0));
				int nPixelsPerNode = PixelsPerNode;
				double fMaxFontSize = m_settings.MaxFontSize;

				// Halves the size, centre and node scale together so the render keeps the same
				// proportions relative to the grid.
				while (nSize > fMaxFontSize && nPixelsPerNode >= 2 && nSize >= 2)
				{
					nSize /= 2;
					nCenterX /= 2;
					nPixelsPerNode /= 2;
				}

				// Doubles up to the minimum size; the node scale doubles with it, so the footprint
				// stays the same size in grid nodes.
				while (nSize < m_settings.MinFontSize)
				{
					nSize *= 2;
					nCenterX *= 2;
					nPixelsPerNode *= 2;
				}

				BitGrid bitgrid = new BitGrid();
				AsyncWorkItem itemDraw;
				yield return AsyncActions.Execute(Measurer.BuildBitGridFromWordRender(bitgrid, element.Text,
					m_settings.FontFamily, nPixelsPerNode, nCenterX, nSize, m_settings.Padding), out itemDraw);
				// Rethrows any failure of the render before the bit grid is read on the thread
				// pool.
				itemDraw.Verify();
				yield return AsyncActions.SwitchToThreadPool;

				// Create the BitGrid footprint for the current word.
				var footprint = new WordFootprint(element, bitgrid);

				if (PlaceWordIntoGrid(footprint))
				{
					element.WasUsed = true;
					++cElementsPlaced;
				}
			}
		}

		/// <summary>
		/// Holds a word's bit grid in eight copies, one for each bit shift within an 8-bit strip,
		/// so placement can start on any bit column.
		/// </summary>
		internal class WordFootprint
		{
			#region Constructors

			internal WordFootprint(TagCloudElement element, BitGrid gridInitial)
			{
				m_element = element;
				m_aGrids = new BitGrid[c_nBitsPerStrip];

				// Store the original BitGrid in the array.
				m_aGrids[0] = gridInitial;

				// Build the rest of the array containing either the original BitGrid,
				// or the original BitGrid that has been shifted.
				BuildOffsetBitGrids();
			}

			#endregion

			#region Public Methods

			public BitGrid[] Patterns
			{
				get { return m_aGrids; }
			}

			public TagCloudElement Element
			{
				get { return m_element; }
			}

			#endregion

			#region Private Methods

			private void BuildOffsetBitGrids()
			{
				// Index 0 is rebuilt too, as a shift of zero of the original grid.
				for (int nIndex = 0; nIndex < c_nBitsPerStrip; nIndex++)
				{
					m_aGrids[nIndex] = new BitGrid(m_aGrids [0], nIndex);
				}
			}

			#endregion

			private TagCloudElement m_element;
			private BitGrid[] m_aGrids;
		}
		
		public void ComputeWordHeights()
		{
			// An empty collection returns early, leaving the min and max sentinels unused.
			if (!m_collElements.Any())
			{
				return;
			}

			// First, find the highest and lowest importance in the collection.
			double fMaximumImportance = double.MinValue;
			double fMinimumImportance = double.MaxValue;

			foreach (TagCloudElement element in m_collElements.UntilCanceled(AsyncWorkItem.Current ?? WorkState.None))
			{
				fMaximumImportance = Math.Max(fMaximumImportance, element.Importance);
				fMinimumImportance = Math.Min(fMinimumImportance, element.Importance);
			}

			double fImportanceRange = fMaximumImportance - fMinimumImportance;

			// When all importances are equal, a range of 1 maps every word to the minimum font
			// size instead of dividing by zero.
			if (fImportanceRange == 0.0)
			{
				fImportanceRange = 1.0;
			}

			// Secondly, go through each object, normalize the importance, then
			// assign the font size based on the min and max.
			foreach (TagCloudElement element in m_collElements.UntilCanceled(AsyncWorkItem.Current ?? WorkState.None))
			{
				// Scales importance into 0..1; for importances 2..10 an importance of 6 gives 0.5,
				// halfway between the min and max font sizes.
				double fScaledMetric = (element.Importance - fMinimumImportance) / fImportanceRange;

				double fElementFontSize = MathUtility.GetLinearInterpolation(m_fMinFontSize, m_fMaxFontSize, fScaledMetric);

				element.FontSize = fElementFontSize;
			}
		}

		/// <summary>
		/// Create a grid of attractor weights, which will guide the placement of the
		/// words as they are inserted into the grid and will overall establish the
		/// shape of the tag cloud.
		/// </summary>
		private void AssignNodeAttractorWeights()
		{
			int nGridWidth = m_boardGrid.HorizontalGrid.Width;
			int nGridHeight = m_boardGrid.HorizontalGrid.Height;

			double fHorizontalUnit = 1.0 / nGridWidth;
			double fVerticalUnit = 1.0 / nGridHeight;

			if (Settings.Layout == TagCloudLayout.Diamond)
			{
				//
				// The first node grid will contain the attractor weights for a diamond-
				// shaped tag cloud.
				//

				for (int nCloudPixelY = 0; nCloudPixelY < nGridHeight; nCloudPixelY++)
				{
					// The top-left corner is -0.5, -0.5
					double fNormalizedY = fVerticalUnit * nCloudPixelY - 0.5;

					for (int nCloudPixelX = 0; nCloudPixelX < nGridWidth; nCloudPixelX++)
					{
						if (AsyncWorkItem.Current.Canceled)
						{
							return;
						}

						// Weights are stored column-major: offset = y + height * x.
						int nOffset = nCloudPixelY + nGridHeight * nCloudPixelX;

						// The top-left corner is -0.5, -0.5
						double fNormalizedX = fHorizontalUnit * nCloudPixelX - 0.5;
						// Squared distance from the centre in normalized units, so 0.0625 is a
						// radius of 0.25.
						double fAxisOffset = fNormalizedX * fNormalizedX + fNormalizedY * fNormalizedY;

						//
						// Create three rings of weights, with the center of the diamond
						// having the highest weight, the next ring having a weight of
						// 10.0, and the outside ring having a weight of 1.0.
						//
						if (fAxisOffset <= 0.0625) // = 0.25^2
						{
							// The centre node may sit at exactly zero distance, giving an infinite
							// weight; placement scoring ranks infinite scores highest.
							m_boardGrid.AttractorWeights[nOffset] = 100.0 / fAxisOffset;
						}
						else if (fAxisOffset <= 0.25)
						{
							m_boardGrid.AttractorWeights[nOffset] = 10.0 / fAxisOffset;
						}
						else
						{
							m_boardGrid.AttractorWeights[nOffset] = 1.0 / fAxisOffset;
						}
					}
				}
			}
			else if (Settings.Layout == TagCloudLayout.Rectangle)
			{
				//
				// The first node grid will contain the attractor weights for a rectangular
				// tag cloud.
				//

				for (int nCloudPixelY = 0; nCloudPixelY < nGridHeight; nCloudPixelY++)
				{
					for (int nCloudPixelX = 0; nCloudPixelX < nGridWidth; nCloudPixelX++)
					{
						if (AsyncWorkItem.Current.Canceled)
						{
							return;
						}

						int nOffset = nCloudPixelY + nGridHeight * nCloudPixelX;

						// The weight will be relative to the minimum distance to any edge.  By
						// having it based on the minimum distance, we will end up with a rectangle
						// instead of an ellipse.
						int nDistToLeft = nCloudPixelX;
						int nDistToRight = (nGridWidth - nCloudPixelX - 1);
						int nDistToTop = nCloudPixelY;
						int nDistToBottom = (nGridHeight - nCloudPixelY - 1);

						int nMinDistToVerticaLEdges = Math.Min(nDistToLeft, nDistToRight);
						int nMinDistToHorizontalEdges = Math.Min(nDistToTop, nDistToBottom);
						int nMinDistToEdges = Math.Min(nMinDistToVerticaLEdges, nMinDistToHorizontalEdges);

						// Edge nodes get weight 0, so words covering only edge nodes score nothing
						// and are not placed.
						m_boardGrid.AttractorWeights[nOffset] = nMinDistToEdges;
					}
				}
			}
			else if (Settings.Layout == TagCloudLayout.Capsule)
			{
				//
				// The first node grid will contain the attractor weights for a capsule-
				// shaped tag cloud.
				//
				// The capsule is built around the segment that joins the centers of its
				// two end circles.  Each weight is the inverse of the squared distance
				// from the node to that segment.
				//

				// Define the window dimensions.
				int W = nGridWidth;
				int H = nGridHeight;

				// Define the radius of the end circles.
				int L = W < H ? W / 2 : H / 2;
				// Radius is half the shorter side, so the segment lies along the longer axis and
				// shrinks to a point on a square grid.
				int T = L;

				// Define the end points of the segment.
				int x1 = L;
				int y1 = T;
				int x2 = W - L;
				int y2 = H - T;

				// Define the direction of the segment.
				int nSlopeN = x2 - x1;
				int nSlopeD = y2 - y1;

				for (int nCloudPixelI = 0; nCloudPixelI < nGridHeight; nCloudPixelI++)
				{
					for (int nCloudPixelJ = 0; nCloudPixelJ < nGridWidth; nCloudPixelJ++)
					{
						if (AsyncWorkItem.Current.Canceled)
						{
							return;
						}

						int nOffset = nCloudPixelI + nGridHeight * nCloudPixelJ;

						// Offset of this node from the far end of the segment.
						int nXDistRectCenter = nCloudPixelJ - x2;
						int nYDistRectCenter = nCloudPixelI - y2;

						// Offset of this node from the near end of the segment.
						int nXDistRectCorner = nCloudPixelJ - x1;
						int nYDistRectCorner = nCloudPixelI - y1;

						// Dot products with the segment direction tell which side of each end
						// point the node's projection falls.
						int nDistToTheta = nXDistRectCenter * nSlopeN + nYDistRectCenter * nSlopeD;
						int nDistFromThetaInv = nXDistRectCorner * nSlopeN + nYDistRectCorner * nSlopeD;

						int nShortDistance = 0;

						if (nDistToTheta > 0)
						{
							// Beyond the far end: distance to the far end point^2.
							nShortDistance = (nXDistRectCenter) * (nXDistRectCenter) + nYDistRectCenter * nYDistRectCenter;
						}
						else if (nDistFromThetaInv <= 0)
						{
							// Before the near end: distance to the near end point^2.
							nShortDistance = (nXDistRectCorner) * (nXDistRectCorner) + nYDistRectCorner * nYDistRectCorner;
						}
						else
						{
							// The scale is the position of the projection of this node along the segment.
							double fScale = (double)nDistFromThetaInv / (double)(nDistFromThetaInv - nDistToTheta);

							// The nearest point on the segment to this node.
							int nComplementNodeX = x1 + (int)(fScale * nSlopeN);
							int nComplementNodeY = y1 + (int)(fScale * nSlopeD);

							int nXDistToTheta = nComplementNodeX - nCloudPixelJ;
							int nYDistToTheta = nComplementNodeY - nCloudPixelI;
							nShortDistance = nXDistToTheta * nXDistToTheta + nYDistToTheta * nYDistToTheta;
						}

						// Nodes lying on the segment have distance 0 and get an infinite weight.
						m_boardGrid.AttractorWeights[nOffset] = (double)1.0 / nShortDistance;
					}
				}
			}
		}

		private bool PlaceWordIntoGrid(WordFootprint footprint)
		{
			// Falls back to horizontal only when no placement is found, in which case nothing is
			// committed.
			bool bHorizontal = true;
			double fBestPlacementScore = 0.0;
			int nBestStripX = 0;
			int nBestStripY = 0;
			int nBestFootprintVariation = 0;

			// We now attempt to place it horizontal or vertical depending on its dimensions,
			// but we're introducing some randomness to the words.
			double fProbability = m_random.NextDouble() * 100.0;

			// About 40% of words try the vertical grid only; the other orientation is not tried if
			// this one fails.
			if (fProbability > c_fVerticalProbablity)
			{
				FindBestGridPlacement(footprint, m_boardGrid.HorizontalGrid, true, ref fBestPlacementScore, ref nBestStripX,
					ref nBestStripY, ref nBestFootprintVariation, ref bHorizontal);
			}
			else
			{
				FindBestGridPlacement(footprint, m_boardGrid.VerticalGrid, false, ref fBestPlacementScore, ref nBestStripX,
					ref nBestStripY, ref nBestFootprintVariation, ref bHorizontal);
			}

			// If the score is 0, then the FindBestGridPlacement method failed to
			// place the word.  So we're done, because it really couldn't fit.
			if (fBestPlacementScore == 0.0)
			{
				return false;
			}

			CommitWordToGrid(footprint, nBestFootprintVariation, nBestStripX, nBestStripY, bHorizontal);

			return true;
		}

		private const int c_nBitsPerStrip = 8;
		private const double c_fVerticalProbablity = 40.0;

		private void CommitWordToGrid(WordFootprint footprint, int nFootprintVariation, int nStripX, int nStripY, bool bIsPlacementHorizontal)
		{
			int nNumHorzVectors = m_boardGrid.HorizontalGrid.Height;

			// Choose the orientation of the word and update the graphs.
			BitGrid newGrid = bIsPlacementHorizontal ? m_boardGrid.HorizontalGrid : m_boardGrid.VerticalGrid;
			BitGrid opposingGrid = bIsPlacementHorizontal ? m_boardGrid.VerticalGrid : m_boardGrid.HorizontalGrid;
			BitGrid wordGrid = footprint.Patterns[nFootprintVariation];

			int nCommonWordGridWidth = wordGrid.StripeWidth;
			int nCommonWordGridHeight = wordGrid.StripeHeight;
			int nTargetGridWidth = newGrid.StripeWidth;
			int nTargetGridHeight = newGrid.StripeHeight;

			int nWorkingStripX, nWorkingStripY;

			if (bIsPlacementHorizontal)
			{
				// Converts the strip column and shift back to a node column: strip 3 with shift 2
				// is node 26.
				nWorkingStripX = ((nStripX * c_nBitsPerStrip) + nFootprintVariation);
				nWorkingStripY = nStripY;
			}
			else
			{
				int nWorkingStripYSwap = (nStripX * c_nBitsPerStrip) + nFootprintVariation;
				int nWorkingStripXSwap = nStripY;
				nWorkingStripX = nWorkingStripXSwap;
				// The vertical grid is the horizontal grid rotated, so its column maps to a
				// height-flipped row.
				nWorkingStripY = nNumHorzVectors - nWorkingStripYSwap;
			}

			// The commit point is the position of the word in point space.
			double fCommitPointNormalizedX = (double)nWorkingStripX / (double)m_boardGrid.HorizontalGrid.Width;
			double fCommitPointNormalizedY = (double)nWorkingStripY / (double)m_boardGrid.HorizontalGrid.Height;

			// Store the anchor point and the rotation.
			footprint.Element.AnchorPoint = new Point(fCommitPointNormalizedX * m_settings.Width, fCommitPointNormalizedY * m_settings.Height);
			footprint.Element.IsVertical = !bIsPlacementHorizontal;

			for (int nActiveWordStripeY = 0; nActiveWordStripeY < nCommonWordGridHeight; nActiveWordStripeY++)
			{
				int nTargetGridY = nStripY + nActiveWordStripeY;

				// Footprint strips that fall past the grid edge are skipped rather than written.
				if (nTargetGridY >= nTargetGridHeight)
				{
					continue;
				}

				for (int nActiveWordStripeX = 0; nActiveWordStripeX < nCommonWordGridWidth; nActiveWordStripeX++)
				{
					int nTargetGridStripeX = nStripX + nActiveWordStripeX;

					if (nTargetGridStripeX >= nTargetGridWidth)
					{
						continue;
					}

					byte commonWordStripe = wordGrid[nActiveWordStripeX, nActiveWordStripeY];

					// ORs the word into the chosen grid so later words cannot overlap it.
					newGrid[nTargetGridStripeX, nTargetGridY] = (byte)(newGrid[nTargetGridStripeX, nTargetGridY] | commonWordStripe);

					// Check each bit in the stripe to see if it is set, then
					// update the graph.
					for (int nActiveWordStripeBit = 0; nActiveWordStripeBit < c_nBitsPerStrip; nActiveWordStripeBit++)
					{
						byte nMask = (byte)(1 << nActiveWordStripeBit);
						if ((commonWordStripe & nMask) != 0)
						{
							int nSegmentX = (nStripX + nActiveWordStripeX) * c_nBitsPerStrip + (nActiveWordStripeBit);
							int nSegmentY = nStripY + nActiveWordStripeY;

							// Mirrors every set node into the other orientation's grid so both
							// grids keep the same occupancy.
							int nOpposingGridY = bIsPlacementHorizontal ? (nNumHorzVectors - 1 - nSegmentY) : nSegmentY;
							int nOpposingGridX = bIsPlacementHorizontal ? (nSegmentX) : ((nNumHorzVectors - 1) - nSegmentX);

							opposingGrid.SetBitAt(nOpposingGridY, nOpposingGridX);
						}
					}
				}
			}
		}

		/// <summary>
		/// Helper method to search a bit grid for the furthest match for a list of words to
		/// compute the placement in the tag cloud.
		/// </summary>
		private void FindBestGridPlacement(WordFootprint footprint, BitGrid grid, bool bIsHorizontal, ref double fBestPlacementScore,
			ref int nBestStripX, ref int nBestStripY, ref int nBestFootprintVariation, ref bool bIsBestPlacementHorizontal)
		{
			int nMaxGridX = grid.StripeWidth;
			int nMaxGridY = grid.StripeHeight;

			for (int nGridStripX = 0; nGridStripX < nMaxGridX; nGridStripX++)
			{
				for (int nGridStripY = 0; nGridStripY < nMaxGridY; nGridStripY++)
				{
					for (int nFootprintVariation = 0; nFootprintVariation < c_nBitsPerStrip; nFootprintVariation++)
					{
						bool bIsLegal = true;
						BitGrid targetGrid = footprint.Patterns[nFootprintVariation];

						// Only offsets where the whole footprint fits within the grid are scored.
						if (nGridStripX + targetGrid.StripeWidth <= nMaxGridX && nGridStripY + targetGrid.StripeHeight <= nMaxGridY)
						{
							for (int nTargetGridStripY = 0; nTargetGridStripY < targetGrid.StripeHeight; nTargetGridStripY++)
							{
								int nSearchGridStripY = nGridStripY + nTargetGridStripY;

								for (int nTargetGridStripX = 0; nTargetGridStripX < targetGrid.StripeWidth; nTargetGridStripX++)
								{
									byte nGridStripe = 255;
									int nSearchGridStripX = nGridStripX + nTargetGridStripX;

									if ((nSearchGridStripY < nMaxGridY) && (nSearchGridStripX < nMaxGridX))
									{
										nGridStripe = grid[nSearchGridStripX, nSearchGridStripY];
									}

									// Empty grid strips cannot collide, so only occupied ones are
									// tested against the word.
									if (nGridStripe != 0)
									{
										byte nTargetStripe = targetGrid[nTargetGridStripX, nTargetGridStripY];

										// Test to see if its legal to build here.
										if ((nTargetStripe & nGridStripe) != 0)
										{
											//This configuration is no good.
											bIsLegal = false;
											break;
										}
									}
								}

								if (!bIsLegal)
								{
									break;
								}
							}

							if (bIsLegal)
							{
								// Otherwise this is a legal configuration.  Is it the new
								// best for this footprint?
								double score = ScorePositionForWord(footprint, nFootprintVariation, nGridStripX, nGridStripY, bIsHorizontal);

								// Strict greater-than keeps the first of equal scores; infinite
								// scores from zero-distance attractor nodes rank above all others.
								if (score > fBestPlacementScore)
								{
									fBestPlacementScore = score;
									nBestStripX = nGridStripX;
									nBestStripY = nGridStripY;
									nBestFootprintVariation = nFootprintVariation;
									bIsBestPlacementHorizontal = bIsHorizontal;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		///  Simple method to evaluate how good a location is to place words based on the
		///  weights of the attractors.
		/// </summary>
		private double ScorePositionForWord(WordFootprint footprint, int nFootprintVariation, int nStripX, int nStripY, bool bIsHorizontal)
		{
			double fScore = 0.0;
			int nHorizontalGridHeight = m_boardGrid.HorizontalGrid.Height;

			BitGrid targetBitGrid = footprint.Patterns[nFootprintVariation];

			int nTargetBitGridWidth = targetBitGrid.StripeWidth;
			int nTargetBitGridHeight = targetBitGrid.StripeHeight;

			for (int nStripYIndex = 0; nStripYIndex < nTargetBitGridHeight; nStripYIndex++)
			{
				for (int nStripXIndex = 0; nStripXIndex < nTargetBitGridWidth; nStripXIndex++)
				{
					byte nBitsToSet = targetBitGrid[nStripXIndex, nStripYIndex]; // The bits that will eventually set in the grids

					for (int nBit = 0; nBit < c_nBitsPerStrip; nBit++)
					{
						byte nMask = (byte)(1 << nBit);

						if ((nBitsToSet & nMask) != 0)
						{
							int nCornerX, nCornerY;

							//
							// Map the bit to a position in the horizontal grid, which holds
							// the attractor weights.
							//
							if (bIsHorizontal)
							{
								nCornerX = c_nBitsPerStrip * (nStripX + nStripXIndex) + nBit;
								nCornerY = nStripY + nStripYIndex;
							}
							else
							{
								// For vertical placement the vertical grid is rotated onto the
								// horizontal grid, so its X becomes the flipped Y.

								int nIntermediateCornerX = c_nBitsPerStrip * (nStripX + nStripXIndex) + nBit;
								int nIntermediateCornerY = nStripY + nStripYIndex;

								nCornerX = nIntermediateCornerY;
								// Same rotation as in CommitWordToGrid, so the score reads the
								// weights the commit will cover.
								nCornerY = nHorizontalGridHeight - 1 - nIntermediateCornerX;
							}

							fScore += m_boardGrid.GetAttractorWeightForHorizontalPosition(nCornerX, nCornerY);
						}
					}
				}
			}

			return fScore;
		}

		private TagCloudSettings Settings
		{
			get { return m_settings; }
		}

		private ITagCloudMeasurer Measurer
		{
			get { return m_settings.Measurer; }
		}

		private int PixelsPerNode
		{
			get { return m_nPixelsPerNode; }
		}

		private readonly Random m_random;
		private readonly TagCloudSettings m_settings;

		// Added to accomodate non-square tag cloud viewports.  I.e. in an 
		// 800x600 region the width is 800.0/600.  I need that value to
		// corretly compute the correct tag cloud grid resolution in x and y.
		private readonly TagCloudBoard m_boardGrid;
		private readonly ReadOnlyCollection<TagCloudElement> m_collElements;
		private readonly double m_fAspectRatio;
		private readonly int m_nPixelsPerNode;

		private readonly double m_fMinFontSize;
		private readonly double m_fMaxFontSize;
	}
}
