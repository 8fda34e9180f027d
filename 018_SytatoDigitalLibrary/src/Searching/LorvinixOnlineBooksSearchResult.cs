using System;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// The books the online books service found for a query, with its totals.
	/// </summary>
	public sealed class LorvinixOnlineBooksSearchResult
	{
		public LorvinixOnlineBooksSearchResult(ReadOnlyCollection<LorvinixOnlineBookResult> bookResults, int totalHitCount, int totalPageCount, int totalResourceCount, Uri searchUri)
		{
			LorvinixOnlineBookResults = bookResults;
			TotalHitCount = totalHitCount;
			TotalPageCount = totalPageCount;
			TotalResourceCount = totalResourceCount;
			SearchUri = searchUri;
		}

		public ReadOnlyCollection<LorvinixOnlineBookResult> LorvinixOnlineBookResults { get; }

		public int TotalHitCount { get; }

		public int TotalPageCount { get; }

		public int TotalResourceCount { get; }

		/// <summary>
		/// The page of the service that shows these results, if it gave one.
		/// </summary>
		public Uri SearchUri { get; }
	}
}
