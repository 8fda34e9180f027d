using System;
using System.Collections.Generic;
using Sytato.SearchEngine;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A CustomQueryNode subclass that takes the nodes it should evaluate via a delegate. The delegate is called on every search.
	/// </summary>
	/// <threadsafety static="true" instance="false" />
	internal class DynamicRecordIdsCustomQueryNode : CustomQueryNode
	{
		/// <summary>
		/// Called anew on every search, never cached, so changes in the source show up in the next
		/// search.
		/// </summary>
		private readonly Func<IEnumerable<long>> m_getRecordIds;

		/// <summary>
		/// Constructor that takes the node retrieval delegate.
		/// </summary>
		/// <param name="getRecordIds">A delegate that returns an IEnumerable of long morph record ids. The nodes are retrieved with this delegate on every search.</param>
		public DynamicRecordIdsCustomQueryNode(Func<IEnumerable<long>> getRecordIds)
		{
			// Fails at construction instead of at the first search.
			if (getRecordIds == null)
				throw new ArgumentNullException("getRecordIds");

			m_getRecordIds = getRecordIds;
		}

		/// <summary>
		/// Creates a RecordIdsSearchResultProvider from the long record ids returned from the m_getRecordIds delegate.
		/// </summary>
		/// <param name="indexServices">The current IIndexServices</param>
		protected override ICustomSearchResultProvider CreateSearchResultProvider(IIndexServices indexServices)
		{
			// A lazy sequence is enumerated here, once per search. Duplicate ids collapse in the
			// set, so an id listed twice counts once.
			IEnumerable<long> recordIds = m_getRecordIds();
			return new RecordIdsSearchResultProvider(indexServices, EnumerableUtility.ToSet(recordIds));
		}
	}
}
