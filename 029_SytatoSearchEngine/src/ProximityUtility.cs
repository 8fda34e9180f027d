/*
 * Classifies where a word hit lies relative to a phrase hit: before it, inside it, adjoining it,
 * after it, or Unknown. Word offsets are used when both hits have them, and character offsets when
 * neither does. A mixed pair is Unknown. An exact overlap returns CheckSubWord, which triggers a
 * second comparison on the sub-word or sub-string offsets.
 */
namespace Sytato.SearchEngine
{
    internal static class ProximityUtility
    {
        /// <summary>
        /// Number of characters allowed between the end of the phrase and the start of the word for
        /// them to count as adjoining; comparisons in word units use a gap of 0.
        /// </summary>
        private const int c_nWordGapInCharacters = 5;

        public static WordPosition GetWordPositionForPhrase(SearchResultHit hitPhrase, SearchResultHit hitWord)
        {
            WordPosition wordPosition;
            if ((hitPhrase.WordOffset > 0 && hitWord.WordOffset == 0) || (hitPhrase.WordOffset == 0 && hitWord.WordOffset > 0))
            {
                wordPosition = WordPosition.Unknown;
            }
            else if (hitPhrase.WordOffset > 0 && hitWord.WordOffset > 0)
            {
                // Both hits start at the same word but the phrase starts later in characters, so
                // the word order can't be trusted.
                if (hitPhrase.WordOffset == hitWord.WordOffset && hitPhrase.Offset > hitWord.Offset)
                {
                    wordPosition = WordPosition.Unknown;
                }
                else
                {
                    wordPosition = GetWordPositionForPhrase(
                        hitPhrase.WordOffset, hitPhrase.WordLength, hitWord.WordOffset, hitWord.WordLength, hitWord.SubLength, 0);
                }
            }
            else
            {
                wordPosition = GetWordPositionForPhrase(
                    hitPhrase.Offset, hitPhrase.Length, hitWord.Offset, hitWord.Length, hitWord.SubLength, c_nWordGapInCharacters);
            }

            if (wordPosition == WordPosition.CheckSubWord)
            {
                // Exactly one hit has a sub-word length, so the units can't be compared.
                if ((hitPhrase.SubWordLength == 0) ^ (hitWord.SubWordLength == 0))
                {
                    wordPosition = WordPosition.Unknown;
                }
                else if (hitPhrase.SubWordLength != 0)
                {
                    wordPosition = GetSubWordPositionForPhrase(
                        hitPhrase.SubWordOffset, hitPhrase.SubWordLength, hitWord.SubWordOffset, hitWord.SubWordLength, 0);
                }
                else
                {
                    wordPosition = GetSubWordPositionForPhrase(
                        hitPhrase.SubOffset, hitPhrase.SubLength, hitWord.SubOffset, hitWord.SubLength, c_nWordGapInCharacters);
                }
            }
            return wordPosition;
        }

        /// <summary>
        /// Example in characters with gap 5: a phrase at 10 with length 4 ends at 14. A word at 17
        /// has 14 + 5 &lt; 17 false, so it adjoins the phrase (or is SubWordAfterPhrase if it has a
        /// sub-length). A word at 20 is WordAfterPhrase.
        /// </summary>
        private static WordPosition GetWordPositionForPhrase(int nPhraseOffset, int nPhraseLength, int nWordOffset, int nWordLength, int nWordSubLength, int nWordGap)
        {
            if (nPhraseOffset > nWordOffset)
            {
                return WordPosition.WordBeforePhrase;
            }
            if (nPhraseOffset == nWordOffset)
            {
                if (nPhraseLength == nWordLength)
                {
                    return WordPosition.CheckSubWord;
                }
                else
                {
                    return WordPosition.WordInPhrase;
                }
            }

            if (nPhraseOffset + nPhraseLength <= nWordOffset)
            {
                if (nPhraseOffset + nPhraseLength + nWordGap < nWordOffset)
                {
                    return WordPosition.WordAfterPhrase;
                }
                else if (nWordSubLength == 0)
                {
                    return WordPosition.WordAdjoinsPhrase;
                }
                else
                {
                    return WordPosition.SubWordAfterPhrase;
                }
            }
            else if (nPhraseOffset + nPhraseLength == nWordOffset + nWordLength)
            {
                return WordPosition.CheckSubWord;
            }
            else
            {
                return WordPosition.WordInPhrase;
            }
        }

        /// <summary>
        /// A phrase with no sub-string counts as containing the word. Here the gap test is &gt;=,
        /// the reverse of the main overload: a phrase sub-string at 0 with length 3 and a word at 6
        /// give 0 + 3 + 5 &gt;= 6, so the word adjoins the phrase.
        /// </summary>
        private static WordPosition GetSubWordPositionForPhrase(int nPhraseSubOffset, int nPhraseSubLength, int nWordSubOffset, int nWordSubLength, int nWordGap)
        {
            if (nPhraseSubOffset == 0 && nPhraseSubLength == 0)
            {
                return WordPosition.WordInPhrase;
            }
            if (nPhraseSubOffset > nWordSubOffset)
            {
                return WordPosition.WordBeforePhrase;
            }
            if (nPhraseSubOffset + nPhraseSubLength <= nWordSubOffset)
            {
                if (nPhraseSubOffset + nPhraseSubLength + nWordGap >= nWordSubOffset)
                {
                    return WordPosition.WordAdjoinsPhrase;
                }
                else
                {
                    return WordPosition.SubWordAfterPhrase;
                }
            }
            else
            {
                return WordPosition.WordInPhrase;
            }
        }
    }
}
