using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.Utility
{
	/// <summary>
	/// Keeps the ranks of an ordered list strictly increasing with the fewest changes.
	/// </summary>
	public static class RankingUtility
	{
		/// <summary>
		/// The largest rank handed out, leaving room to add a gap without overflow.
		/// </summary>
		public const long MaximumRank = long.MaxValue / 2;

		/// <summary>
		/// True if the rank can be kept (positive and not past <see cref="MaximumRank"/>).
		/// </summary>
		public static bool IsValidRank(long rank)
		{
			return rank > 0 && rank <= MaximumRank;
		}

		/// <summary>
		/// The ranks the items should have, in their order: a valid rank above the one before it is kept; other items
		/// are spread evenly up to the next rank that leaves room for them, or placed a gap apart at the end.
		/// </summary>
		public static IList<long> FixRanks<T>(this IList<T> items, Func<T, long> getRank, long rankGap)
		{
			List<long> ranks = items.Select(getRank).ToList();
			long[] fixedRanks = new long[ranks.Count];
			long previous = 0;
			for (int index = 0; index < ranks.Count;)
			{
				if (IsValidRank(ranks[index]) && ranks[index] > previous)
				{
					previous = fixedRanks[index] = ranks[index];
					index++;
					continue;
				}

				int next = index + 1;
				while (next < ranks.Count && !(IsValidRank(ranks[next]) && ranks[next] - previous > next - index))
					next++;
				long step = next < ranks.Count ? (ranks[next] - previous) / (next - index + 1) : rankGap;
				for (; index < next; index++)
					previous = fixedRanks[index] = previous + step;
			}
			return fixedRanks;
		}
	}
}
