using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// The words of a language too common to tell a translation or a lemma group apart (articles, conjunctions, the
	/// commonest particles and prepositions), compared without regard to case. Languages without a list have none.
	/// </summary>
	public static class StopListUtility
	{
		/// <summary>
		/// The stop list of the language; an empty one for a language without a list.
		/// </summary>
		public static ReadOnlyHashSet<string> GetStopList(LanguageName language)
		{
			ReadOnlyHashSet<string> set;
			return s_dictStopLists.TryGetValue(language.Language ?? "", out set) ? set : s_setEmpty;
		}

		/// <summary>
		/// The lemmas that are not on their language's stop list (the informative ones), in order.
		/// </summary>
		public static ReadOnlyCollection<LemmaReference> TrimLemmas(this IEnumerable<LemmaReference> seqLemmas)
		{
			return seqLemmas.Where(lemma => lemma != null && !GetStopList(lemma.Language).Contains(lemma.Text)).ToList().AsReadOnly();
		}

		static ReadOnlyHashSet<string> CreateStopList(params string[] astrWords)
		{
			return new ReadOnlyHashSet<string>(new HashSet<string>(astrWords, StringComparer.OrdinalIgnoreCase));
		}

		static readonly ReadOnlyHashSet<string> s_setEmpty = CreateStopList();
		static readonly ReadOnlyHashSet<string> s_setEnglish = CreateStopList("a", "an", "and", "are", "as", "at", "be", "but", "by", "for", "if", "in", "into", "is", "it",
			"no", "not", "of", "on", "or", "such", "that", "the", "their", "then", "there", "these", "they", "this", "to", "was", "will", "with");
		static readonly ReadOnlyHashSet<string> s_setGreek = CreateStopList("ὁ", "καί", "δέ", "γάρ", "τε", "μέν", "οὖν");
		static readonly ReadOnlyHashSet<string> s_setHebrew = CreateStopList("ו", "וְ", "ה", "הַ", "אֵת", "את");
		static readonly Dictionary<string, ReadOnlyHashSet<string>> s_dictStopLists = new Dictionary<string, ReadOnlyHashSet<string>>(StringComparer.OrdinalIgnoreCase)
		{
			{ "en", s_setEnglish },
			{ "el", s_setGreek },
			{ "grc", s_setGreek },
			{ "he", s_setHebrew },
			{ "hbo", s_setHebrew },
		};
	}
}
