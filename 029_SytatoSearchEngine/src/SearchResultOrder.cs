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
		DocumentCount,
		// Catalog records are indexed in rank order; the atlas weights a map's references by repeating them.
		Rank = Index,
		Priority = Relevance,
		DocumentOrder = Position,
		RelevanceThenDocument = Relevance,
		// No order asked for: the documents' order.
		None = Position
	}
}
