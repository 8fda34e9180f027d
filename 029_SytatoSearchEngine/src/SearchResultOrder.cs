using System;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Exposed to Objective-C, so renumbering members changes what callers there receive.
	/// </summary>
	[Sytato.Utility.ObjectiveCVisible]
	public enum SearchResultOrder
	{
		Position = 0,
		Relevance,
		Index,
		DocumentCount
	}
}
