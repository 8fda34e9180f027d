/*
 * Bundles the result of a media items request: items, facets, a total count and an exception. None
 * of the arguments is checked, so any of them may be null, and an exception can be carried
 * alongside results.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.SearchEngine;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.LorvinixMedia
{
	public class MediaItemsResponse
	{
		private readonly ReadOnlyCollection<MediaItemInfo> m_items;
		private readonly ReadOnlyCollection<MediaFacet> m_facets;
		private readonly int m_totalItemsCount;
        private readonly Exception m_exception;

		public MediaItemsResponse(ReadOnlyCollection<MediaItemInfo> items, ReadOnlyCollection<MediaFacet> facets, int totalItemsCount, Exception exception)
		{
			m_items = items;
			m_facets = facets;
			// The total is stored as given and is not derived from Items.Count, so it can differ
			// from the number of items held.
			m_totalItemsCount = totalItemsCount;
            m_exception = exception;
		}

		public int Total
		{
			get { return m_totalItemsCount; }
		}

		public ReadOnlyCollection<MediaItemInfo> Items
		{
			get { return m_items; }
		}

        public Exception Exception
        {
            get { return m_exception; }
        }

		public ReadOnlyCollection<MediaFacet> Facets
		{
			get { return m_facets; }
		}
	}
}
