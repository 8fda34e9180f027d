using System;
using System.Collections.Generic;
using System.Linq;
using Wintellect.PowerCollections;
using System.Collections.ObjectModel;

namespace Sytato.Utility
{
    /// <summary>
    /// A DistanceMatrix of items.  The distances are between term-count vectors built from every term found in any of the vectors.  Distances are angles in radians, with 0 being a perfect match between two vectors.
    /// </summary>
    [ObjectiveCVisible]
    public class DistanceMatrix<T>
    {
        // If a matrix were to be given the id of each vector
        private readonly ReadOnlyCollection<T> m_collIds;

        // The matrix is symmetric across the primary diagonal
        // Index this structure by: [row, column]
        private readonly double[,] m_afDistances;

        /// <summary>
        /// Requires one label per row and a square matrix. The array is stored by reference, so
        /// later writes by the caller show through Distance().
        /// </summary>
        internal DistanceMatrix(IList<T> collLabels, double[,] afDistances)
        {
            if (collLabels == null)
                throw new ArgumentNullException("collLabels");

            if (afDistances == null)
                throw new ArgumentNullException("afDistances");

            int nMaxVectors = afDistances.GetLength(0);
            if (collLabels.Count != nMaxVectors)
                throw new ArgumentException("Unmatched number of labels and points", "collLabels");

            if (nMaxVectors != afDistances.GetLength(1))
                throw new ArgumentException("Distances must have a matched number of rows and columns", "afDistances");

            // Store the labels as a read-only collection; we need to access by index to get the related label
            m_collIds = ListUtility.AsReadOnly(collLabels);
            m_afDistances = afDistances;
        }

        /// <summary>
        /// The identifiers (Strongs, VerseIDs, etc.) in order.  (Corresponds with Distance()'s use of indexes.)
        /// </summary>
        public ReadOnlyCollection<T> Ids
        {
            get
            {
                return m_collIds;
            }
        }

        /// <summary>
        /// The diagonal is never written by ComputeVectors, so Distance(i, i) is 0. Indexes outside
        /// 0..Count-1 throw IndexOutOfRangeException.
        /// </summary>
        public double Distance(int nRow, int nColumn)
        {
            return m_afDistances[nRow, nColumn];
        }

        public int Count
        {
            get
            {
                return m_collIds.Count;
            }
        }

        /// <summary>
        /// Compute a DistanceMatrix from a sequence of IDs and keyed vector-sequences, using the given legend/parser
        /// </summary>
        /// <typeparam name="TId">The type of object at each row/column in the matrix</typeparam>
        /// <typeparam name="TTerm">When trying to compare vectors, each component must have a value and an identity unique to its category (i.e., two values from two different vectors with the same TTerm value should be considered to be of the same category)</typeparam>
        /// <param name="seqIds">The actual items at each row/column</param>
        /// <param name="fnCreateTerm">A means to get a sequence of TTerms without having to access an intermediary storage for each item of IDs (like a dictionary of vector sequences)</param>
        public static DistanceMatrix<TId> ComputeVectors<TId, TTerm>(IEnumerable<TId> seqIds, Func<TId, IEnumerable<TTerm>> fnCreateTerm)
            where TTerm : IEquatable<TTerm>
        {
            if (seqIds == null)
                throw new ArgumentNullException("seqIds");

            if (fnCreateTerm == null)
                throw new ArgumentNullException("fnCreateTerm");

            // We need to do two iterations of the data, but we don't want to ask for the data twice - so we store it here
            List<IEnumerable<TTerm>> listData = new List<IEnumerable<TTerm>>();
            List<TId> listIds = new List<TId>();
            // seqIds is enumerated once here, and fnCreateTerm runs once per id. The term
            // sequences it returns are enumerated later, during counting.
            foreach (TId id in seqIds)
            {
                listIds.Add(id);
                listData.Add(fnCreateTerm(id));
            }

            return ComputeVectors(listIds, listData);
        }

        /// <summary>
        /// Compute a DistanceMatrix from a sequence of IDs and their associated sequence of terms (with no keyed vector-wide tally of each term)
        /// </summary>
        /// <typeparam name="TId">The type of object at each row/column in the matrix</typeparam>
        /// <typeparam name="TTerm">When trying to compare vectors, each component must have a value and an identity unique to its category (i.e., two values from two different vectors with the same TTerm value should be considered to be of the same category)</typeparam>
        /// <param name="seqIds">The actual items at each row/column</param>
        /// <param name="seqSources">The vectors of each ID.</param>
        public static DistanceMatrix<TId> ComputeVectors<TId, TTerm>(IEnumerable<TId> seqIds, IEnumerable<IEnumerable<TTerm>> seqSources)
            where TTerm : IEquatable<TTerm>
        {
            if (seqIds == null)
                throw new ArgumentNullException("seqIds");

            if (seqSources == null)
                throw new ArgumentNullException("seqSources");

            List<IDictionary<TTerm, int>> listSourceDicts = new List<IDictionary<TTerm, int>>();

            // Each source becomes a term-to-count map, so repeats add up. For example, {a, b, a}
            // becomes {a:2, b:1}.
            foreach (IEnumerable<TTerm> seqSubSource in seqSources)
            {
                Dictionary<TTerm, int> dictSubSource = new Dictionary<TTerm, int>();

                foreach (TTerm terDatum in seqSubSource)
                    DistanceMatrix<T>.IncrementValueAtKey(dictSubSource, terDatum);

                listSourceDicts.Add(dictSubSource);
            }

            return ComputeVectors(seqIds, listSourceDicts);
        }

