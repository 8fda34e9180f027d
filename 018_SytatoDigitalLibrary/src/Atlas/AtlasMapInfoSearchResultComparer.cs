using System;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Atlas
{
	/// <summary>Compares two Atlas map documents first by number of results, then by importance.</summary>
	internal sealed class AtlasMapInfoSearchResultComparer : IComparer<Tuple<AtlasMapInfo, Int32>>
	{
		/// <summary>
		/// More results sort first, then higher importance; the subtraction assumes counts are
		/// non-negative so it cannot overflow.
		/// </summary>
		public Int32 Compare(Tuple<AtlasMapInfo, Int32> left, Tuple<AtlasMapInfo, Int32> right)
		{
			// Compare the number of results.
			var diff = right.Item2 - left.Item2;
			if (diff != 0)
			{
				return diff;
			}

			// If the number of results are tied, compare the importance.
			return right.Item1.Importance.CompareTo(left.Item1.Importance);
		}
	}
}
