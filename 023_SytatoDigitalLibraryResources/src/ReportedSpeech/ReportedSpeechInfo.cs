/*
 * Immutable result of a reported-speech lookup, pairing a speaker with the Bible reference of the
 * speech and the word numbers it covers.
 */
#region Using Directives

using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

#endregion

namespace Sytato.DigitalLibrary.Resources.ReportedSpeech
{
	public sealed class ReportedSpeechInfo
	{
		public BibleKnowledgebaseReference Speaker { get; private set; }

		public BibleReference Reference { get; private set; }

		public ReadOnlyCollection<WordNumberReference> WordNumbers { get; private set; }

		/// <summary>
		/// wordNumbers is annotated CanBeNull, but GetSpeeches in the resource core always passes a
		/// grouped collection.
		/// </summary>
		internal ReportedSpeechInfo([NotNull] BibleKnowledgebaseReference speaker, [NotNull] BibleReference reference, [CanBeNull] ReadOnlyCollection<WordNumberReference> wordNumbers)
		{
			Speaker = speaker;
			Reference = reference;
			WordNumbers = wordNumbers;
		}
	}
}
