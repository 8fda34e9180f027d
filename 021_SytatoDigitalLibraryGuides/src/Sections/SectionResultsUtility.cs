using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Helpers for the results the sections show.
	/// </summary>
	public static class SectionResultsUtility
	{
		/// <summary>
		/// Splits results into the items shown at first (the first <see cref="PrimaryItemCount"/>) and the additional
		/// items shown on request; each is null when it would be empty.
		/// </summary>
		public static void SplitForDisplay<T>(IList<T> items, out ReadOnlyCollection<T> primaryItems, out ReadOnlyCollection<T> additionalItems)
		{
			primaryItems = items != null && items.Count > 0 ? items.Take(PrimaryItemCount).ToList().AsReadOnly() : null;
			additionalItems = items != null && items.Count > PrimaryItemCount ? items.Skip(PrimaryItemCount).ToList().AsReadOnly() : null;
		}

		/// <summary>
		/// The number of results shown at first.
		/// </summary>
		public const int PrimaryItemCount = 5;
	}
}
