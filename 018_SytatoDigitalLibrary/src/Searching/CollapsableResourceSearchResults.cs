using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// The results of one page of a collapsable resource search: resource results, article previews and
	/// the placeholders not yet searched.
	/// </summary>
	public sealed class CollapsableResourceSearchResults
	{
		public CollapsableResourceSearchResults(IEnumerable<object> results)
		{
			m_results = results.ToList().AsReadOnly();
		}

		public ReadOnlyCollection<object> Results
		{
			get { return m_results; }
		}

		private readonly ReadOnlyCollection<object> m_results;
	}
}
