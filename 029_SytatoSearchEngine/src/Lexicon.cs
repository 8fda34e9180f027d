/*
 * Gives the index a term dictionary on top of a SQLite-backed text term lexicon, adding stemming
 * and a running term count. Most calls forward to m_lexText, and several wrap DbException in
 * CorruptIndexException naming the input that failed. Text is stemmed per language through cached
 * LanguageInfo objects, with English prebuilt and some languages known not to stem. m_nTermCount
 * is passed by reference wherever an id may be created, and RemoveTerm keeps the stem-to-bucket
 * lists in step with removed buckets.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.SearchEngine
{
	internal sealed class Lexicon : IDisposable
	{
		/// <summary>
		/// A failing store becomes CorruptIndexException; a new index counts from 0, read-only and
		/// merge modes take the highest stored term id, and other modes go to
		/// SearchEngineImpl.UnsupportedMode.
		/// </summary>
		public Lexicon(IndexParameters parameters)
		{
			try
			{
				m_lexText = new SqliteTextTermLexicon(parameters);
			}
			catch (DbException exc)
			{
				throw new CorruptIndexException("Couldn't construct SQLiteTextTermLexicon.", exc);
			}

			m_liEnglish = new LanguageInfo(new LanguageName("en"));
			m_dictLanguageInfo = new Dictionary<string, LanguageInfo>();
			switch (parameters.IndexMode)
			{
			case IndexMode.Create:
				m_nTermCount = 0;
				break;
			case IndexMode.ReadOnly:
			case IndexMode.Merge:
				m_nTermCount = m_lexText.QueryMaximumTermId();
				break;
			default:
				m_nTermCount = SearchEngineImpl.UnsupportedMode<int>(parameters.IndexMode);
				break;
			}
		}

		public bool IsTooObsoleteToMerge
		{
			get { return m_lexText.IsTooObsoleteToMerge; }
		}

		public List<DataTypeReference> GetDataTypeReferences(IWorkState state, DataType dataType)
		{
			return m_lexText.GetDataTypeReferences(state, dataType);
		}

		public DataTypeReference GetDataTypeReference(int nBucketId)
		{
			return m_lexText.GetDataTypeReference(nBucketId);
		}

		public bool IsInconsistentWith(FileSystemIndexInfo infoOther, IWorkState state)
		{
			// A canceled state gives false without querying the store.
			return !state.Canceled && m_lexText.IsInconsistentWith(infoOther, state);
		}

		/// <summary>
		/// Get the terms that lie in the bucket for the given text
		/// </summary>
		/// <param name="strText">Text for which we want terms in the bucket</param>
		/// <param name="listTextTerms">Output. Terms in the bucket</param>
		public int GetTermsInBucket(string strText, string strLanguage, out List<TextTerm> listTextTerms)
		{
			try
			{
				// Database failures are reported as a corrupt index naming the text.
				return m_lexText.GetTermsInBucketForText(strText, out listTextTerms);
			}
			catch (DbException exc)
			{
				throw new CorruptIndexException(StringUtility.FormatInvariant("Couldn't get terms for '{0}'.", strText), exc);
			}
		}

		/// <summary>
		/// Get the terms in the given bucket without stemming the text.
		/// </summary>
		public List<TextTerm> GetTextTermsInBucket(int nBucketId)
		{
			try
			{
				return m_lexText.GetTextTermsInBucket(nBucketId);
			}
			catch (DbException exc)
			{
				throw new CorruptIndexException(StringUtility.FormatInvariant("Couldn't get terms in bucket '{0}'.", nBucketId), exc);
			}
		}

		public BucketTermId GetOrAddTermId(string strText, string strLanguage)
		{
			string strStem = null;
			// Languages that can't stem pass a null stem; the count goes by reference so the store
			// can raise it when it assigns a new id.
			if (CanStem(strLanguage))
				strStem = Stem(strLanguage, strText);
			return m_lexText.GetTermId(strText, strLanguage, strStem, ref m_nTermCount);
		}

		/// <summary>
		/// This method returns the BucketTermIds for a stem.  It will not add a stem.
		/// </summary>
		/// <param name="strText">Text into which to look up.</param>
		/// <param name="strLanguage">Language of the text</param>
		public List<BucketTermId> GetTermIdsForStem(string strText, string strLanguage)
		{
			// A language that can't stem returns an empty list instead of looking up the unstemmed
			// text.
			if (CanStem(strLanguage))
			{
				string strStem = Stem(strLanguage, strText);
				return m_lexText.GetTermIdsForStem(strLanguage, strStem);
			}
			//return an empty collection if we cannot stem. 
			return new List<BucketTermId>();
		}

		public IEnumerable<BucketTermId> GetTermIdsForPrefix(IWorkState state, string strPrefix)
		{
			try
			{
				return m_lexText.GetTermIdsForPrefix(state, strPrefix);
			}
			catch (DbException exc)
			{
				throw new CorruptIndexException(StringUtility.FormatInvariant("Couldn't get terms for prefix '{0}'.", strPrefix), exc);
			}
		}

		public IEnumerable<BucketTermId> GetTermIdsForRegex(IWorkState state, string strRegex, RegexOptions regexOptions)
		{
			try
			{
				return m_lexText.GetTermIdsForRegex(state, strRegex, regexOptions);
			}
			catch (DbException exc)
			{
				throw new CorruptIndexException(StringUtility.FormatInvariant("Couldn't get terms for regex '{0}'.", strRegex), exc);
			}
		}

		public IEnumerable<TextTerm> FindTermsMatchingPrefixes(IWorkState state, IEnumerable<string> seqPrefixes)
		{
			return m_lexText.FindTermsMatchingPrefixes(state, seqPrefixes);
		}

		public IEnumerable<TextTerm> FindMatchingTerms(IWorkState state, IEnumerable<string> seqQuery)
		{
			return m_lexText.FindMatchingTerms(state, seqQuery);
		}

		public IEnumerable<string> GetDataTypes(IWorkState state)
		{
			// Cancellation yields an empty sequence without touching the store.
			if (state.Canceled)
				return Enumerable.Empty<string>();

			return m_lexText.GetDataTypes(state);
		}

		public BucketTermId GetOrAddTermId(DataTypeReference objDataTypeReference)
		{
			// Data-type references draw ids from the same counter as text terms.
			return m_lexText.GetTermId(objDataTypeReference, ref m_nTermCount);
		}

		public List<WeightedBucketTermId> GetTermIdsForDataTypeReference(IWorkState state, DataTypeReference objReference, DataTypeReferenceMatch match)
		{
			// The wildcard lookup is used only for intersect or narrow-intersect matches on a type
			// supporting wildcards with a reference that has one; every other combination,
			// including wildcard references with other match kinds, takes the ordinary lookup.
			if ((match == DataTypeReferenceMatch.Intersect || match == DataTypeReferenceMatch.NarrowIntersect) &&
				objReference.DataType.SupportsWildcards && objReference.HasWildcard)
			{
				return m_lexText.GetTermIdsForDataTypeReferenceWildcard(state, objReference);
			}
			else
			{
				return m_lexText.GetTermIdsForDataTypeReference(state, objReference, match);
			}
		}

		public List<WeightedBucketTermId> GetTermIdsForDataTypeReferencePattern(IWorkState state, DataTypeReferencePattern referencePattern)
		{
			return m_lexText.GetTermIdsForDataTypeReferencePattern(state, referencePattern);
		}

		public int TermCount
		{
			get { return m_nTermCount; }
		}

		public bool TryGetTermPostingsFileOffset(int nTermId, out long nFileOffset)
		{
			// Ids 0 through m_nTermCount inclusive pass, so the count acts as the highest valid
			// id; the byte and section counts are fetched and dropped.
			if (nTermId < 0 || nTermId > m_nTermCount)
				throw new ArgumentOutOfRangeException("nTermId");
			int nDefaultDocumentSectionCount;
			int nPostingsBytes;
			return m_lexText.TryGetPostingInfo(nTermId, out nFileOffset, out nPostingsBytes, out nDefaultDocumentSectionCount);
		}

		public void SetFinalTermData(int termId, long filePosition, int fileByteCount, int defaultSections, IList<int> collSubTermFrequency)
		{
			// Records where a term's postings were written, their size and section count, with
			// sub-term data as counts indexed by sub-term id; the overload below takes the
			// sub-terms themselves.
			m_lexText.SetFinalTermData(termId, filePosition, fileByteCount, defaultSections, collSubTermFrequency);
		}

		public void SetFinalTermData(int termId, long filePosition, int fileByteCount, int defaultSections, IList<TextTerm> subTerms)
		{
			m_lexText.SetFinalTermData(termId, filePosition, fileByteCount, defaultSections, subTerms);
		}

		/// <summary>
		/// Stems are recomputed from the bucket's text, so the stem lists are updated before that
		/// text is removed.
		/// </summary>
		public void RemoveTerm(int termId)
		{
			// Get stems for bucket with Id == termId.
			// Then remove any BucketTermId within the stem that has the termId as its value.
			var setStems = new HashSet<TextTerm>();
			// The set makes texts in the bucket that stem alike be handled once; texts in
			// non-stemming languages have no stem entry to update.
			foreach (var textTerm in GetTextTermsInBucket(termId))
			{
				var language = textTerm.InternalLanguage;
				if (CanStem(language))
				{
					var stem = Stem(language, textTerm.Text);
					setStems.Add(new TextTerm(stem, language));
				}
			}

			foreach (var stem in setStems)
			{
				// retrieve the set of BucketTermIds (basically termIds) that are associated with this stem
				List<BucketTermId> termIds = m_lexText.GetTermIdsForStem(stem.InternalLanguage, stem.Text);

				termIds.RemoveWhere(bt => bt.BucketId == termId);
				// E.g. a stem listing buckets 3 and 7: removing 7 writes back [3], and removing 3
				// later deletes the stem.
				if (termIds.Count == 0)
					m_lexText.DeleteStem(stem.InternalLanguage, stem.Text);
				else
					m_lexText.SetTermIdsForStem(stem.InternalLanguage, stem.Text, termIds);
			}

			// remove the text associated with this bucket.
			m_lexText.RemoveTerm(termId);
		}

		public void Cancel()
		{
			m_lexText.Cancel();
		}

		public void Dispose()
		{
			DisposableUtility.Dispose(ref m_lexText);
		}

		public bool CanStem(string strLanguage)
		{
			// english always stems, so don't go and look in LanguageInfo for it
			if (strLanguage == "en")
				return true;

			// every language knows that certain other languages can't stem, so we can shortcut there
			if (strLanguage == "el" || strLanguage == "he" || strLanguage == "x-tl")
				return false;

			// Any other code builds and caches a LanguageInfo on first use.
			return GetLanguageInfo(strLanguage).CanStem;
		}

		public bool IsMatch(TextTerm textTerm, string strQueryText, TextMatch match, CaseSensitivity caseSensitivity, StringFolder stringFolder)
		{
			// The text term's own language, not the query's, selects the LanguageInfo used for
			// matching.
			LanguageInfo liQuery = GetLanguageInfo(textTerm.InternalLanguage);
			return TextMatchUtility.IsMatch(textTerm.Text, strQueryText, liQuery, match, caseSensitivity, stringFolder);
		}

		public bool TryGetPostingInfo(int nTermId, out int nDefaultDocumentSectionCount, out long nFileOffset, out int nPostingsBytes)
		{
			try
			{
				// Same store call as TryGetTermPostingsFileOffset but with no range check,
				// returning all three values.
				return m_lexText.TryGetPostingInfo(nTermId, out nFileOffset, out nPostingsBytes, out nDefaultDocumentSectionCount);
			}
			catch (DbException exc)
			{
				throw new CorruptIndexException(StringUtility.FormatInvariant("Couldn't get posting info for term ID {0}.", nTermId), exc);
			}
		}

		public IEnumerable<LexiconTermInfo> GetAllTermInfos(IWorkState state)
		{
			return m_lexText.GetAllTermInfos(state);
		}

		public long GetMaximumOffset()
		{
			return m_lexText.GetMaximumOffset();
		}

		/// <summary>
		/// Uses the same cache as CanStem; callers check CanStem before calling.
		/// </summary>
		string Stem(string strLanguage, string strText)
		{
			LanguageInfo language = GetLanguageInfo(strLanguage);
			return language.Stem(strText);
		}

		/// <summary>
		/// Gets the cached or creates a <see cref="LanguageInfo"/> for the requested language code.
		/// </summary>
		internal LanguageInfo GetLanguageInfo(string language)
		{
			// always use the precreated English instance
			if (language == "en")
				return m_liEnglish;

			// other languages are created once and cached
			return m_dictLanguageInfo.GetOrAddValue(language, () => new LanguageInfo(new LanguageName(language)));
		}

		/// <summary>
		/// Ids issued so far, or on open the highest stored id; changed only by the store through
		/// the ref parameter.
		/// </summary>
		private int m_nTermCount;
		private SqliteTextTermLexicon m_lexText;
		private readonly LanguageInfo m_liEnglish;
		/// <summary>
		/// Keyed by language code; English is kept apart in m_liEnglish.
		/// </summary>
		private readonly Dictionary<string, LanguageInfo> m_dictLanguageInfo;
	}
}
