using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary
{
	/// <summary>
	/// Helpers for searching and listing the scripture references of a vocabulary concept.
	/// </summary>
	public static class ConceptUtility
	{
		/// <summary>
		/// Returns the visible terms with redundant longer phrasings removed. Given "grace" and
		/// "free grace", only "grace" survives, since searching for it already hits the longer
		/// term.
		/// </summary>
		public static ReadOnlyCollection<string> GetExpandedQueryTerms(Concept concept)
		{
			if (concept == null)
				throw new System.ArgumentNullException("concept");

			// Remove all terms that are hidden, others will get hit by length culling
			var terms = concept.Terms.Where(t => !t.IsHidden).Select(t => t.Text).ToList();

			// Pre-create a list of regexes for each term.
			// Converting terms to regexes is relatively slow.
			var termRegexes = terms.Select(t => new Regex(@"\b" + Regex.Escape(t) + @"\b", RegexOptions.IgnoreCase)).ToList();

			// Don't include a term in the list if a shorter term occurs in it as a whole word
			List<string> expandedQueryTerms = new List<string>(terms.Count);
			foreach (var term in terms)
			{
				// Only a strictly shorter term can drop another, so two identical terms both stay.
				// Terms of equal length never remove each other.
				if (!terms.Where((t, n) => t.Length < term.Length && termRegexes[n].IsMatch(term)).Any())
					expandedQueryTerms.Add(term);
			}

			return expandedQueryTerms.AsReadOnly();
		}

		/// <summary>
		/// Sorts, combines, and returns the AutoReferences from this concepts list.  Never returns null.
		/// </summary>
		public static ReadOnlyCollection<BibleReference> GetSortedAutoReferences(this Concept concept)
		{
			// A concept without auto references yields an empty collection rather than null.
			var references = concept.AutoReferences == null ? ListUtility.CreateReadOnlyCollection<DataTypeReference>() : concept.AutoReferences.References.Select(x => x.Reference);
			// References are converted to Bible where possible; only Bible references are kept, sorted and merged so that
			// overlapping ranges come back as one.
			var sortedReferences = DataTypeUtility.SortAndMergeMixed(DataTypeUtility.ConvertIfNeeded(CommonDataTypes.Bible, references).OfType<BibleReference>());
			return sortedReferences.Cast<BibleReference>().ToReadOnlyCollection();
		}
	}
}