        /// <summary>
        /// Compute a DistanceMatrix from a sequence of IDs and their associated sequence of terms, along with the count for each term in the vector
        /// </summary>
        /// <typeparam name="TId">The type of object at each row/column in the matrix</typeparam>
        /// <typeparam name="TTerm">When trying to compare vectors, each component must have a value and an identity unique to its category (i.e., two values from two different vectors with the same TTerm value should be considered to be of the same category)</typeparam>
        /// <param name="seqIds">The actual items at each row/column</param>
        /// <param name="seqdictSources">The vectors of each ID.</param>
        public static DistanceMatrix<TId> ComputeVectors<TId, TTerm>(IEnumerable<TId> seqIds, IEnumerable<IDictionary<TTerm, int>> seqdictSources)
            where TTerm : IEquatable<TTerm>
        {
            if (seqIds == null)
                throw new ArgumentNullException("seqIds");

            if (seqdictSources == null)
                throw new ArgumentNullException("seqdictSources");

            // Sources are materialized once so each can be indexed by row number.
            ReadOnlyCollection<IDictionary<TTerm, int>> arroColVectors = seqdictSources.ToList().AsReadOnly();

            // seqIds is enumerated again by Distinct() and ToArray(), so a lazy sequence must
            // yield the same items each time. Uniqueness uses the default equality of TId.
            int nMaxVectors = seqIds.Count();
            if (seqIds.Distinct().Count() != nMaxVectors)
                throw new ArgumentException("IDs must be unique", "seqIds");

            if (arroColVectors.Count != nMaxVectors)
                throw new ArgumentException("Unmatched number of IDs and sources", "seqIds");

            // keys will hold all the unique words of all vectors we have
            OrderedSet<TTerm> setKeys = new OrderedSet<TTerm>();
            foreach (IDictionary<TTerm, int> dictKeyValue in arroColVectors)
                setKeys.AddMany(dictKeyValue.Keys);

            int nMaxWordsToUse = setKeys.Count;

            // This stores the magnitude of each vector
            double[] adMagnitudes = new double[nMaxVectors];

            // This is a table of [vector number, word number] holding the word count, where the products can be tabulated
            List<int[]> listWordCount = new List<int[]>();

            for (int i = 0; i < nMaxVectors; i++)
            {
                double dMagnitudeRunningTotals = 0;

                // Initialize list as being not-there by default
                listWordCount.Add(new int[nMaxWordsToUse]);

                // Do the number crunching with one nested loop for tables that we can reuse during the first stage of calculation
                // This should only be O(n*m); vs. N^2 (n*m) for doing another pass
                for (int j = 0; j < nMaxWordsToUse; j++)
                {
                    TTerm terKey = setKeys[j];

                    // A term that is absent from this vector counts as 0.
                    int nValue = arroColVectors[i].ContainsKey(terKey) ? arroColVectors[i][terKey] : 0;

                    listWordCount[i][j] = nValue;
                    // The magnitude is the square root of the sum of squared counts. For example,
                    // {a:2, b:1} gives sqrt(5) ≈ 2.236.
                    dMagnitudeRunningTotals += Math.Pow(nValue, 2);
                }

                // Store when we're done doing the magnitude for a given vector
                adMagnitudes[i] = Math.Sqrt(dMagnitudeRunningTotals);
            }

            double[,] af_Row_Column_DistanceInRadians = new double[nMaxVectors, nMaxVectors];

            // Make the table reflect across the primary diagonal; we only ever do half of the edges of the table -- it just is easier that way
            for (int k = 0; k < nMaxVectors; k++)
            {
                // Only the upper triangle is computed and then mirrored. Starting at k + 1 leaves
                // the diagonal at its default of 0.
                for (int l = k + 1; l < nMaxVectors; l++)
                {
                    // Rounding makes sqrt(x)*sqrt(x) equal the integer dot product for identical
                    // vectors. The ratio is then exactly 1, not a hair above it, where Math.Acos
                    // would return NaN.
                    double dDotProduct = Math.Round(DotProduct(listWordCount[k], listWordCount[l]), 10);

                    double dMagnitudeProduct = Math.Round(adMagnitudes[k] * adMagnitudes[l], 10);
                    // A zero magnitude means an empty vector, whose dot product is also 0. The
                    // ratio becomes 0, so the distance is π/2 instead of a division by zero.
                    if (dMagnitudeProduct == 0)
                        dMagnitudeProduct = 1;

                    // Counts are never negative, so the result lies between 0 and π/2. For
                    // example, {a:2, b:1} against {a:1} gives 2 / 2.236 = 0.894, which is about
                    // 0.4636 radians.
                    double dValue = Math.Acos(dDotProduct / dMagnitudeProduct);

                    af_Row_Column_DistanceInRadians[k, l] = dValue;
                    af_Row_Column_DistanceInRadians[l, k] = dValue;
                }
            }

            // Labels are kept in the same order as the rows and columns of the matrix.
            return new DistanceMatrix<TId>(seqIds.ToArray(), af_Row_Column_DistanceInRadians);
        }

        /// <summary>
        /// Every row built above has one slot per term, so both arrays have equal length.
        /// </summary>
        private static double DotProduct(int[] anVectorFirst, int[] anVectorSecond)
        {
            double dReturn = 0;
            for (int i = 0; i < anVectorFirst.Length; i++)
                dReturn += anVectorFirst[i] * anVectorSecond[i];

            return dReturn;
        }

        /// <summary>
        /// The key is inserted at 0 and then incremented, so a term's first occurrence counts as 1.
        /// </summary>
        private static void IncrementValueAtKey<TKey>(IDictionary<TKey, int> dict, TKey keyIncrement)
        {
            if (!dict.ContainsKey(keyIncrement))
                dict.Add(keyIncrement, 0);

            dict[keyIncrement]++;
        }
    }
}
