/*
 * Feeds rich text into a document indexer. It passes first the text runs, then the text runs
 * inside alternates, then the references from resource links and reference elements. All three
 * passes share the ref character and word offsets, so positions keep counting up across passes and
 * across calls.
 */
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents
{
	static class DocumentImplUtility
	{
		public static void IndexRichText(IDocumentIndexer indexer, IList<RichTextElement> listRichText,
			LanguageName language, string strField, ref int nCharacterOffset, ref int nWordOffset, IWorkState state)
		{
			// A run with no language of its own falls back to the language passed in.
			// UntilCanceled ends the loop once the work state is canceled.
			foreach (var runWithLanguage in RichTextUtility.EnumerateRunsWithLanguage(listRichText).UntilCanceled(state))
				DocumentIndexerUtility.IndexWords(indexer, runWithLanguage.Text, runWithLanguage.Language ?? language, strField, ref nCharacterOffset, ref nWordOffset);
			// Only alternates at the top level of the list are expanded here, and their words are
			// indexed after all main runs, so their offsets follow the main text.
			foreach (var runWithLanguage in listRichText.OfType<RichTextAlternate>().SelectMany(alt => RichTextUtility.EnumerateRunsWithLanguage(alt.RichText)).UntilCanceled(state))
				DocumentIndexerUtility.IndexWords(indexer, runWithLanguage.Text, runWithLanguage.Language ?? language, strField, ref nCharacterOffset, ref nWordOffset);

			// Look for both RichTextResourceLink and RichTextReference (mutually exclusive) in the same loop
			foreach (var dataTypeReference in listRichText.OfType<RichTextResourceLink>().Select(x => x.Reference).Concat(listRichText.OfType<RichTextReference>().Select(x => x.Reference)).WhereNotNull().UntilCanceled(state))
				DocumentIndexerUtility.IndexReference(indexer, dataTypeReference, strField, ref nCharacterOffset, ref nWordOffset);
		}
	}
}
