using System;

namespace Sytato.DigitalLibrary.ViewModels
{
	public static class FastMap
	{
		/// <summary>
		/// Holds the coordinate matrix filled one column per recursion level.
		/// </summary>
		private class FastMapState
		{
			public double[,] afCoordinates;
			private int m_nColumn;
			
			public FastMapState(int nDimensions, double[,] afData)
			{
				m_nColumn = 0;
				// Rows match the object count; columns are the requested dimensions.
				afCoordinates = new double[afData.GetLength(0), nDimensions];
			}

			public void InnerLoop(int nDimensionsRemaining, double[,] afDistanceMatrix)
			{
				//
				// Base case:  All coordinates are computed
				//
				if (nDimensionsRemaining <= 0)
				{
					return;
				}

				//
				// Step 1:  Find the furthest two objects.
				//
				FurthestObjectIndicies furthestObjects = ChooseDistantObjects(afDistanceMatrix);

				//
				// Step 2:  Compute objects coordinates, xi, based on all objects & the result of Step 1.
				//
				double fDistance = afDistanceMatrix[furthestObjects.nObjectA, furthestObjects.nObjectB];

				// Because this will be in the divisor, check for 0.
				if (fDistance == 0.0)
				{
					// When the furthest pair is at distance zero, all remaining distances are zero
					// and the remaining coordinate columns are set to 0; earlier columns are kept.
					for (int nRow = 0; nRow < afCoordinates.GetLength(0); nRow++)
						for (int nCol = m_nColumn; nCol < afCoordinates.GetLength(1); nCol++)
							afCoordinates[nRow, nCol] = 0d;
					return;
				}

				// Reduced clutter calc.
				double D_prime_2 = Math.Pow(fDistance, 2.0);
				int nLength = afDistanceMatrix.GetLength(0);

				for (int nObject = 0; nObject < nLength; nObject++)
				{
					// Store some intermediate values in the calculation.
					double fDistA = afDistanceMatrix[furthestObjects.nObjectA, nObject];
					double fDistB = afDistanceMatrix[furthestObjects.nObjectB, nObject];

					// Projection onto the line through the pivots by the cosine law: for pivot
					// distance 10 and distances 6 and 8, x = (36 + 100 - 64) / 20 = 3.6.
					afCoordinates[nObject, m_nColumn] = (Math.Pow(fDistA, 2.0) + D_prime_2 - Math.Pow(fDistB, 2.0)) / (fDistance * 2.0);
				}
				
				// Step 3:  Update distances to get new maxtrix D'ij
				double[,] afPrimeMatrix = new double[nLength, nLength];

				for (int nObjI = 0; nObjI < nLength; nObjI++)
				{
					afPrimeMatrix[nObjI, nObjI] = 0d;

					double xi = afCoordinates[nObjI, m_nColumn];

					for (int nObjJ = nObjI + 1; nObjJ < nLength; nObjJ++)
					{
						double D_ij = afDistanceMatrix[nObjI, nObjJ];
						double xj = afCoordinates[nObjJ, m_nColumn];

						// Removes the distance covered by this column; negatives from rounding are
						// clamped to 0 before the square root.
						afPrimeMatrix[nObjI, nObjJ] = Math.Sqrt(Math.Max(0, Math.Pow(D_ij, 2.0) - Math.Pow(xi - xj, 2.0)));
						afPrimeMatrix[nObjJ, nObjI] = afPrimeMatrix[nObjI, nObjJ];
					}
				}

				// If this is done, just advance to the next level and do it again to get the next
				// vector into the coordinates matrix.
				m_nColumn++;

				// Step 4:  set the incoming distance matrix to be the prime matrix, and iterate
				// to compute the next series of coordinates.
				InnerLoop(nDimensionsRemaining - 1, afPrimeMatrix);
			}
		}

		/// <summary>
		/// Takes a square, symmetric distance matrix and returns one row of nDimensions coordinates
		/// per object; nDimensions must be less than the object count.
		/// </summary>
		public static double[,] Compute(int nDimensions, double[,] afData)
		{
			if (nDimensions <= 0)
			{
				throw new ArgumentOutOfRangeException("nDimensions");
			}
			if (afData == null)
			{
				throw new ArgumentNullException("afData");
			}
			int nRows = afData.GetLength(0);
			if (nRows != afData.GetLength(1))
			{
				throw new ArgumentException("Data must have the same number of columns as rows", "afData");
			}

			if (nDimensions >= nRows)
			{
				throw new ArgumentOutOfRangeException("nDimensions", "There must be more points than dimensions for meaningful results.");
			}

			FastMapState state = new FastMapState(nDimensions, afData);
			state.InnerLoop(nDimensions, afData);
			return state.afCoordinates;
		}

		// A struct to store the indicies for the two objects we have chosen in the furthest
		// object step, used for the FAST MAP algorithm.
		private struct FurthestObjectIndicies
		{
			public int nObjectA;
			public int nObjectB;
		}

		private static readonly Random s_random = new Random();
		private const int c_nFurthestObjectSearchIterations = 5;

		private static FurthestObjectIndicies ChooseDistantObjects(double[,] afDistanceMatrix)
		{
			int nLength = afDistanceMatrix.GetLength(0);

			FurthestObjectIndicies objects = default(FurthestObjectIndicies);

			// Starting object is random, so results can differ between calls on the same input.
			objects.nObjectB = (int)(s_random.NextDouble() * nLength);

			// Alternates between the two pivots a fixed five times to push them apart.
			for (int nIteration = 0; nIteration < c_nFurthestObjectSearchIterations; nIteration++)
			{
				objects.nObjectA = SelectFurthest(afDistanceMatrix, nLength, objects.nObjectB);
				objects.nObjectB = SelectFurthest(afDistanceMatrix, nLength, objects.nObjectA);
			}

			return objects;
		}

		private static int SelectFurthest(double[,] afDistanceMatrix, int nLength, int nFromObject)
		{
			int nResult = 0;
			// Starting from 0 means that if every distance is zero, object 0 is returned.
			double fMaxDistance = 0d;

			for (int nObject = 0; nObject < nLength; nObject++)
			{
				double fDistance = afDistanceMatrix[nObject, nFromObject];
				if (fDistance > fMaxDistance)
				{
					fMaxDistance = fDistance;
					nResult = nObject;
				}
			}
			return nResult;
		}
	}
}
