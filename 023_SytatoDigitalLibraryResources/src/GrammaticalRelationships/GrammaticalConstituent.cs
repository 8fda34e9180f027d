using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes.Specific;
using System.Linq;

namespace Sytato.DigitalLibrary.Resources.GrammaticalRelationships
{
	/// <summary>
	/// Encapsulates a constituent occuring in a data structure of constituents and words.
	/// </summary>
	public sealed class GrammaticalConstituent
	{
		private readonly ReadOnlyCollection<GrammaticalRelatedWord> m_collRelatedWords;
		private readonly string m_strTitle;
		private readonly LemmaReference m_dtrLemma;

		/// <summary>
		/// Constructs an instance of the <see cref="GrammaticalConstituent"/> class.
		/// </summary>
		/// <param name="strTitle">The title of the constituent.</param>
		/// <param name="seqRelatedWords">The words in this constituent.</param>
		public GrammaticalConstituent(string strTitle, IEnumerable<GrammaticalRelatedWord> seqRelatedWords)
			: this(seqRelatedWords)
		{
			// Only the title is set here, so the lemma stays null and DisplayText always returns
			// this title.
			m_strTitle = strTitle;
		}

		/// <summary>
		/// Constructs an instance of the <see cref="GrammaticalConstituent"/> class.
		/// </summary>
		/// <param name="dtrLemma">THe lemma of this constituent.</param>
		/// <param name="seqRelatedWords">The words in this constituent.</param>
		public GrammaticalConstituent(LemmaReference dtrLemma, IEnumerable<GrammaticalRelatedWord> seqRelatedWords)
			: this(seqRelatedWords)
		{
			// Only the lemma is set here, so the title stays null and DisplayText falls back to
			// the lemma's text.
			m_dtrLemma = dtrLemma;
		}

		/// <summary>
		/// Gets the text to display for the constituent.
		/// </summary>
		/// <value>The title or lemma for this constituent.</value>
		public string DisplayText
		{
			// The title wins when present. If both the title and the lemma are null, this throws a
			// NullReferenceException.
			get { return m_strTitle ?? m_dtrLemma.Text; }
		}

		/// <summary>
		/// Gets the related words in this constituent.
		/// </summary>
		/// <value>A list of words in this constituent.</value>
		public ReadOnlyCollection<GrammaticalRelatedWord> RelatedWords
		{
			get { return m_collRelatedWords; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GrammaticalConstituent"/> class.
		/// </summary>
		/// <param name="seqRelatedWords">The words in this constituent.</param>
		private GrammaticalConstituent(IEnumerable<GrammaticalRelatedWord> seqRelatedWords)
		{
			// The words are copied into a new list, so later changes to the caller's sequence do
			// not show here. A null sequence throws ArgumentNullException from ToList.
			m_collRelatedWords = seqRelatedWords.ToList().AsReadOnly();
		}
	}
}
