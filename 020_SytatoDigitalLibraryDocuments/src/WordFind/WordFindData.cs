/*
 * Holds the state of a word-find puzzle as an immutable value: every Set, Change and Update method
 * returns a new instance, and setters that invalidate derived data pass null for it so it must be
 * rebuilt. UpdateWordsFromReferences runs the full pipeline: plain text from the references
 * becomes the passage, weighted words are folded and keyed by stem in SetAvailableWords,
 * SetAvailableSizesAndSize limits the size choices to the word count, and
 * SetGridAndRandomCharacters lays the Words selection on a grid and fills the gaps. Placement is
 * recorded on the Word objects themselves (IsPlaced, RowStart, ColumnStart, Direction), and the
 * grid builder relies on those marks persisting between reads of Words. The Change methods and
 * RemoveWord reset the current words, apply one setting, then regenerate the grid.
 */
namespace Sytato.DigitalLibrary.Documents.WordFind
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Text;
	using System.Text.RegularExpressions;
	using Sytato.DataTypes;
	using Sytato.Globalization;
	using Sytato.RichText.Conversions;
	using Sytato.RichText.Filters;
	using Sytato.Utility;
	using Lorvinix.Documents.Contracts.WordFinds;
	using Sytato.Utility.Threading;

	[ObjectiveCVisibleAttribute]
	public sealed class WordFindData
	{
		/// <summary>
		/// Stores every collection by reference without copying, so instances made by the Set
		/// methods share the same word list, removed dictionary and grid unless a new one is passed
		/// in. A null word, grid or size collection marks data still to be built.
		/// </summary>
		public WordFindData(
			string strTitle,
			ReadOnlyCollection<DataTypeReference> listReferences,
			Culture culture,
			SortedList<string, Word> listAvailableWords,
			Dictionary<string, Word> dictRemovedWords,
			string strPassage,
			List<List<char>> listGridCharacters,
			List<char> listRandomCharacters,
			ReadOnlyCollection<WordFindSize> listAvailableSizes,
			WordFindSize size,
			WordListDisplay display,
			bool bAllowUp,
			bool bAllowLeft,
			bool bAllowDiagonals,
			bool bAllowBackwards)
		{
			// Display choices aren't a parameter: every instance offers all WordListDisplay
			// values, whatever display is selected.
			m_listAvailableDisplays = EnumUtility.GetValues<WordListDisplay>().AsReadOnly();
			m_strTitle = strTitle;
			m_listReferences = listReferences;
			m_culture = culture;
			m_listAvailableWords = listAvailableWords;
			m_dictRemovedWords = dictRemovedWords;
			m_strPassage = strPassage;
			m_listGridCharacters = listGridCharacters;
			m_listRandomCharacters = listRandomCharacters;
			m_listAvailableSizes = listAvailableSizes;
			m_size = size;
			m_display = display;
			m_bAllowUp = bAllowUp;
			m_bAllowLeft = bAllowLeft;
			m_bAllowDiagonals = bAllowDiagonals;
			m_bAllowBackwards = bAllowBackwards;
		}

		/// <summary>
		/// Caps both the number of important words requested from the references and the seed side
		/// of the grid in SetGridAndRandomCharacters.
		/// </summary>
		private const int c_nMaxWords = 39;
		/// <summary>
		/// Applied after the top 39 words are chosen, so shorter ones are dropped rather than
		/// replaced and fewer than 39 can remain.
		/// </summary>
		private const int c_nMinimumWordLength = 4;
		/// <summary>
		/// Words trims its list to a multiple of this, and SetAvailableSizesAndSize spaces the
		/// offered sizes by it.
		/// </summary>
		private const int c_nWordListColumns = 3;
		/// <summary>
		/// Marks an empty grid cell; Fit treats it as free and FillGaps replaces it.
		/// </summary>
		private const char c_charDefault = '*';

		public bool AllowUp
		{
			get { return m_bAllowUp; }
		}
		public bool AllowLeft
		{
			get { return m_bAllowLeft; }
		}
		public bool AllowDiagonals
		{
			get { return m_bAllowDiagonals; }
		}
		public bool AllowBackwards
		{
			get { return m_bAllowBackwards; }
		}
		public ReadOnlyCollection<WordListDisplay> AvailableDisplays
		{
			get { return m_listAvailableDisplays; }
		}
		public ReadOnlyCollection<WordFindSize> AvailableSizes
		{
			get { return m_listAvailableSizes; }
		}
		public SortedList<string, Word> AvailableWords
		{
			// When no words are set, each call returns a new empty list that isn't stored, so
			// adding to it doesn't change this instance.
			get { return m_listAvailableWords ?? new SortedList<string, Word>(StringComparer.Ordinal); }
		}
		public Culture Culture
		{
			get { return m_culture; }
		}
		public WordListDisplay Display
		{
			get { return m_display; }
		}
		public List<List<char>> GridCharacters
		{
			get { return m_listGridCharacters; }
		}
		public string Passage
		{
			get { return m_strPassage; }
		}
		public List<char> RandomCharacters
		{
			get { return m_listRandomCharacters; }
		}
		public ReadOnlyCollection<DataTypeReference> References
		{
			get { return m_listReferences; }
		}
		public Dictionary<string, Word> RemovedWords
		{
			get { return m_dictRemovedWords ?? new Dictionary<string, Word>(); }
		}
		public WordFindSize Size
		{
			get { return m_size; }
		}
		public string Title
		{
			get { return m_strTitle; }
		}
		public List<Word> Words
		{
			get
			{
				// Both collections must be set; after SetReferences or SetCulture they are null
				// and no words are offered.
				if (m_listAvailableWords == null || m_dictRemovedWords == null)
					return new List<Word>();

				// Removed roots are skipped, the heaviest words up to the integer value of the
				// size are kept, and the result is re-sorted by content for display. Equal weights
				// keep the sorted list's ordinal key order, since OrderByDescending is stable.
				var list = m_listAvailableWords.Values
						.Where(x => !m_dictRemovedWords.ContainsKey(x.Root))
						.OrderByDescending(x => x.Weight)
						.Take((int) m_size)
						.OrderBy(x => x.Content)
						.ToList();

				// Drop words from the bottom of the list to make it divisible by 3
				if (list.Count % c_nWordListColumns != 0 && list.Count >= 6)
					return list.Take(list.Count - list.Count % c_nWordListColumns).ToList();

				// Reached when the count is already a multiple of three or is below six: 8 words
				// are cut to 6 above, while 9 stay 9 and 5 or 4 stay as they are.
				return list;
			}
		}

		public WordFindData SetDocumentId(string strDocumentId)
		{
			return new WordFindData(
				m_strTitle,
				m_listReferences,
				m_culture,
				m_listAvailableWords,
				m_dictRemovedWords,
				m_strPassage, 
				m_listGridCharacters, 
				m_listRandomCharacters,
				m_listAvailableSizes,
				m_size,
				m_display,
				m_bAllowUp, 
				m_bAllowLeft,
				m_bAllowDiagonals,
				m_bAllowBackwards);
		}

		public WordFindData SetTitle(string strTitle)
		{
			return new WordFindData(
				strTitle, 
				m_listReferences,
				m_culture,
				m_listAvailableWords,
				m_dictRemovedWords,
				m_strPassage, 
				m_listGridCharacters, 
				m_listRandomCharacters,
				m_listAvailableSizes,
				m_size,
				m_display,
				m_bAllowUp, 
				m_bAllowLeft,
				m_bAllowDiagonals,
				m_bAllowBackwards);
		}

		public WordFindData SetReferences(ReadOnlyCollection<DataTypeReference> listReferences)
		{
			// New references invalidate everything derived from the old text: words, removed
			// words, passage, grid, filler letters and size choices are cleared, while title,
			// culture, size, display and the direction flags are kept.
			return new WordFindData(
				m_strTitle,
				listReferences,
				m_culture,
				null,
				null,
				null,
				null,
				null,
				null,
				m_size,
				m_display,
				m_bAllowUp, 
				m_bAllowLeft,
				m_bAllowDiagonals,
				m_bAllowBackwards);
		}

		//
		// Clear available words, passage, grid characters, and random characters.
		//
		// Used when content changes.
		//
		public WordFindData SetCulture(Culture culture)
		{
			return new WordFindData(
				m_strTitle,
				m_listReferences,
				culture,
				null,
				null,
				null,
				null,
				null, 
				null,
				m_size,
				m_display, 
				m_bAllowUp, 
				m_bAllowLeft,
				m_bAllowDiagonals,
				m_bAllowBackwards);
		}
		/// <summary>
		/// Keeps one word per root. Removed words start empty and the grid, filler letters and size
		/// choices are cleared, so SetAvailableSizesAndSize and SetGridAndRandomCharacters must
		/// follow before the puzzle is usable; the passage is kept.
		/// </summary>
		public WordFindData SetAvailableWords(IEnumerable<WeightedWord> seqWords)
		{
			// Add each word to dictionary, keyed by its root.
			// The key is the lexical entry for the word according to the culture's stemmer.
			var listAvailableWords = new SortedList<string, Word>(StringComparer.Ordinal);
			var cultureInfo = new LanguageInfo(m_culture.LanguageName);
			foreach (var weightedWord in seqWords)
			{
				// The folded text, not the raw content, becomes the word's content and so what is
				// written on the grid.
				var strContentFolded = weightedWord.Content;

				StringFolding stringFolding = null;
				TextScript textScript = TextScriptUtility.GetTextScript(strContentFolded);
				CaseSensitivity caseSensitivity = CaseSensitivity.Ignore;

				// Latin text is folded case-sensitively to letters and Hebrew case-insensitively
				// to consonants; any other script keeps its content unfolded.
				switch (textScript)
				{
					case TextScript.Lat:
						stringFolding = StringFoldings.GetFolding(textScript, "letters");
						caseSensitivity = CaseSensitivity.Sensitive;
						break;
					case TextScript.Hbr:
						stringFolding = StringFoldings.GetFolding(textScript, "consonants");
						break;
				}

				byte[] abyFoldMap;
				if (stringFolding != null)
					strContentFolded = stringFolding.Fold(strContentFolded, caseSensitivity, out abyFoldMap);

				// Word Find does not support spaces within words, so remove them
				if (textScript == TextScript.Zyyy)
				{
					// Spaces are stripped only for Zyyy text. The loop steps by whole characters
					// as measured by GetCharacterLength, so a character spanning several UTF-16
					// units is kept or dropped as a unit.
					StringBuilder strBuilder = new StringBuilder();
					for (int i = 0; i < strContentFolded.Length;)
					{
						int length = UnicodeUtility.GetCharacterLength(strContentFolded, i);
						if (UnicodeUtility.GetCharacterClass(strContentFolded, i) != UnicodeCharacterClass.Space)
							for (int j = 0; j < length; j++)
								strBuilder.Append(strContentFolded[i + j]);
						i += length;
					}
					strContentFolded = strBuilder.ToString();
				}
				// The root is the stem of the folded text when the language can stem; otherwise it
				// is the raw unfolded content, so spellings differing only in what folding removes
				// become separate entries.
				var strRoot = (cultureInfo.CanStem) ? cultureInfo.Stem(strContentFolded) : weightedWord.Content;
				// Of several words sharing a root, the shortest folded form wins and brings its
				// own weight; on equal length the first one seen stays.
				if (!listAvailableWords.ContainsKey(strRoot))
					listAvailableWords.Add(strRoot, new Word(strContentFolded, strRoot, m_culture, weightedWord.Weight));
				else if (listAvailableWords[strRoot].Content.Length > strContentFolded.Length)
				{
					listAvailableWords.Remove(strRoot);
					listAvailableWords.Add(strRoot, new Word(strContentFolded, strRoot, m_culture, weightedWord.Weight));
				}
			}
			return new WordFindData(
				m_strTitle,
				m_listReferences,
				m_culture,
				listAvailableWords,
				new Dictionary<string, Word>(),
				m_strPassage, 
				null, 
				null,
				null,
				m_size,
				m_display, 
				m_bAllowUp, 
				m_bAllowLeft,
				m_bAllowDiagonals,
				m_bAllowBackwards);
		}

		/// <summary>
		/// Keeps the available words but clears grid, filler letters and size choices, since a
		/// different word set needs new sizes and a new layout.
		/// </summary>
		public WordFindData SetRemovedWords(Dictionary<string, Word> dictRemovedWords)
		{
			return new WordFindData(
				m_strTitle,
				m_listReferences,
				m_culture,
				m_listAvailableWords,
				dictRemovedWords,
				m_strPassage, 
				null,
				null, 
				null,
				m_size,
				m_display,
				m_bAllowUp, 
				m_bAllowLeft,
				m_bAllowDiagonals,
				m_bAllowBackwards);
		}

		public WordFindData SetPassage(string strPassage)
		{
			return new WordFindData(
				m_strTitle,
				m_listReferences,
				m_culture,
				m_listAvailableWords,
				m_dictRemovedWords,
				strPassage, 
				m_listGridCharacters, 
				m_listRandomCharacters, 
				m_listAvailableSizes,
				m_size,
				m_display, 
				m_bAllowUp, 
				m_bAllowLeft,
				m_bAllowDiagonals,
				m_bAllowBackwards);
		}

		/// <summary>
		/// Recomputes filler letters from the current Words selection while keeping the grid
		/// exactly as it is.
		/// </summary>
		public WordFindData SetRandomCharacters()
		{
			return new WordFindData(
				m_strTitle,
				m_listReferences,
				m_culture,
				m_listAvailableWords,
				m_dictRemovedWords,
				m_strPassage, 
				m_listGridCharacters,
				GetRandomCharacters(),
				m_listAvailableSizes,
				m_size,
				m_display, 
				m_bAllowUp, 
				m_bAllowLeft,
				m_bAllowDiagonals,
				m_bAllowBackwards);
		}

		/// <summary>
		/// Clears grid and filler letters because the size changes which words Words returns; the
		/// size choices stay.
		/// </summary>
		public WordFindData SetSize(WordFindSize size)
		{
			return new WordFindData(
				m_strTitle,
				m_listReferences,
				m_culture,
				m_listAvailableWords,
				m_dictRemovedWords,
				m_strPassage, 
				null,
				null,
				m_listAvailableSizes,
				size,
				m_display, 
				m_bAllowUp, 
				m_bAllowLeft,
				m_bAllowDiagonals,
				m_bAllowBackwards);
		}

		/// <summary>
		/// Display only affects how the list is shown, so grid and filler letters are kept.
		/// </summary>
		public WordFindData SetDisplay(WordListDisplay display)
		{
			return new WordFindData(
				m_strTitle,
				m_listReferences,
				m_culture,
				m_listAvailableWords,
				m_dictRemovedWords,
				m_strPassage, 
				m_listGridCharacters, 
				m_listRandomCharacters,
				m_listAvailableSizes,
				m_size,
				display, 
				m_bAllowUp, 
				m_bAllowLeft,
				m_bAllowDiagonals,
				m_bAllowBackwards);
		}

		/// <summary>
		/// One switch sets up, left and backwards together; turned off, placement is limited to
		/// Right plus, with diagonals on, UpRight and DownRight.
		/// </summary>
		public WordFindData SetAllowBackwardsWords(bool bAllowBackwardsWords)
		{
			return new WordFindData(
				m_strTitle,
				m_listReferences,
				m_culture,
				m_listAvailableWords,
				m_dictRemovedWords,
				m_strPassage, 
				null,
				null, 
				m_listAvailableSizes,
				m_size,
				m_display, 
				bAllowBackwardsWords,
				bAllowBackwardsWords,
				m_bAllowDiagonals,
				bAllowBackwardsWords);
		}

		public WordFindData SetAllowDiagonalWords(bool bAllowDiagonalWords)
		{
			return new WordFindData(
				m_strTitle,
				m_listReferences,
				m_culture,
				m_listAvailableWords,
				m_dictRemovedWords,
				m_strPassage, 
				null,
				null, 
				m_listAvailableSizes,
				m_size,
				m_display, 
				m_bAllowUp, 
				m_bAllowLeft,
				bAllowDiagonalWords,
				m_bAllowBackwards);
		}

		/// <summary>
		/// Adds a copy of the word to the removed set under its root, then recomputes size choices
		/// and the grid. Adding a root that is already removed throws from the dictionary
		/// initializer. A word whose root isn't available returns this instance, though the current
		/// words have already been reset.
		/// </summary>
		public WordFindData RemoveWord(Word word)
		{
			Words.ForEach(x => x.Reset());

			if (m_listAvailableWords.ContainsKey(word.Root))
			{
				var dictRemovedWords = new Dictionary<string, Word>(m_dictRemovedWords) {{word.Root, new Word(word)}};

				// Sizes are recomputed first because fewer words can step the size down, and the
				// grid is then built from the Words that size selects.
				return SetRemovedWords(dictRemovedWords).SetAvailableSizesAndSize()
				                                        .SetGridAndRandomCharacters();
			}
			return this;
		}

		public WordFindData ChangeSize(WordFindSize size)
		{
			Words.ForEach(x => x.Reset());

			// The new size changes how many words Words takes, so the grid is rebuilt afterwards.
			return SetSize(size).SetGridAndRandomCharacters();
		}
		
		public WordFindData ChangeAllowBackwardsWords(bool bAllowBackwardsWords)
		{
			Words.ForEach(x => x.Reset());

			return SetAllowBackwardsWords(bAllowBackwardsWords).SetGridAndRandomCharacters();
		}

		public WordFindData ChangeAllowDiagonalWords(bool bAllowDiagonalWords)
		{
			Words.ForEach(x => x.Reset());

			return SetAllowDiagonalWords(bAllowDiagonalWords).SetGridAndRandomCharacters();
		}
		
		/// <summary>
		/// Offers only sizes the remaining word count can fill. Grid and filler letters are carried
		/// over unchanged, so callers follow this with SetGridAndRandomCharacters when the size may
		/// have moved.
		/// </summary>
		public WordFindData SetAvailableSizesAndSize()
		{
			// Counts available words whose root isn't removed; this expects the removed dictionary
			// to be set whenever words are.
			int nCount = (m_listAvailableWords == null) ? 0 : m_listAvailableWords.Values.Where(x => !m_dictRemovedWords.ContainsKey(x.Root)).Count();

			ReadOnlyCollection<WordFindSize> listAvailableSizes;
			WordFindSize size = m_size;

			// With no words no size is offered and the current size is left as it was.
			if (nCount == 0)
			{
				listAvailableSizes = ListUtility.CreateReadOnlyCollection<WordFindSize>();
			}
			else
			{
				List<WordFindSize> listSizes = EnumUtility.GetValues<WordFindSize>().ToList();

				// Walks from the last size value down to the second, so the first is never
				// removed. A size is dropped when the one before it plus two already reaches the
				// word count, meaning a larger size needs at least three more words than the
				// smaller one. With neighbours 12 and 18 and 14 words, 12 + 2 >= 14 removes 18;
				// with 15 words it stays.
				for (int nIndex = listSizes.Count - 1; nIndex > 0; nIndex--)
				{
					if (((int)listSizes[nIndex - 1]) + c_nWordListColumns - 1 >= nCount)
					{
						// A selected size that is dropped steps down to its neighbour; because the
						// walk goes downward it can step again at the next index until it lands on
						// a size that stays.
						if (size == listSizes[nIndex])
						{
							size = listSizes[nIndex - 1];
						}
						listSizes.RemoveAt(nIndex);
					}
				}
				listAvailableSizes = listSizes.AsReadOnly();
			}
			return new WordFindData(m_strTitle, 
				m_listReferences, 
				m_culture,
				m_listAvailableWords,
				m_dictRemovedWords,
				m_strPassage, 
				m_listGridCharacters, 
				m_listRandomCharacters, 
				listAvailableSizes, 
				size, 
				m_display, 
				m_bAllowUp, 
				m_bAllowLeft,
				m_bAllowDiagonals,
				m_bAllowBackwards);
		}

		//
		// Translate the references into their text contents, get a weighted 
		// list of words ordered by importance, and set those words as available
		// (i.e. the user doesn't have to select the ones to use)
		//
		public WordFindData UpdateWordsFromReferences(Resource resource, IWorkState state)
		{
			// not having either of these isn't an error, it just means that you can't use
			// references to upgrade your puzzle - you still get the default words, size, culture, etc.
			if (m_listReferences == null || m_listReferences.Count == 0 || resource == null)
				return this;

			var listContentForWeightedWords = new List<string>();

			// Only content in the bible field of each range's rich text survives into the plain
			// text; ranges are joined with single spaces.
			var filterBible = new RichTextIncludeFieldsFilter {Fields = {"bible"}};
			var strContent = s_reWhitespaceToCollapse.Replace(
				ResourceUtility.CreateTextRangesFromReferences(resource, m_listReferences).Select(
					textRange => RichTextToPlainText.Convert(filterBible.Execute(textRange.GetRichTextContent(state))))
					.Join(" "), " ");
			// The important-word helper takes a list of texts; here it holds the one joined
			// passage.
			listContentForWeightedWords.Add(strContent);

			// Keep only the words that are at least c_nMinimumWordLength long and the top c_nMaxWords
			// (based on weightings) words.
			var listWords = WeightedWordUtility.GetImportantWords(listContentForWeightedWords, m_culture, c_nMaxWords).Where(
					x => x.Content.Length >= c_nMinimumWordLength).ToList().AsReadOnly();

			// Update puzzle with references, words, passage and correct grid.
			return SetAvailableWords(listWords).SetPassage(strContent).SetAvailableSizesAndSize().SetGridAndRandomCharacters();
		}

		/// <summary>
		/// Matches runs of line breaks and of pairs of separator characters; a lone space is never
		/// matched, and three spaces in a row leave two, since the last has no partner.
		/// </summary>
		private static readonly Regex s_reWhitespaceToCollapse = new Regex(@"(\r\n|\n|\p{Z}\p{Z})+", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

		// Generate the letter grid based on the current words and content
		public WordFindData SetGridAndRandomCharacters()
		{
			// Total letters of the selected words; overlapping words share cells, so the placed
			// grid can be smaller than this area.
			int nCellCount = Words.Sum(word => word.Content.Length);

			// start solving this as a 2d space packing problem - make a square equal to the area of all the words combined
			int nGridDimension = (int) Math.Sqrt(nCellCount);
			// if we get a grid that's too small, jack it up to a minimum of 3
			if (nGridDimension <= 2)
				nGridDimension = 3;
			else if (nGridDimension >= c_nMaxWords) // if we exceed 39^2 as the seed grid, just go with 39^2
				nGridDimension = c_nMaxWords;

			// seed the columns with the new pack value
			int nColumns = nCellCount / nGridDimension;
			// Worked examples: 50 letters give a side of 7 and 50 / 7 = 7, so after subtracting
			// two the grid starts at 5 by 5. 20 letters give 4 and 5, which become 2 and 3, and
			// GetNewGrid(2, 3) makes 3 rows of 2 cells. With no words both clamp to 3 and the grid
			// is 1 by 1.
			if (nColumns <= 2)
				nColumns = 3;
			// After the swap nGridDimension is the smaller value; it becomes the column count and
			// nColumns, despite its name, the row count, because GetNewGrid takes columns first.
			if (nGridDimension > nColumns)
			{
				int tmp = nGridDimension;
				nGridDimension = nColumns;
				nColumns = tmp;
			}
			// subtract 2 from the rows and columns
			nColumns = nColumns - 2;
			nGridDimension = nGridDimension - 2;
			List<List<char>> listGridCharacters = GetNewGrid(nGridDimension, nColumns);

			// Directions the switch doesn't name, including Right, are always allowed, so this
			// list always has at least one entry.
			var seqScanDirections = EnumUtility.GetValues<WordDirection>().Where(IsScanDirectionValid).ToList();
			// Each pass places the longest unplaced word, the earliest in Words on equal length.
			// When a word doesn't fit, GrowGrid swaps in a larger empty grid and clears every
			// placement, so all words are placed again from the longest; the loop ends once no
			// unplaced word with letters remains.
			while (true)
			{
				int length = 0;
				Word wordFind = null;
				foreach (var word in Words)
				{
					if (word.Content.Length > length && word.IsPlaced == false)
					{
						length = word.Content.Length;
						wordFind = word;
					}
				}
				if (length == 0)
					break;

				if (!Fit(listGridCharacters, wordFind, seqScanDirections))
					GrowGrid(ref listGridCharacters);
			}

			List<char> listRandomCharacters = GetRandomCharacters();

			// Every cell still holding '*' gets a filler letter, or '$' when there are none, as
			// with an empty word list.
			FillGaps(listGridCharacters, listRandomCharacters);

			return new WordFindData(
				m_strTitle,
				m_listReferences,
				m_culture,
				m_listAvailableWords,
				m_dictRemovedWords,
				m_strPassage,
				listGridCharacters,
				listRandomCharacters,
				m_listAvailableSizes,
				m_size,
				m_display,
				m_bAllowUp,
				m_bAllowLeft,
				m_bAllowDiagonals,
				m_bAllowBackwards);
		}

		/// <summary>
		/// '$' covers an empty filler set, which happens when no words are selected.
		/// </summary>
		private static char GetRandomCharacter(Random random, List<char> listRandomCharacters)
		{
			return (listRandomCharacters.Count == 0) ? '$' : listRandomCharacters[random.Next(listRandomCharacters.Count)];
		}

		private static int GetRows(List<List<char>> listGridCharacters)
		{
			return listGridCharacters.Count;
		}

		private static int GetColumns(List<List<char>> listGridCharacters)
		{
			// The width is read from the first row, since every row GetNewGrid builds has the same
			// length.
			return (listGridCharacters.Count == 0) ? 0 : listGridCharacters[0].Count;
		}

		/// <summary>
		/// Left-going diagonals, Left and Up also need backwards allowed, while UpRight and
		/// DownRight need only diagonals; every other direction is valid regardless of flags.
		/// </summary>
		private bool IsScanDirectionValid(WordDirection directionScan)
		{
			bool bValid = true;
			switch (directionScan)
			{
				case WordDirection.UpLeft:
				case WordDirection.DownLeft:
					bValid = m_bAllowDiagonals && m_bAllowBackwards;
					break;
				case WordDirection.UpRight:
				case WordDirection.DownRight:
					bValid = m_bAllowDiagonals;
					break;
				case WordDirection.Left:
					bValid = m_bAllowLeft && m_bAllowBackwards;
					break;
				case WordDirection.Up:
					bValid = m_bAllowUp && m_bAllowBackwards;
					break;
			}
			return bValid;
		}

		/// <summary>
		/// Searches for the placement with the most overlap with letters already on the grid,
		/// writes the word there and records its start and direction. Returns false, leaving the
		/// grid untouched, when every position tried runs off the grid or conflicts.
		/// </summary>
		private bool Fit(List<List<char>> listGridCharacters, Word word, List<WordDirection> listValidScanDirections)
		{
			WordDirection wordDirection = WordDirection.Right;
			int nColumnBest = 0;
			int nRowBest = 0;
			int nRowDelta, nColumnDelta;

			var random = new Random();
			int nRowOriginal = random.Next(GetRows(listGridCharacters));
			int nRow = nRowOriginal;
			int nColumnOriginal = random.Next(GetColumns(listGridCharacters));
			int nColumn = nColumnOriginal;

			var nWordLength = word.Content.Length;
			// -1 means no candidate yet; it stays -1 if every position tried conflicts or runs off
			// the grid.
			int nScore = -1;

			// Try positions across the grid.
			char[] arrayContent = word.Content.ToCharArray();
			do
			{
				// Try from every valid scan direction.
				int nDirectionOriginal = random.Next(listValidScanDirections.Count);
				int nDirection = nDirectionOriginal;
				do
				{
					nRowDelta = Word.GetRowDelta(listValidScanDirections[nDirection]);
					nColumnDelta = Word.GetColumnDelta(listValidScanDirections[nDirection]);

					int nScoreCandidate = -1;

					// Does the word fit spatially (will it fit on the grid)?
					var nColumnEnd = nColumn + nColumnDelta * (nWordLength - 1);
					var nRowEnd = nRow + nRowDelta * (nWordLength - 1);
					// Only the end cell is bounds-checked; the start is already inside the grid
					// and the cells between lie on the straight line joining them.
					if (nRowEnd >= 0 && nRowEnd < GetRows(listGridCharacters) && nColumnEnd >= 0 && nColumnEnd < GetColumns(listGridCharacters))
					{
						nScoreCandidate = 0;
						for (int nWordIndex = 0; nWordIndex < arrayContent.Length; nWordIndex++)
						{
							char charGrid = listGridCharacters[nRow + nRowDelta * nWordIndex][nColumn + nColumnDelta * nWordIndex];
							// A matching letter counts as shared overlap; any other non-empty cell
							// rules the placement out.
							if (charGrid == arrayContent[nWordIndex])
							{
								nScoreCandidate += 1; 
							}
							else if (charGrid != c_charDefault)
							{
								nScoreCandidate = -1;
								break; 
							}
						}
					}

					// Is this the best of the candidates?
					if (nScoreCandidate > nScore && nScoreCandidate < nWordLength)
					{
						// A candidate whose every letter is already on the grid is refused, so a
						// word is never laid entirely over others; ties keep the earlier
						// candidate.
						nScore = nScoreCandidate;
						nColumnBest = nColumn;
						nRowBest = nRow;
						wordDirection = listValidScanDirections[nDirection];
					}

					if (++nDirection == listValidScanDirections.Count)
						nDirection = 0;
				}
				while (nDirection != nDirectionOriginal);

				// Column and row advance together, each wrapping on its own, so the search follows
				// a wrapping diagonal and stops when both are back at their start, after lcm(rows,
				// columns) steps: 3 rows and 2 columns give 6 steps covering every cell, while 4
				// by 4 gives 4 steps, one cell per row.
				if (++nColumn == GetColumns(listGridCharacters))
					nColumn = 0;
				if (++nRow == GetRows(listGridCharacters))
					nRow = 0;
			}
			while (nColumn != nColumnOriginal || nRow != nRowOriginal);

			if (nScore == -1)
				return false;

			nRowDelta = Word.GetRowDelta(wordDirection);
			nColumnDelta = Word.GetColumnDelta(wordDirection);

			word.ColumnStart = nColumnBest;
			word.RowStart = nRowBest;
			word.Direction = wordDirection;
			word.IsPlaced = true;

			// Overwrites the cells, including any that already held the same letter.
			for (int nWordIndex = 0; nWordIndex < arrayContent.Length; nWordIndex++)
			{
				listGridCharacters[nRowBest + nRowDelta * nWordIndex][nColumnBest + nColumnDelta * nWordIndex] = arrayContent[nWordIndex];
			}
			return true;
		}

		/// <summary>
		/// Collects the distinct letters of the selected words; if GetTextScript reports Latin for
		/// them together they are lower-cased, otherwise upper-cased, using the culture's format
		/// rules. With no words the result is empty.
		/// </summary>
		private List<char> GetRandomCharacters()
		{
			var charactersInGrid = Words.SelectMany(word => word.Content).ToSet();

			bool bUpperCase = TextScriptUtility.GetTextScript(new string(charactersInGrid.ToArray())) != TextScript.Lat;

			return charactersInGrid.Select(x => (bUpperCase) ? Char.ToUpper(x, m_culture.FormatCultureInfo) : Char.ToLower(x, m_culture.FormatCultureInfo)).ToList();
		}

		private static void FillGaps(List<List<char>> listGridCharacters, List<char> listRandomCharacters)
		{
			// Seeded with the current millisecond, so only 1000 seeds are possible.
			var random = new Random(DateTime.Now.Millisecond);

			foreach (var listRow in listGridCharacters)
			{
				for (int nIndex = 0; nIndex < listRow.Count; nIndex++)
				{
					if (listRow[nIndex] == '*')
						listRow[nIndex] = GetRandomCharacter(random, listRandomCharacters);
				}
			}
		}

		/// <summary>
		/// Takes columns first, then rows; each row is its own list filled with '*'.
		/// </summary>
		private static List<List<char>> GetNewGrid(int nColumns, int nRows)
		{
			var listGridCharacters = new List<List<char>>();
			char charDefault = '*';
			for (int nRow = 0; nRow < nRows; nRow++)
			{
				var listRowCharacters = new List<char>();
				for (int nColumn = 0; nColumn < nColumns; nColumn++)
				{
					listRowCharacters.Add(charDefault);
				}
				listGridCharacters.Add(listRowCharacters);
			}
			return listGridCharacters;
		}

		/// <summary>
		/// Discards the failed layout: every word is marked unplaced and a blank grid one cell
		/// larger on its smaller side replaces the old one through the ref parameter. From 3 rows
		/// by 2 columns it grows to 3 by 3, then 4 rows by 3, then 4 by 4.
		/// </summary>
		private void GrowGrid(ref List<List<char>> listGridCharacters)
		{
			Words.ForEach(x => {x.IsPlaced = false;});

			int nRows = listGridCharacters.Count;
			// Reads the width from the first row, so the grid needs at least one row;
			// SetGridAndRandomCharacters never starts below 1 by 1.
			int nColumns = listGridCharacters[0].Count;
			listGridCharacters = (nColumns < nRows) ?
				GetNewGrid(nColumns + 1, nRows) :
				GetNewGrid(nColumns, nRows + 1);
		}

		private readonly bool m_bAllowBackwards;
		private readonly bool m_bAllowDiagonals;
		private readonly bool m_bAllowLeft;
		private readonly bool m_bAllowUp;
		private readonly string m_strPassage;
		private readonly string m_strTitle;
		private readonly Culture m_culture;
		/// <summary>
		/// Letters used to fill empty cells, drawn from the selected words.
		/// </summary>
		private readonly List<char> m_listRandomCharacters;
		private readonly List<List<char>> m_listGridCharacters;
		/// <summary>
		/// Keyed by root; any root here is left out of Words and of the count behind the size
		/// choices.
		/// </summary>
		private readonly Dictionary<string, Word> m_dictRemovedWords;
		private readonly ReadOnlyCollection<DataTypeReference> m_listReferences;
		private readonly ReadOnlyCollection<WordFindSize> m_listAvailableSizes;
		private readonly ReadOnlyCollection<WordListDisplay> m_listAvailableDisplays;
		/// <summary>
		/// Keyed by root with ordinal comparison, holding at most one word per root.
		/// </summary>
		private readonly SortedList<string, Word> m_listAvailableWords;
		/// <summary>
		/// Its integer value is the number of words Words takes.
		/// </summary>
		private readonly WordFindSize m_size;
		private readonly WordListDisplay m_display;
	}
}
