/*
 * Plain data holders for one phrase row in the guide: a header with display and search text, a
 * rich-text description, and related biblical entities or concepts, all settable after
 * construction.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public sealed class PhraseResult
	{
		public PhraseResultHeader Header { get; set; }
		public ReadOnlyCollection<RichTextElement> Description { get; set; }
		public IEnumerable<BiblicalEntity> BiblicalEntities { get; set; }
		/// <summary>
		/// PhrasesSection fills Concepts only when it found no biblical entities, so in the results
		/// it builds at most one of these two lists has items.
		/// </summary>
		public IEnumerable<Concept> Concepts { get; set; }
	}

	[ObjectiveCVisible]
	public class PhraseResultHeader
	{
		public string SearchQueryText { get; set; }
		public string PhraseText { get; set; }
		public string PhraseSecondaryText { get; set; }
		/// <summary>
		/// Holds the other matched labels wrapped in parentheses, or an empty or null string when
		/// there are none.
		/// </summary>
		public string MatchedText { get; set; }
	}
}
