/*
 * A reader that never has a current result: both move methods return false at once, so Position
 * and GetHits, which need a current result, throw InvalidOperationException, and its default
 * section count is zero.
 */
using System.Collections.ObjectModel;
using Sytato.Utility.Threading;


namespace Sytato.SearchEngine
{
    internal sealed class EmptySearchResultReader : SearchResultReader
	{
		public override bool MoveToNextResult(IWorkState workState)
		{
			return false;
		}

        public override bool MoveToResult(SearchResultPosition pos, IWorkState workState)
		{
			return false;
		}

        public override SearchResultPosition Position
        {
            get
            {
                throw new System.InvalidOperationException();
            }
        }

        public override ReadOnlyCollection<SearchResultHit> GetHits()
		{
			throw new System.InvalidOperationException();
		}

        public override int GetDefaultDocumentSectionCount()
		{
			return 0;
		}

	}
}
