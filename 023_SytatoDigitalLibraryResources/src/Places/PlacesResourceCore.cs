/*
 * Answers place lookups from the places database in an encrypted volume. Create opens the volume
 * and builds the core only when that succeeds; the constructor names the database and builds the
 * metadata that every lookup shares. CreateShim wraps the core in the public resource. Each query
 * method gets connectors from CreateConnector, runs one of the SQL constants below, and turns each
 * entity id into a Place, a PlaceLabel or a key-only result. Several constants hold a {0} slot and
 * are passed to the shared helpers together with the reference.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.DigitalLibrary.Resources.SemanticDataResources;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.Places
{
	internal sealed class PlacesResourceCore : EncryptedVolumeResourceCore
	{
		internal static ResourceCore Create(PlacesResourceDriver driver, LicenseManager licenseManager, string strPath, string strResourceId, string strResourceVersion, IWorkState state)
		{
			// A null volume makes Create return null, so the caller gets no core for this path.
			EncryptedVolume volume = OpenVolume(driver, licenseManager, strPath, strResourceId, strResourceVersion);

			if (null != volume)
				return new PlacesResourceCore(volume);

			return null;
		}

		protected override Resource CreateShim()
		{
			return new PlacesResource(this);
		}

		internal Place GetPlace(string strId)
		{
			// The lookup first resolves the semantic data key to a Places.Id with
			// c_strSqlGetEntityIdByKey, then builds the Place from that id on the same connector.
			return SemanticDataResourcesUtility.GetEntity
				(() => CreateConnector(),
				c_strSqlGetEntityIdByKey,
				strId,
				(conn, nId) => new Place(conn, nId, m_metadata));
		}

		internal ReadOnlyCollection<PlaceQueryResult> FindPlaces(PlaceQuery query, IWorkState state)
		{
			string strLanguage;
			// An unresolvable query language gives an empty result rather than an exception.
			if (!SemanticDataResourcesUtility.TryGetQueryLanguage(query.Language, m_metadata, out strLanguage))
				return ListUtility.CreateReadOnlyCollection<PlaceQueryResult>();

			if (!query.WantMatchingText)
			{
				Func<IConnector, long, PlaceQueryResult> pfnCreateResultFromId;

				// WantOnlyIds picks a builder that fetches only the key and skips constructing the
				// full Place.
				if (query.WantOnlyIds)
					pfnCreateResultFromId = CreateKeyResultFromId;
				else
					pfnCreateResultFromId = (conn, nId) => CreateResultFromId(conn, nId, m_metadata);

				// With text set, the search is by name, narrowed to the reference when one is
				// given; the text-only path uses the same SQL as the matching-text branch but
				// discards the text.
				if (!StringUtility.IsNullOrEmpty(query.Text))
				{
					if (null != query.Reference)
					{
						return SemanticDataResourcesUtility.GetQueryResults
							(() => CreateConnector(),
							conn => BkResourceCoreUtility.GetEntityIdsByNameInReference(conn, c_strSqlGetEntityIdsByNameInReferenceWithMatchingTextFormat, m_metadata, query.Text, 1, strLanguage, query.Reference, query.MaxResults, state),
							pfnCreateResultFromId,
							state);
					}

					return SemanticDataResourcesUtility.GetQueryResults
						(() => CreateConnector(),
						conn => BkResourceCoreUtility.GetEntityIdsByName(conn, c_strSqlGetEntityIdsByNameWithMatchingText, query.Text, 2, strLanguage, query.MaxResults, state),
						pfnCreateResultFromId,
						state);
				}

				// Without text, a reference alone lists places named in it, ranked and capped at
				// MaxResults; a language is rejected here because this query does not use one.
				if (null != query.Reference)
				{
					if (null != query.Language)
						throw new NotSupportedException("Language and Reference not supported together.");

					return SemanticDataResourcesUtility.GetQueryResults
						(() => CreateConnector(),
						conn => SemanticDataResourcesUtility.GetLimitedEntityIdsInReference(conn, c_strSqlGetLimitedEntityIdsInReference, m_metadata, query.Reference, query.MaxResults, state),
						pfnCreateResultFromId,
						state);
				}

				throw new NotSupportedException("Text or Reference must be specified.");
			}
			else
			{
				// Matching text is only available from a plain name search, so reference filtering
				// and id-only results are refused up front instead of being silently ignored.
				if (StringUtility.IsNullOrEmpty(query.Text))
					throw new NotSupportedException("Text must be specified when WantMatchingText is true.");
				if (null != query.Reference)
					throw new NotSupportedException("Reference must not be specified when WantMatchingText is true.");
				if (query.WantOnlyIds)
					throw new NotSupportedException("WantOnlyIds must not be true when WantMatchingText is true.");

				return SemanticDataResourcesUtility.GetQueryResults
					(() => CreateConnector(),
					conn => BkResourceCoreUtility.GetEntityIdsByNameWithMatchingText(conn, c_strSqlGetEntityIdsByNameWithMatchingText, query.Text, 2, strLanguage, query.MaxResults, state),
					((conn, tuple) => CreateResultWithMatchingTextFromId(conn, tuple, m_metadata)),
					state);
			}
		}

		private static PlaceQueryResult CreateKeyResultFromId(IConnector conn, long nId)
		{
			return new PlaceQueryResult
			{
				PlaceId = conn.ExecuteScalar<string>(c_strSqlGetKeyByEntityId, "@Id", nId),
				// don't set Place
			};
		}

		private static PlaceQueryResult CreateResultFromId(IConnector conn, long nId, SemanticDataResourceMetadata metadata)
		{
			Place place = new Place(conn, nId, metadata);

			return new PlaceQueryResult
			{
				Place = place,
				PlaceId = place.Id,
			};
		}

		private static PlaceQueryResult CreateResultWithMatchingTextFromId(IConnector conn, TupleStruct<long, string> tupleIdAndMatchingText, SemanticDataResourceMetadata metadata)
		{
			// First is the Places.Id and Second is the text that matched the search.
			Place place = new Place(conn, tupleIdAndMatchingText.First, metadata);

			return new PlaceQueryResult
			{
				Place = place,
				PlaceId = place.Id,
				MatchingText = tupleIdAndMatchingText.Second,
			};
		}

		internal ReadOnlyCollection<PlaceLabel> GetPlaceLabels()
		{
			using (IConnector conn = CreateConnector())
			{
				using (conn.OpenConnection())
				{
					// Only places with at least one Point region are labelled; the ids are
					// collected into a list before any label is built.
					ReadOnlyCollection<long> listIds = conn.ExecuteReader(c_strSqlEntityIdsForGetPlaceLabels, "@Type", GeocoordinateType.Point.ToString())
						.DisposeAfter(reader => reader.ReadToEnd(r => r.GetInt64(0)));

					// ToList forces every PlaceLabel to be constructed while the connection is
					// still open; left as a lazy Select, the labels would be built after the using
					// blocks had disposed it.
					return listIds.Select(n => new PlaceLabel(conn, n, m_metadata)).ToList().AsReadOnly();
				}
			}
		}

		internal int GetPlaceCountInReference(string strId, DataTypeReference reference)
		{
			return SemanticDataResourcesUtility.GetEntityCountInReference
				(() => CreateConnector(),
				c_strSqlCountEntitiesInReference,
				strId,
				reference,
				m_metadata);
		}

		internal ReadOnlyDictionary<string, int> GetPericopeCountByKey(ReadOnlyCollection<DataTypeReference> listPericopeReferences)
		{
			using (IConnector conn = CreateConnector())
			{
				using (conn.OpenConnection())
				{
					// A null logger is passed; the static overload lets callers that already hold
					// a connector and metadata supply their own logger.
					return GetPericopeCountByKey(conn, listPericopeReferences, m_metadata, null);
				}
			}
		}

		internal static ReadOnlyDictionary<string, int> GetPericopeCountByKey(IConnector conn, ReadOnlyCollection<DataTypeReference> listPericopeReferences, SemanticDataResourceMetadata metadata, Logger logger)
		{
			return SemanticDataResourcesUtility.GetPericopeCountByKey(conn, c_strSqlGetKeysInReferencesFormat, listPericopeReferences, metadata, logger);
		}

		private PlacesResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			// The database name is set before the metadata is created, and the metadata receives
			// only a factory, so no connector is opened in the constructor.
			SetDatabaseName("biblicalplaces.db");
			m_metadata = new SemanticDataResourceMetadata(() => CreateConnector());
		}

		/// <summary>
		/// Distinct keeps a place with several Point regions to one id, so it gets one label; Type
		/// is compared against the enum member's name.
		/// </summary>
		private const string c_strSqlEntityIdsForGetPlaceLabels = "select distinct PlaceId from GeocoordinateRegions where Type = @Type";

		private const string c_strSqlGetKeyByEntityId = @"
			select SemanticData.SemanticDataKey from SemanticData
				inner join Bk on Bk.SemanticDataId = SemanticData.Id
				inner join Places on Places.BkId = Bk.Id and Places.Id = @Id
				limit 1";

		private const string c_strSqlGetEntityIdByKey = @"
			select Places.Id from Places
				inner join Bk on Places.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				where SemanticData.SemanticDataKey = @SemanticDataKey
				limit 1";

		/// <summary>
		/// The count is over joined rows, not distinct places: a place named in three matching
		/// reference rows counts 3.
		/// </summary>
		private const string c_strSqlCountEntitiesInReference = @"
			select count(Places.Id) from DataTypeReferences
				inner join NamedBys on DataTypeReferences.NamedById = NamedBys.Id
				inner join Places on NamedBys.PlaceId = Places.Id
				inner join Bk on Places.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				where SemanticData.SemanticDataKey = @SemanticDataKey and ({0})";

		/// <summary>
		/// Ties in rank are broken by key so the same reference always yields the same ordered,
		/// capped list.
		/// </summary>
		private const string c_strSqlGetLimitedEntityIdsInReference = @"
			select distinct Places.Id from DataTypeReferences
				inner join NamedBys on DataTypeReferences.NamedById = NamedBys.Id
				inner join Places on NamedBys.PlaceId = Places.Id
				inner join Bk on Places.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				where ({0})
				order by SemanticData.Rank desc, SemanticData.SemanticDataKey
				limit @MaxResults";

		/// <summary>
		/// This matches the capped query above without a limit and returns keys instead of ids.
		/// </summary>
		private const string c_strSqlGetKeysInReferencesFormat = @"
			select distinct SemanticData.SemanticDataKey from DataTypeReferences
				inner join NamedBys on DataTypeReferences.NamedById = NamedBys.Id
				inner join Places on NamedBys.PlaceId = Places.Id
				inner join Bk on Places.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				where ({0})
				order by SemanticData.Rank desc, SemanticData.SemanticDataKey";

		private const string c_strSqlGetEntityIdsByNameInReferenceWithMatchingTextFormat = @"
			-- find all ways that a place could be named/labeled that match the specified text/language
			select * from (
			
				-- find all places named by a name that has a label that contains 'Text'
				select nb.PlaceId, nl.Text
				from NamedBys nb
					inner join NameLabels nl on nb.NameId = nl.NameId
				where nl.Language = @Language and nl.Text like '%' || @Text || '%'
				
				union

				-- find all places with a semantic data label that contains 'Text'
				select p.Id, l.Text
				from Places p
					inner join Bk bk on p.BkId = bk.Id
					inner join Labels l on bk.SemanticDataId = l.SemanticDataId
				where l.Language = @Language and l.Text like '%' || @Text || '%'

			) as NamedPlaces

			-- then filter those places to include only those that are named or described in the specified reference
			-- NOTE: the name used in the reference doesn't have to match the specified text; the place just has to be named in the reference
			--   and also have a name (possibly a different name) that matches the specified text.
			where
				NamedPlaces.PlaceId in (
					select p.Id
					from DataTypeReferences
						inner join NamedBys nb on DataTypeReferences.NamedById = nb.Id
						inner join Places p on nb.PlaceId = p.Id
					where 
						{0}
					)

			-- order by ID so that BkResourceCoreUtility can remove duplicate names for the same place
			order by NamedPlaces.PlaceId;";

		/// <summary>
		/// The text filters sit in the left-join conditions, so the where clause keeps a place if
		/// its label or any of its name labels matched. Distinct applies to the whole row, not just
		/// Places.Id: a place whose label matches but none of whose three names match yields three
		/// rows with a null NameText, which collapse into one.
		/// </summary>
		private const string c_strSqlGetEntityIdsByNameWithMatchingText = @"
			select distinct(Places.Id), NameLabels.Text as NameText, Labels.Text as LabelText from Places
				inner join Bk on Places.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				left join Labels on SemanticData.Id = Labels.SemanticDataId and Labels.Language = @Language and Labels.Text like '%' || @Text || '%'
				left join NamedBys on Places.Id = NamedBys.PlaceId
				left join Names on NamedBys.NameId = Names.Id
				left join NameLabels on Names.Id = NameLabels.NameId and NameLabels.Language = @Language and NameLabels.Text like '%' || @Text || '%'
				where Labels.Text is not null or NameLabels.Text is not null
			order by SemanticData.Rank desc, SemanticData.SemanticDataKey, NameText";

		private const int c_nMatchingTextColumns = 2;

		/// <summary>
		/// Built once per core and passed to every Place, PlaceLabel and helper call, so all
		/// lookups share the same metadata.
		/// </summary>
		private readonly SemanticDataResourceMetadata m_metadata;
	}
}
