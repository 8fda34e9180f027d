/*
 * Drives LorvinixResourceIndexer through its pointer-based callbacks and checks what reaches an
 * IDocumentIndexer. RecordingDocumentIndexer turns named section starts, word postings and
 * reference postings into strings in call order. It ignores section ends, media and progress.
 * BeginDocument attaches the recorder and an empty reverse-interlinear list before any callback.
 * SetLanguage supplies the language that later word postings carry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.SearchEngine;
using Sytato.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Lorvinix.Tests
{
	public class IndexerTests
	{
		[Fact]
		public unsafe void CallbacksPostWordsAndReferencesAndSkipUnreadableReferences()
		{
			var documentIndexer = new RecordingDocumentIndexer();
			var indexer = new LorvinixResourceIndexer(null, null);
			indexer.BeginDocument(documentIndexer, new List<ReverseInterlinearResource>());

			// The field names go in as an ANSI string in unmanaged memory, which is freed in
			// finally even if a callback throws.
			IntPtr pszFields = Marshal.StringToHGlobalAnsi("content");
			try
			{
				// fixed pins the strings so their char pointers stay valid throughout the
				// callbacks.
				fixed (char* pszLanguage = "en")
				fixed (char* pszWord = "grace")
				fixed (char* pszReference = "bible.1.1xx")
				fixed (char* pszSection = "chapter")
				{
					indexer.SetLanguage(pszLanguage);
					indexer.AddDocumentSectionStart(pszSection, 0);
					PostingData word = new PostingData { nOffset = 3, nLength = 5, pszFieldNames = (sbyte*) pszFields, pszText = pszWord, nTextLength = 5 };
					indexer.AddWord(&word);
					// Only the first 9 characters ("bible.1.1") are the reference's text.
					PostingData reference = new PostingData { nOffset = 10, nLength = 9, pszFieldNames = (sbyte*) pszFields, pszText = pszReference, nTextLength = 9 };
					indexer.AddReference(&reference);
					// Reading only three characters of the same text does not give a reference.
					// The indexer skips it, posting nothing and throwing nothing.
					PostingData unreadable = new PostingData { nOffset = 20, nLength = 3, pszFieldNames = (sbyte*) pszFields, pszText = pszReference, nTextLength = 3 };
					indexer.AddReference(&unreadable);
				}
			}
			finally
			{
				Marshal.FreeHGlobal(pszFields);
			}

			// The section, the word with language en at offset 3, and the nine-character reference
			// at offset 10 arrive in that order, and nothing more.
			Assert.Equal(new[] { "section chapter 0", "grace en 3 content", "bible.1.1 10 content" }, documentIndexer.Calls);
		}

		sealed class RecordingDocumentIndexer : IDocumentIndexer
		{
			public List<string> Calls { get; } = new List<string>();

			public void AddDefaultSectionStart(int nOffset) => Calls.Add("section " + nOffset);
			public void AddNamedSectionStart(string strSectionType, int nOffset) => Calls.Add("section " + strSectionType + " " + nOffset);
			public void AddDefaultSectionEnd(int nOffset) { }
			public void AddNamedSectionEnd(string strSectionType, int nOffset) { }
			/// <summary>
			/// Records text, language, offset and fields; the other positions are dropped.
			/// </summary>
			public void AddPosting(string strText, LanguageName language, int nOffset, int nLength, int nWordOffset, int nWordLength, string strFields, int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength)
				=> Calls.Add(strText + " " + language + " " + nOffset + " " + strFields);
			public void AddPosting(DataTypeReference objReference, int nOffset, int nLength, int nWordOffset, int nWordLength, string strFields, int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength)
				=> Calls.Add(objReference.SaveToString() + " " + nOffset + " " + strFields);
			public void AddMedia(DocumentMediaKind kind, int nOffset, int nLength, int nWordOffset, int nWordLength, string strFields, int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength) { }
			public void SetProgress(double fProgress) { }
			public void Dispose() { }
		}
	}
}
