using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Feeds text and references to an <see cref="IDocumentIndexer"/>, keeping the character and
	/// word offsets that the next call continues from.
	/// </summary>
	public static class DocumentIndexerUtility
	{
		/// <summary>
		/// The words of the text as the word breaker of its language finds them.
		/// </summary>
		public static IEnumerable<string> SplitWords(string strText, LanguageName language)
		{
			return WordBreaker.GetWords(strText ?? "", language).Select(segment => segment.ToString());
		}

		/// <summary>
		/// Indexes each word of the text at the current offsets; afterwards the character offset is
		/// past the text and the word offset past its last word.
		/// </summary>
		public static void IndexWords(this IDocumentIndexer indexer, string strText, LanguageName language, string strFields, ref int nCharacterOffset, ref int nWordOffset)
		{
			if (string.IsNullOrEmpty(strText))
				return;

			foreach (StringSegment word in WordBreaker.GetWords(strText, language))
			{
				indexer.AddPosting(word.ToString(), language, nCharacterOffset + word.Offset, word.Length, nWordOffset, 1, strFields, 0, 0, 0, 0);
				nWordOffset++;
			}
			nCharacterOffset += strText.Length;
		}

		/// <summary>
		/// Indexes the text as one word.
		/// </summary>
		public static void IndexWord(this IDocumentIndexer indexer, string strWord, LanguageName language, string strFields, ref int nCharacterOffset, ref int nWordOffset)
		{
			if (string.IsNullOrEmpty(strWord))
				return;

			indexer.AddPosting(strWord, language, nCharacterOffset, strWord.Length, nWordOffset, 1, strFields, 0, 0, 0, 0);
			nCharacterOffset += strWord.Length;
			nWordOffset++;
		}

		/// <summary>
		/// Indexes a reference as one word of length one.
		/// </summary>
		public static void IndexReference(IDocumentIndexer indexer, DataTypeReference reference, string strFields, ref int nCharacterOffset, ref int nWordOffset)
		{
			indexer.AddPosting(reference, nCharacterOffset, 1, nWordOffset, 1, strFields, 0, 0, 0, 0);
			nCharacterOffset++;
			nWordOffset++;
		}

		/// <summary>
		/// A reference posting without sub-entry offsets.
		/// </summary>
		public static void AddPosting(this IDocumentIndexer indexer, DataTypeReference reference, int nOffset, int nLength, int nWordOffset, int nWordLength, string strFields)
		{
			indexer.AddPosting(reference, nOffset, nLength, nWordOffset, nWordLength, strFields, 0, 0, 0, 0);
		}

		/// <summary>
		/// An image posting (media of kind <see cref="DocumentMediaKind.Image"/>).
		/// </summary>
		public static void AddImage(this IDocumentIndexer indexer, int nOffset, int nLength, int nWordOffset, int nWordLength, string strFields, int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength)
		{
			indexer.AddMedia(DocumentMediaKind.Image, nOffset, nLength, nWordOffset, nWordLength, strFields, nSubOffset, nSubLength, nSubWordOffset, nSubWordLength);
		}
	}
}
