using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Interlinear;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.InterlinearDatabase
{
	/// <summary>
	/// An <see cref="InterlinearDatabaseResource"/> provides access to an interlinear word/morpheme database.
	/// </summary>
	public sealed class InterlinearDatabaseResource : StandardResource
	{
		[NotNull]
		public DataType FragmentDataType
		{
			get
			{
				// The keep-alive scope holds the resource open while the core is read; every
				// member below uses the same pattern.
				using (var scope = new KeepAliveScope(this))
					return Core.FragmentDataType;
			}
		}

		[NotNull]
		public ReadOnlyCollection<InterlinearDatabaseLineInfo> GetLineInfos()
		{
			using (var scope = new KeepAliveScope(this))
				return Core.GetLineInfos();
		}

		[NotNull]
		public ReadOnlyCollection<WordNumberReference> GetFirstWordNumbersInFragments(ReadOnlyCollection<DataTypeReference> references)
		{
			if (references == null) throw new ArgumentNullException("references");
			if (references.Count == 0)
				throw new ArgumentException("Must not be empty.", "references");
			// References of another data type are converted to the fragment type first; those that
			// cannot be converted drop out.
			var convertedReferencesArray = DataTypeUtility.ConvertIfNeeded(FragmentDataType, references).ToReadOnlyCollection();
			// If nothing survives conversion, an empty list is returned without touching the core,
			// although an empty input is still rejected above.
			if (convertedReferencesArray.Count == 0)
				return ListUtility.CreateReadOnlyCollection<WordNumberReference>();
			using (var scope = new KeepAliveScope(this))
				return Core.GetFirstWordNumbersInFragments(convertedReferencesArray);
		}

		[NotNull]
		public ReadOnlyCollection<WordNumberReference> GetFirstWordNumbersInFragments(ReadOnlyCollection<WordNumberReference> wordNumbers)
		{
			if (wordNumbers == null) throw new ArgumentNullException("wordNumbers");
			// An empty list is rejected, not answered with an empty result.
			if (wordNumbers.Count == 0)
				throw new ArgumentException("Must not be empty.", "wordNumbers");
			using (var scope = new KeepAliveScope(this))
				return Core.GetFirstWordNumbersInFragments(wordNumbers);
		}

		/// <param name="wordNumber">
		/// A word number.
		/// </param>
		/// <param name="lineIds">
		/// An array of line IDs.
		/// </param>
		[NotNull]
		public ReadOnlyCollection<WordNumberReference> GetWordNumbersWithMatchingValues(WordNumberReference wordNumber, ReadOnlyCollection<int> lineIds, CaseSensitivity caseSensitivity, ReadOnlyCollection<StringFolding> stringFoldings, IWorkState state)
		{
			// Only state is checked here; the other arguments go to the core unchecked.
			if (state == null)
				throw new ArgumentNullException("state");

			using (var scope = new KeepAliveScope(this))
				return Core.GetWordNumbersWithMatchingValues(wordNumber, lineIds, caseSensitivity, stringFoldings, state);
		}

		/// <summary>
		/// Gets a <see cref="InterlinearDatabaseFragment"/> containing the specified word number and values from the specified lines.
		/// </summary>
		/// <param name="wordNumberInFragment">
		/// The word number that will be in the specified range.
		/// </param>
		/// <param name="lines">
		/// The lines to be included in the range.
		/// </param>
		/// <param name="state">
		/// The <see cref="IWorkState"/> to use in case this can be a slow operation.
		/// </param>
		/// <returns>
		/// A <see cref="InterlinearDatabaseFragment"/> with the specified range, or null if no fragment contains <paramref name="wordNumberInFragment"/>.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="wordNumberInFragment"/> is null, <paramref name="lines"/> is null, or <paramref name="state"/> is null.
		/// </exception>
		[CanBeNull]
		public InterlinearDatabaseFragment GetFragment(WordNumberReference wordNumberInFragment, IEnumerable<InterlinearDatabaseLineInfo> lines, IWorkState state)
		{
			if (wordNumberInFragment == null)
				throw new ArgumentNullException("wordNumberInFragment");
			if (lines == null)
				throw new ArgumentNullException("lines");
			if (state == null)
				throw new ArgumentNullException("state");
			using (var scope = new KeepAliveScope(this))
				return Core.GetFragment(wordNumberInFragment, lines, state);
		}

		[NotNull]
		public ReadOnlyCollection<byte[]> GetSegmentValues(WordNumberReference wordNumber, InterlinearDatabaseLineInfo line)
		{
			if (wordNumber == null)
				throw new ArgumentNullException("wordNumber");
			if (line == null)
				throw new ArgumentNullException("line");

			using (var scope = new KeepAliveScope(this))
				return Core.GetSegmentValues(wordNumber, line);
		}

		[NotNull]
		public ReadOnlyCollection<WordNumberReference> GetOrderedWordNumbers(IEnumerable<WordNumberReference> wordNumbers)
		{
			if (wordNumbers == null)
				throw new ArgumentNullException("wordNumbers");
			using (var scope = new KeepAliveScope(this))
				return Core.GetOrderedWordNumbers(wordNumbers);
		}

		[CanBeNull]
		public DataTypeReference GetReferenceForWordNumber(WordNumberReference wordNumber)
		{
			if (wordNumber == null)
				throw new ArgumentNullException("wordNumber");
			using (var scope = new KeepAliveScope(this))
				return Core.GetReferenceForWordNumber(wordNumber);
		}

		/// <summary>
		/// Gets the <see cref="LemmaReference"/>s for the lemmas that have the given word number.
		/// </summary>
		[NotNull]
		public ReadOnlyCollection<LemmaReference> GetLemmas(WordNumberReference wordNumber)
		{
			if (wordNumber == null)
				throw new ArgumentNullException("wordNumber");
			using (var scope = new KeepAliveScope(this))
				return Core.GetLemmas(wordNumber);
		}

		/// <summary>
		/// Gets the language of the lemma for the surface text with the given <paramref name="wordNumber"/>.
		/// </summary>
		[CanBeNull]
		public LanguageName? GetSurfaceTextLanguage(WordNumberReference wordNumber)
		{
			if (wordNumber == null)
				throw new ArgumentNullException("wordNumber");
			using (var scope = new KeepAliveScope(this))
				return Core.GetSurfaceTextLanguage(wordNumber);
		}

		[NotNull]
		public ReadOnlyCollection<WordNumberReference> GetOrderedWordNumbersInFragment(WordNumberReference wordNumberInFragment)
		{
			if (wordNumberInFragment == null)
				throw new ArgumentNullException("wordNumberInFragment");

			using (var scope = new KeepAliveScope(this))
				return Core.GetOrderedWordNumbersInFragment(wordNumberInFragment);
		}

		/// <summary>
		/// Returns true if, for at least one word number, the interlinear database has non-punctuation surface text.
		/// </summary>
		public bool AnyHaveNonPunctuationSurfaceText(ReadOnlyCollection<WordNumberReference> wordNumbers)
		{
			if (wordNumbers == null)
				throw new ArgumentNullException("wordNumbers");
			using (var scope = new KeepAliveScope(this))
				return Core.AnyHaveNonPunctuationSurfaceText(wordNumbers);
		}

		/// <param name="wordNumbers">Word numbers of words that must have all their lines occur together.</param>
		/// <param name="lines">The ordered lines on the interlinear display.</param>
		/// <param name="count">When <paramref name="kind"/> is <see cref="InterlinearCompleteOccurrenceKind.CountOrMore"/>, the count of 
		/// occurrences that must be complete.  Ignored with any other value of <paramref name="kind"/>.</param>
		/// <param name="kind">The kind of complete occurrences to look for.</param>
		public bool AnyOccur(ReadOnlyCollection<WordNumberReference> wordNumbers, ReadOnlyCollection<InterlinearDatabaseLineInfo> lines, int count, InterlinearCompleteOccurrenceKind kind)
		{
			if (wordNumbers == null)
				throw new ArgumentNullException("wordNumbers");
			if (lines == null)
				throw new ArgumentNullException("lines");

			using (var scope = new KeepAliveScope(this))
				return Core.AnyOccur(wordNumbers, lines, count, kind);
		}

		public bool AnyMorphMatch(ReadOnlyCollection<WordNumberReference> wordNumbers, ReadOnlyCollection<InterlinearDatabaseLineInfo> lines, string queryText)
		{
			if (wordNumbers == null)
				throw new ArgumentNullException("wordNumbers");
			if (lines == null)
				throw new ArgumentNullException("lines");
			if (queryText == null)
				throw new ArgumentNullException("queryText");
			// Morphology queries only make sense against morphology lines, so a single line of any
			// other type makes the whole call fail.
			if (!lines.All(line => line.DataType is MorphDataType))
				throw new ArgumentException("The DataType for all lines must be a MorphDataType.");

			using (var scope = new KeepAliveScope(this))
				return Core.AnyMorphMatch(wordNumbers, lines, queryText);
		}

		public override string ResourceId
		{
			get { using (var scope = new KeepAliveScope(this)) return m_core.ResourceId; }
		}

		public override string Version
		{
			get { using (var scope = new KeepAliveScope(this)) return m_core.ResourceVersion; }
		}

		protected override Stream OpenBaggageCore(string strPath)
		{
			// The returned stream keeps the resource alive until the caller disposes it, since the
			// scope here would end before the stream is read.
			return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
		}

		protected override IResourceMetadata GetResourceMetadata()
		{
			using (var scope = new KeepAliveScope(this))
				return m_core.GetResourceMetadata();
		}

		protected override byte[] GetCoverImage()
		{
			// The core's methods are passed as delegates, so they are called while this scope is
			// still open.
			using (var scope = new KeepAliveScope(this))
				return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
		}

		/// <summary>
		/// Internal, so only the driver layer creates resources; the core is stored as passed and
		/// never checked for null.
		/// </summary>
		internal InterlinearDatabaseResource(InterlinearDatabaseResourceCore core)
		{
			m_core = core;
		}

		private InterlinearDatabaseResourceCore Core
		{
			get { return m_core; }
		}

		private readonly InterlinearDatabaseResourceCore m_core;
	}
}
