/*
 * Base result provider that treats a matching document as one whole-record hit: HasHits defers to
 * CanReturnDocument, which admits every document unless a subclass narrows it, and GetHits returns
 * one shared hit list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
	public class RecordsSearchResultProvider : ICustomSearchResultProvider
	{
		public RecordsSearchResultProvider(IIndexServices indexServices)
		{
			IndexServices = indexServices;
		}

		public virtual bool HasHits(int documentId, IWorkState workState)
		{
			return CanReturnDocument(documentId);
		}

		public IReadOnlyCollection<CustomSearchResultHit> GetHits(int documentId, IWorkState workState)
		{
			return s_hits;
		}

		protected virtual bool CanReturnDocument(int documentId)
		{
			return true;
		}
		protected IIndexServices IndexServices { get; }
		/// <summary>
		/// Built once and returned by every GetHits call, so no per-document list is allocated.
		/// </summary>
		private static readonly ReadOnlyCollection<CustomSearchResultHit> s_hits = ListUtility.CreateReadOnlyCollection(new CustomSearchResultHit(0, 1, 1, 1));
	}
}
