using System;
using System.Collections.ObjectModel;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Resources.LemmaList
{
	/// <summary>
	/// Immutable description of one root: its text, a reference to it, its glosses and the lemmas
	/// rooted to it. None of these are ever null.
	/// </summary>
	public sealed class Root
	{
		/// <param name="rootText"> The root. </param>
		/// <param name="rootReference"> A reference to a root containing the root string and a reference to the root resource (which contains the root string). </param>
		/// <param name="glosses"> A collection of "glosses" for the root. Any time the root is displayed, this gloss can be displayed as pop-up information (similar to an extended tool-tip or ScreenTips). </param>
		/// <param name="lemmas"> A collection of references to all of the lemmas that are rooted to this root. </param>
		internal Root(string rootText, RootReference rootReference, ReadOnlyCollection<string> glosses, ReadOnlyCollection<LemmaReference> lemmas)
		{
			// Every argument is required, so the getters below never return null; an empty gloss
			// or lemma collection is allowed.
			if (rootText == null)
				throw new ArgumentNullException("rootText");
			if (rootReference == null)
				throw new ArgumentNullException("rootReference");
			if (glosses == null)
				throw new ArgumentNullException("glosses");
			if (lemmas == null)
				throw new ArgumentNullException("lemmas");

			// The collections are stored as given, not copied.
			m_rootText = rootText;
			m_rootReference = rootReference;
			m_glosses = glosses;
			m_lemmas = lemmas;
		}

		public string RootText
		{
			get { return m_rootText; }
		}

		public RootReference Reference
		{
			get { return m_rootReference; }
		}

		public ReadOnlyCollection<string> Glosses
		{
			get { return m_glosses; }
		}

		public ReadOnlyCollection<LemmaReference> Lemmas
		{
			get { return m_lemmas; }
		}

		private readonly string m_rootText;
		private readonly RootReference m_rootReference;
		private readonly ReadOnlyCollection<string> m_glosses;
		private readonly ReadOnlyCollection<LemmaReference> m_lemmas;
	}
}
