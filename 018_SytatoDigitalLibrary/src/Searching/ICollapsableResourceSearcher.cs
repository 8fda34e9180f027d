using System.Collections.Generic;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// A paged search whose results are grouped by resource, each of which can be expanded to show its
	/// article previews or collapsed.
	/// </summary>
	public interface ICollapsableResourceSearcher
	{
		int PageCount { get; }

		bool CanContinue { get; }

		IEnumerable<object> EnumerateAllResults(IWorkState state);

		CollapsableResourcePlaceholderSearchResults GetPlaceholderResultsForPage(int page, bool nextPage = false);

		CollapsableResourceSearchResults GetResultsForPlaceholderResults(CollapsableResourcePlaceholderSearchResults results, IWorkState state);

		int GetPageForResource(string resourceId);

		bool IsResourceExpanded(string resourceId);

		void ToggleResourceExpanded(string resourceId);

		bool AnyResourcesCollapsed();

		bool AnyResourcesExpanded();

		void ExpandAll();

		void CollapseAll();
	}
}
