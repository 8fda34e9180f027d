/*
 * Loads one artifact record in its constructor through a fixed order of queries. The realia id is
 * resolved first for the base constructor. Then it reads the major flag and a SemanticDataKey,
 * which is kept as ThingKindId. After that come the geocoordinate regions, one NamedBy per related
 * id, and the preferred name. All results are stored in readonly fields, and the properties only
 * return them, so no database work happens after construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using Sytato.DigitalLibrary.Resources.SemanticDataResources;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.Things
{
	public sealed class Artifact : Realia
	{
        const string c_strSqlGetRealiaId =
			"select RealiaId from Artifacts where Id = @RecordId limit 1;";

		/// <summary>
		/// Walks from the artifact's ThingTypeId through Things, Realia and Bk to SemanticData.
		/// These are all inner joins, so a break anywhere in that chain yields no row at all.
		/// </summary>
		const string c_strSqlGetArtifactInfo =
			@"
			select Artifacts.IsMajor, SemanticData.SemanticDataKey from Artifacts
				inner join Things on Artifacts.ThingTypeId = Things.Id
				inner join Realia on Things.RealiaId = Realia.Id
				inner join Bk on Realia.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				where Artifacts.Id = @RecordId
				limit 1;";

		const string c_strSqlGetGeocoordinateRegions =
			"select Type, BoundWest, BoundNorth, BoundEast, BoundSouth, IsLocationProbable from GeocoordinateRegions where ArtifactId = @RecordId;";

	    const string c_strSqlGetNamedBys =
	        "select Id from NamedBys where ArtifactId = @RecordId;";

		readonly bool m_bIsMajor;
		readonly string m_strThingKindId;

        readonly ReadOnlyCollection<GeocoordinateRegion> m_listGeocoordinateRegions;

        readonly ReadOnlyCollection<NamedBy> m_listNamedBys;

        readonly string m_strPreferredName;

        /// <summary>
        /// nRecordId is the Artifacts row id used by every query below; its RealiaId is looked up
        /// inside the base call because the base constructor needs it before this body runs.
        /// </summary>
        internal Artifact(IConnector conn, long nRecordId, SemanticDataResourceMetadata metadata)
            : base(conn, conn.ExecuteScalar<long>(c_strSqlGetRealiaId, "RecordId", nRecordId), metadata)
		{
			using (IDataReader reader = conn.ExecuteReader(c_strSqlGetArtifactInfo, "RecordId", nRecordId))
			{
				// Exactly one row is required, so a missing artifact or a broken join chain fails
				// construction here.
				Verify.IsTrue(reader.Read());
				m_bIsMajor = reader.GetBoolean(0);
				m_strThingKindId = reader.GetString(1);
			}

            IDataReader rdrGeocoordinateRegions =
                conn.ExecuteReader(c_strSqlGetGeocoordinateRegions, "RecordId", nRecordId);
            // The column order of the region query must match the GeocoordinateRegion constructor:
            // the Type text parsed into GeocoordinateRegionKind, then the west, north, east and
            // south bounds, then the probable-location flag.
            m_listGeocoordinateRegions = rdrGeocoordinateRegions.DisposeAfter(reader => reader
                .ReadToEnd(r => new GeocoordinateRegion(EnumUtility.Parse<GeocoordinateRegionKind>(r
                .GetString(0)), r.GetDouble(1), r.GetDouble(2), r.GetDouble(3), r.GetDouble(4), r.GetBoolean(5))));


            IDataReader rdrNamedBys =
                conn.ExecuteReader(c_strSqlGetNamedBys, "RecordId", nRecordId);
            ReadOnlyCollection<long> arrayNamedByIds = rdrNamedBys.DisposeAfter(reader => reader
                .ReadToEnd(r => r.GetInt64(0)));
            // The id list is fully read first; then one NamedBy is constructed from conn, its id
            // and the same metadata for each id, and the result is materialized so that work
            // finishes now.
            m_listNamedBys = arrayNamedByIds.Select(n => new NamedBy(conn, n, metadata)).ToList().AsReadOnly();


            this.m_strPreferredName =
                SemanticDataResourcesUtility.GetPreferredName(conn, "ArtifactId", nRecordId, metadata);

            // When the preferred-name lookup gives an empty string, the base class's PrimaryLabel
            // is used instead, so PreferredName is filled from the label in that case.
            if (this.m_strPreferredName == String.Empty)
            {
                this.m_strPreferredName = this.PrimaryLabel;
            }
		}

		public bool IsMajor
		{
			get
			{
				return m_bIsMajor;
			}
		}

		public string ThingKindId
		{
			get
			{
				return m_strThingKindId;
			}
		}

        public ReadOnlyCollection<GeocoordinateRegion> GeocoordinateRegions
		{
            get
            {
                return m_listGeocoordinateRegions;
            }
		}

        public ReadOnlyCollection<NamedBy> NamedBys
        {
            get
            {
                return m_listNamedBys;
            }
        }

        public override string PreferredName
        {
            get { return m_strPreferredName; }
        }
	}
}
