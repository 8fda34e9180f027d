/*
 * Turns one map record from a maps resource into an immutable object. The constructor copies keys,
 * sizes and corner coordinates, parses each rich text field, builds a single layer from the map's
 * name, and splits the hotspots into ordinary and index sets. No image data is copied: the
 * thumbnail and layer content are opened on demand from the resource core's baggage, each inside a
 * keep-alive scope on the owning resource. MapDataWithResource is a settable holder that pairs
 * place ids and references with their maps resource.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;
using System.Windows.Media.Imaging;

namespace Sytato.DigitalLibrary.Resources.Places
{
    /// <summary>
    /// Encapsulates information from a Map.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class Map
    {
        #region Types
        #endregion

        #region Services
        /// <summary>
        /// Gets the thumbnail stream.
        /// </summary>
        /// <returns></returns>
        public Stream GetThumbnailStream()
        {
            // The keep-alive scope covers only the call that opens the stream; the returned stream
            // is left to the caller to dispose.
            using (new KeepAliveScope(m_resource))
                return m_core.GetBaggageStream(m_strThumbnailName);
        }

        /// <summary>
        /// Gets the map image, if it isn't dynamic.
        /// </summary>
        /// <returns></returns>
        public BitmapSource GetMapImage()
        {
            // Calling this on a dynamic map fails the Verify check. Otherwise the image is decoded
            // from the first layer, which the constructor always creates.
            Verify.IsTrue(!this.IsDynamic);
            // The content stream is disposed as soon as the bitmap has been created from it.
            using (var stream = this.Layers[0].GetContentStream())
                return BitmapSourceUtility.CreateFromStream(stream);
        }
        #endregion

        #region Properties
        public String Id
        {
            get { return m_strId; }
        }

        public String BaseMapId
        {
            get { return m_strBaseMapId; }
        }

        public Boolean IsDynamic
        {
            get { return m_bIsDynamic; }
        }

        public ReadOnlyCollection<RichTextElement> Title
        {
            get { return m_collTitle; }
        }

        public ReadOnlyCollection<RichTextElement> Description
        {
            get { return m_collDescription; }
        }

        public ReadOnlyCollection<RichTextElement> Copyright
        {
            get { return m_collCopyright; }
        }

        public ReadOnlyCollection<RichTextElement> Credits
        {
            get { return m_collCredits; }
        }

        public Double Width
        {
            get { return m_fWidth; }
        }

        public Double Height
        {
            get { return m_fHeight; }
        }

        /// <summary>
        /// Built from the west longitude and north latitude, with longitude passed first;
        /// BottomRight uses east and south in the same order.
        /// </summary>
        public Geocoordinate TopLeft
        {
            get { return m_coordinateTopLeft; }
        }

        public Geocoordinate BottomRight
        {
            get { return m_coordinateBottomRight; }
        }

        /// <summary>
        /// Always holds exactly one layer, named by the record's Name and with no reserved regions.
        /// </summary>
        public ReadOnlyCollection<MapLayer> Layers
        {
            get { return m_collLayers; }
        }

        /// <summary>
        /// Null when the record had no hotspot data; otherwise it holds every hotspot whose action
        /// is not Index.
        /// </summary>
        public MapHotspots Hotspots
        {
            get { return m_hotspots; }
        }

        /// <summary>
        /// Null under the same condition as Hotspots; otherwise it holds only the hotspots whose
        /// action is Index.
        /// </summary>
        public MapHotspots IndexHotspots
        {
            get { return m_hotspotsIndex; }
        }
        #endregion

        #region Privates/internals
        /// <summary>
        /// Reads every field from the entity once; later changes to the entity are not seen through
        /// this object.
        /// </summary>
        internal Map(MapEntity map, MapsResource resource, MapsResourceCore core)
        {
            m_resource = resource;
            m_core     = core;

            m_strId           = map.Key;
            m_strBaseMapId    = map.BaseMapKey;
            m_bIsDynamic      = map.IsDynamic;
            m_collTitle       = MapsUtility.LoadMapRichText(map.TitleRichText);
            m_collDescription = MapsUtility.LoadMapRichText(map.DescriptionRichText);
            m_collCopyright   = MapsUtility.LoadMapRichText(map.CopyrightRichText);
            m_collCredits     = MapsUtility.LoadMapRichText(map.CreditsRichText);
            m_fWidth  = map.Width;
            m_fHeight = map.Height;
            m_coordinateTopLeft     = new Geocoordinate(map.WestLongitude, map.NorthLatitude);
            m_coordinateBottomRight = new Geocoordinate(map.EastLongitude, map.SouthLatitude);

            // MapLayer throws if map.Name is null or empty, so a record without a name cannot
            // become a Map.
            m_collLayers = ListUtility.CreateReadOnlyCollection(new MapLayer(resource, core, map.Name, ListUtility.CreateReadOnlyCollection<BiblicalRegion>()));
            m_strThumbnailName = map.ThumbnailName;

            // Without hotspot data both hotspot fields stay null rather than empty.
            if (map.MapHotspots != null)
            {
                var hotspots = map.MapHotspots;

                // Both hotspot sets take their width and height from the same hotspot record, so
                // their coordinates share one frame. For example, three hotspots of which one has
                // action Index give two entries here and one in m_hotspotsIndex.
                m_hotspots = new MapHotspots(hotspots.Width, hotspots.Height, hotspots.Hotspots
                    .Where(hotspot => hotspot.Action != MapHotspotAction.Index)
                    .Select(hotspot => new MapHotspot(hotspot.Left, hotspot.Top, hotspot.Width, hotspot.Height, MapsUtility.LoadMapRichText(hotspot.RichText))).ToList().AsReadOnly());
                m_hotspotsIndex = new MapHotspots(hotspots.Width, hotspots.Height, hotspots.Hotspots
                    .Where(hotspot => hotspot.Action == MapHotspotAction.Index)
                    .Select(hotspot => new MapHotspot(hotspot.Left, hotspot.Top, hotspot.Width, hotspot.Height, MapsUtility.LoadMapRichText(hotspot.RichText))).ToList().AsReadOnly());
            }
        }

        /// <summary>
        /// Kept so the thumbnail and layer reads can hold the resource alive while they use the
        /// core.
        /// </summary>
        private readonly MapsResource m_resource;
        private readonly MapsResourceCore m_core;

        private readonly String m_strId;
        private readonly String m_strBaseMapId;
        private readonly Boolean m_bIsDynamic;
        private readonly ReadOnlyCollection<RichTextElement> m_collTitle;
        private readonly ReadOnlyCollection<RichTextElement> m_collDescription;
        private readonly ReadOnlyCollection<RichTextElement> m_collCopyright;
        private readonly ReadOnlyCollection<RichTextElement> m_collCredits;
        private readonly Double m_fWidth;
        private readonly Double m_fHeight;
        private readonly Geocoordinate m_coordinateTopLeft;
        private readonly Geocoordinate m_coordinateBottomRight;
        private readonly ReadOnlyCollection<MapLayer> m_collLayers;
        private readonly MapHotspots m_hotspots;
        private readonly MapHotspots m_hotspotsIndex;
        private readonly String m_strThumbnailName;
        #endregion
    }

    /// <summary>
    /// Encapsulates place ids, references and the maps resource.
    /// </summary>
    public sealed class MapDataWithResource
    {
        /// <summary>
        /// These properties do no validation, so any of them may be null.
        /// </summary>
        public ReadOnlyCollection<BibleKnowledgebaseReference> PlaceIds { get; set; }

        public ReadOnlyCollection<DataTypeReference> References { get; set; }

        public MapsResource MapsResource { get; set; }
    }
}
