/*
 * Serves a reverse-interlinear resource from two SQLite databases inside an encrypted volume.
 * align.db holds translation words, verse references and the mappings that link translation words
 * to original words. word.db holds word numbers and their properties, such as lemma, morph and
 * suffix. Query methods borrow connectors from two pools created in the constructor and join the
 * two databases through word-number blobs. Alignment requests become either a verse or a
 * document-position window widened to cover whole mappings; GetTranslationWordsForMappings then
 * loads TranslationWord, Mapping and OriginalWord records, and AlignText lays them out as columns.
 * Resource metadata is loaded once at construction, and a per-reference word-count cache is shared
 * across threads under a lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.ReverseInterlinear
{
	/// <summary>
	/// Core object behind the ReverseInterlinearResource shim. It owns the metadata read at
	/// construction, the connector pools for align.db and word.db, the lemma property-kind id and
	/// the suffix flag that the lookup and alignment methods depend on.
	/// </summary>
	internal sealed class ReverseInterlinearResourceCore : EncryptedVolumeResourceCore
	{
	    #region Sql statements
	    private const string c_strSqlGetTranslationTermsFormat =
			@"
			select distinct ts.Original
			from (select WordKey, min(TranslationStemEntityId) as FirstTranslationStemEntityId from TranslationWord where WordKey LIKE @Prefix || '%' group by WordKey) tw
			join TranslationStem ts on ts.Id = tw.FirstTranslationStemEntityId;";
	    
		/// <summary>
		/// Counts mapped translation words in verses that overlap the half-open range [Start,
		/// PastEnd). For example, a verse with keys 10..12 against a request 12..15 is excluded,
		/// because its PastEndSortKey 12 is not greater than 12.
		/// </summary>
		private const string c_strSqlGetTranslationWordCount =
			@"
			select count(*) from TranslationWord
			join VerseReference on VerseReferenceEntityId=VerseReference.Id
			where StartSortKey < @PastEnd and PastEndSortKey > @Start and MappingEntityId is not null;";

		/// <summary>
		/// Returns the candidate rows for one verse, stem and occurrence number.
		/// GetTranslationWordIdByOccurrence then picks the row whose WordKey matches the unstemmed
		/// word under the culture comparer.
		/// </summary>
		private const string c_strSqlGetTranslationWordsMatchingReferenceStemOccurrence =
			@"
			select tw.Id, WordKey from TranslationWord tw
			join VerseReference vr on tw.VerseReferenceEntityId=vr.Id
			join TranslationStem ts on tw.TranslationStemEntityId=ts.Id
			where Reference = @Reference and StemKey = @Stem and OccurrenceKey = @Occurrence";

		/// <summary>
		/// Lists every property (kind id and value blob) of one word number in WordPropertyMapping
		/// order. WordNumberToLemmas keeps only the rows whose kind id equals m_lemmaKindId.
		/// </summary>
		private const string c_strSqlGetLemmaForWordNumber =
			@"
			select PropertyKindId, Value from WordNumber
			join WordProperty on WordNumberId = WordNumber.Id
			join WordPropertyMapping on WordPropertyId = WordProperty.Id
			where WordNumberKey = @WordNumber
			order by WordPropertyMapping.Id;";

		/// <summary>
		/// Returns the row id used to find the verse's mappings, and the SpansVerses flag that
		/// widens the word query in GetTranslationWordsForMappings.
		/// </summary>
		private const string c_strSqlGetVerseReference =
			"select Id, SpansVerses from VerseReference where Reference = @Reference;";

		/// <summary>
		/// The inner join on Mapping drops unmapped translation words, so only real mapping ids
		/// reach the alignment query.
		/// </summary>
		private const string c_strSqlGetMappingsForVerse =
			@"
			select distinct m.Id
			from TranslationWord tw
			inner join Mapping m on tw.MappingEntityId = m.Id
			where tw.VerseReferenceEntityId = @VerseReferenceId;";

		/// <summary>
		/// One row per translation word whose stem matches. GetOriginalWordsForTranslation reads
		/// the mapping id from this row to fetch that mapping's word numbers.
		/// </summary>
		private const string c_strSqlGetTranslationWordForStem =
			@"
				select TranslationWord.MappingEntityId, VerseReference.Reference
				from TranslationStem
				join TranslationWord on TranslationWord.TranslationStemEntityId=TranslationStem.Id
				join VerseReference on TranslationWord.VerseReferenceEntityId=VerseReference.Id
				where StemKey = @Stem";

		/// <summary>
		/// All word numbers of the original words that belong to one mapping.
		/// </summary>
		private const string c_strSqlGetWordNumberForMapping =
			"select WordNumberKey from OriginalWord where MappingEntityId = @MappingId";

		private const string c_strSqlGetWordNumbersByLemma =
			@"
			select wordnumberkey
			from wordnumber wn
				join wordpropertymapping wpm on wn.Id = wpm.WordNumberId
				join wordproperty wp on wpm.WordPropertyId=wp.Id
				join propertykind p on wp.PropertyKindId = p.Id
			where p.Name = 'Lemma' and wp.Value = @Lemma";
		
		/// <summary>
		/// Only primary, non-excuse translation words are returned, in document order.
		/// GetJoinedTranslationsForLemma relies on that order to detect gaps between consecutive
		/// positions.
		/// </summary>
		private const string c_strSqlGetTranslationWordsForWordNumber =
			@"
			select tw.DocumentPosition, tw.WordKey, vr.Reference from originalword ow
			join translationword tw on ow.MappingEntityId=tw.MappingEntityId
			join VerseReference vr on tw.VerseReferenceEntityId=vr.Id
			where WordNumberKey = @WordNumber and tw.IsExcuse = 0
			and tw.IsPrimary = 1
			order by tw.DocumentPosition";

        /// <summary>
        /// Unlike the query above, this one has no IsPrimary or IsExcuse filter, so every aligned
        /// translation word's position is returned.
        /// </summary>
        private const string c_strSqlDocumentPositionsForWordNumber =
            @"
			select tw.DocumentPosition from originalword ow
			join translationword tw on ow.MappingEntityId=tw.MappingEntityId
			where WordNumberKey = @WordNumber";
	    
		/// <summary>
		/// One row per property kind other than Suffix, because Suffix text is merged into original
		/// words rather than shown as its own line.
		/// </summary>
		private const string c_strSqlGetLineDataTypes =
		    @"
			select DataTypeName
			from PropertyKind
			where Name != 'Suffix'";

        /// <summary>
        /// Returns the verse blob of the translation word at one document position; the caller
        /// reads only the first row.
        /// </summary>
        private const string c_strSqlGetReferenceForDocumentPosition = @"
			select Reference from TranslationWord
			join VerseReference vr on vr.Id = VerseReferenceEntityId
			where DocumentPosition = @DocumentPosition";

	    /// <summary>
	    /// Selects word numbers of words whose character offset lies in [IndexedOffset,
	    /// IndexedOffset + IndexedLength). For example, offset 100 with length 5 covers offsets 100
	    /// through 104.
	    /// </summary>
	    private const string c_strSqlGetWordNumbersIntersectingTextRange = @"
			select WordNumberKey
			from OriginalWord ow
			join TranslationWord tw on ow.MappingEntityId = tw.MappingEntityId
			where AbsoluteCharacterOffset >= @IndexedOffset and
			      AbsoluteCharacterOffset < @IndexedOffset + @IndexedLength";
        
        /// <summary>
        /// Gives offset and character length of each translation word aligned to one word number,
        /// skipping rows whose WordKey equals the fixed marker. Rows come in text order.
        /// </summary>
        private const string c_strSqlGetTextRangesForWordNumber = @"
			select tw.AbsoluteCharacterOffset, length(tw.WordKey)
			from TranslationWord tw
			join OriginalWord ow on ow.MappingEntityId = tw.MappingEntityId
			where ow.WordNumberKey = @WordNumber and tw.WordKey != '{NEQ}'
			order by AbsoluteCharacterOffset";

        private const string c_strSqlGetTextRangesForWordNumbers = @"
			select ow.WordNumberKey, tw.AbsoluteCharacterOffset, length(tw.WordKey)
			from TranslationWord tw
			join OriginalWord ow on ow.MappingEntityId = tw.MappingEntityId
			where ow.WordNumberKey in (@WordNumbers) and tw.WordKey != '{NEQ}'
			order by tw.AbsoluteCharacterOffset";

        /// <summary>
        /// Returns only the smallest non-negative offset among the listed word numbers' words.
        /// Negative offsets are excluded here rather than by the caller.
        /// </summary>
        private const string c_strSqlGetFirstPositionForWordNumbers = @"
			select tw.AbsoluteCharacterOffset
			from TranslationWord tw
			join OriginalWord ow on ow.MappingEntityId = tw.MappingEntityId
			where ow.WordNumberKey in (@WordNumbers) and tw.AbsoluteCharacterOffset >= 0
			order by tw.AbsoluteCharacterOffset
			limit 1";
        
        /// <summary>
        /// ExecuteScalar takes the first row, so when a word number aligns with several translation
        /// words only one verse is returned.
        /// </summary>
        private const string c_strSqlGetLocationReferenceForWordNumber = @"
			select vr.Reference from VerseReference vr
			join TranslationWord tw on vr.Id = tw.VerseReferenceEntityId
			join OriginalWord ow on tw.MappingEntityId = ow.MappingEntityId
			where ow.WordNumberKey = @WordNumber";

        /// <summary>
        /// Uses the same half-open overlap test as the word count, ordered so that earlier and
        /// shorter ranges come first.
        /// </summary>
        private const string c_sqlGetIntersectingReferences = @"
			select distinct Reference
			from VerseReference
			where StartSortKey < @PastEnd and PastEndSortKey > @Start
			order by StartSortKey, PastEndSortKey";

		private const string c_strSqlGetMorphDataTypes = "select distinct DataTypeName from propertykind where name = 'Morph'";
	    #endregion

		/// <summary>
		/// Serves three roles: the property-kind name looked up in the constructor, the SQL
		/// parameter name in GetWordNumbersForLemma, and a case label in LoadOriginalWords.
		/// </summary>
		private const string c_strPropertyKindLemma = "Lemma";
		/// <summary>
		/// A single space. It is the suffix given to original words when word.db has no Suffix
		/// data, and the separator used when joining form keys.
		/// </summary>
		private const string c_strDefaultSuffix = @" ";

		protected override Resource CreateShim()
		{
			// The public Resource wraps this core; each shim delegates its queries back here.
			return new ReverseInterlinearResource(this);
		}

		#region ReverseInterlinearResourceCore Members
		internal LanguageName TranslationLanguage
		{
			get
			{
				return m_info.TranslationLanguage;
			}
		}

		internal ReadOnlyCollection<LanguageName> OriginalLanguages
		{
			get
			{
				return m_info.OriginalLanguages;
			}
		}

		internal DataType DataType
		{
			get
			{
				return m_info.DataType;
			}
		}

		/// <summary>
		/// Gates use of the AbsoluteCharacterOffset column. It is true when the volume's driver
		/// version string sorts ordinally at or after the fixed threshold. When it is false,
		/// translation words get offset -1 and the word-number and text-range methods fail their
		/// Verify checks.
		/// </summary>
		internal bool SupportsWordNumberQueries
		{
			get
			{
				return string.CompareOrdinal(Volume.ResourceDriverVersion, "2012-07-23T00:00:00Z") >= 0;
			}
		}

		/// <summary>
		/// Throws on a null state, null prefix or empty prefix. It returns an empty collection when
		/// canceled before or after the query, so a read interrupted by cancellation never surfaces
		/// partial terms.
		/// </summary>
		internal ReadOnlyCollection<string> GetTranslationTerms(IWorkState state, string strPrefix)
		{
		    if (state == null) { throw new ArgumentNullException("state"); }
		    if (strPrefix == null) { throw new ArgumentNullException("strPrefix"); }
		    if (strPrefix.Length == 0) { throw new ArgumentException("Value cannot be empty.", "strPrefix"); }
		    
            // Bail out if canceled.
		    if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<string>(); }

			// The list is built inside the connector scope and sorted only after the connector has
			// been disposed.
			List<string> listResults;
			using (IConnector conn = CreateTextAlignConnector())
			{
			    using (Scope scope = conn.OpenConnection())
			    {
			        using (IDataReader reader = conn.ExecuteReader(c_strSqlGetTranslationTermsFormat, "Prefix", strPrefix))
			        {
			            // ReadToEnd receives the work state, so the read can observe cancellation;
			            // the check that follows then discards whatever was gathered.
			            listResults = new List<string>(reader.ReadToEnd(state, (r) => r.GetValue<string>(0)));
			        }
			    }
			}

            // Bail out if canceled
            if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<string>(); }

            // Sort results and return them as ReadOnlyCollection.
		    listResults.Sort(StringComparer.CurrentCultureIgnoreCase);
			return listResults.AsReadOnly();
		}

		/// <summary>
		/// Requires a reference of the "wn" data type. Returns null when no translation word aligns
		/// with the word number, or when the stored verse blob cannot be loaded and LoadReference
		/// throws FormatException.
		/// </summary>
		internal DataTypeReference GetVerseReferenceForWordNumber(DataTypeReference wordNumber)
		{
			Verify.IsTrue(wordNumber.DataType.Name == "wn");

			// The word number is serialized to the same blob form stored in
			// OriginalWord.WordNumberKey so it can be bound as the query parameter.
			byte[] baWordNumber = wordNumber.SaveToBytes();
			byte[] baLocationReference = GetLocationReferenceForWordNumberBytes(baWordNumber);
			
			DataTypeReference verse = null;
			if (baLocationReference != null)
			{
				try
				{
					verse = m_info.DataType.LoadReference(baLocationReference);
				}
				catch (FormatException)
				{
				}
			}
			return verse;
		}

		/// <summary>
		/// Returns the raw verse blob of the first aligned translation word;
		/// GetVerseReferenceForWordNumber treats a null result as "no verse".
		/// </summary>
		internal byte[] GetLocationReferenceForWordNumberBytes(byte[] abWordNumberLocationBlob)
		{
			using (IConnector conn = CreateTextAlignConnector())
			{
				using (conn.OpenConnection())
				{
					return conn.ExecuteScalar<byte[]>(c_strSqlGetLocationReferenceForWordNumber, "WordNumber", abWordNumberLocationBlob);
				}
			}
		}

		/// <summary>Gets all the requested reference's lemmas and their sum of 'translation alignment' translation words.</summary>
		internal ReadOnlyCollection<ReverseInterlinearJoinedTranslationResult> GetJoinedTranslationsForLemma(IWorkState state, LemmaReference reference)
		{
			// Word numbers come from word.db, while the translation words for each one are read
			// from align.db in the loop below.
			ReadOnlyCollection<byte[]> lstWordNumbers = GetWordNumbersForLemma(reference, state);

            // Bail out if canceled
			if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<ReverseInterlinearJoinedTranslationResult>(); }

			// Case-insensitive comparison uses the translation language's format culture. For
			// example, "In the" and "in the" from two verses land in the same entry.
			CultureInfo culture = Culture.Create(m_info.TranslationLanguage).FormatCultureInfo;
		    StringComparer comparer = StringComparer.Create(culture, true);
		    // Keys are whole word lists compared element-wise; a null entry (a gap) hashes to 0
		    // and equals only another null. This lets "the", null, "Lord" and "the", "Lord" stay
		    // separate groups.
		    Dictionary<List<string>, JoinedTranslationResultBuilder> joinedResults = new Dictionary<List<string>, JoinedTranslationResultBuilder>(
		        new GenericEqualityComparer<List<string>>(
                    (left, right) => left.SequenceEqual(right, comparer),
                    (list) => HashCodeUtility.CombineHashCodes(list.Select(s => s == null ? 0 : comparer.GetHashCode(s)).ToArray())));

			using (IConnector conn = CreateTextAlignConnector())
			{
			    using (conn.OpenConnection())
			    {
			        // Each word number is one occurrence of the lemma; its aligned words form one
			        // phrase that adds one verse to the matching group.
			        foreach (byte[] wordNumber in lstWordNumbers)
			        {
			            // Bail out early if canceled
			            if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<ReverseInterlinearJoinedTranslationResult>(); }

			            ReadOnlyCollection<Translation> rowTranslationResults;

			            using (IDataReader reader = conn.ExecuteReader(c_strSqlGetTranslationWordsForWordNumber, "WordNumber", wordNumber))
			            {
			                rowTranslationResults = reader.ReadToEnd(state, (r) => new Translation
			                    {
			                        DocumentPosition = r.GetValue<int>(0),
			                        Word = r.GetValue<string>(1),
                                    Reference = r.GetValue<byte[]>(2),
                                });
			            }

			            // Bail out early if canceled
			            if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<ReverseInterlinearJoinedTranslationResult>(); }

                        // Flatten the list of translation words into a list of strings, inserting
                        // null wherever consecutive words are not adjacent in the document.
			            DataTypeReference scriptureReference = null;
			            // A worked case: words at positions 40, 41 and 44 become "in", "the",
			            // null, "beginning", because 44 − 41 = 3 is more than 1.
			            List<string> listWords = new List<string>();
			            int documentPositionPrevious = -1;
			            foreach (Translation translationResult in rowTranslationResults)
			            {
			                // The verse of the first word stands for the whole occurrence, even if
			                // later words lie in another verse.
			                if (listWords.Count == 0)
			                {
			                    scriptureReference = m_info.DataType.LoadReference(translationResult.Reference);
			                }

			                if (documentPositionPrevious >= 0 && translationResult.DocumentPosition - documentPositionPrevious > 1)
			                {
			                    listWords.Add(null);
			                }

			                listWords.Add(translationResult.Word);
			                documentPositionPrevious = translationResult.DocumentPosition;
			            }

			            // Word numbers with no primary, non-excuse translation words contribute
			            // nothing.
			            if (listWords.Count > 0)
			            {
			                // The first occurrence of a phrase creates the builder, which copies
			                // its word list. Later equal phrases reuse it, add their verse, and
			                // pass their own casing to AdjustCasing.
			                JoinedTranslationResultBuilder result = joinedResults.GetOrAddValue(listWords, () => new JoinedTranslationResultBuilder(comparer, listWords));
			                result.AddReference(scriptureReference);
			                result.AdjustCasing(listWords);
			            }
			        }
			    }
			}

            // Return all the results
			return joinedResults.Values.Select(r => r.ToResult()).ToList().AsReadOnly();
		}

		/// <summary>
		/// Gets the distinct set of <see cref="Sytato.DataTypes.DataType"/>s that can be used
		/// for interlinear lines in the text.
		/// </summary>
		internal ReadOnlyCollection<DataType> GetLineDataTypes()
		{
            ReadOnlyCollection<string> results;
            // Reads from word.db, where the property kinds live.
            using (var conn = CreateWordNumberConnector())
            {
                using (conn.OpenConnection())
                {
                    using (var reader = conn.ExecuteReader(c_strSqlGetLineDataTypes))
                    {
                        results = reader.ReadToEnd((r) => r.GetValue<string>(0));
                    }
                }
            }
            // Each name is resolved through DataTypeManager, so the result follows the
            // PropertyKind row order.
            return results.Select((s) => DataTypeManager.Instance.DataTypes[s]).ToList().AsReadOnly();
        }

        /// <summary>
        /// Resolves a lemma to every word number carrying it. This is the first step of
        /// GetJoinedTranslationsForLemma.
        /// </summary>
        private ReadOnlyCollection<byte[]> GetWordNumbersForLemma(DataTypeReference reference, IWorkState state)
		{
			using (IConnector conn = CreateWordNumberConnector())
			{
			    using (Scope scope = conn.OpenConnection())
			    {
			        // The parameter name comes from c_strPropertyKindLemma to match @Lemma in the
			        // SQL, and the lemma is bound as its serialized bytes.
			        using (IDataReader reader = conn.ExecuteReader(c_strSqlGetWordNumbersByLemma, c_strPropertyKindLemma, reference.SaveToBytes()))
			        {
			            return reader.ReadToEnd(state, (r) => r.GetValue<byte[]>(0));
			        }
			    }
			}
		}

		/// <summary>
		/// Groups translation-word occurrences by the ordered list of lemmas they align to and
		/// returns each distinct list with the verses where it occurs. Throws on a null state, null
		/// word or empty word, and returns empty if canceled.
		/// </summary>
		internal ReadOnlyCollection<ReverseInterlinearJoinedLemmaResult> GetJoinedLemmasForTranslation(IWorkState state, string strTranslationWord)
		{
		    if (state == null) { throw new ArgumentNullException("state"); }
		    if (strTranslationWord == null) { throw new ArgumentNullException("strTranslationWord"); }
		    if (strTranslationWord.Length == 0) { throw new ArgumentException("Value cannot be empty.", "strTranslationWord"); }

            if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<ReverseInterlinearJoinedLemmaResult>(); }
			// The key is the whole lemma list, so "A", "B" and "B", "A" are different groups;
			// comparison uses LemmaReference equality and hash codes.
			Dictionary<List<LemmaReference>, List<DataTypeReference>> dictJoinedResults =
                new Dictionary<List<LemmaReference>, List<DataTypeReference>>(
                    new GenericEqualityComparer<List<LemmaReference>>(
                        (list1, list2) => (list1.SequenceEqual(list2)),
                        (list) => HashCodeUtility.CombineHashCodes(list.Select((r) => r.GetHashCode()).ToArray())));

            // Passed down so each loaded lemma blob is read with the shared lemma data type.
            LemmaDataType dtLemma = CommonDataTypes.Lemma;

			using (IConnector conn = CreateWordNumberConnector())
			{
			    using (conn.OpenConnection())
			    {
			        // GetOriginalWordsForTranslation has already read all its rows on its own
			        // align.db connector; the word.db connector opened here serves the lemma
			        // lookups.
			        foreach (IntermediateOriginalWordResult result in GetOriginalWordsForTranslation(strTranslationWord))
			        {
			            if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<ReverseInterlinearJoinedLemmaResult>(); }

			            IList<byte[]> lstOriginalWords = result.OriginalWords;

			            // A null lemma is used to effectively partition the return data into groups.
			            // That is, lines that are distinct but would otherwise appear to be parts of the
			            // same group.
			            List<LemmaReference> lstLemma = lstOriginalWords.SelectMany(w => WordNumberToLemmas(conn, w, dtLemma)).ToList();

			            // Remove the null groups.
			            List<LemmaReference> lstLemmaFinal = new List<LemmaReference>();
			            DataType dtWordNumber = CommonDataTypes.WordNumber;
			            for (int i = 0; i < lstLemma.Count; i++)
			            {
			                LemmaReference refLemma = lstLemma[i];
			                if (refLemma == null)
			                {
			                    Log.Warn("No lemma for WordNumber '{0}' in {1}",dtWordNumber.LoadReference(result.OriginalWords[i]).SaveToString(), result.Reference.SaveToString());
			                    continue;
			                }
			                lstLemmaFinal.Add(refLemma);
			            }

			            // An occurrence whose word numbers yield no lemma is skipped. Otherwise
			            // its verse is appended, so a verse can appear more than once in a group.
			            if (lstLemmaFinal.Count > 0)
			            {
			                dictJoinedResults.GetOrAddValue(lstLemmaFinal).Add(result.Reference);
			            }
			        }
			    }
			}

            return dictJoinedResults.Select(kvp => new ReverseInterlinearJoinedLemmaResult(kvp.Key, kvp.Value)).ToList().AsReadOnly();
		}

		/// <summary>
		/// Flat form of the lemma lookup. Each lemma maps to every verse-plus-word-number pair that
		/// produced it, so a word number with two lemmas is listed under both.
		/// </summary>
		internal ReadOnlyCollection<ReverseInterlinearLemmaResult> GetLemmasForTranslation(IWorkState state, string strTranslationWord)
		{
		    if (state == null) { throw new ArgumentNullException("state"); }
		    if (strTranslationWord == null) { throw new ArgumentNullException("strTranslationWord"); }
		    if (strTranslationWord.Length == 0) { throw new ArgumentException("Value cannot be empty.", "strTranslationWord"); }

            if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<ReverseInterlinearLemmaResult>(); }

		    WordNumberDataType wordNumberDataType = CommonDataTypes.WordNumber;
		    Dictionary<LemmaReference, List<ReverseInterlinearOriginalWordOccurrence>> results = new Dictionary<LemmaReference, List<ReverseInterlinearOriginalWordOccurrence>>();
			LemmaDataType dtLemma = CommonDataTypes.Lemma;

			using (IConnector conn = CreateWordNumberConnector())
			{
			    using (conn.OpenConnection())
			    {
			        foreach (var original in GetOriginalWordsForTranslation(strTranslationWord))
			        {
			            foreach (byte[] wordNumber in original.OriginalWords)
			            {
			                // Cancellation is checked once per word number, which gives
			                // finer-grained exits than the per-occurrence check in
			                // GetJoinedLemmasForTranslation.
			                if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<ReverseInterlinearLemmaResult>(); }

			                foreach (var lemma in WordNumberToLemmas(conn, wordNumber, dtLemma))
			                {
			                    if (lemma == null)
			                    {
			                        Log.Warn("No lemma for WordNumber '{0}' in {1}", wordNumberDataType.LoadReference(wordNumber).SaveToString(), original.Reference.SaveToString());
			                    }
			                    else
			                    {
			                        results.GetOrAddValue(lemma).Add(new ReverseInterlinearOriginalWordOccurrence(original.Reference, wordNumberDataType.LoadReference(wordNumber)));
			                    }
			                }
			            }
			        }
			    }
			}

		    return results.Select(kvp => new ReverseInterlinearLemmaResult(kvp.Key, kvp.Value)).ToList().AsReadOnly();
		}

		/// <summary>
		/// Groups the verses of translation words with the same stem by the original-language form
		/// text they align to. For example, forms "X" and "Y" in mapping order give the key "X Y".
		/// Cancellation ends the loop early and returns whatever was grouped so far.
		/// </summary>
		internal ReadOnlyCollection<ReverseInterlinearFormResult> GetJoinedFormsForTranslation(IWorkState state, string strTranslationWord)
		{
		    if (state == null) { throw new ArgumentNullException("state"); }
		    if (strTranslationWord == null) { throw new ArgumentNullException("strTranslationWord"); }
		    if (strTranslationWord.Length == 0) { throw new ArgumentException("Value cannot be empty.", "strTranslationWord"); }

            // Stemming uses the translation language, so inflected forms of the word all hit the
            // same TranslationStem row.
            string strStemmedWord = StemWord(strTranslationWord);
		    Dictionary<string, List<DataTypeReference>> dict = new Dictionary<string,List<DataTypeReference>>();

			using (IConnector connLemma = CreateTextAlignConnector())
			{
			    using (connLemma.OpenConnection())
			    {
			        // A null result means the stem is absent from the resource, and the method
			        // returns an empty collection.
			        long? possibleTranslationStemEntityId = connLemma.ExecuteScalar<long?>("select Id from TranslationStem where StemKey = @Stem", "@Stem", strStemmedWord);
			        if (possibleTranslationStemEntityId.HasValue)
			        {
			            using (IDataReader reader = connLemma.ExecuteReader(@"
						select tw.Id, vr.Reference
						from TranslationWord tw
							inner join VerseReference vr on tw.VerseReferenceEntityId = vr.Id
						where tw.TranslationStemEntityId = @TranslationStemId", "@TranslationStemId", possibleTranslationStemEntityId.Value))
			            {
			                // A second connector is borrowed because the outer reader stays open
			                // while the inner form query runs on each row.
			                using (IConnector connWordNumber = CreateTextAlignConnector())
			                {
			                    using (connWordNumber.OpenConnection())
			                    {
			                        while (!state.Canceled && reader.Read())
			                        {
			                            long translationWordId = reader.GetValue<long>(0);
			                            DataTypeReference reference = m_info.DataType.LoadReference(reader.GetValue<byte[]>(1));

			                            string strLemma;
			                            using (IDataReader innerReader = connWordNumber.ExecuteReader(@"
									select owd.FormKey
									from TranslationWord tw
										inner join OriginalWord ow on tw.MappingEntityId = ow.MappingEntityId
										inner join OriginalWordData owd on ow.OriginalWordDataEntityId = owd.Id
									where tw.Id = @TranslationWordId
									order by ow.MappingEntityId, ow.MappingOrder", "@TranslationWordId", translationWordId))
			                            {
			                                // Form keys are joined with a single space in
			                                // mapping-entity then mapping-order order, giving a
			                                // stable key for identical alignments.
			                                strLemma = StringUtility.Join(innerReader.ReadToEnd(r => r.GetValue<string>(0)), c_strDefaultSuffix);
			                            }

			                            dict.GetOrAddValue(strLemma).Add(reference);
			                        }
			                    }
			                }
			            }
			        }
			    }
			}

            return dict.Select(kvp => new ReverseInterlinearFormResult(kvp.Key, kvp.Value)).ToList().AsReadOnly();
		}

		/// <summary>
		/// Returns the number of mapped translation words that fall within the reference.
		/// </summary>
		internal int GetTranslationWordCount(DataTypeReference reference)
		{
			VerifyReference(reference);
		    lock (m_countCacheLock)
		    {
		        return m_wordCountCache.GetOrAddValue(reference, () =>
		            {
		                using (IConnector conn = CreateTextAlignConnector())
		                {
		                    using (conn.OpenConnection())
		                    {
		                        // The SQL count is a long and is narrowed to int for the result.
		                        return (int) conn.ExecuteScalar<long>(c_strSqlGetTranslationWordCount, "PastEnd", reference.GetPastEndSortKey(), "Start", reference.GetStartSortKey());
		                    }
		                }
		            });
		    }
		}

		/// <summary>
		/// Finds the mapping of the word at the position and aligns the span of that mapping with
		/// it selected. Returns empty when there is no such word or the word is unmapped.
		/// </summary>
		internal ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignmentForWord(IWorkState state, int nDocumentPosition)
		{
			using (IConnector conn = CreateTextAlignConnector())
			{
				using (conn.OpenConnection())
				{
					long? possibleMappingEntity = conn.ExecuteScalar<long?>("select MappingEntityId from TranslationWord TranslationWord where DocumentPosition=@DocumentPosition", "DocumentPosition", nDocumentPosition);
					if (!possibleMappingEntity.HasValue)
					{
						return ListUtility.CreateReadOnlyCollection<TextAlignmentColumnBase>();
					}
					return GetAlignmentForMapping(state, conn, possibleMappingEntity.Value, nDocumentPosition);
				}
			}
		}

		/// <summary>
		/// Locates the nth occurrence of a word in a verse, then aligns around that word's mapping.
		/// Returns empty if the word is not found or has no mapping.
		/// </summary>
		internal ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignmentForWord(IWorkState state, DataTypeReference reference, string strWord, int nOccurrence)
		{
			VerifyReference(reference);
		    long? possibleTranslationWordId = GetTranslationWordIdByOccurrence(strWord, reference, nOccurrence);
			if (possibleTranslationWordId.HasValue)
			{
				using (IConnector conn = CreateTextAlignConnector())
				{
				    using (conn.OpenConnection())
				    {
				        using (IDataReader reader = conn.ExecuteReader("select MappingEntityId, DocumentPosition from TranslationWord where Id = @TranslationWordId", "TranslationWordId", possibleTranslationWordId.Value))
				        {
				            if (reader.Read())
				            {
				                long? possibleMappingEntity = reader.GetValue<long?>(0);
				                int nDocumentPosition = reader.GetValue<int>(1);
				                if (possibleMappingEntity.HasValue)
				                {
				                    return GetAlignmentForMapping(state, conn, possibleMappingEntity.Value, nDocumentPosition);
				                }
				            }
				        }
				    }
				}
			}
			return ListUtility.CreateReadOnlyCollection<TextAlignmentColumnBase>();
		}

		/// <summary>
		/// Collects document positions for the given word numbers, keeps only those clustered
		/// together, and aligns the span from the lowest to the highest kept position.
		/// </summary>
		internal ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignment(IWorkState state, IEnumerable<WordNumberReference> wordnumbers)
		{
		    List<int> documentPositions = new List<int>();
		    using (IConnector conn = CreateTextAlignConnector())
		    {
		        using (conn.OpenConnection())
		        {
		            foreach (WordNumberReference r in wordnumbers)
		            {
		                using (IDataReader reader = conn.ExecuteReader(c_strSqlDocumentPositionsForWordNumber,
                            "WordNumber", r.SaveToBytes()))
		                {
		                    while (reader.Read())
		                    {
		                        int documentPosition = reader.GetValue<int>(0);

		                        // The first position read is always kept. Each later one is kept
		                        // only if it lies within 5000 of some kept position, so the result
		                        // depends on input order. For example, after 100 and 3000, 9000 is
		                        // rejected but 7500 is kept.
		                        bool bAdd = documentPositions.Count == 0;
		                        if (!bAdd)
		                        {
		                            bAdd = documentPositions.Any(p => Math.Abs(p - documentPosition) < 5000);
		                        }

		                        if (bAdd)
		                        {
		                            documentPositions.Add(documentPosition);
		                        }
		                    }
		                }
		            }
		        }
		    }

            // Kept positions come from TranslationWord rows, so the range overload's existence
            // check is satisfied at both ends.
            return documentPositions.Count > 0 ?
                GetTextAlignment(state, documentPositions.Min(), documentPositions.Max()) :
                ListUtility.CreateReadOnlyCollection<TextAlignmentColumnBase>();
        }

		internal ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignment(IWorkState state, DataTypeReference reference)
		{
			VerifyReference(reference);
			ReadOnlyCollection<TranslationWord> listTranslationWords = GetTranslationWordsInVerse(state, reference);
			// The whole verse is aligned with nothing selected.
			return AlignText(state, listTranslationWords, /*nSelectedMappingId*/ null, null);
		}

		internal ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignment(IWorkState state, DataTypeReference reference, string strWord, int nOccurrence)
		{
			VerifyReference(reference);
		    long? possibleTranslationWordId = GetTranslationWordIdByOccurrence(strWord, reference, nOccurrence);
		    // Finds the word by verse, text and occurrence, then aligns its entire verse with that
		    // word and its mapping marked as selected.
		    return possibleTranslationWordId.HasValue ?
                GetTextAlignmentForTranslationWord(state, "where tw.Id = @TranslationWordId", "@TranslationWordId", possibleTranslationWordId.Value) :
                ListUtility.CreateReadOnlyCollection<TextAlignmentColumnBase>();
		}

	    /// <summary>
	    /// Shared by the occurrence and document-position overloads. The caller's where clause and
	    /// parameters pick one translation word; the method then aligns that word's whole verse
	    /// with its mapping and position selected. Returns null, not an empty collection, when no
	    /// row matches.
	    /// </summary>
	    private ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignmentForTranslationWord(IWorkState state, string whereClause, params object[] parametersAndValues)
	    {
            using (IConnector conn = CreateTextAlignConnector())
            {
                using (conn.OpenConnection())
                {
                    using (IDataReader reader = conn.ExecuteReader(@"
				select tw.MappingEntityId, tw.DocumentPosition, vr.Reference
				from TranslationWord tw
					inner join VerseReference vr on tw.VerseReferenceEntityId = vr.Id " + whereClause, parametersAndValues))
                    {
                        if (reader.Read())
                        {
                            long? mappingIdSelected = reader.GetValue<long?>(0);
                            int documentPositionSelected = reader.GetValue<int>(1);
                            DataTypeReference reference = m_info.DataType.LoadReference(reader.GetValue<byte[]>(2));
                            // Verifies that the where clause matched exactly one translation word.
                            Verify.IsFalse(reader.Read());

                            ReadOnlyCollection<TranslationWord> listTranslationWords = GetTranslationWordsInVerse(state, reference);
                            return AlignText(state, listTranslationWords, mappingIdSelected, documentPositionSelected);
                        }

                    }
                }
            }

            return null;
	    }

	    internal ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignment(IWorkState state, int nStartDocumentPosition, int nEndDocumentPosition)
		{
		    // Throws unless both ends exist as translation-word positions: two distinct hits when
		    // start and end differ, or one hit when they are equal. For example, start 10 and end
		    // 20 with only position 10 present gives a count of 1 and throws.
		    if (nEndDocumentPosition < nStartDocumentPosition) { throw new ArgumentException("nEndDocumentPosition must be greater than or equal to nStartDocumentPosition"); }

            // Perform quick check to ensure that a translation word has the selected position.
			using (IConnector conn = CreateTextAlignConnector())
			{
			    using (conn.OpenConnection())
			    {
			        long count = conn.ExecuteScalar<long>(@"
				select count(distinct DocumentPosition) from TranslationWord
				where DocumentPosition = @Start or DocumentPosition = @End", "Start", nStartDocumentPosition, "End", nEndDocumentPosition);

			        if (count == 0 || (count == 1 && nStartDocumentPosition != nEndDocumentPosition))
			        {
			            throw new ArgumentException("No translation word for specified document position");
			        }
			        // Nothing is selected; the window may still widen to cover whole mappings.
			        return AlignTextForMappings(state, conn, nStartDocumentPosition, nEndDocumentPosition, null, null);
			    }
			}
		}

	    internal ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignment(IWorkState state, ResourceTextRange range)
		{
			using (IConnector conn = CreateTextAlignConnector())
			{
				using (conn.OpenConnection())
				{
					// The character range is first converted to a document-position window.
					return AlignTextForMappings(state, conn, range, null, null);
				}
			}
		}

	    internal ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignment(IWorkState state, int nDocumentPosition)
		{
            // Selects the word at that position and aligns its verse.
            return GetTextAlignmentForTranslationWord(state, "where tw.DocumentPosition = @DocumentPosition", "@DocumentPosition", nDocumentPosition);
		}

		internal ReadOnlyCollection<DataTypeReference> GetReferenceSupersets()
		{
			// Loaded once from the milestone index in LoadResourceInfo.
			return m_info.ReferenceSupersets;
		}

		internal ReadOnlyCollection<DataTypeReference> GetMissingReferences()
		{
			// An empty collection when the driver XML has no missing-references section.
			return m_info.MissingReferences;
		}

		internal string GetAssociatedResourceId()
		{
			return m_info.AssociatedResourceId;
		}

		internal string GetSourceTextResourceId()
		{
			return m_info.SourceTextResourceId;
		}

		/// <summary>
		/// Finds the morph data type used in word.db for the given language and returns its
		/// analysis name, or null if none matches. Each distinct morph data type name is cast to
		/// MorphDataType before its language is tested.
		/// </summary>
		internal string GetAnalysisForLanguage(LanguageName lang)
		{
			ReadOnlyCollection<string> lstDataTypes;
			using (IConnector conn = CreateWordNumberConnector())
			{
				using (conn.OpenConnection())
				{
					using (IDataReader reader = conn.ExecuteReader(c_strSqlGetMorphDataTypes))
					{
						lstDataTypes = reader.ReadToEnd((r) => r.GetValue<string>(0));
					}
				}
			}

			if (lstDataTypes.Select((str) => (MorphDataType)DataTypeManager.Instance.DataTypes[str]).TryFirst((m) => m.Language == lang, out MorphDataType mdt))
			{
			    return mdt.AnalysisName;
			}

		    return null;
		}

		/// <summary>
		/// True only when a VerseReference row stores exactly this reference's bytes; overlapping
		/// or containing ranges are not matched.
		/// </summary>
		internal bool ContainsDataForReference(DataTypeReference reference)
		{
			VerifyReference(reference);
			using (IConnector conn = CreateTextAlignConnector())
			{
				using (conn.OpenConnection())
				{
					return conn.ExecuteScalar<long?>("select Id from VerseReference where Reference = @Reference", "Reference", reference.SaveToBytes()).HasValue;
				}
			}
		}

		/// <summary>
		/// Returns the references stored in align.db that overlap the given one under the half-open
		/// sort-key test, loaded with the given reference's own data type.
		/// </summary>
		internal ReadOnlyCollection<BibleReference> GetIntersectingReferences(IWorkState state, BibleReference reference)
		{
			VerifyReference(reference);
			using (IConnector conn = CreateTextAlignConnector())
			{
				using (conn.OpenConnection())
				{
					using (IDataReader reader = conn.ExecuteReader(c_sqlGetIntersectingReferences, "PastEnd", ((DataTypeReference)reference).GetPastEndSortKey(), "Start", ((DataTypeReference)reference).GetStartSortKey()))
					{
						return reader.ReadToEnd(state, (record) => ((StandardDataType<BibleReference>)reference.DataType).LoadReference(reader.GetValue<byte[]>(0)));
					}
				}
			}
		}

		internal ReverseInterlinearResourceIndexDataProvider CreateIndexDataProvider()
		{
			// The provider receives connection strings for both databases rather than pooled
			// connectors.
			return new ReverseInterlinearResourceIndexDataProvider(m_info.DataType, GetConnectionString("align.db"), GetConnectionString("word.db"));
		}

		/// <summary>
		/// Pools are released only on an explicit dispose; the finally block ensures the base class
		/// is disposed even if releasing a pool throws.
		/// </summary>
		protected override void Dispose(bool bDisposing)
		{
			try
			{
				if (bDisposing)
				{
					DisposableUtility.Dispose(ref m_poolTextAlign);
					DisposableUtility.Dispose(ref m_poolWordNumber);
				}
			}
			finally
			{
				base.Dispose(bDisposing);
			}
		}

		/// <summary>
		/// Order matters: metadata is loaded before the pools, and the word.db probe needs the
		/// word-number pool. Any SQLite failure during the probe becomes a ResourceFailureException
		/// naming word.db. The count cache and its lock are created last.
		/// </summary>
		internal ReverseInterlinearResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			m_info = LoadResourceInfo();

            m_poolTextAlign = CreateConnectorPool("align.db");
            m_poolWordNumber = CreateConnectorPool("word.db");
			try
			{
				using (IConnector conn = CreateWordNumberConnector())
				{
					using (conn.OpenConnection())
					{
						// The probe returns 1 only when a Suffix property kind row exists, and
						// null otherwise.
						long? slid = conn.ExecuteScalar<long?>("select 1 from PropertyKind where Name = 'Suffix'");
						// A null result becomes 0 and the flag is false, so LoadOriginalWords
						// falls back to the default space suffix.
						m_bContainsSuffixData = slid.GetValueOrDefault() == 1;
					    // Stored so WordNumberToLemmas can filter properties by kind id instead of
					    // joining on the name for every word.
					    m_lemmaKindId = conn.ExecuteScalar<long>("select Id from PropertyKind where Name = @Name", "@Name", c_strPropertyKindLemma);
					}
				}
			}
			catch (SQLiteException ex)
			{
				throw new ResourceFailureException(volume.ResourceId, "", "Error opening word.db", ex);
			}

		    m_countCacheLock = new object();
		    m_wordCountCache = new Dictionary<DataTypeReference, int>();
		}
		#endregion
		#region Helper Members

		/// <summary>
		/// Each caller wraps the borrowed connector in a using block and opens a connection scope
		/// before querying.
		/// </summary>
		IConnector CreateWordNumberConnector()
		{
			return m_poolWordNumber.BorrowObject();
		}

		IConnector CreateTextAlignConnector()
		{
			return m_poolTextAlign.BorrowObject();
		}

		/// <summary>
		/// Stems the specified word using the current resource's translation language.
		/// </summary>
		/// <param name="strWord">The string to stem.</param>
		/// <returns>A stemmed word.</returns>
		private string StemWord(string strWord)
		{
			return new LanguageInfo(m_info.TranslationLanguage).Stem(strWord);
		}

		/// <summary>
		/// Compares DataType instances by reference rather than by name and throws
		/// ArgumentException naming both types on a mismatch.
		/// </summary>
		private void VerifyReference(DataTypeReference reference)
		{
			if (!ReferenceEquals(reference.DataType, m_info.DataType))
			{
				throw new ArgumentException(StringUtility.FormatInvariant("Reference type {0} does not match resource's reference type ({1}).", reference.DataType.Name, m_info.DataType.Name), "reference");
			}
		}

		/// <summary>
		/// Uses the mapping's first and last translation-word positions as the window and marks
		/// that mapping and word as selected.
		/// </summary>
		private ReadOnlyCollection<TextAlignmentColumnBase> GetAlignmentForMapping(IWorkState state, IConnector conn, long nMappingId,
			int nSelectedWordDocumentPosition)
		{
			GetPositionsForMapping(conn, nMappingId, out int nMinDocumentPosition, out int nMaxDocumentPosition);
			return AlignTextForMappings(state, conn, nMinDocumentPosition, nMaxDocumentPosition, nMappingId, nSelectedWordDocumentPosition);
		}

		/// <summary>
		/// Converts a character range to document positions, checking cancellation before and after
		/// the conversion.
		/// </summary>
		private ReadOnlyCollection<TextAlignmentColumnBase> AlignTextForMappings(IWorkState state, IConnector conn, ResourceTextRange range,
			long? mappingId, int? selectedWordDocumentPosition)
		{
		    if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<TextAlignmentColumnBase>(); }
		    GetPositionsForMapping(conn, range, out var minDocumentPosition, out var maxDocumentPosition);
		    if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<TextAlignmentColumnBase>(); }
		    return AlignTextForMappings(state, conn, minDocumentPosition, maxDocumentPosition, mappingId, selectedWordDocumentPosition);
		}

		/// <summary>
		/// The window is widened to whole mappings to find the mapping ids, but the original min
		/// and max are passed on. Unmapped words between them are still loaded, together with every
		/// word of each mapping found.
		/// </summary>
		private ReadOnlyCollection<TextAlignmentColumnBase> AlignTextForMappings(IWorkState state, IConnector conn, int nMinDocumentPosition, int nMaxDocumentPosition, long? nMappingId, int? nSelectedWordDocumentPosition)
		{
            // Bail out if canceled
		    if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<TextAlignmentColumnBase>(); }

		    // The translation words are ordered by document position so they can be iterated through in order without any regard to view.
			ReadOnlyCollection<long> lstMappingIds = GetMappingsIntersectingDocumentPositions(state, conn, nMinDocumentPosition, nMaxDocumentPosition);
		    ReadOnlyCollection<TranslationWord> listTranslationWords = GetTranslationWordsForMappings(state, conn, lstMappingIds, null, nMinDocumentPosition, nMaxDocumentPosition);

            // Bail out if canceled.
		    if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<TextAlignmentColumnBase>(); }

			return AlignText(state, listTranslationWords, nMappingId, nSelectedWordDocumentPosition);
		}

		/// <summary>
		/// Returns the ids of mappings that have translation words in the window, widening the
		/// window until no mapping reaches outside it. For example, request 50–60 with mapping 7
		/// spanning 45–58 becomes 45–60 and is queried again. If canceled mid-widening, the list
		/// from the last pass is returned.
		/// </summary>
		private static ReadOnlyCollection<long> GetMappingsIntersectingDocumentPositions(IWorkState state, IConnector conn, int nStartDocumentPosition, int nEndDocumentPosition)
		{
			bool bDoSearchAgain;
			List<long> lstMappingIds;
			do
			{
				bDoSearchAgain = false;
				using (IDataReader queryMap = conn.ExecuteReader(@"
					select MappingEntityId, min(DocumentPosition), max(DocumentPosition)
					from TranslationWord
					where MappingEntityId in
						(select MappingEntityId from TranslationWord
						where DocumentPosition >= @MinDocumentPosition and DocumentPosition <= @MaxDocumentPosition and MappingEntityId is not null)
					group by MappingEntityId", "MinDocumentPosition", nStartDocumentPosition, "MaxDocumentPosition", nEndDocumentPosition))
				{
					// Capacity is only a sizing hint, taken from the window width with a minimum
					// of 4.
					lstMappingIds = new List<long>(Math.Max(4, nEndDocumentPosition - nStartDocumentPosition));
					while (queryMap.Read())
					{
						queryMap.GetValues(out long nMappingId, out long nMappingStart, out long nMappingEnd);
						lstMappingIds.Add(nMappingId);
                        // If the mapping pulls in words outside of  the request range...
						if (nMappingStart < nStartDocumentPosition || nMappingEnd > nEndDocumentPosition)
						{
                            // ...widen the net and re-query.
							bDoSearchAgain = true;
							nStartDocumentPosition = Math.Min((int)nMappingStart, nStartDocumentPosition);
							nEndDocumentPosition = Math.Max((int)nMappingEnd, nEndDocumentPosition);
							// Reading stops at the first mapping that falls outside; the next pass
							// rebuilds the list from scratch with the wider window.
							break;
						}
					}
				}
			} while (bDoSearchAgain && !state.Canceled);
			return lstMappingIds.AsReadOnly();
		}

		/// <summary>
		/// Two scalar queries give the first and last document positions of all the mapping's
		/// translation words, primary or not.
		/// </summary>
		private static void GetPositionsForMapping(IConnector conn, long nMappingId, out int nMinDocumentPosition, out int nMaxDocumentPosition)
		{
            nMinDocumentPosition = (int)conn.ExecuteScalar<long>("select min(DocumentPosition) from TranslationWord where MappingEntityId=@MappingId", "MappingId", nMappingId);
			nMaxDocumentPosition = (int)conn.ExecuteScalar<long>("select max(DocumentPosition) from TranslationWord where MappingEntityId=@MappingId", "MappingId", nMappingId);
		}

		/// <summary>
		/// Maps the character range [IndexedOffset, IndexedOffset + IndexedLength) to the lowest
		/// and highest document positions of words starting inside it. The aggregate query always
		/// yields one row, which the Verify call expects.
		/// </summary>
		private static void GetPositionsForMapping(IConnector conn, ResourceTextRange range, out int minDocumentPosition, out int maxDocumentPosition)
		{
            using (IDataReader reader = conn.ExecuteReader(@"
				select min(DocumentPosition), max(DocumentPosition)
				from TranslationWord
				where AbsoluteCharacterOffset >= @Start and AbsoluteCharacterOffset < @End",
                "Start", range.IndexedOffset, "End", range.IndexedOffset + range.IndexedLength))
            {
                Verify.IsTrue(reader.Read());
                reader.GetValues(out long min, out long max);
                minDocumentPosition = (int)min;
                maxDocumentPosition = (int)max;
            }
		}

		/// <summary>
		/// Stems the word to narrow candidates to the verse and occurrence, then returns the id of
		/// the first candidate whose text equals the unstemmed word, ignoring case in the
		/// translation culture. For example, "Loved" matches "loved" but not "loving", even if both
		/// share a stem. Returns null when nothing matches.
		/// </summary>
		private long? GetTranslationWordIdByOccurrence(string strWord, DataTypeReference reference, int nOccurrence)
		{
			string strStemmedWord = StemWord(strWord);
			CultureInfo cultureInfo = CultureInfoUtility.CreateSpecificCulture(m_info.TranslationLanguage);
			StringComparer comparer = StringComparer.Create(cultureInfo, true);
			using (IConnector conn = CreateTextAlignConnector())
			{
			    using (conn.OpenConnection())
			    {
			        using (IDataReader reader = conn.ExecuteReader(c_strSqlGetTranslationWordsMatchingReferenceStemOccurrence, "Reference", reference.SaveToBytes(), "Stem", strStemmedWord, "Occurrence", nOccurrence))
			        {
			            while (reader.Read())
			            {
			                if (comparer.Equals(reader.GetValue<string>(1), strWord))
			                {
			                    return reader.GetValue<long>(0);
			                }
			            }
			        }
			    }
			}

		    return (long?)null;
		}

		/// <summary>
		/// Resolves the verse row, gathers the mapping ids of its words, and loads translation
		/// words in verse mode. Returns empty when the verse is not in align.db or the work is
		/// canceled.
		/// </summary>
		private ReadOnlyCollection<TranslationWord> GetTranslationWordsInVerse(IWorkState state, DataTypeReference reference)
		{
			using (IConnector conn = CreateTextAlignConnector())
			{
			    using (conn.OpenConnection())
			    {
			        VerseReference verse = LoadVerseReference(conn, reference);
			        if (verse != null)
			        {
			            long nVerseReferenceId = verse.Id;
			            if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<TranslationWord>(); }

			            ReadOnlyCollection<long> lstMappingIds;
			            using (IDataReader reader = conn.ExecuteReader(c_strSqlGetMappingsForVerse, "VerseReferenceId", nVerseReferenceId))
			            {
			                lstMappingIds = reader.ReadToEnd((r) => r.GetInt64(0));
			            }

			            return GetTranslationWordsForMappings(state, conn, lstMappingIds, verse, null, null);
			        }
			    }
			}

			return ListUtility.CreateReadOnlyCollection<TranslationWord>();
		}

		/// <summary>
		/// Row holder for one primary translation word read in GetJoinedTranslationsForLemma.
		/// </summary>
		private class Translation
		{
			public int DocumentPosition;
			public string Word;
			public byte[] Reference;
		}

		/// <summary>
		/// Accumulates one joined-translation group: the word list from the first occurrence and
		/// the verse of every occurrence. AdjustCasing indexes both lists in parallel, which is
		/// safe because dictionary key equality already required equal lengths.
		/// </summary>
		private sealed class JoinedTranslationResultBuilder
		{
			private readonly StringComparer m_comparer;
			private readonly List<DataTypeReference> m_listReferences;
			private readonly List<string> m_listText;

			public JoinedTranslationResultBuilder(StringComparer comparer, IList<string> listWords)
			{
				m_comparer = comparer;
				// Copies the list so later changes to the caller's list cannot change the stored
				// text.
				m_listText = listWords.ToList();
				m_listReferences = new List<DataTypeReference>();
			}

			public void AddReference(DataTypeReference reference)
			{
				m_listReferences.Add(reference);
			}

			public void AdjustCasing(IList<string> listText)
			{
				for (int i = 0; i < m_listText.Count; i++)
				{
				    // Gap markers stay null and are never recased.
				    if (m_listText[i] != null)
				    {
				        m_listText[i] = ReverseInterlinearUtility.GetLowerCased(m_comparer, m_listText[i], listText[i]);
				    }
				}
			}

			public ReverseInterlinearJoinedTranslationResult ToResult()
			{
				return new ReverseInterlinearJoinedTranslationResult(m_listText, m_listReferences);
			}
		}

        /// <summary>
        /// One translation word found by stem, carrying its verse and the word numbers of its
        /// mapping's original words.
        /// </summary>
        private sealed class IntermediateOriginalWordResult
        {
            public DataTypeReference Reference;
            public IList<byte[]> OriginalWords;
        }
        #endregion
		#region VerseReference
		/// <summary>
		/// Row of VerseReference. SpansVerses tells GetTranslationWordsForMappings to also query by
		/// mapping id when loading the verse's words.
		/// </summary>
		private class VerseReference
		{
			public VerseReference(long nId, byte[] abyReference, bool bSpansVerses)
			{
				Id = nId;
				Reference = abyReference;
				SpansVerses = bSpansVerses;
			}

			public long Id { get; private set; }
			public byte[] Reference { get; private set; }
			public bool SpansVerses { get; private set; }
		}
		#endregion
		#region Mapping
		/// <summary>
		/// One alignment group. FirstPrimaryDocumentPosition picks the translation word whose
		/// container carries the original line in AlignText, and OriginalWords are copied into a
		/// read-only list in the order they were added.
		/// </summary>
		private class Mapping
		{
			public Mapping(long nId, ReverseInterlinearGroupKind type, int nFirstPrimaryDocumentPosition, IEnumerable<OriginalWord> seqOriginalWords)
			{
				Id = nId;
				Type = type;
				OriginalWords = seqOriginalWords.ToList().AsReadOnly();
				FirstPrimaryDocumentPosition = nFirstPrimaryDocumentPosition;
			}

			public long Id { get; private set; }
			public int FirstPrimaryDocumentPosition { get; private set; }
			public ReverseInterlinearGroupKind Type { get; private set; }
			public ReadOnlyCollection<OriginalWord> OriginalWords { get; private set; }
		}
		#endregion
		#region TranslationWord
		/// <summary>
		/// One translation word as loaded for alignment. Mapping is null for unmapped words, and
		/// AbsoluteCharacterOffset is -1 when SupportsWordNumberQueries is false.
		/// </summary>
		private class TranslationWord
		{
			public TranslationWord(string strWord, string strWordRichText, int nDocumentPosition, int nMappingOrder,
				bool bIsPrimary, bool bIsExcuse, Mapping mapping, VerseReference reference, int absoluteCharacterOffset)
			{
				this.Word = strWord;
				this.WordRichText = strWordRichText;
				this.DocumentPosition = nDocumentPosition;
				this.IsPrimary = bIsPrimary;
				this.IsExcuse = bIsExcuse;
				this.MappingOrder = nMappingOrder;
				this.Mapping = mapping;
				this.Reference = reference;
				this.AbsoluteCharacterOffset = absoluteCharacterOffset;
			}

			public string WordRichText { get; private set; }
			public string Word { get; private set; }
			public int DocumentPosition { get; private set; }
			public bool IsPrimary { get; private set; }
			public bool IsExcuse { get; private set; }
			public int MappingOrder { get; private set; }
			public Mapping Mapping { get; private set; }
			public VerseReference Reference { get; private set; }
			public int AbsoluteCharacterOffset { get; private set; }

			/// <summary>
			/// Reads Mapping without a null check, so AlignText tests it only after handling words
			/// that have no mapping.
			/// </summary>
			public bool IsIdiom { get { return (this.Mapping.Type == ReverseInterlinearGroupKind.Idiom); } }
		}
		#endregion
		#region OriginalWordData
		private class OriginalWordData
		{
			public OriginalWordData(string strForm)
			{
				this.Form = strForm;
			}
			public string Form { get; private set; }
		}
		#endregion
		#region OriginalWord
		/// <summary>
		/// One original-language word of a mapping. WordNumber is null for words with no number,
		/// and IsExcuse is set by the loader only for such words in an Excuse-kind mapping.
		/// </summary>
		private class OriginalWord
		{
			public OriginalWord(long nId, byte[] abyWordNumber, int? nVersePosition, int nMappingOrder, OriginalWordData data, long nMappingId, bool bIsExcuse)
			{
				Id = nId;
				Data = data;
				VersePosition = nVersePosition;
				WordNumber = abyWordNumber;
				MappingOrder = nMappingOrder;
				MappingId = nMappingId;
				IsExcuse = bIsExcuse;
			}

			public long Id { get; private set; }
			public OriginalWordData Data { get; private set; }
			public int? VersePosition { get; private set; }
			public byte[] WordNumber { get; private set; }
			public int MappingOrder { get; private set; }
			public long MappingId { get; private set; }
			public bool IsExcuse { get; private set; }
		}
		#endregion

		#region Private Members

		/// <summary>
		/// Builds a mapping of Mapping Ids to OriginalWords and TranslationWords for the given Mapping Ids within the given VerseReference.
		/// </summary>
		private ReadOnlyCollection<TranslationWord> GetTranslationWordsForMappings(IWorkState state, IConnector conn, IList<long> listMappingIds, VerseReference verse, int? nMinDocumentPosition, int? nMaxDocumentPosition)
		{
			// Builds Mapping objects for the given ids in three passes (kinds, original words,
			// first primary positions), then reads the translation words in document order. With a
			// verse, only that verse's words are kept; without one, words of the mappings plus the
			// document-position range are returned.
			List<TranslationWord> listWords = new List<TranslationWord>();

            Dictionary<long, Mapping> dictMappings = new Dictionary<long, Mapping>(listMappingIds.Count);
            Dictionary<long, ReverseInterlinearGroupKind> dictGroupKindByMappingId = new Dictionary<long, ReverseInterlinearGroupKind>(listMappingIds.Count);
			Dictionary<long, List<OriginalWord>> dictOriginalWordsByTranslationWordId = new Dictionary<long, List<OriginalWord>>(listMappingIds.Count);
			// Ids are formatted with the invariant culture and inserted literally into the IN
			// clauses of the queries below.
			string strMappingIds = StringUtility.Join(listMappingIds.Select((k) => k.ToString((IFormatProvider)CultureInfo.InvariantCulture)), ",");
			using (IDataReader readerMesh = conn.ExecuteReader("select Id, Type from Mapping where Id in (" + strMappingIds + ")"))
			{
				while (readerMesh.Read())
				{
				    readerMesh.GetValues(out long nId, out int nKind);
				    // Group kinds are gathered first, because each OriginalWord's excuse flag
				    // depends on its mapping's kind.
				    dictGroupKindByMappingId[nId] = (ReverseInterlinearGroupKind)nKind;
				}
			}

			using (IDataReader reader = conn.ExecuteReader(@"
				select ow.Id, ow.WordNumberKey, ow.VersePosition, ow.MappingOrder, ow.MappingEntityId, owd.FormKey
				from OriginalWord ow
					inner join OriginalWordData owd on ow.OriginalWordDataEntityId = owd.Id
				where ow.MappingEntityId in (" + strMappingIds + @")
				order by ow.MappingOrder;"))
			{
				while (reader.Read())
				{
				    if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<TranslationWord>(); }

					long nOriginalWordId = reader.GetInt64(0);
					byte[] baWordNumber = reader.GetValue<byte[]>(1);
					int? nVersePosition = reader.GetValue<int?>(2);
					int nMappingOrder = reader.GetInt32(3);
					long nMappingId = reader.GetInt64(4);
					OriginalWordData data = new OriginalWordData(reader.GetString(5));
                    ReverseInterlinearGroupKind groupKindOnThisLine = dictGroupKindByMappingId[nMappingId];
					// An original word counts as an excuse only when its mapping is Excuse-kind
					// and it has no word number.
					OriginalWord ow = new OriginalWord(nOriginalWordId, baWordNumber, nVersePosition, nMappingOrder, data, nMappingId, groupKindOnThisLine == ReverseInterlinearGroupKind.Excuse && baWordNumber == null);

					// The dictionary is keyed by nMappingId; rows arrive ordered by MappingOrder,
					// so each mapping's list keeps that order.
					var listOriginalWords = dictOriginalWordsByTranslationWordId.GetOrAddValue(nMappingId, () => new List<OriginalWord>());
					listOriginalWords.Add(ow);
				}
			}

			// Only mappings that have at least one primary translation word get a Mapping object;
			// its first primary position is the lowest such position.
			using (IDataReader readerMappings = conn.ExecuteReader(@"
				select MappingEntityId, min(DocumentPosition) from TranslationWord where MappingEntityId in (" + strMappingIds + ") and IsPrimary = 1 Group by MappingEntityId"))
			{
				while (readerMappings.Read())
				{
				    readerMappings.GetValues(out long nMappingId, out long nFirstPrimaryDocumentPosition);
				    Mapping mappingNew = new Mapping(nMappingId, dictGroupKindByMappingId[nMappingId], (int)nFirstPrimaryDocumentPosition, dictOriginalWordsByTranslationWordId[nMappingId]);
				    dictMappings[nMappingId] = mappingNew;
				}
			}

			// If a verse reference argument is supplied, that reference's translation words
			// are shown. Otherwise, these are document positions are used as the window onto the data. If a verse
			// reference is supplied all of the document positions in the verse are used.
			string strWhere = "";
		    if (verse != null)
		    {
		        // In verse mode, the verse's own words are selected, plus the words of the listed
		        // mappings when the verse spans verses.
		        strWhere = "where tw.VerseReferenceEntityId = " + verse.Id + " ";
		        if (verse.SpansVerses)
		        {
		            strWhere += "or tw.MappingEntityId in (" + strMappingIds + ")" + " ";
		        }
		    }
		    else
		    {
		        // Without a verse, every word of the listed mappings is selected, plus every word
		        // between the given positions, mapped or not.
		        strWhere = "where tw.MappingEntityId in (" + strMappingIds + ") ";
		        if (nMinDocumentPosition.HasValue && nMaxDocumentPosition.HasValue)
		        {
		            strWhere += StringUtility.FormatInvariant("or tw.DocumentPosition between {0} and {1} ", nMinDocumentPosition, nMaxDocumentPosition);
		        }
		    }

		    string strExtraSelectFields = "";
		    // The offset column is requested only when the volume supports it; column index 10 is
		    // read under the same condition.
		    if (SupportsWordNumberQueries)
		    {
		        strExtraSelectFields = ", tw.AbsoluteCharacterOffset";
		    }

            using (IDataReader reader = conn.ExecuteReader(@"
				select tw.WordKey, tw.WordRichText, tw.DocumentPosition, tw.MappingOrder, tw.IsPrimary, tw.MappingEntityId,
					tw.IsExcuse, tw.VerseReferenceEntityId, vr.Reference, vr.SpansVerses" + strExtraSelectFields + @" from TranslationWord tw inner join VerseReference vr on vr.Id = tw.VerseReferenceEntityId " + strWhere + "order by tw.DocumentPosition"))
			{
				while (reader.Read())
				{
				    if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<TranslationWord>(); }

                    string strWord = reader.GetString(0);
                    string strWordRichText = reader.GetValue<string>(1);
				    int nDocumentPosition = reader.GetInt32(2);
				    int nMappingOrder = reader.GetInt32(3);
				    bool bIsPrimary = reader.GetBoolean(4);
				    long? nMappingId = reader.GetValue<long?>(5);
				    bool bIsExcuse = reader.GetBoolean(6);
				    VerseReference ver = new VerseReference(reader.GetInt64(7), reader.GetValue<byte[]>(8), reader.GetBoolean(9));
                    int nAbsoluteCharacterPosition = -1;

                    if (SupportsWordNumberQueries)
                    {
                        nAbsoluteCharacterPosition = reader.GetInt32(10);
                    }

				    // In verse mode, rows that belong to another verse id are dropped here after
				    // being read.
				    if (verse == null || ver.Id == verse.Id)
				    {
				        // A null MappingEntityId yields a word with no mapping, which AlignText
				        // treats as loose text.
				        Mapping mapping = nMappingId.HasValue ? dictMappings[nMappingId.Value] : null;
				        TranslationWord tw = new TranslationWord(strWord, strWordRichText, nDocumentPosition, nMappingOrder, bIsPrimary, bIsExcuse, mapping, ver, nAbsoluteCharacterPosition);
				        listWords.Add(tw);
				    }
				}
			}

            return listWords.AsReadOnly();
		}

		/// <summary>
		/// Returns null when the reference has no row; otherwise the record keeps the caller's
		/// serialized bytes.
		/// </summary>
		private static VerseReference LoadVerseReference(IConnector conn, DataTypeReference reference)
		{
			byte[] abReference = reference.SaveToBytes();
		    using (IDataReader reader = conn.ExecuteReader(c_strSqlGetVerseReference, "Reference", abReference))
		    {
		        if (reader.Read())
		        {
		            return new VerseReference(reader.GetInt64(0), abReference, reader.GetBoolean(1));
		        }
		    }
		    return null;
		}

		/// <summary>
		/// For every translation word sharing the word's stem, returns its verse and the word
		/// numbers of its mapping. The inner query runs on the same connection while the outer
		/// reader is open, and the whole result is read into a list before the connector is
		/// released.
		/// </summary>
		private IEnumerable<IntermediateOriginalWordResult> GetOriginalWordsForTranslation(string strTranslationWord)
		{
			string strTranslationWordStemmed = StemWord(strTranslationWord);

			using (IConnector conn = CreateTextAlignConnector())
			{
			    using (Scope scope = conn.OpenConnection())
			    {
			        using (IDataReader readerMesh = conn.ExecuteReader(c_strSqlGetTranslationWordForStem, "Stem", strTranslationWordStemmed))
			        {
			            return readerMesh.ReadToEnd(reader => new IntermediateOriginalWordResult
			                {
			                    Reference = m_info.DataType.LoadReference(reader.GetValue<byte[]>(1)),
                                OriginalWords = conn.ExecuteReader(c_strSqlGetWordNumberForMapping, "MappingId", reader.GetValue<long>(0))
                                        .DisposeAfter(r => r.ReadToEnd((d) => d.GetValue<byte[]>(0)))
			                });
			        }
			    }
			}
		}
        
		/// <summary>
		/// Returns the reference corresponding to the given document position.
		/// </summary>
		public DataTypeReference GetReferenceForDocumentPosition(int nDocumentPosition)
		{
			using (IConnector conn = CreateTextAlignConnector())
			{
			    using (Scope scope = conn.OpenConnection())
			    {
			        using (IDataReader reader = conn.ExecuteReader(c_strSqlGetReferenceForDocumentPosition, "DocumentPosition", nDocumentPosition))
			        {
			            if (!reader.Read())
			            {
			                return null;
			            }
			            return m_info.DataType.LoadReference(reader.GetValue<byte[]>(0));
			        }
			    }
			}
        }

	    /// <summary>
	    /// Returns the {@link WordNumberReference}s of words that intersect the 
	    /// specified text range.
	    /// </summary>
	    public ReadOnlyCollection<WordNumberReference> GetWordNumbersIntersectingTextRange(ResourceTextRange tr)
	    {
	        Verify.IsTrue(this.SupportsWordNumberQueries);
	        var wordNumbers = new HashSet<WordNumberReference>();
	        using (IConnector conn = CreateTextAlignConnector())
	        {
                using (conn.OpenConnection())
                {
                    using (IDataReader result = conn.ExecuteReader(c_strSqlGetWordNumbersIntersectingTextRange,
                        "IndexedOffset", tr.IndexedOffset, "IndexedLength", tr.IndexedLength))
                    {
                        while (result.Read())
                        {
                            byte[] abWordNumber = result.GetValue<byte[]>(0);
                            if (abWordNumber != null)
                            {
                                wordNumbers.Add((WordNumberReference) CommonDataTypes.WordNumber.LoadReference(abWordNumber));
                            }
                        }
                    }
                }
	        }
	        return wordNumbers.ToReadOnlyCollection();
	    }

        /// <summary>
        /// Returns a series of {@link ResourceTextRange}s that have
        /// the specified {@link WordNumberReference}. In sorted order
        /// according to position.
        /// </summary>
        public ReadOnlyCollection<ResourceTextRange> GetTextRangesForWordNumber(Resource associatedResource, DataTypeReference wordNumber)
        {
            Verify.IsTrue(wordNumber.DataType.Name == "wn");
            Verify.IsTrue(this.SupportsWordNumberQueries);
            var trs = new List<ResourceTextRange>();
            using (IConnector conn = CreateTextAlignConnector())
            {
                using (conn.OpenConnection())
                {
                    using (IDataReader result = conn.ExecuteReader(c_strSqlGetTextRangesForWordNumber,
                        "WordNumber", wordNumber.SaveToBytes()))
                    {
                        while (result.Read())
                        {
                            int nAbsoluteCharacterOffset = result.GetValue<int>(0);
                            int nLength = (int) result.GetValue<long>(1);
                            if (nAbsoluteCharacterOffset >= 0)
                            {
                                var tr = associatedResource.CreateTextRangeFromIndexedOffset(nAbsoluteCharacterOffset, nLength);
                                trs.Add(tr);
                            }
                        }
                    }
                }
            }
            return trs.ToReadOnlyCollection();
        }

        /// <summary>
        /// Returns a series of {@link ResourceTextRange}s that have
        /// the given word numbers. Returns a list of lists. Each given word number
        /// has its own list of ranges. Ranges are sorted in order by position.
        /// </summary>
        public ReadOnlyCollection<ReadOnlyCollection<ResourceTextRange>> GetTextRangesForWordNumbers(Resource associatedResource, IEnumerable<DataTypeReference> wordNumbers)
        {
            foreach (DataTypeReference wordNumber in wordNumbers)
            {
                Verify.IsTrue(wordNumber.DataType.Name == "wn");
            }

            Verify.IsTrue(this.SupportsWordNumberQueries);
            // Each key is formatted as an SQL blob literal and spliced into the IN list in place
            // of @WordNumbers.
            string strWordNumberKeys = StringUtility.Join(wordNumbers.Select(wn => SQLiteUtility.FormatBytesForString(wn.SaveToBytes())), ",");

            var dict = new Dictionary<DataTypeReference, List<ResourceTextRange>>();
            foreach (var wordNumber in wordNumbers)
            {
                dict[wordNumber] = new List<ResourceTextRange>();
            }

            using (IConnector conn = CreateTextAlignConnector())
            {
                using (conn.OpenConnection())
                {
                    using (IDataReader result = conn.ExecuteReader(c_strSqlGetTextRangesForWordNumbers.Replace(
                        "@WordNumbers", strWordNumberKeys)))
                    {
                        while (result.Read())
                        {
                            byte[] abWordNumberKey = result.GetValue<byte[]>(0);
                            int nAbsoluteCharacterOffset = result.GetValue<int>(1);
                            int nLength = (int) result.GetValue<long>(2);
                            if (nAbsoluteCharacterOffset >= 0)
                            {
                                DataTypeReference wordNumber = CommonDataTypes.WordNumber.LoadReference(abWordNumberKey);
                                ResourceTextRange tr = associatedResource.CreateTextRangeFromIndexedOffset(nAbsoluteCharacterOffset, nLength);
                                // The lookup needs the loaded reference to equal the caller's
                                // reference under dictionary equality, or the key is not found.
                                dict[wordNumber].Add(tr);
                            }
                        }
                    }
                }
            }
            var trsList = new List<ReadOnlyCollection<ResourceTextRange>>();
            foreach (var wordNumber in wordNumbers)
            {
                trsList.Add(dict[wordNumber].ToReadOnlyCollection());
            }
            return trsList.ToReadOnlyCollection();
        }

        /// <summary>Returns the first <see cref="ResourcePosition"/> of a 
        /// series of {@link WordNumberReference}s.</summary>
        public ResourcePosition GetFirstPositionForWordNumbers(Resource associatedResource, IEnumerable<DataTypeReference> wordNumbers)
        {
            foreach (DataTypeReference wordNumber in wordNumbers)
            {
                Verify.IsTrue(wordNumber.DataType.Name == "wn");
            }
            Verify.IsTrue(this.SupportsWordNumberQueries);
            string strWordNumberKeys = StringUtility.Join(wordNumbers.Select(wn => SQLiteUtility.FormatBytesForString(wn.SaveToBytes())), ",");
            using (IConnector conn = CreateTextAlignConnector())
            {
                using (Scope scope = conn.OpenConnection())
                {
                    using (IDataReader result = conn.ExecuteReader(c_strSqlGetFirstPositionForWordNumbers.Replace(
                        "@WordNumbers", strWordNumberKeys)))
                    {
                        if (result.Read())
                        {
                            int nAbsoluteCharacterOffset = result.GetValue<int>(0);
                            return associatedResource.CreatePositionFromIndexedOffset(nAbsoluteCharacterOffset);
                        }
                    }
                }
            }
            return null;
        }

		/// <summary>
		/// Turns translation words in document order into display columns. Mapped words become
		/// containers with a translation line and either the mapping's original line or a reference
		/// to it. Loose words are merged into neighbours, and verse changes insert label columns. A
		/// final pass points every cell reference at its mapping's original line.
		/// </summary>
		private ReadOnlyCollection<TextAlignmentColumnBase> AlignText(IWorkState state, ReadOnlyCollection<TranslationWord> collTranslationWords, long? nSelectedMappingId, int? nSelectedWordDocumentPosition)
		{
			// Opening punctuation from unmapped words collects here until the next mapped,
			// non-excuse word. For example, "(" followed by "God" yields "(God".
			string strExcuseLeadIn = "";
			// Despite the key name, the value stored is the character length of the longest idiom
			// text seen so far for each mapping.
			Dictionary<long, int> dictLongestIdiomDocumentPositionByMappingId = new Dictionary<long, int>();
			Dictionary<long, List<TextAlignmentContainer>> dictIdiomLinesByMappingId = new Dictionary<long, List<TextAlignmentContainer>>();
			Dictionary<long, TextAlignmentOriginalLineBase> dictOriginalLinesByMappingId = new Dictionary<long, TextAlignmentOriginalLineBase>();
			Dictionary<long, List<TextAlignmentCellReferenceBase>> dictCellReferencesByMappingId = new Dictionary<long, List<TextAlignmentCellReferenceBase>>();
			List<TextAlignmentColumnBase> listContainers = new List<TextAlignmentColumnBase>();

            // Bail out if canceled.
            if (state.Canceled || collTranslationWords.Count == 0) { return ListUtility.CreateReadOnlyCollection<TextAlignmentColumnBase>(); }

		    // Original-word display data is loaded once per distinct mapping instead of once per
		    // translation word.
		    var dictOriginalWordsByWordNumber = LoadOriginalWords(collTranslationWords.Where(tw => tw.Mapping != null).DistinctBy(tw => tw.Mapping.Id).Select(tw => tw.Mapping).SelectMany(m => m.OriginalWords));

            // The translation words are ordered by document position so they can be iterated through in order without any regard to view.
            DataTypeReference refLastVerse = null;
			for (int i = 0; i < collTranslationWords.Count; i++)
			{
                if (state.Canceled) { return ListUtility.CreateReadOnlyCollection<TextAlignmentColumnBase>(); }
				TranslationWord tw = collTranslationWords[i];
				// no mapping means that the translation word is the last one in the verse and
				// all its data will stick with the second-to-last container.
				if (tw.Mapping == null)
				{
					// These word cannot be grouped with translation words because
					// of strange layout issues.
                    if (tw.Word.All(c => s_setOpeningPunctuation.Contains(c)))
					{
                        // Only a word made entirely of opening punctuation is held back this way;
                        // all other loose words attach to what precedes them.
                        strExcuseLeadIn += tw.Word;
					}
					else
					{
						// A loose word is appended to the previous container's translation word.
						// If that container holds another kind of line, the word gets its own
						// container. If there is no previous container, or the last column is a
						// verse label, the word is not added.
						if (listContainers.Count > 0 && listContainers[listContainers.Count - 1] is TextAlignmentContainer)
						{
							TextAlignmentContainer containerPrev = (TextAlignmentContainer)listContainers[listContainers.Count - 1];
							TextAlignmentTranslationWord twordPrev = containerPrev.TranslationLine as TextAlignmentTranslationWord;
							if (twordPrev != null)
							{
								containerPrev.TranslationLine = twordPrev.AppendText(tw.Word, tw.WordRichText, tw.AbsoluteCharacterOffset, tw.Word.Length);
							}
							else
							{
								listContainers.Add(new TextAlignmentContainer
								{
									TranslationLine = new TextAlignmentTranslationWord(tw.Word, tw.WordRichText, false, tw.AbsoluteCharacterOffset, tw.Word.Length),
									FirstDocumentPosition = tw.DocumentPosition,
									IsInSelectedGroup = (nSelectedWordDocumentPosition == tw.DocumentPosition) && nSelectedWordDocumentPosition != null,
								});
							}
						}
					}
					continue;
				}

				// Create the interlinear like container. Not every row will have a real TextAlignmentOriginalLine.
				DataTypeReference refThisVerse = m_info.DataType.LoadReference(tw.Reference.Reference);
				// No label is added before the first verse; each later verse change adds a label
				// rendered relative to the previous verse.
				if (refThisVerse != refLastVerse)
				{
					if (refLastVerse != null)
					{
						string strReferenceLabel = DataTypeUtility.RenderCurrentCulture(refThisVerse, DataTypeRenderStyle.ChapterAndVerse, refLastVerse);
						listContainers.Add(new TextAlignmentReferenceIndicatorColumn()
						{
							ReferenceLabel = strReferenceLabel,
							Reference = refThisVerse
						});
					}
					refLastVerse = refThisVerse;
				}

				TextAlignmentContainer container = new TextAlignmentContainer
				{
					FirstDocumentPosition = tw.DocumentPosition,
					IsPrimary = tw.IsPrimary,
				};

				// Every container of the selected mapping is marked. Only the container of the
				// selected word gets index 0, which a merged idiom may later move.
				if (tw.Mapping.Id == nSelectedMappingId)
				{
					container.IsInSelectedGroup = true;
					if (tw.DocumentPosition == nSelectedWordDocumentPosition)
					{
						container.SelectedWordIndex = 0;
					}
				}

				// Set the TranslationLine class.
				if (tw.IsExcuse)
				{
					container.TranslationLine = new TextAlignmentTranslationLineExcuse();
				}
				else
				{
					bool bIsIdiom = tw.IsIdiom;
					// A later word of an idiom directly after an idiom container is merged into it
					// with a space. For example, appending "bucket" to "kick the" (8 characters)
					// puts the selected index at 9.
					if (bIsIdiom && tw.MappingOrder > 0 && listContainers.Count > 0 && listContainers[listContainers.Count - 1] is TextAlignmentContainer &&
						((TextAlignmentContainer)listContainers[listContainers.Count - 1]).TranslationLine is TextAlignmentTranslationWord &&
						((TextAlignmentTranslationWord)((TextAlignmentContainer)listContainers[listContainers.Count - 1]).TranslationLine).IsIdiom)
					{
						TextAlignmentContainer containerPrev = (TextAlignmentContainer)listContainers[listContainers.Count - 1];
						// Since this is likely a wrap, we want to keep around some of the special status of the previous container we've eaten.
						containerPrev.IsInSelectedGroup = containerPrev.IsInSelectedGroup || container.IsInSelectedGroup;
						containerPrev.IsPrimary = containerPrev.IsPrimary || container.IsPrimary;

						TextAlignmentTranslationWord twPrevious = (TextAlignmentTranslationWord)containerPrev.TranslationLine;
						if (tw.DocumentPosition == nSelectedWordDocumentPosition)
						{
							containerPrev.SelectedWordIndex = twPrevious.Value.Length + 1; // +1's for the space.
						}

						containerPrev.TranslationLine = twPrevious.AppendText(" " + tw.Word, tw.WordRichText != null ? ("<Run Text=\" \" />" + tw.WordRichText) : null, tw.AbsoluteCharacterOffset, tw.Word.Length);
						continue;
					}

					string strWord = tw.Word;
					string strWordRichText = tw.WordRichText;
					// Lead-in punctuation is prefixed to both plain and rich text; the rich form
					// wraps it in its own Run element.
					if (strExcuseLeadIn.Length > 0)
					{
						strWord = strExcuseLeadIn + strWord;
						if (strWordRichText != null)
						{
							strWordRichText = "<Run Text=\"" + strExcuseLeadIn + "\" />" + strWordRichText;
						}
					}

					container.TranslationLine = new TextAlignmentTranslationWord(strWord, strWordRichText, bIsIdiom, tw.AbsoluteCharacterOffset, tw.Word.Length);

					// The lead-in is cleared only after being used by a non-excuse word, so an
					// excuse word lets it carry over.
					strExcuseLeadIn = "";
				}

				// Among an idiom's containers, the one with the longest text gets the original
				// line, with ties going to the later one because of >=. Earlier containers are
				// repointed to it with After references, while shorter later ones get Before
				// references to the current holder.
				if (tw.IsIdiom)
				{
					long nMappingId = tw.Mapping.Id;
					// For a new mapping this defaults to 0, so the first container of every idiom
					// always takes the original line.
					int nLongestIdiomDocumentPosition = dictLongestIdiomDocumentPositionByMappingId.GetValueOrDefault(nMappingId);

					// Determine which translation word (and therefor which container) has the original line attached to it.
					string strValue = ((TextAlignmentTranslationWord)container.TranslationLine).Value;
					int nIdiomLength = strValue.Length;
					List<TextAlignmentContainer> listContainersForMappingId = dictIdiomLinesByMappingId.GetOrAddValue(nMappingId);
					if (nIdiomLength >= nLongestIdiomDocumentPosition)
					{
						// This one is the longest, so it gets the original line.
						SetOriginalWords(container, tw.Mapping.OriginalWords, dictOriginalLinesByMappingId, dictOriginalWordsByWordNumber);

						dictLongestIdiomDocumentPositionByMappingId[nMappingId] = nIdiomLength;

						// And all the other lines get a reference to it.
						listContainersForMappingId.ForEach(c => c.OriginalLine = new TextAlignmentCellReference()
						{
							Direction = TextAlignmentCellReferenceDirection.After,
							VersePosition = tw.Mapping.OriginalWords.First().VersePosition.GetValueOrDefault() + 1,
							Referent = container.OriginalLine
						});
					}
					else
					{
                        container.OriginalLine = new TextAlignmentCellReference()
                        {
                            Direction = TextAlignmentCellReferenceDirection.Before,
                            VersePosition = tw.Mapping.OriginalWords.First().VersePosition.GetValueOrDefault() + 1,
                            Referent = dictOriginalLinesByMappingId[nMappingId]
                        };
					}

					if (!listContainersForMappingId.Contains(container))
					{
						listContainersForMappingId.Add(container);
					}
				}
				else
				{
					// The first primary word of a mapping, and every word of an Excuse mapping,
					// carries the original words. Other words get a reference toward the first
					// primary word.
					if ((tw.IsPrimary && tw.DocumentPosition == tw.Mapping.FirstPrimaryDocumentPosition) || ReverseInterlinearGroupKind.Excuse == tw.Mapping.Type)
					{
						SetOriginalWords(container, tw.Mapping.OriginalWords, dictOriginalLinesByMappingId, dictOriginalWordsByWordNumber);
					}
					else
					{
                        // A positive distance means the original words lie after this word. For
                        // example, first primary at 12 and this word at 10 gives 2, so the
                        // direction is After and the word is not adjacent.
                        int nPositionDistance = tw.Mapping.FirstPrimaryDocumentPosition - tw.DocumentPosition;
                        TextAlignmentCellReferenceDirection direction = (nPositionDistance > 0) ? TextAlignmentCellReferenceDirection.After : TextAlignmentCellReferenceDirection.Before;
						TextAlignmentCellReferenceBase celref;
                        if (Math.Abs(nPositionDistance) == 1)
                        {
                            celref = new TextAlignmentAdjacentCellReference()
                            {
                                Direction = direction
                            };
                        }
                        else
                        {
                            // For non-adjacent words, the nearest mapped word in that direction is
                            // checked. If it belongs to the same mapping, only unmapped words lie
                            // between, and an adjacent reference is used; otherwise a reference
                            // carrying the verse position is made.
                            bool bOriginalWordsCloseBy = false;
                            if (direction == TextAlignmentCellReferenceDirection.After)
                            {
                                for (int k = i + 1; k < collTranslationWords.Count; k++)
                                {
                                    var twTest = collTranslationWords[k];
                                    if (twTest.Mapping != null)
                                    {
                                        bOriginalWordsCloseBy = twTest.Mapping.Id == tw.Mapping.Id;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                Verify.IsTrue(direction == TextAlignmentCellReferenceDirection.Before);
                                for (int k = i - 1; k >= 0; k--)
                                {
                                    var twTest = collTranslationWords[k];
                                    if (twTest.Mapping != null)
                                    {
                                        bOriginalWordsCloseBy = twTest.Mapping.Id == tw.Mapping.Id;
                                        break;
                                    }
                                }
                            }

                            if (!bOriginalWordsCloseBy)
                            {
                                celref = new TextAlignmentCellReference()
                                {
                                    Direction = direction,
                                    VersePosition = tw.Mapping.OriginalWords.First().VersePosition.GetValueOrDefault() + 1
                                };
                            }
                            else
                            {
                                celref = new TextAlignmentAdjacentCellReference()
                                {
                                    Direction = direction,
                                };
                            }
                        }
						// References are collected per mapping so the final pass can set their
						// referents once every original line exists.
						dictCellReferencesByMappingId.GetOrAddValue(tw.Mapping.Id).Add(celref);
						container.OriginalLine = celref;
					}
				}

				listContainers.Add(container);
			}

			// Update all cell refs to point to the actual original line.
			foreach (KeyValuePair<long, List<TextAlignmentCellReferenceBase>> kvpMapping in dictCellReferencesByMappingId)
			{
				long nMappingEntityId = kvpMapping.Key;
				TextAlignmentOriginalLineBase origLine;
				// When no container in this output received the mapping's original line, the line
				// is built directly from the mapping's original words.
				if (!dictOriginalLinesByMappingId.TryGetValue(nMappingEntityId, out origLine))
				{
					// Boil the original words down to something simpler to iterate over.
					Mapping mapping = collTranslationWords.First(tw => tw.Mapping != null && tw.Mapping.Id == nMappingEntityId).Mapping;

					origLine = ToOriginalWords(mapping.OriginalWords, dictOriginalWordsByWordNumber);
				}

				foreach (TextAlignmentCellReferenceBase cref in kvpMapping.Value)
				{
					cref.Referent = origLine;
				}
			}

			return listContainers.AsReadOnly();
		}

		/// <summary>
		/// Load original word data for the specific wordnumbers references in seqOriginalWords.
		/// </summary>
		private Dictionary<long, TextAlignmentOriginalWord> LoadOriginalWords(IEnumerable<OriginalWord> seqWords)
		{
			// This maps the original word id to the data.
			Dictionary<long, TextAlignmentOriginalWord> dictOriginalWords = new Dictionary<long, TextAlignmentOriginalWord>();

			// Gather together all the results mapped first to word, then uniquely by wordnumber
			// This allows us to only query the database once per wordnumber instead of once per 
			// word from the database or once per wordnumber per word.
            var dictOriginalWordsByWordNumber = new Dictionary<string, List<TextAlignmentOriginalWord>>();
            DataType dtWordNumber = CommonDataTypes.WordNumber;
            foreach (var ow in seqWords.Where(ow => ow.WordNumber != null))
            {
			    long nId = ow.Id;

			    // Collections start empty and are rebuilt on each appended value. VersePosition is
			    // the stored position plus one, with null read as 0.
			    TextAlignmentOriginalWord originalWord = new TextAlignmentOriginalWord
			    {
			        Form = ow.Data.Form,
			        Suffix = m_bContainsSuffixData ? "" : c_strDefaultSuffix,
			        VersePosition = ow.VersePosition.GetValueOrDefault() + 1,
			        WordNumber = (WordNumberReference)dtWordNumber.LoadReference(ow.WordNumber),
			        MorphCodes = ListUtility.CreateReadOnlyCollection<MorphReference>(),
			        Lemmas = ListUtility.CreateReadOnlyCollection<LemmaReference>(),
			        Roots = ListUtility.CreateReadOnlyCollection<RootReference>(),
			        StrongsNumbers = ListUtility.CreateReadOnlyCollection<DataTypeReference>(),
			        LouwNidaReferences = ListUtility.CreateReadOnlyCollection<DataTypeReference>(),
			    };

			    // Records are grouped under a string form of the word-number bytes, which becomes
			    // the key set passed to ReadWordNumberProperties.
			    dictOriginalWordsByWordNumber.GetOrAddValue(ByteUtility.ToString(ow.WordNumber)).Add(originalWord);
			    dictOriginalWords[nId] = originalWord;
			}

			using (IConnector conn = CreateWordNumberConnector())
			{
			    // Load data from the wordnumber files for the unique wordnumbers.
			    using (conn.OpenConnection())
			    {
			        Dictionary<long, Action<byte[], IEnumerable<TextAlignmentOriginalWord>>> dictLoadData = new Dictionary<long, Action<byte[], IEnumerable<TextAlignmentOriginalWord>>>();
			        // Registers one loader per property kind id. Suffix sets the suffix text; the
			        // other kinds load a reference with their data type and append it by name, and
			        // names not listed in the switch are loaded but not stored.
			        ReverseInterlinearUtility.ReadPropertyInfo(conn, (nId, strName, strDataTypeName) =>
			            {
			                if (strName == "Suffix")
			                {
			                    dictLoadData.Add(nId, (aby, seqOriginalWords) =>
			                        {
			                            string strSuffix = aby.GetStringFromLengthPrefixedBytes();
			                            foreach (var originalWord in seqOriginalWords)
			                            {
			                                originalWord.Suffix = strSuffix;
			                            }
			                        });
			                    return;
			                }

			                DataType dt = DataTypeManager.Instance.DataTypes[strDataTypeName];
			                dictLoadData.Add(nId, (aby, seqOriginalWords) =>
			                {
			                    DataTypeReference dataTypeReference = dt.LoadReference(aby);
			                    foreach (var originalWord in seqOriginalWords)
			                    {
                                    switch(strName)
                                    {
                                        case "Morph":
                                            originalWord.MorphCodes = originalWord.MorphCodes.Append((MorphReference)dataTypeReference).ToList().AsReadOnly();
                                            break;
                                        case ReverseInterlinearResourceCore.c_strPropertyKindLemma:
                                            originalWord.Lemmas = originalWord.Lemmas.Append((LemmaReference)dataTypeReference).ToList().AsReadOnly();
                                            break;
                                        case "Root":
                                            originalWord.Roots = originalWord.Roots.Append((RootReference)dataTypeReference).ToList().AsReadOnly();
                                            break;
                                        case "Strongs":
                                            originalWord.StrongsNumbers = originalWord.StrongsNumbers.Append(dataTypeReference).ToList().AsReadOnly();
                                            break;
                                        case "LouwNida":
                                            originalWord.LouwNidaReferences = originalWord.LouwNidaReferences.Append(dataTypeReference).ToList().AsReadOnly();
                                            break;
                                    }
                                }
                            });
                        });
			        // Each returned property row is routed to its kind's loader and applied to
			        // every record with that word number.
			        ReverseInterlinearUtility.ReadWordNumberProperties(conn, dictOriginalWordsByWordNumber.Keys, (strWordNumber, nPropertyId, abyData) =>
			            {
			                dictLoadData[nPropertyId](abyData, dictOriginalWordsByWordNumber[strWordNumber]);
			            });
			    }
			    return dictOriginalWords;
			}
		}

		/// <summary>
		/// One original word gives the excuse marker when it is an excuse, otherwise its loaded
		/// record. Several words give a series ordered by MappingOrder, and none may be an excuse.
		/// An empty collection fails the Verify.
		/// </summary>
		private static TextAlignmentOriginalLineBase ToOriginalWords(ICollection<OriginalWord> listOriginalWords, IDictionary<long, TextAlignmentOriginalWord> dictOriginalWords)
		{
			TextAlignmentOriginalLineBase originalLine;
		    if (listOriginalWords.Count == 1)
		    {
		        var ow = listOriginalWords.Single();
		        originalLine = ow.IsExcuse ? (TextAlignmentOriginalLineBase) new TextAlignmentOriginalLineExcuse() : dictOriginalWords[ow.Id];
		    }
		    else
		    {
		        Verify.IsTrue(listOriginalWords.Count > 1);
		        Verify.IsTrue(listOriginalWords.All(w => !w.IsExcuse));
		        originalLine = new TextAlignmentOriginalWordSeries
		            {
		                Words = listOriginalWords.OrderBy(ow => ow.MappingOrder).Select(ow => dictOriginalWords[ow.Id]).ToList().AsReadOnly()
		            };
		    }
		    return originalLine;
		}

		/// <summary>
		/// Excuse lines are not recorded per mapping, so the final pass in AlignText rebuilds the
		/// line for any reference to such a mapping.
		/// </summary>
		private static void SetOriginalWords(TextAlignmentContainer container, ICollection<OriginalWord> listOriginalWords, IDictionary<long, TextAlignmentOriginalLineBase> dictOriginalLines, IDictionary<long, TextAlignmentOriginalWord> dictOriginalWords)
		{
			TextAlignmentOriginalLineBase originalLine = ToOriginalWords(listOriginalWords, dictOriginalWords);
            if (!(originalLine is TextAlignmentOriginalLineExcuse))
            {
                dictOriginalLines[listOriginalWords.First().MappingId] = originalLine;
            }
			container.OriginalLine = originalLine;
		}

		/// <summary>
		/// Returns the lemmas of one word number, in property-mapping order, by keeping rows whose
		/// kind id equals the Lemma kind id read in the constructor. The list is empty when the
		/// word number has none.
		/// </summary>
		private ReadOnlyCollection<LemmaReference> WordNumberToLemmas(IConnector conn, byte[] abyWordNumber, LemmaDataType dtLemma)
		{
		    var lemmaReferences = new List<LemmaReference>();
		    using (IDataReader readerResults = conn.ExecuteReader(c_strSqlGetLemmaForWordNumber, "WordNumber", abyWordNumber))
		    {
		        while (readerResults.Read())
		        {
		            if (readerResults.GetValue<long>(0) == m_lemmaKindId)
		            {
		                lemmaReferences.Add((LemmaReference)dtLemma.LoadReference(readerResults.GetValue<byte[]>(1)));
		            }
		        }
		    }
		    return lemmaReferences.AsReadOnly();
        }

		/// <summary>
		/// The translation language is the first language in the resource metadata. Other values
		/// come from the rvi-metadata element of the driver XML. Supersets require exactly one
		/// milestone index, and missing references are optional. All sequences are materialized so
		/// the info holds no deferred queries over the XML.
		/// </summary>
		private ReverseInterlinearResourceInfo LoadResourceInfo()
		{
			IResourceMetadata metadata = GetResourceMetadata();
            LanguageName translationLanguage = metadata.Languages[0];

			XElement xel;
			using (XmlReader reader = GetDriverSpecificXml())
			{
				xel = XDocument.Load(reader).Element("rvi-metadata");
			}

		    IEnumerable<LanguageName> lstOriginalLanguages =
		        xel.Element("original-languages").Elements("original-language").Select(e => new LanguageName((string) e.Attribute("value")));

		    string strDataType = (string)xel.Attribute("associated-resource-data-type");
		    DataType dtBible = DataTypeManager.Instance.DataTypes[strDataType];

		    string strAssociatedResourceId = (string)xel.Attribute("associated-resource-id");
		    string strOriginalTextResourceId = (string)xel.Attribute("original-text-resource-id");

			// Load the supersets.
		    IEnumerable<DataTypeReference> lstSupersets = metadata.MilestoneIndexes.Single().Supersets.Select(r => dtBible.LoadReference(r));

			// Load the missing references.
			IEnumerable<DataTypeReference> seqMissingReferences = Enumerable.Empty<DataTypeReference>();
			XElement missingReferencesSection = xel.Element("missing-references");
			if (missingReferencesSection != null)
			{
				seqMissingReferences = missingReferencesSection.Elements("reference").Select((elem) => DataTypeManager.Instance.LoadReference((string)elem.Attribute("value")));
			}

			return new ReverseInterlinearResourceInfo
			{
				AssociatedResourceId = strAssociatedResourceId,
				SourceTextResourceId = strOriginalTextResourceId,
				DataType = dtBible,
				TranslationLanguage = translationLanguage,
				ReferenceSupersets = lstSupersets.ToList().AsReadOnly(),
				MissingReferences = seqMissingReferences.ToList().AsReadOnly(),
				OriginalLanguages = lstOriginalLanguages.ToList().AsReadOnly()
			};
		}
		#endregion

		private static readonly Logger Log = LogManager.GetLogger("ReverseInterlinear");
		/// <summary>
		/// Unmapped words made only of these characters are held back in AlignText and prefixed to
		/// the next mapped word.
		/// </summary>
		private static readonly HashSet<char> s_setOpeningPunctuation = new HashSet<char> { '(', '{', '[', '“', '‘', '¡', '¿' };
        #region Privates

        private readonly ReverseInterlinearResourceInfo m_info;
        private readonly bool m_bContainsSuffixData;
	    private readonly long m_lemmaKindId;
	    private readonly object m_countCacheLock;
		private readonly Dictionary<DataTypeReference, int> m_wordCountCache;

	    /// <summary>
	    /// Both pools are created in the constructor and disposed in Dispose; they are not readonly
	    /// so DisposableUtility.Dispose can clear them by ref.
	    /// </summary>
	    private ObjectPool<IConnector> m_poolWordNumber;
		private ObjectPool<IConnector> m_poolTextAlign;

        #endregion
	}
}
