using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.PericopeSets
{
	/// <summary>
	/// Extension methods for searching <see cref="PericopeSet"/> objects.
	/// </summary>
	public static class PericopeSetsResourceUtility
	{
		/// <summary>
		/// Finds the pericopes contained in a pericope set.
		/// </summary>
		/// <param name="seqPericopeSets">The pericope sets to search.</param>
		/// <param name="pericopeQuery">The query.</param>
		/// <returns>The pericopes contained in <paramref name="seqPericopeSets"/> which match the query defined by <paramref name="pericopeQuery"/>.</returns>
		public static ReadOnlyCollection<Pericope> FindPericopes(this IEnumerable<PericopeSet> seqPericopeSets, PericopeQuery pericopeQuery)
		{
			// Both arguments are checked before the query is validated, so a null argument is
			// reported as a null, not as a validation error.
			if (seqPericopeSets == null)
			{
				throw new ArgumentNullException("seqPericopeSets");
			}
			if (pericopeQuery == null)
			{
				throw new ArgumentNullException("pericopeQuery");
			}

			string strValidationError;
			// An invalid query is rejected here, before any set is read, so the resource search
			// never receives a query that fails its own validation.
			if (!pericopeQuery.ValidateQuery(out strValidationError))
			{
				throw new ArgumentException(strValidationError, "pericopeQuery");
			}

			// The whole sequence is searched by the resource of the first set. An empty sequence
			// gives an empty result rather than an exception.
			var psToSearch = seqPericopeSets.FirstOrDefault();
			if (psToSearch == null)
			{
				return ListUtility.CreateReadOnlyCollection<Pericope>();
			}

			// The full sequence is passed in, not just the first set; the first set only supplies
			// the resource that performs the search.
			return psToSearch.PericopeSetsResource.FindPericopes(seqPericopeSets, pericopeQuery);
		}
	}
}
