using System;
using System.Collections.ObjectModel;
using System.Data;
using Sytato.DigitalLibrary.Resources.SemanticDataResources;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.Places
{
	/// <summary>
	/// Represents the label of a place.
	/// </summary>
	public sealed class PlaceLabel
	{
		internal PlaceLabel(IConnector conn, long nRecordId, SemanticDataResourceMetadata metadata)
		{
			// get semantic data key and rank
			using (IDataReader reader = conn.ExecuteReader(c_strSqlGetPlaceLabelInfo, "RecordId", nRecordId))
			{
				// Throws if no Places row joins through Bk to SemanticData, so a record id without
				// a semantic data key cannot produce a label.
				Verify.IsTrue(reader.Read());

				// Column order follows c_strSqlGetPlaceLabelInfo: key at index 0, rank at index 1.
				m_strId = reader.GetString(0);
				m_fRank = reader.GetDouble(1);
			}

			// get preferred name
			m_strPreferredName = SemanticDataResourcesUtility.GetPreferredName(conn, "PlaceId", nRecordId, metadata);

			// get coordinates
			m_listGeocoordinateRegions = conn.ExecuteReader(c_strSqlGetGeocoordinateRegions, "RecordId", nRecordId).DisposeAfter
				(reader => reader.ReadToEnd
					(r => new GeocoordinateRegion
						(EnumUtility.Parse<GeocoordinateRegionKind>(r.GetString(0)), r.GetDouble(1), r.GetDouble(2),
						r.GetDouble(3), r.GetDouble(4), r.GetBoolean(5))));
		}

		/// <summary>The semantic data key of this Place.</summary>
		public string Id { get { return m_strId; } }

		/// <summary>The name intended to be shown to the user.</summary>
		public string PreferredName { get { return m_strPreferredName; } }

		/// <summary>Relative importance when compared to other Places.</summary>
		public double Rank { get { return m_fRank; } }

		/// <summary>The geocoordinate regions for this Place.</summary>
		public ReadOnlyCollection<GeocoordinateRegion> Coordinates { get { return m_listGeocoordinateRegions; } }

		/// <summary>
		/// Reads only the first region, so it throws when a place has no GeocoordinateRegions rows;
		/// labels are built only for ids found in that table.
		/// </summary>
		public bool IsLocationProbable { get { return m_listGeocoordinateRegions[0].IsLocationProbable; } }

		private const string c_strSqlGetPlaceLabelInfo = @"
			select SemanticData.SemanticDataKey, SemanticData.Rank from Places
				inner join Bk on Places.BkId = Bk.Id
				inner join SemanticData on Bk.SemanticDataId = SemanticData.Id
				where Places.Id = @RecordId
				limit 1;";

		/// <summary>
		/// Column order here must match the GeocoordinateRegion constructor arguments above: type,
		/// west, north, east, south, probable flag.
		/// </summary>
		private const string c_strSqlGetGeocoordinateRegions = "select Type, BoundWest, BoundNorth, BoundEast, BoundSouth, IsLocationProbable from GeocoordinateRegions where PlaceId = @RecordId;";

		private readonly string m_strId;
		private readonly double m_fRank;
		private readonly string m_strPreferredName;
		private readonly ReadOnlyCollection<GeocoordinateRegion> m_listGeocoordinateRegions;
	}
}
