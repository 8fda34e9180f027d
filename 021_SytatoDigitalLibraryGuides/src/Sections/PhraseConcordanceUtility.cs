/*
 * Builds a search query for one phrase from the phrase concordance by taking every label of that
 * phrase in the given language and joining their texts as OR alternatives.
 */
using System.Linq;
using Sytato.DigitalLibrary.Resources.PhraseConcordance;
using Sytato.DigitalLibrary.Searching;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	public static class PhraseConcordanceUtility
	{
		public static string CreateQueryText(PhraseConcordanceResource phraseConcordance, string phraseId, LanguageName language)
		{
			// A null phrase id or null concordance gives null instead of a query.
			if(phraseId == null || phraseConcordance == null)
				return null;

			// Labels are compared by their Language.Language value, not by the whole language
			// object.
			var seqTexts = phraseConcordance.GetAllLabels(phraseId).Where(p => p.Language.Language == language.Language).Select(p => p.Text);
			return QueryUtility.CreateOrQueryFromTerms(seqTexts);
		}
	}
}
