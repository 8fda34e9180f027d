using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Sytato.Utility.Threading;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Used by the querying code to continue checking if search results are really useful
	/// even after the last gross WHERE clause condition has been satisfied.
	/// </summary>
	public abstract class MarkupMatcher
	{
		#region Factories

		/// <summary>
		/// Both the searcher and the criteria are needed for real filtering; if either is null, the
		/// shared accept-anything matcher is returned instead.
		/// </summary>
		internal static MarkupMatcher Create(
			IMarkupSearcher markupSearcher,
			ISimpleDocumentMetadataManager documentManager,
			IEnumerable<QueryTermMarkup> criteria,
			IWorkState state)
		{
			// These two arguments are checked even when they end up unused, so bad callers fail
			// the same way on every path.
			if (documentManager == null)
			{
				throw new ArgumentNullException("documentManager");
			}
			if (state == null)
			{
				throw new ArgumentNullException("state");
			}

			if (markupSearcher != null && criteria != null)
			{
				return new StandardMarkupMatcher(markupSearcher, documentManager, criteria, state);
			}

			return s_matcherAcceptAnything;
		}
		#endregion

		#region Interface
		/// <summary>
		/// Determines whether a query hit is in an allowed portion of a document.
		/// The question to answer is: Given a document, do its offsets match
		/// the references we're looking for?
		/// </summary>
		public abstract bool IsValidHitPosition(int nDocumentId, int nOffset, int nLength);

		#endregion

		/// <summary>
		/// Stateless, so a single instance is shared by all callers.
		/// </summary>
		private static readonly MarkupMatcher s_matcherAcceptAnything = new AcceptAnythingMarkupMatcher();
	}
}
