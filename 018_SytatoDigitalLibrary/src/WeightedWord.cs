using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A word with a weight (how important it is, e.g. in a word cloud) and the variant forms it was
	/// found in, most frequent first.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class WeightedWord
	{
		public WeightedWord(IEnumerable<WordVariant> variants, double fWeight)
		{
			m_variants = variants.OrderByDescending(x => x.Count).ToList().AsReadOnly();
			m_fWeight = fWeight;
		}

		/// <summary>
		/// A word found nCount times among nTotalCount: its share of them is its weight.
		/// </summary>
		public WeightedWord(IEnumerable<WordVariant> variants, int nCount, int nTotalCount)
			: this(variants, CalculateWeight(nCount, 1, nTotalCount))
		{
		}

		/// <summary>
		/// The weight of a word found nCount times among nTotalCount matches over a passage of cSteps steps (verses or
		/// chapters searched): its share of the matches per step; 0 when there are no matches or no steps.
		/// </summary>
		public static double CalculateWeight(int nCount, int cSteps, int nTotalCount)
		{
			if (nTotalCount <= 0 || cSteps <= 0)
				return 0;
			return nCount / (double) nTotalCount / cSteps;
		}

		public ReadOnlyCollection<WordVariant> Variants
		{
			get { return m_variants; }
		}

		/// <summary>
		/// The most frequent variant.
		/// </summary>
		public string Content
		{
			get { return m_variants.Count == 0 ? null : m_variants[0].Value; }
		}

		public double Weight
		{
			get { return m_fWeight; }
		}

		public override string ToString()
		{
			return Content;
		}

		readonly ReadOnlyCollection<WordVariant> m_variants;
		readonly double m_fWeight;
	}
}
