using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Resources.GrammaticalRelationships
{
	/// <summary>
	/// Encapsulates a grammatical context, such as a lemma and its forms.
	/// </summary>
	public sealed class GrammaticalContext
	{
		private readonly string m_strTitle;
		private readonly ReadOnlyCollection<GrammaticalHit> m_collHits;

		/// <summary>
		/// Constructs an instance of the <see cref="GrammaticalContext"/> class.
		/// </summary>
		/// <param name="strTitle">The title of the grammatical context.</param>
		/// <param name="seqHits">The hits within the grammatical context.</param>
		public GrammaticalContext(string strTitle, IEnumerable<GrammaticalHit> seqHits)
		{
			m_strTitle = strTitle;
			// Copying the sequence here fixes the hits at construction time. A null sequence
			// throws from ToList, while a null title is stored as given.
			m_collHits = seqHits.ToList().AsReadOnly();
		}

		/// <summary>
		/// The title of the grammatical context.
		/// </summary>
		/// <value>A string that represents the title of the grammatical context.</value>
		public string Title
		{
			get { return m_strTitle; }
		}

		/// <summary>
		/// Gets the hits within the grammatical context.
		/// </summary>
		/// <value>A list of hits within the grammatical context.</value>
		public ReadOnlyCollection<GrammaticalHit> Hits
		{
			get { return m_collHits; }
		}
	}
}
