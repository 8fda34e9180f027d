/*
 * Loads one map record by its database id through a single joined query, reading its key, base map
 * key, size, geographic bounds, names and optional description, rights and rights-holder rich
 * text. After that reader is closed, the title rich text is fetched by key through MapsUtility.
 * When the row names a hotspot set, a MapHotspotsEntity is built on the same connector. Every
 * property is set once in the constructor.
 */
using System.Data;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.Places
{
    internal sealed class MapEntity
    {
        /// <summary>
        /// The left outer joins keep the map row even when there is no base map or rich text, and
        /// those columns then come back null, which the constructor checks with IsDBNull. The limit
        /// 1 keeps only the first row if a join matches more than once.
        /// </summary>
        private const string c_strSqlGetMap =
@"
			select Maps.Key, BaseMaps.Key, Maps.IsDynamic, Maps.Width, Maps.Height, Maps.WestLongitude, Maps.NorthLatitude, Maps.EastLongitude, Maps.SouthLatitude, Maps.Name, Maps.ThumbnailName, Maps.MapHotspotsId, DescriptionRichText.RichText, RightsRichText.RichText, RightsHolderRichText.RichText from Maps
				left outer join Maps as BaseMaps on Maps.BaseMapId = BaseMaps.Id
				left outer join LanguageRichText as DescriptionRichText on DescriptionRichText.DescribedMapId = Maps.Id
				left outer join RichText as RightsRichText on RightsRichText.RightsMapId = Maps.Id
				left outer join RichText as RightsHolderRichText on RightsHolderRichText.RightsHolderMapId = Maps.Id
				where Maps.Id = @RecordId
				limit 1;
			";

        public MapEntity(IConnector conn, long nRecordId, MapsResourceMetadata metadata)
        {
            // Kept outside the reader block so the nested hotspot query runs only after this
            // reader has been disposed.
            long? nHotspotRecordId;
            using (IDataReader reader = conn.ExecuteReader(c_strSqlGetMap,
                "RecordId", nRecordId))
            {
                // The record must exist; if the query returns no row, Read gives false and the
                // Verify check rejects it before any column is read.
                Verify.IsTrue(reader.Read());

                Key = reader.GetString(0);
                // A map with no BaseMapId gets a null key from the join rather than an empty
                // string.
                BaseMapKey = reader.IsDBNull(1) ? null : reader.GetString(1);
                IsDynamic = reader.GetBoolean(2);

                Width = reader.GetDouble(3);
                Height = reader.GetDouble(4);
                WestLongitude = reader.GetDouble(5);
                NorthLatitude = reader.GetDouble(6);
                EastLongitude = reader.GetDouble(7);
                SouthLatitude = reader.GetDouble(8);
                Name = reader.GetString(9);
                ThumbnailName = reader.GetString(10);
                // Column 11 is the raw MapHotspotsId of the map; null means the map has no
                // hotspots, and MapHotspots then stays null.
                nHotspotRecordId = reader.IsDBNull(11) ? (long?)null : reader.GetInt64(11);

                DescriptionRichText = reader.IsDBNull(12) ? null : reader.GetString(12);
                CopyrightRichText = reader.IsDBNull(13) ? null : reader.GetString(13);
                CreditsRichText = reader.IsDBNull(14) ? null : reader.GetString(14);
            }
            // Needs Key, so it must follow the read above; it runs on the same connector after the
            // reader is closed.
            TitleRichText = MapsUtility.GetMapTitleRichText(conn, Key, metadata);

            MapHotspots = !nHotspotRecordId.HasValue ? null : new MapHotspotsEntity(conn, nHotspotRecordId.Value);
        }
        public string Key { get; private set; }
        public string BaseMapKey { get; private set; }
        public bool IsDynamic { get; private set; }
        public string TitleRichText { get; private set; }
        public string DescriptionRichText { get; private set; }
        public string CopyrightRichText { get; private set; }
        public string CreditsRichText { get; private set; }
        public double Width { get; private set; }
        public double Height { get; private set; }
        public double WestLongitude { get; private set; }
        public double NorthLatitude { get; private set; }
        public double EastLongitude { get; private set; }
        public double SouthLatitude { get; private set; }
        public string Name { get; private set; }
        public string ThumbnailName { get; private set; }

        public MapHotspotsEntity MapHotspots { get; private set; }
    }
}
