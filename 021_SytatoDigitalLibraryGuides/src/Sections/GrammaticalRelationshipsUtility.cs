using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Helpers for the grammatical relationships section.
	/// </summary>
	public static class GrammaticalRelationshipsUtility
	{
		/// <summary>
		/// Orders the grammatical contexts for display: the most hits first, then by title.
		/// </summary>
		public static IEnumerable<GrammaticalContextModel> OrderModels(IEnumerable<GrammaticalContextModel> seqModels)
		{
			return seqModels.OrderByDescending(model => model.TotalCount).ThenBy(model => model.Title, StringComparer.Ordinal);
		}

		/// <summary>
		/// Orders the grammatical constituents for display: the most hits of their related words first, then by text.
		/// </summary>
		public static IEnumerable<GrammaticalConstituentModel> OrderModels(IEnumerable<GrammaticalConstituentModel> seqModels)
		{
			return seqModels.OrderByDescending(model => model.RelatedWords.Sum(word => word.HitCount)).ThenBy(model => model.DisplayText, StringComparer.Ordinal);
		}

		/// <summary>
		/// Orders the usage summary's contexts for display: the most hits first, then by title.
		/// </summary>
		public static IEnumerable<UsageSummaryContextModel> OrderModels(IEnumerable<UsageSummaryContextModel> seqModels)
		{
			return seqModels.OrderByDescending(model => model.TotalCount).ThenBy(model => model.Title, StringComparer.Ordinal);
		}
	}
}
