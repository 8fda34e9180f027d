/*
 * Custom query node whose search results come from a RecordsSearchResultProvider created over the
 * given index services.
 */
using Sytato.SearchEngine;

namespace Sytato.DigitalLibrary
{
	class AllRecordsCustomQueryNode : CustomQueryNode
	{
		public AllRecordsCustomQueryNode()
		{
		}

		protected override ICustomSearchResultProvider CreateSearchResultProvider(IIndexServices indexServices)
		{
			return new RecordsSearchResultProvider(indexServices);
		}
	}
}
