/*
 * Receives callbacks from native indexing code and forwards each one to an IDocumentIndexer as
 * section starts, images, word postings or data-type reference postings. Native strings arrive as
 * pointers and are copied into managed strings, and field-name strings are cached by pointer
 * address. Reverse interlinear batches are mapped through the matching resource's text alignments,
 * so each original-language word is posted at the target position together with its lemmas, roots,
 * morph codes, Strong's numbers and Louw-Nida references. SetLanguage sets the language that later
 * AddWord calls use. While warn logging is on, usage and load-failure counts are kept per first
 * token of a data type name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Lorvinix
{
	// This class is called from unmanaged code
	partial class LorvinixResourceIndexer
	{
		/// <summary>
		/// Stores the two managers and creates empty statistics and field-string caches; the
		/// document indexer, the reverse interlinear lists and the current language are not
		/// assigned here, and every callback below uses m_documentIndexer.
		/// </summary>
		public LorvinixResourceIndexer(ResourceManager resourceManager, ReverseInterlinearManager reverseInterlinearManager)
		{
			m_resourceManager = resourceManager;
			m_reverseInterlinearManager = reverseInterlinearManager;
			m_dataTypeManager = Sytato.DataTypes.DataTypeManager.Instance;
			m_dictDataTypeErrors = new Dictionary<string, int>();
			m_dictDataTypeUsages = new Dictionary<string, int>();
			m_dictFieldStrings = new Dictionary<IntPtr, string>();
		}

		// called from unmanaged code
		unsafe internal void AddDocumentSectionStart(char* pszSectionName, int nOffset)
		{
			String strName;

			// A null section name marks the default section; otherwise the native string is copied
			// up to its terminating null character.
			if (pszSectionName == null)
				m_documentIndexer.AddDefaultSectionStart(nOffset);
			else
			{
				strName = new String(pszSectionName);
				m_documentIndexer.AddNamedSectionStart(strName, nOffset);
			}
		}

		// called from unmanaged code
		unsafe internal void AddImage(PostingData* posting)
		{
			// Image postings carry no text, only positions, lengths and the cached field string.
			m_documentIndexer.AddImage(posting->nOffset, posting->nLength, posting->nDocPosition, posting->nDocLength,
				GetFieldString(posting->pszFieldNames), posting->nWordPosition, posting->nWordLength,
				posting->nPhrasePosition, posting->nPhraseLength);
		}

		// called from unmanaged code
		unsafe internal void AddReference(PostingData* posting)
		{
			String strDataType;
			String firstToken;
			int firstDot;

			DataTypeReference reference = null;

			// The text is copied by its explicit length nTextLength rather than up to a null
			// terminator.
			strDataType = new String(posting->pszText, 0, posting->nTextLength);
			if (Log.IsWarnEnabled)
			{
				// word usage stats
				firstDot = strDataType.IndexOf('.');
				// The statistics key is the text before the first dot, so "bible.1.1" counts under
				// "bible" and a name with no dot counts under itself.
				if (firstDot == -1)
					firstToken = strDataType;
				else
					firstToken = strDataType.Substring(0, firstDot);
				m_dictDataTypeUsages[firstToken] = DictionaryUtility.GetValueOrDefault(m_dictDataTypeUsages, firstToken) + 1;
			}

			reference = null;
			// Only a FormatException is caught, so a name that cannot be parsed drops its posting
			// silently, while any other exception thrown by LoadReference reaches the native
			// caller.
			try
			{
				// try to load the given name into a reference, then add it otherwise our index will contain garbage
				reference = m_dataTypeManager.LoadReference(strDataType);
			}
			catch (FormatException)
			{
				// skip this data type if we can't load it
				if (Log.IsWarnEnabled)
				{
					firstDot = strDataType.IndexOf('.');
					if (firstDot == -1)
						firstToken = strDataType;
					else
						firstToken = strDataType.Substring(0, firstDot);
					m_dictDataTypeErrors[firstToken] = DictionaryUtility.GetValueOrDefault(m_dictDataTypeErrors, firstToken) + 1;
				}
				return;
			}

			m_documentIndexer.AddPosting(reference, posting->nOffset, posting->nLength, posting->nDocPosition, posting->nDocLength,
				GetFieldString(posting->pszFieldNames), posting->nWordPosition, posting->nWordLength,
				posting->nPhrasePosition, posting->nPhraseLength);
		}

		// called from unmanaged code
		unsafe internal void AddWord(PostingData* posting)
		{
			String strWord;

			strWord = new String(posting->pszText, 0, posting->nTextLength);
			// The word is tagged with the language from the most recent SetLanguage call, or with
			// whatever m_currentLanguage holds if it was never set.
			m_documentIndexer.AddPosting(strWord, m_currentLanguage, posting->nOffset, posting->nLength, posting->nDocPosition, posting->nDocLength,
				GetFieldString(posting->pszFieldNames), posting->nWordPosition, posting->nWordLength,
				posting->nPhrasePosition, posting->nPhraseLength);
		}

		// called from unmanaged code
		unsafe internal void ProcessReverseInterlinearIndexData(NativeLorvinixResourceIndexer* pNativeIndexer, char* pszSourceId,
			ReverseInterlinearColumnIndexData* pData, int nDataCount)
		{
			string strResourceId;
			string strField = null;
			ReverseInterlinearResource resRevInt = null;
			TextAlignmentContainer tag = null;

			// An empty batch returns here, so the nDataCount != 0 tests further down are always
			// true.
			if (nDataCount == 0)
				return;

			strResourceId = new string(pszSourceId);
			resRevInt = null;
			strField = null;
			GetRevIntResourceData(strResourceId, out resRevInt, out strField);

			if (resRevInt == null)
			{
				// An unknown resource id is logged and the whole batch is dropped.
				Log.Error("Unable to open Reverse Interlinear resource {0}", strResourceId);
				return;
			}

			// we need to convert the locations of the source items to locations of the target items
			int nDocStart = nDataCount != 0 ? (*pData).SourcePosition : 0;
			int nDocEnd = nDataCount != 0 ? (*(pData + nDataCount - 1)).SourcePosition : 0;

			ReadOnlyCollection<TextAlignmentColumnBase> allTextAlignments = resRevInt.GetTextAlignment(WorkState.None, nDocStart, nDocEnd);

			// Alignments are keyed by their first document position; columns that are not
			// TextAlignmentContainer are dropped, and a later container at the same position
			// replaces an earlier one.
			var textAlignments = new Dictionary<int, TextAlignmentContainer>();
			foreach (var textAlignment in allTextAlignments)
			{
				var actualTextAlignment = textAlignment as TextAlignmentContainer;
				if (actualTextAlignment != null)
				{
					textAlignments[actualTextAlignment.FirstDocumentPosition] = actualTextAlignment;
				}
			}

			for (int n = 0; n < nDataCount; n++)
			{
				var posting = pData + n;
				tag = null;
				// An entry is used only when an alignment starts exactly at its SourcePosition.
				if (!textAlignments.TryGetValue((*posting).SourcePosition, out tag))
				{
					continue;
				}

				if (tag.OriginalLine is TextAlignmentCellReferenceBase || tag.OriginalLine is TextAlignmentOriginalLineExcuse)
				{
					// we skip empty cell references or NotVisibleVersions
					continue;
				}

				int docPosition = (*posting).TargetDocPosition;
				int wordPosition = (*posting).TargetWordPosition;
				int phrasePosition = (*posting).TargetPhrasePosition;
				int docLength = (*posting).TargetPhraseLength;

				int parsingPosition;
				int wordLength;
				int offset;

				// offset and parsingPosition restart for each entry: with forms "en" and "arche"
				// the first word gets offset 0 and position 1, the second offset 3 (2 + 0 + 1) and
				// position 2.
				offset = 0;
				parsingPosition = 1;
				foreach (var w in tag.GetOriginalWords(false))
				{
					wordLength = w.Form.Length;

					// A word with no lemmas is skipped before the increments below, so it advances
					// neither offset nor parsingPosition; otherwise the first lemma's language is
					// used for the form posting.
					if (w.Lemmas.Count == 0)
						continue;

					var language = w.Lemmas[0].Language;

					#region Add Postings

					// the idea here is to add each value, phrase by phrase
					{
						// The form posting and every reference posting for this word share the
						// same target positions, character offset, length and word index, each
						// with a length of 1.
						m_documentIndexer.AddPosting(w.Form, language, docPosition, wordPosition, phrasePosition,
							docLength, strField, offset, wordLength, parsingPosition,
							1);

						#region Add Filled Reference Postings

						// add strong numbers, louwnida, parsing codes for this word
						foreach (DataTypeReference lemma in w.Lemmas)
						{
							m_documentIndexer.AddPosting(lemma, docPosition, wordPosition, phrasePosition, docLength,
								strField, offset, wordLength, parsingPosition, 1);
						}

						foreach (DataTypeReference root in w.Roots)
						{
							m_documentIndexer.AddPosting(root, docPosition, wordPosition, phrasePosition, docLength,
								strField, offset, wordLength, parsingPosition, 1);
						}

						foreach (DataTypeReference parsingCode in w.MorphCodes)
						{
							m_documentIndexer.AddPosting(parsingCode, docPosition, wordPosition,
								phrasePosition, docLength, strField, offset, wordLength,
								parsingPosition, 1);
						}

						foreach (DataTypeReference strongsNumber in w.StrongsNumbers)
						{
							m_documentIndexer.AddPosting(strongsNumber, docPosition, wordPosition,
								phrasePosition, docLength, strField, offset, wordLength,
								parsingPosition, 1);
						}

						foreach (DataTypeReference louwNidaNumber in w.LouwNidaReferences)
						{
							m_documentIndexer.AddPosting(louwNidaNumber, docPosition, wordPosition,
								phrasePosition, docLength, strField, offset, wordLength,
								parsingPosition, 1);
						}

						#endregion

						// increment our offset
						offset = wordLength + offset + 1;
						parsingPosition++;
					}

					#endregion
				}
			}
		}
 
		// called from unmanaged code
		unsafe internal void SetLanguage(char* pszLang)
		{
			String strName;
			LanguageName lngName;

			// A null pointer gives a LanguageName built from null; the value stays in effect for
			// all AddWord calls until the next SetLanguage.
			if (pszLang == null)
				strName = null;
			else
				strName = new String(pszLang);

			lngName = new LanguageName(strName);
			m_currentLanguage = lngName;
		}

		/// <summary>
		/// Gets the Reverse Interlinear resource and its index field for a ResourceId.
		/// </summary>
		private void GetRevIntResourceData(string strId, out ReverseInterlinearResource resRevInt, out String strField)
		{
			// Linear scan by ResourceId; a null list or no match sets both outputs to null, and a
			// data type name starting with "bible" selects the "bible" field, any other the
			// "content" field.
			if (m_listReverseInterlinears != null)
			{
				foreach (ReverseInterlinearResource res in m_listReverseInterlinears)
				{
					if (res.ResourceId == strId)
					{
						resRevInt = res;
						strField = res.DataType.Name.StartsWith("bible") ? "bible" : "content";
						return;
					}
				}
			}

			resRevInt = null;
			strField = null;
		}

		/// <summary>
		/// Gets the reverse interlinear index data provider for this document reference.
		/// </summary>
		private ReverseInterlinearResourceIndexDataProvider GetIndexDataProviderForReference(DataTypeReference reference)
		{
			// The provider list is read at the same index as the resource list, and the first
			// resource with a superset of the same data type that strictly contains the reference
			// wins; otherwise null is returned.
			for (int n = 0; n < m_listReverseInterlinears.Count; n++)
			{
				foreach (DataTypeReference supersetRef in m_listReverseInterlinears[n].GetReferenceSupersets())
				{
					if (reference.DataType == supersetRef.DataType)
					{
						RangeCompare cmp = reference.CompareToRange(supersetRef);
						if (cmp.IsStrictSubset)
							return m_listIndexDataProviders[n];
					}
				}
			} // for (int n = 0; n < m_listReverseInterlinears.Count; n++)

			return null;
		}

		/// <summary>
		/// Gets the field string for the given native field names, cached by pointer.
		/// </summary>
		unsafe private String GetFieldString(sbyte *pszFields)
		{
			String strField = null;
			IntPtr ptrFields = new IntPtr(pszFields);
			// The cache key is the pointer address, so each native buffer is converted once; if
			// the text at an address changes later, the earlier string is still returned.
			if (!m_dictFieldStrings.TryGetValue(ptrFields, out strField))
			{
				strField = new string(pszFields);
				m_dictFieldStrings.Add(ptrFields, strField);
			}

			return strField;
		}

		DataTypeManager m_dataTypeManager;

		private ResourceManager m_resourceManager;
		private ReverseInterlinearManager m_reverseInterlinearManager;

		#region log stuff
		
		/// <summary>
		/// Assigned once in the static constructor.
		/// </summary>
		static readonly Logger Log;

		// tracking data type errors
		Dictionary<string, int> m_dictDataTypeErrors;
		/// <summary>
		/// Usage counts are only collected while warn logging is enabled, the same as the error
		/// counts above.
		/// </summary>
		Dictionary<string, int> m_dictDataTypeUsages;
		
		Dictionary<IntPtr, string> m_dictFieldStrings;
		
		#endregion

		IDocumentIndexer m_documentIndexer;

		List<ReverseInterlinearResource> m_listReverseInterlinears;
		List<ReverseInterlinearResourceIndexDataProvider> m_listIndexDataProviders;
		ReverseInterlinearResourceIndexDataProvider m_lastIndexDataProvider;
		LanguageName m_currentLanguage;

		static LorvinixResourceIndexer()
		{
			Log = LogManager.GetLogger("LorvinixResourceIndexer");
		}
	}
}
