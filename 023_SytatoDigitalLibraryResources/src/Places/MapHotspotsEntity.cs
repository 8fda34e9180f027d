/*
 * Loads a hotspot set by id: first its own width and height from the MapHotspots row, then every
 * Hotspots row with that MapHotspotsId. Each of those rows becomes a MapHotspotEntity holding a
 * rectangle, a parsed action and rich text. Both queries use the same connector and record id.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.Places
{
    #region Entity Specifications
    internal sealed class MapHotspotsEntity
    {
        public MapHotspotsEntity(IConnector conn, long nRecordId)
        {
            const string c_strSqlGetMapHotspotsData =
@"select Width, Height from MapHotspots where Id = @RecordId limit 1;";
            using (IDataReader reader = conn.ExecuteReader(c_strSqlGetMapHotspotsData,
                "RecordId", nRecordId))
            {
                // The MapHotspots row must exist, or the Verify check rejects it.
                Verify.IsTrue(reader.Read());

                Width = reader.GetDouble(0);
                Height = reader.GetDouble(1);
            }

            const string c_strSqlGetMapHotspots =
@"select Left, Top, Width, Height, Action, RichText from Hotspots where MapHotspotsId = @RecordId;";
            // The hotspot query has no order by, so the collection follows the order in which the
            // database returns the rows.
            IDataReader readerChildren = conn.ExecuteReader(c_strSqlGetMapHotspots,
                "RecordId", nRecordId);
            // DisposeAfter runs ReadToEnd over the child reader. The projection's column order
            // must match the select list: Left, Top, Width, Height, Action, RichText.
            Hotspots = readerChildren.DisposeAfter(reader =>
                reader.ReadToEnd(r => new MapHotspotEntity(
                    r.GetDouble(0), r.GetDouble(1), r.GetDouble(2), r.GetDouble(3), r.GetString(4), r.GetString(5))));
        }
        public double Width { get; private set; }
        public double Height { get; private set; }

        public ReadOnlyCollection<MapHotspotEntity> Hotspots { get; private set; }
    }
    internal sealed class MapHotspotEntity
    {
        public MapHotspotEntity(double fLeft, double fTop, double fWidth, double fHeight, string strAction, string strRichText)
        {
            Left = fLeft;
            Top = fTop;
            Width = fWidth;
            Height = fHeight;
            // The stored action text must name a member of MapHotspotAction for EnumUtility.Parse
            // to map it.
            Action = EnumUtility.Parse<MapHotspotAction>(strAction);
            RichText = strRichText;
        }
        public MapHotspotAction Action { get; private set; }
        public double Left { get; private set; }
        public double Top { get; private set; }
        public double Width { get; private set; }
        public double Height { get; private set; }
        public string RichText { get; private set; }
    }
    #endregion
}
