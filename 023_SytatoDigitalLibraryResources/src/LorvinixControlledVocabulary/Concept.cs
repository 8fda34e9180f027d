/*
 * Loads one vocabulary concept from the database into an immutable object. The constructor runs a
 * fixed series of queries and stores each result in a readonly field, so every property returns
 * data read during construction and never queries again. Most queries are keyed by the concept's
 * record Id. The semantic data Id is looked up first for the base class and is reused for the
 * related-concept and related-Bk queries. Terms are picked by the culture's language, with the
 * metadata's fallback language used when needed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary
{
	[ObjectiveCVisible]
	public sealed class Concept : SemanticDataObject
	{
		internal Concept(IConnector conn, long nRecordId, LorvinixControlledVocabularyResourceMetadata metadata)
			: this(conn, nRecordId, metadata, Globalization.Culture.Current)
		{
		}

		/// <summary>
		/// The base call runs before the body, so it already queries through conn. Every list below
		/// is read from a reader with columns mapped by position, so any change to a SQL select
		/// list must be matched by the index changes here.
		/// </summary>
		internal Concept(IConnector conn, long nRecordId, LorvinixControlledVocabularyResourceMetadata metadata, Globalization.Culture culture)
			: base(conn, conn.ExecuteScalar<long>(c_strSqlGetSemanticDataId, "RecordId", nRecordId), metadata, culture)
		{
			if (conn == null)
				throw new ArgumentNullException("conn");
			if (metadata == null)
				throw new ArgumentNullException("metadata");

			// Nullable because the AutoreferencesId column may be null; in that case
			// m_autoReferences stays null.
			Int64? autoReferencesId;
			using (IDataReader reader = conn.ExecuteReader(c_strSqlGetConceptInfo, "RecordId", nRecordId))
			{
				// The Concepts row for nRecordId must exist; indexes 0 to 7 follow the select list
				// of c_strSqlGetConceptInfo.
				Verify.IsTrue(reader.Read());
				// Type and Subtype are stored as enum member names and parsed back into
				// ConceptKind and ConceptSubkind.
				m_kind = EnumUtility.Parse<ConceptKind>(reader.GetString(0));
				m_subkind = EnumUtility.Parse<ConceptSubkind>(reader.GetString(1));
				m_fBreadth = reader.GetDouble(2);
				m_fContentRank = reader.GetDouble(3);
				m_bIsCompound = reader.GetBoolean(4);
				m_bIsExtrabiblical = reader.GetBoolean(5);
				m_bIsName = reader.GetBoolean(6);
				autoReferencesId = DataReaderUtility.GetValue<Int64?>(reader, 7);
			}

			if (autoReferencesId != null)
				m_autoReferences = new AutoReferences(conn, autoReferencesId.Value);

			// Each list is built by reading every row of its query into a read-only collection,
			// handing the reader to DisposableUtility.DisposeAfter.
			m_listDefinitions = DisposableUtility.DisposeAfter(conn.ExecuteReader(c_strSqlGetDefinitions, "RecordId", nRecordId), rdr => rdr.ReadToEnd(r => new LanguageText(r.GetString(0), r.GetString(1))));

			// Column 0 names a data type, which picks the entry in DataTypeManager's registry that
			// decodes the Reference blob; the blob is read through GetValue<byte[]>, which takes a
			// nullable column.
			m_listKeyReferences = DisposableUtility.DisposeAfter(conn.ExecuteReader(c_strSqlGetKeyReferences, "RecordId", nRecordId), rdr => rdr.ReadToEnd(r => DataTypeManager.Instance.DataTypes[r.GetString(0)].LoadReference(DataReaderUtility.GetValue<byte[]>(r, 1))));

			// Same decoding as the key references, but it matches rows on IncludingConceptId
			// instead of KeyConceptId.
			m_listIncludedReferences = DisposableUtility.DisposeAfter(conn.ExecuteReader(c_strSqlGetIncludedReferences, "RecordId", nRecordId), rdr => rdr.ReadToEnd(r => DataTypeManager.Instance.DataTypes[r.GetString(0)].LoadReference(DataReaderUtility.GetValue<byte[]>(r, 1))));

			m_listResources = DisposableUtility.DisposeAfter(conn.ExecuteReader(c_strSqlGetResources, "RecordId", nRecordId), rdr => rdr.ReadToEnd(r => new DictionaryReference(r.GetString(0), r.GetString(1), r.GetString(2))));

			// Language choice, for example: with "de" supported but no German rows, the fallback
			// language's terms are loaded; with "de" unsupported, the fallback is queried
			// directly. Terms can still end up empty if the fallback language has none.
			string strLanguage = culture.LanguageName.Language;
			if (metadata.SupportedUserLanguages.Contains(strLanguage))
			{
				m_listTerms = DisposableUtility.DisposeAfter(conn.ExecuteReader(c_strSqlGetTermsForLanguage, "RecordId", nRecordId, "UserLanguage", strLanguage), rdr => rdr.ReadToEnd(r => new Term(r.GetString(0), r.GetString(1), r.GetBoolean(2), r.GetBoolean(3))));

				if (m_listTerms.Count == 0)
				{
					m_listTerms = DisposableUtility.DisposeAfter(conn.ExecuteReader(c_strSqlGetTermsForLanguage, "RecordId", nRecordId, "UserLanguage", metadata.FallbackLanguage), rdr => rdr.ReadToEnd(r => new Term(r.GetString(0), r.GetString(1), r.GetBoolean(2), r.GetBoolean(3))));
				}
			}
			else
			{
				m_listTerms = DisposableUtility.DisposeAfter(conn.ExecuteReader(c_strSqlGetTermsForLanguage, "RecordId", nRecordId, "UserLanguage", metadata.FallbackLanguage), rdr => rdr.ReadToEnd(r => new Term(r.GetString(0), r.GetString(1), r.GetBoolean(2), r.GetBoolean(3))));
			}

			// RelatedConcepts and RelatedBk filter on SemanticDataId, so they are passed the
			// semantic data Id, unlike the other per-concept queries.
			long nSemanticDataId = conn.ExecuteScalar<long>(c_strSqlGetSemanticDataId, "RecordId", nRecordId);
			m_listRelatedConcepts = DisposableUtility.DisposeAfter(conn.ExecuteReader(c_strSqlGetRelatedConcepts, "RecordId", nSemanticDataId), rdr => rdr.ReadToEnd(r => r.GetString(0)));

			// Broader and narrower read the same ConceptBreadths table from opposite sides and
			// return the other concept's SemanticDataKey strings, not record Ids.
			m_listBroaderConceptIds = DisposableUtility.DisposeAfter(conn.ExecuteReader(c_strSqlGetBroaderConcepts, "RecordId", nRecordId), rdr => rdr.ReadToEnd(r => r.GetString(0)));

			m_listNarrowerConceptIds = DisposableUtility.DisposeAfter(conn.ExecuteReader(c_strSqlGetNarrowerConcepts, "RecordId", nRecordId), rdr => rdr.ReadToEnd(r => r.GetString(0)));

			m_listSynsets = DisposableUtility.DisposeAfter(conn.ExecuteReader(c_strSqlGetSynsets, "RecordId", nRecordId), rdr => rdr.ReadToEnd(r => new Synset(r.GetString(0), r.GetString(1))));

			m_listRelatedBk = DisposableUtility.DisposeAfter(conn.ExecuteReader(c_strSqlGetRelatedBks, "RecordId", nSemanticDataId), rdr => rdr.ReadToEnd(r => r.GetString(0)));
		}

		public ConceptKind Kind
		{
			get { return m_kind; }
		}

		public ConceptSubkind Subkind
		{
			get { return m_subkind; }
		}

		/// <summary>
		/// Marked Obsolete, so callers get a compiler warning; the value is still loaded from the
		/// Breadth column.
		/// </summary>
		[Obsolete]
		public double Breadth
		{
			get { return m_fBreadth; }
		}

		[Obsolete]
		public double ContentRank
		{
			get { return m_fContentRank; }
		}

		public bool IsName
		{
			get { return m_bIsName; }
		}

		public bool IsCompound
		{
			get { return m_bIsCompound; }
		}

		public bool IsExtrabiblical
		{
			get { return m_bIsExtrabiblical; }
		}

		public ReadOnlyCollection<LanguageText> Definitions
		{
			get { return m_listDefinitions; }
		}

		public ReadOnlyCollection<DataTypeReference> KeyReferences
		{
			get { return m_listKeyReferences; }
		}

		public ReadOnlyCollection<DataTypeReference> IncludedReferences
		{
			get { return m_listIncludedReferences; }
		}

		/// <summary>
		/// Null when the concept's AutoreferencesId column is null.
		/// </summary>
		public AutoReferences AutoReferences
		{
			get { return m_autoReferences; }
		}

		public ReadOnlyCollection<DictionaryReference> Resources
		{
			get { return m_listResources; }
		}

		/// <summary>
		/// Holds terms in one language only: the culture's language or the metadata's fallback
		/// language.
		/// </summary>
		public ReadOnlyCollection<Term> Terms
		{
			get { return m_listTerms; }
		}

		/// <summary>
		/// The texts to search for the concept: its terms (the preferred first, hidden search forms included), each once
		/// regardless of case.
		/// </summary>
		public ReadOnlyCollection<string> GetExpandedQueryTerms()
		{
			// OrderByDescending is a stable sort, so preferred terms come first and keep their
			// stored order. Distinct keeps the first occurrence, so the preferred spelling wins.
			// Example: "Moses" (preferred), "moses", "" gives ["Moses"].
			return Terms
				.OrderByDescending(term => term.IsPreferred)
				.Select(term => term.Text)
				.Where(strText => !string.IsNullOrEmpty(strText))
				.Distinct(StringComparer.OrdinalIgnoreCase)
				.ToList()
				.AsReadOnly();
		}

		public ReadOnlyCollection<string> RelatedConcepts
		{
			get { return m_listRelatedConcepts; }
		}

		public ReadOnlyCollection<string> BroaderConceptIds
		{
			get { return m_listBroaderConceptIds; }
		}

		public ReadOnlyCollection<string> NarrowerConceptIds
		{
			get { return m_listNarrowerConceptIds; }
		}

		public ReadOnlyCollection<string> RelatedBk
		{
			get { return m_listRelatedBk; }
		}

		public ReadOnlyCollection<Synset> Synsets
		{
			get { return m_listSynsets; }
		}

		/// <summary>
		/// The constructor runs this query twice: once for the base call and once for the
		/// semantic-data-keyed queries.
		/// </summary>
		private const string c_strSqlGetSemanticDataId = "select SemanticDataId from Concepts where Id = @RecordId limit 1;";

		/// <summary>
		/// Column order here fixes the reader indexes 0 to 7 used in the constructor.
		/// </summary>
		private const string c_strSqlGetConceptInfo =
			"select Type, Subtype, Breadth, ContentRank, IsCompound, IsExtrabiblical, IsName, AutoreferencesId " +
			"from Concepts where Id = @RecordId limit 1;";

		private const string c_strSqlGetDefinitions =
			"select Language, Text from Definitions where ConceptId = @RecordId;";

		private const string c_strSqlGetKeyReferences =
			"select Datatype, Reference from DataTypeReferences where KeyConceptId = @RecordId;";

		private const string c_strSqlGetIncludedReferences =
			"select Datatype, Reference from DataTypeReferences where IncludingConceptId = @RecordId;";

		private const string c_strSqlGetResources = "select ResourceId, ResourcePosition, Headword from ConceptResources where ConceptId = @RecordId;";

		private const string c_strSqlGetSynsets = "select SynsetNumber, WordNetGloss from Synsets where ConceptId = @RecordId;";

		private const string c_strSqlGetRelatedConcepts =
			"select ConceptKey from RelatedConcepts where SemanticDataId = @RecordId";

		private const string c_strSqlGetBroaderConcepts =
			@"
			select SemanticData.SemanticDataKey from Concepts
				inner join SemanticData on Concepts.SemanticDataId = SemanticData.Id
				inner join ConceptBreadths on ConceptBreadths.BroaderConceptId = Concepts.Id
				where ConceptBreadths.NarrowerConceptId = @RecordId;";

		private const string c_strSqlGetNarrowerConcepts =
			@"
			select SemanticData.SemanticDataKey from Concepts
				inner join SemanticData on Concepts.SemanticDataId = SemanticData.Id
				inner join ConceptBreadths on ConceptBreadths.NarrowerConceptId = Concepts.Id
				where ConceptBreadths.BroaderConceptId = @RecordId;";

		/// <summary>
		/// One language per call; the constructor may run it a second time with the fallback
		/// language.
		/// </summary>
		private const string c_strSqlGetTermsForLanguage =
			@"
			select Language, Text, IsPreferred, IsHidden from Terms where ConceptId = @RecordId and Language = @UserLanguage;";

		private const string c_strSqlGetRelatedBks = "select BkKey from RelatedBk where SemanticDataId = @RecordId;";

		private readonly ConceptKind m_kind;
		private readonly ConceptSubkind m_subkind;
		private readonly double m_fBreadth;
		private readonly double m_fContentRank;
		private readonly bool m_bIsCompound;
		private readonly bool m_bIsExtrabiblical;
		private readonly bool m_bIsName;
		private readonly ReadOnlyCollection<LanguageText> m_listDefinitions;
		private readonly ReadOnlyCollection<DataTypeReference> m_listKeyReferences;
		private readonly ReadOnlyCollection<DataTypeReference> m_listIncludedReferences;
		/// <summary>
		/// May be null; see the AutoReferences property.
		/// </summary>
		private readonly AutoReferences m_autoReferences;
		private readonly ReadOnlyCollection<DictionaryReference> m_listResources;
		private readonly ReadOnlyCollection<Term> m_listTerms;
		private readonly ReadOnlyCollection<string> m_listRelatedConcepts;
		private readonly ReadOnlyCollection<string> m_listBroaderConceptIds;
		private readonly ReadOnlyCollection<string> m_listNarrowerConceptIds;
		private readonly ReadOnlyCollection<Synset> m_listSynsets;
		private readonly ReadOnlyCollection<string> m_listRelatedBk;
	}
}
