/*
 * Answers queries for real-world items (Realia) stored in an encrypted volume's database, turning
 * rows into Thing, Artifact or Measure objects. Create opens the volume and builds the core, and
 * the constructor builds metadata that is given CreateConnector to reach the database. Lookups by
 * key or id first find which specific table holds the item, then GetRealiaBySpecificId builds the
 * object on the same connection. FindRealia picks one of four query paths from the query's text,
 * reference and WantMatchingText settings. It hands id fetching and result building to
 * SemanticDataResourcesUtility and BkResourceCoreUtility, which also receive the SQL formats whose
 * {0} slot holds a reference condition.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

using Sytato.DataTypes;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.DigitalLibrary.Resources.SemanticDataResources;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.Things
{
	internal sealed class ThingsResourceCore : EncryptedVolumeResourceCore
	{
		#region Data Members
		/// <summary>
		/// Resolves a key through Bk and Realia; each left join leaves null in its column when that
		/// table has no row for the item, and limit 1 keeps a single row.
		/// </summary>
		private const string c_strSqlGetSpecificEntityIdByKey = @"
			select Things.Id, Artifacts.Id, Measures.Id from SemanticData
				inner join Bk on Bk.SemanticDataId = SemanticData.Id
				inner join Realia on Realia.BkId = Bk.Id
				left join Things on Things.RealiaId = Realia.Id
				left join Artifacts on Artifacts.RealiaId = Realia.Id
				left join Measures on Measures.RealiaId = Realia.Id
				where SemanticData.SemanticDataKey = @SemanticDataKey
				limit 1;";
		/// <summary>
		/// Same three-column resolution as the key query, but starting from a Realia id, as
		/// returned by the search queries.
		/// </summary>
		private const string c_strSqlGetSpecificEntityIdByEntityId = @"
			select Things.Id, Artifacts.Id, Measures.Id from Realia 
				left join Things on Things.RealiaId = Realia.Id
				left join Artifacts on Artifacts.RealiaId = Realia.Id
				left join Measures on Measures.RealiaId = Realia.Id
				where Realia.Id = @Id
				limit 1;";

		/// <summary>
		/// Counts Realia rows for one key that are named in a reference through NamedBys and
		/// Artifacts or appear through Lemmas; the inner join with or accepts either path, and {0}
		/// is the reference condition.
		/// </summary>
		private const string c_strSqlCountEntitiesInReferenceFormat = @"
			select count(Realia.Id) from DataTypeReferences
				left join NamedBys on DataTypeReferences.NamedById = NamedBys.Id
				left join Artifacts on NamedBys.ArtifactId = Artifacts.Id
				left join Lemmas on DataTypeReferences.LemmaId = Lemmas.Id
				inner join Realia on Artifacts.RealiaId = Realia.Id or Lemmas.RealiaId = Realia.Id
				inner join Bk on Realia.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				where SemanticData.SemanticDataKey = @SemanticDataKey and ({0})";
		private const string c_strSqlGetLimitedEntityIdsInReferenceFormat = @"
			select distinct Realia.Id from DataTypeReferences
				left join NamedBys on DataTypeReferences.NamedById = NamedBys.Id
				left join Artifacts on NamedBys.ArtifactId = Artifacts.Id
				left join Lemmas on DataTypeReferences.LemmaId = Lemmas.Id
				inner join Realia on Artifacts.RealiaId = Realia.Id or Lemmas.RealiaId = Realia.Id
				inner join Bk on Realia.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				where ({0})
				order by SemanticData.Rank desc, SemanticData.SemanticDataKey
				limit @MaxResults";
		/// <summary>
		/// Returns keys rather than ids, in rank order, for items that occur in the references
		/// given in {0}.
		/// </summary>
		private const string c_strSqlGetKeysInReferencesFormat = @"
			select distinct SemanticData.SemanticDataKey from DataTypeReferences
				left join NamedBys on DataTypeReferences.NamedById = NamedBys.Id
				left join Artifacts on NamedBys.ArtifactId = Artifacts.Id
				left join Lemmas on DataTypeReferences.LemmaId = Lemmas.Id
				inner join Realia on Artifacts.RealiaId = Realia.Id or Lemmas.RealiaId = Realia.Id
				inner join Bk on Realia.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				where ({0})
				order by SemanticData.Rank desc, SemanticData.SemanticDataKey";
		/// <summary>
		/// Produces two columns, an item id and one matching text, which is why the
		/// text-plus-reference search passes 1 as its text column count.
		/// </summary>
		private const string c_strSqlGetEntityIdsByNameInReferenceWithMatchingTextFormat = @"
			-- find all ways that a thing could be named/labeled that match the specified text/language
			select * from (
			
				-- find all things named by a name that has a label that contains 'Text'
				select a.RealiaId, nl.Text
				from Artifacts a
					inner join NamedBys nb on a.Id = nb.ArtifactId
					inner join NameLabels nl on nb.NameId = nl.NameId
				where nl.Language = @Language and nl.Text like '%' || @Text || '%'

				union

				-- find all things with a measure with a display string that contains 'Text'
				select m.RealiaId, ds.Plural
				from Measures m
					inner join DisplayString ds on m.Id = ds.MeasureId
				where ds.Language = @Language and ds.Plural like '%' || @Text || '%'

				union

				-- find all things with a semantic data label that contains 'Text'
				select r.Id, l.Text
				from Realia r
					inner join Bk bk on r.BkId = bk.Id
					inner join Labels l on bk.SemanticDataId = l.SemanticDataId
				where l.Language = @Language and l.Text like '%' || @Text || '%'

			) as NamedThings

			-- then filter those things to include only those that are named or described in the specified reference
			-- NOTE: the name used in the reference doesn't have to match the specified text; the thing just has to be named in the reference
			--   and also have a name (possibly a different name) that matches the specified text.
			where
				NamedThings.RealiaId in (
					select r.Id
					from DataTypeReferences
						left join NamedBys nb on DataTypeReferences.NamedById = nb.Id
						left join Artifacts a on nb.ArtifactId = a.Id
						left join Lemmas l on DataTypeReferences.LemmaId = l.Id
						inner join Realia r on a.RealiaId = r.Id or l.RealiaId = r.Id
					where 
						{0}
				)

			-- order by ID so that BkResourceCoreUtility can remove duplicate names for the same thing
			order by NamedThings.RealiaId";
		/// <summary>
		/// A row qualifies when any of the three text columns is non-null. Each left join carries
		/// its own language and substring filter, so a column holds text only where that kind of
		/// name matched.
		/// </summary>
		private const string c_strSqlGetEntityIdsByNameWithMatchingText = @"
			select distinct(Realia.Id), NameLabels.Text as NameText, Labels.Text as LabelText, DisplayString.Plural as DisplayStringPluralText from Realia
				inner join Bk on Realia.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				left join Labels on SemanticData.Id = Labels.SemanticDataId and Labels.Language = @Language and Labels.Text like '%' || @Text || '%'
				left join Artifacts on Realia.Id = Artifacts.RealiaId
				left join NamedBys on Artifacts.Id = NamedBys.ArtifactId
				left join Names on NamedBys.NameId = Names.Id
				left join NameLabels on Names.Id = NameLabels.NameId and NameLabels.Language = @Language and NameLabels.Text like '%' || @Text || '%'
				left join Measures on Realia.Id = Measures.RealiaId
				left join DisplayString on Measures.Id = DisplayString.MeasureId and DisplayString.Language = @Language and DisplayString.Plural like '%' || @Text || '%'
				where Labels.Text is not null or NameLabels.Text is not null or DisplayString.Plural is not null
			order by SemanticData.Rank desc, SemanticData.SemanticDataKey";

		/// <summary>
		/// Number of text columns after the id in c_strSqlGetEntityIdsByNameWithMatchingText:
		/// NameText, LabelText and DisplayStringPluralText.
		/// </summary>
		private const int c_nMatchingTextColumns = 3;

		/// <summary>
		/// Built once per core and passed to every query helper and every Thing, Artifact or
		/// Measure constructed here.
		/// </summary>
		private readonly SemanticDataResourceMetadata m_metadata;

		//////////////////////////////////////////////////////////////////////
		#endregion Data Members

		//////////////////////////////////////////////////////////////////////
		#region Construction / Destruction

		internal static ResourceCore Create(ThingsResourceDriver driver, LicenseManager licenseManager, string strPath, string strResourceId, string strResourceVersion, IWorkState state)
		{
			EncryptedVolume volume = OpenVolume(driver, licenseManager, strPath, strResourceId, strResourceVersion);
			// A null volume yields a null core instead of an exception.
			return volume == null ? (ResourceCore)null : new ThingsResourceCore(volume);
		}
        
		private ThingsResourceCore(EncryptedVolume volume) : base(volume)
		{
			SetDatabaseName("biblicalthings.db");
			m_metadata = new SemanticDataResourceMetadata(CreateConnector);
		}

		//////////////////////////////////////////////////////////////////////
		#endregion Construction / Destruction

		//////////////////////////////////////////////////////////////////////
		#region Overrides

		protected override Resource CreateShim()
		{
			return new ThingsResource(this);
		}

		//////////////////////////////////////////////////////////////////////
		#endregion Overrides

		//////////////////////////////////////////////////////////////////////
		#region Implementation

		internal Realia GetRealia(string strId)
		{
			Realia realia;
			using (Sytato.Utility.Data.IConnector conn = CreateConnector())
			{
				using (conn.OpenConnection())
				{
					using (IDataReader reader = conn.ExecuteReader(c_strSqlGetSpecificEntityIdByKey, "@SemanticDataKey", strId))
					{
						// An unknown key gives null, and a row whose three ids are all null also
						// gives null through GetRealiaBySpecificId.
						realia = reader.Read() ? GetRealiaBySpecificId(conn, reader.GetValue<long?>(0), reader.GetValue<long?>(1), reader.GetValue<long?>(2), m_metadata) : null;
					}
				}
			}
			return realia;
		}

		internal ReadOnlyCollection<RealiaQueryResult> FindRealia(RealiaQuery query, IWorkState state)
		{
			string strLanguage;
			// When the requested language cannot be resolved against the metadata, the search
			// returns an empty collection instead of throwing.
			if (!SemanticDataResourcesUtility.TryGetQueryLanguage(query.Language, m_metadata, out strLanguage))
            {
				return ListUtility.CreateReadOnlyCollection<RealiaQueryResult>();
            }

			if (!query.WantMatchingText)
			{
				// Shared by the three id-only paths; each id is loaded on the connection the
				// helper passes in.
				Func<IConnector, long, RealiaQueryResult> fnCreateResultFromId = (conn, nId) => CreateResultFromId(conn, nId, m_metadata);
				if (!query.Text.IsNullOrEmpty())
				{
					if (query.Reference != null)
					{
						// Text plus reference: an item must be named in the reference and also
						// have some name matching the text in strLanguage; 1 is the text column
						// count of that query.
						return SemanticDataResourcesUtility.GetQueryResults<long, RealiaQueryResult>(CreateConnector,
							conn => BkResourceCoreUtility.GetEntityIdsByNameInReference(conn, c_strSqlGetEntityIdsByNameInReferenceWithMatchingTextFormat, m_metadata, query.Text, 1, strLanguage, query.Reference, query.MaxResults, state),
							fnCreateResultFromId, state);
					}
					// Text only: runs the matching-text query with its three text columns but
					// builds results from ids alone.
					return SemanticDataResourcesUtility.GetQueryResults<long, RealiaQueryResult>(CreateConnector,
						conn => BkResourceCoreUtility.GetEntityIdsByName(conn, c_strSqlGetEntityIdsByNameWithMatchingText, query.Text, c_nMatchingTextColumns, strLanguage, query.MaxResults, state),
						fnCreateResultFromId, state);
				}
				if (query.Reference != null)
				{
					if (query.Language != null)
						throw new NotSupportedException("Language and Reference not supported together.");
					return SemanticDataResourcesUtility.GetQueryResults<long, RealiaQueryResult>(CreateConnector,
						conn => SemanticDataResourcesUtility.GetLimitedEntityIdsInReference(conn, c_strSqlGetLimitedEntityIdsInReferenceFormat, m_metadata, query.Reference, query.MaxResults, state),
						fnCreateResultFromId, state);
				}
				// Reached when Text is null or empty and Reference is null.
				throw new NotSupportedException("Text or Reference must be specified.");
			}

			// WantMatchingText works only with text and without a reference; both are checked
			// before any connection is opened.
			if (query.Text.IsNullOrEmpty())
				throw new NotSupportedException("Text must be specified when WantMatchingText is true.");
			if (query.Reference != null)
				throw new NotSupportedException("Reference must not be specified when WantMatchingText is true.");

			// Here the helper yields id and text pairs, so results are built from both parts.
			return SemanticDataResourcesUtility.GetQueryResults<TupleStruct<long, string>, RealiaQueryResult>(CreateConnector,
				conn => BkResourceCoreUtility.GetEntityIdsByNameWithMatchingText(conn, c_strSqlGetEntityIdsByNameWithMatchingText, query.Text, c_nMatchingTextColumns, strLanguage, query.MaxResults, state),
				((conn, tuple) => CreateResultWithMatchingTextFromId(conn, tuple, m_metadata)), state);
		}

		internal int GetRealiaCountInReference(string strId, DataTypeReference reference)
		{
			// strId is matched against SemanticData.SemanticDataKey in the count query, and the
			// helper is given CreateConnector to reach the database.
			return SemanticDataResourcesUtility.GetEntityCountInReference(CreateConnector, c_strSqlCountEntitiesInReferenceFormat, strId, reference, m_metadata);
		}

		internal ReadOnlyDictionary<string, int> GetPericopeCountByKey(ReadOnlyCollection<DataTypeReference> listPericopeReferences)
		{
			using (Sytato.Utility.Data.IConnector conn = CreateConnector())
			{
				using (conn.OpenConnection())
				{
					// Delegates to the static overload while the connection is open; the
					// connection is disposed after the dictionary is returned.
					return GetPericopeCountByKey(conn, listPericopeReferences, m_metadata);
				}
			}
		}

		/// <summary>
		/// Static so a caller that already holds a connection and metadata can count without a core
		/// instance; logger is optional and passed through.
		/// </summary>
		internal static ReadOnlyDictionary<string, int> GetPericopeCountByKey(Sytato.Utility.Data.IConnector conn, ReadOnlyCollection<DataTypeReference> listPericopeReferences, SemanticDataResourceMetadata metadata, Sytato.Utility.Logging.Logger logger = null)
		{
			return SemanticDataResourcesUtility.GetPericopeCountByKey(conn, c_strSqlGetKeysInReferencesFormat, listPericopeReferences, metadata, logger);
		}

		//////////////////////////////////////////////////////////////////////
		#endregion Implementation

		//////////////////////////////////////////////////////////////////////
		private static RealiaQueryResult CreateResultFromId(IConnector conn, long nId, SemanticDataResourceMetadata metadata)
		{
			Realia realia = GetRealiaById(conn, nId, metadata);
			// The id must resolve to a Thing, Artifact or Measure, because realia.Id is read from
			// the loaded object.
			return new RealiaQueryResult { Realia = realia, RealiaId = realia.Id };
		}

		private static RealiaQueryResult CreateResultWithMatchingTextFromId(Sytato.Utility.Data.IConnector conn, Sytato.Utility.TupleStruct<long, string> tupleIdAndMatchingText, SemanticDataResourceMetadata metadata)
		{
			Realia realia = GetRealiaById(conn, tupleIdAndMatchingText.First, metadata);
			// First is the Realia id and Second the text that matched the query.
			return new RealiaQueryResult { Realia = realia, RealiaId = realia.Id, MatchingText = tupleIdAndMatchingText.Second };
		}

		private static Realia GetRealiaById(Sytato.Utility.Data.IConnector conn, long nRecordId, SemanticDataResourceMetadata metadata)
		{
			IDataReader reader = conn.ExecuteReader(c_strSqlGetSpecificEntityIdByEntityId, "@Id", nRecordId);
			return reader.DisposeAfter(r => r.Read() ? GetRealiaBySpecificId(conn, r.GetValue<long?>(0), r.GetValue<long?>(1), r.GetValue<long?>(2), metadata) : null);
		}

		private static Realia GetRealiaBySpecificId(Sytato.Utility.Data.IConnector conn, long? nThingId, long? nArtifactId, long? nMeasureId, SemanticDataResourceMetadata metadata)
		{
			// Preference when several tables match is Thing, then Artifact, then Measure. For
			// example, ids (null, 7, 3) build Artifact 7, and all null gives null.
			if (nThingId != null)
				return new Thing(conn, nThingId.Value, metadata);
			if (nArtifactId != null)
				return new Artifact(conn, nArtifactId.Value, metadata);
			if (nMeasureId != null)
				return new Measure(conn, nMeasureId.Value, metadata);
			return null;
		}
	}
}
