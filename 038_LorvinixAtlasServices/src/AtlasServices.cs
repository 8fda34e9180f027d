/*
 * Defines the data types of a map atlas service: error codes for lookups and uploads, map
 * definitions in a published and a staged form, map identifiers with paged collections, tile
 * addresses and hot-spot grids. Every class is sealed, keeps its state in readonly fields set only
 * by its constructor, and exposes it through get-only properties. Most constructors check their
 * arguments and throw ArgumentNullException or ArgumentException before the object exists.
 * MapDefinition and StagedMapDefinition are built from MapIdentifier, BoundingBox, Location and
 * SearchReference. The tile types combine TileIdentifier with HotSpotGrid and image keys, and a
 * separate HotSpotFeatureCollection looks features up by their Key.
 */
using System;
using System.Linq;
using Sytato.Utility;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;



namespace Lorvinix.AtlasServices
{

    /// <summary>
    /// No member sets a value, so the members run from 0 to 11 in declaration order. The default
    /// value of a field of this type therefore reads as MapWithIdNotFound.
    /// </summary>
    public enum AtlasUploadErrorCode
    {
        /// <summary>
        /// Value 0 is also what an unassigned AtlasUploadErrorCode holds, so it cannot be told
        /// apart from an error code that was never set.
        /// </summary>
        MapWithIdNotFound,
        NoMapWithSpecifiedVersion,
        NoStagedMapToEdit,
        StagedMapVersionIdChanged,
        StagedMapAlreadyMarkedAsComplete,
        MapRevisionDoesNotHaveSpecifiefdStyle,
        TileIdentifierNotSpecifiedForMapRevision,
        MapNotComplete,
        MapStyleKindDoesNotExist,
        ResourceIdDoesNotExist,
        CannotChangeResourceIdOfMap,
        ResourceIdAlreadyExists
    }

    /// <summary>
    /// MapNotFound is 0, MapExistsVersionChanged 1 and MapExistsItemNotFound 2. The two aliases
    /// below reuse 1 and 2, so the type has five names but only four distinct values.
    /// </summary>
    public enum AtlasErrorCode
    {
        MapNotFound,
        MapExistsVersionChanged,
        MapExistsItemNotFound,
        // The names 039 and 018 use: two for the codes above, and the error 039 reports for a body it cannot read.
        VersionChanged = MapExistsVersionChanged,
        MapItemNotFound = MapExistsItemNotFound,
        /// <summary>
        /// This member has no initializer, so it takes the previous member's value plus one.
        /// MapItemNotFound is 2, which makes InaccessibleMapVersion 3, and it does not collide with
        /// any earlier code.
        /// </summary>
        InaccessibleMapVersion
    }

    /// <summary>
    /// Numbering starts at 1, so 0, the default of the type, names no kind. The constructors below
    /// only test for StoryMap, so any other value, 0 included, is handled like a non-story map.
    /// </summary>
    public enum MapKind
    {
        StoryMap = 1,
        BackgroundMap = 2
    }

    /// <summary>
    /// Holds two corners given as Location objects. The constructor stores them exactly as passed
    /// and does not check that topLeft really lies above and left of bottomRight.
    /// </summary>
    public sealed class BoundingBox
    {
        private readonly Location m_topLeft;
        private readonly Location m_bottomRight;

        public BoundingBox(Location topLeft, Location bottomRight)
        {
            // Both corners are checked for null before either field is assigned, so a failed call
            // leaves no partly built box.
            if (topLeft == null)
            {
                throw new ArgumentNullException( "topLeft" );
            }

            if (bottomRight == null)
            {
                throw new ArgumentNullException( "bottomRight" );
            }

            m_topLeft = topLeft;
            m_bottomRight = bottomRight;
        }



        public Location TopLeft
        {
            get { return m_topLeft; }
        }

        public Location BottomRight
        {
            get { return m_bottomRight; }
        }
    } 

    /// <summary>
    /// Pairs a key with a feature string. Both must be non-null, which lets
    /// HotSpotFeatureCollection use Key as a dictionary key without a null-key failure.
    /// </summary>
    public sealed class HotSpotFeature
    {
        private readonly string m_key;
        private readonly string m_feature;

        public HotSpotFeature( string key, string feature )
        {
            if ( key == null )
                throw new ArgumentNullException( "key" );

            if ( feature == null)
                throw new ArgumentNullException( "feature" );

            m_key = key;
            m_feature = feature;
        }

        public string Key
        {
            get { return m_key; }
        }

        public string Feature
        {
            get { return m_feature; }
        }
    }

    /// <summary>
    /// Indexes a batch of hot-spot features by Key, together with the token that comes with the
    /// batch. The token is stored unchecked and may be null.
    /// </summary>
    public sealed class HotSpotFeatureCollection
    {
        private readonly IReadOnlyDictionary<string, HotSpotFeature> m_features;
        private readonly string m_nextBatchToken;

        public HotSpotFeatureCollection( IEnumerable<HotSpotFeature> features, string nextBatchToken )
        {
            if ( features == null )
            {
                throw new ArgumentNullException( "features" );
            }

            // ToDictionary throws ArgumentException if two features share a Key. For example,
            // features with keys "a", "b" and "a" fail here. A null element in features fails
            // inside the key selector when x.Key is read.
            m_features = features.ToDictionary( x => x.Key );
            m_nextBatchToken = nextBatchToken;
        }

        public IReadOnlyDictionary<string, HotSpotFeature> Features
        {
            get { return m_features;  }
        }

        public string NextBatchToken
        {
            get { return m_nextBatchToken; }
        }
    }

    /// <summary>
    /// Holds the grid rows and the key list as two read-only collections of strings. The
    /// constructor rejects null elements in either one but does not check the grid contents against
    /// the keys.
    /// </summary>
    public sealed class HotSpotGrid
    {
        private readonly ReadOnlyCollection<string> m_grid;
        private readonly ReadOnlyCollection<string> m_keys;

        public HotSpotGrid( IEnumerable<string> grid, IEnumerable<string> keys )
        {
            if ( grid == null )
            {
                throw new ArgumentNullException( "grid" );
            }


            if ( keys == null )
            {
                throw new ArgumentNullException( "keys" );
            }

            // Both sequences are converted before the element checks below, so those checks count
            // nulls in the stored collections rather than enumerating the caller's sequences
            // again.
            m_grid = EnumerableUtility.ToReadOnlyCollection( grid );
            m_keys = EnumerableUtility.ToReadOnlyCollection( keys );

            // Any null row makes the count non-zero. For example, a grid of "ab", null, "cd" gives
            // a count of 1 and throws, while an empty grid gives 0 and is accepted.
            if ( m_grid.Count( x => x == null ).Equals( 0 ) == false ) 
            {
                throw new ArgumentException( "grid must not contain any null elements" );
            }

            // Same rule for keys. An empty key list is allowed, because only null elements are
            // rejected.
            if ( m_keys.Count( x => x == null ).Equals( 0 ) == false )
            {
                throw new ArgumentException( "keys must not contain any null elements" );
            }
        }

        public ReadOnlyCollection<string> Grid
        {
            get { return m_grid; }
        }

        public ReadOnlyCollection<string> Keys
        {
            get { return m_keys; }
        }
    }

    /// <summary>
    /// Attaches one hot-spot grid to the tiles it applies to. At least one tile identifier is
    /// required.
    /// </summary>
    public sealed class HotSpotGridWithTileIdentifiers
    {
        private readonly HotSpotGrid m_hotSpotGrid;
        private readonly ReadOnlyCollection<TileIdentifier> m_tileIdentifiers;

        /// <summary>
        /// The NotNull attributes only inform JetBrains analysis tools. The explicit null checks
        /// below are what enforce the rule at run time.
        /// </summary>
        public HotSpotGridWithTileIdentifiers( [NotNull] HotSpotGrid hotSpotGrid, [NotNull] ReadOnlyCollection<TileIdentifier> tileIdentifiers )
        {
            if ( hotSpotGrid == null )
                throw new ArgumentNullException("hotSpotGrid");

            if ( tileIdentifiers == null )
                throw new ArgumentNullException( "tileIdentifiers" );

            // An empty collection is rejected, so TileIdentifiers always has at least one element
            // for any constructed instance.
            if ( tileIdentifiers.Count == 0 ) 
                throw new ArgumentException( "tileIdentifiers must have at least one element", "tileIdentifiers" );

            m_hotSpotGrid = hotSpotGrid;
            // The ReadOnlyCollection is kept by reference, not copied. It reflects any later
            // change to the list it wraps.
            m_tileIdentifiers = tileIdentifiers;
        }

        public HotSpotGrid HotSpotGrid
        {
            get { return m_hotSpotGrid;}
        }

        public ReadOnlyCollection<TileIdentifier> TileIdentifiers
        {
            get { return m_tileIdentifiers; }
        }

    }

    /// <summary>
    /// Links an image key to a single tile. Both values must be non-null, and the key may still be
    /// empty or whitespace.
    /// </summary>
    public sealed class ImageKeyWithTileIdentifier
    {
        private readonly string m_imageKey;
        private readonly TileIdentifier m_tileIdentifier;

        public ImageKeyWithTileIdentifier( [NotNull] string imageKey, [NotNull] TileIdentifier tileIdentifier )
        {
            if ( imageKey == null )
                throw new ArgumentNullException("imageKey");

            if ( tileIdentifier == null ) 
                throw new ArgumentNullException( "tileIdentifier" );


            m_imageKey = imageKey;
            m_tileIdentifier = tileIdentifier;
        }

        public string ImageKey
        {
            get { return m_imageKey; }
        }

        public TileIdentifier TileIdentifier
        {
            get { return m_tileIdentifier; }
        }
    }

    /// <summary>
    /// Wraps a rich-text legend string. Nothing is checked, so RichTextLegend may be null.
    /// </summary>
    public sealed class Legend
    {
        private readonly string m_richTextLegend;

        public Legend( string richTextLegend )
        {
            m_richTextLegend = richTextLegend;
        }

        public string RichTextLegend
        {
            get { return m_richTextLegend; }
        }
    }

    /// <summary>
    /// Maps a legend image key to a storage key. Both must be non-null and must not be whitespace
    /// only.
    /// </summary>
    public sealed class LegendImageKeyToStorageKeyMap
    {
        private readonly string m_imageKey;
        private readonly string m_storageKey;

        public LegendImageKeyToStorageKeyMap( [NotNull] string imageKey, [NotNull] string storageKey )
        {
            if ( imageKey == null )
                throw new ArgumentNullException("imageKey");

            // This runs after the null test, so a null imageKey raises ArgumentNullException and a
            // whitespace-only key raises ArgumentException naming imageKey.
            if ( imageKey.IsNullOrWhiteSpace() )
                throw new ArgumentException("imageKey must not be only whitespace", "imageKey" );

            if ( storageKey == null )
                throw new ArgumentNullException("storageKey");

            // The same two-step rule applies to storageKey: the null test first, then the
            // whitespace test.
            if ( storageKey.IsNullOrWhiteSpace() )
                throw new ArgumentException( "storageKey must not be only whitespace", "storageKey" );

            m_imageKey = imageKey;
            m_storageKey = storageKey;
        }

        public string ImageKey
        {
            get { return m_imageKey; }
        }

        public string StorageKey
        {
            get { return m_storageKey; }
        }
    }

    /// <summary>
    /// Holds a longitude and latitude as doubles with no range check, so values outside the usual
    /// degree ranges are accepted.
    /// </summary>
    public sealed class Location
    {
        private readonly double m_latitude;
        private readonly double m_longitude;

        /// <summary>
        /// Longitude comes first and latitude second, which is the reverse of the field order
        /// above. Callers that swap the two arguments get no error.
        /// </summary>
        public Location( double longitude, double latitude )
        {
            m_longitude = longitude;
            m_latitude = latitude;
        }

        public double Longitude
        {
            get { return m_longitude; }
        }

        public double Latitude
        {
            get { return m_latitude; }
        }
    }

    /// <summary>
    /// Describes a published map: its identifier, kind, titles, style kinds with a default, bounds,
    /// default view, zoom limits, categories, importance, search references and language.
    /// DefaultStyleKind is never null once the object is constructed.
    /// </summary>
    public sealed class MapDefinition
    {
        private readonly MapIdentifier m_identifier;
        private readonly MapKind m_kind;
        private readonly string m_baseMapId;
        private readonly string m_title;
        private readonly string m_richTextTitle;
        private readonly BoundingBox m_bounds;
        private readonly Location m_defaultCenter;
        private readonly int m_defaultZoom;
        private readonly int m_minZoom;
        private readonly int m_maxZoom;
        private readonly ReadOnlyCollection<string> m_categories;
        private readonly double m_importance;
        private readonly string m_language;
        private readonly ReadOnlyCollection<string> m_styleKinds;
        private readonly ReadOnlyCollection<SearchReference> m_searchReferences;
        private readonly string m_defaultStyleKind;


        public MapDefinition(MapIdentifier identifier, MapKind kind, string baseMapId, string title, string richTextTitle,
                             IEnumerable<string> styleKinds, string defaultStyleKind, BoundingBox bounds, Location defaultCenter, 
                             int defaultZoom, int minZoom, int maxZoom, IEnumerable<string> categories, 
                             double importance, IEnumerable<SearchReference> searchReferences, string language)
        {
            // Null checks cover identifier, title, richTextTitle, styleKinds, bounds,
            // defaultCenter, categories and searchReferences. baseMapId is never checked and may
            // be null.
            if ( identifier == null )
                throw new ArgumentNullException("identifier");

            if ( title == null )
                throw new ArgumentNullException( "title" );

            if ( richTextTitle == null) 
                throw new ArgumentNullException( "richTextTitle" );

            if (styleKinds == null)
                throw new ArgumentNullException("styleKinds");

            if ( bounds == null )
                throw new ArgumentNullException( "bounds" );

            if (defaultCenter == null) 
                throw new ArgumentNullException( "defaultCenter" );

            if ( categories == null )
                throw new ArgumentNullException( "categories" );

            if ( searchReferences == null )
                throw new ArgumentNullException("searchReferences");

            // Language is required only for story maps. A BackgroundMap may have a null Language.
            if ( kind == MapKind.StoryMap  &&  language == null )
                throw new ArgumentNullException( "language" );

            m_identifier = identifier;
            m_kind = kind;
            m_baseMapId = baseMapId;
            m_title = title;
            m_richTextTitle = richTextTitle;
            // The style kinds are materialized before the emptiness test, so the count reflects
            // the sequence as enumerated once here.
            m_styleKinds = styleKinds.ToReadOnlyCollection();

            if ( m_styleKinds.Count == 0 ) 
                throw new ArgumentException("styleKinds must not be empty", "styleKinds" );

            // When defaultStyleKind is null, the first style kind becomes the default. For
            // example, styleKinds "day", "night" with a null default gives "day". A given default
            // of "dusk" fails the Contains test below and throws.
            m_defaultStyleKind = defaultStyleKind ?? m_styleKinds.First();
            if ( m_styleKinds.Contains( m_defaultStyleKind ) == false ) 
                throw new ArgumentException( "defaultStyleKind must equal one of the style in styleKinds or be null", "defaultStyleKind" );

            // No relation between the zoom values is checked. DefaultZoom may lie outside
            // MinZoom..MaxZoom, and MinZoom may exceed MaxZoom.
            m_bounds = bounds;
            m_defaultCenter = defaultCenter;
            m_defaultZoom = defaultZoom;
            m_minZoom = minZoom;
            m_maxZoom = maxZoom;
            m_categories = categories.ToReadOnlyCollection();
            m_importance = importance;
            m_language = language;
            m_searchReferences = searchReferences.ToReadOnlyCollection();
        }

        public MapIdentifier Identifier
        {
            get { return m_identifier; }
        }

        public MapKind Kind
        {
            get { return m_kind; }
        }

        public string BaseMapId
        {
            get { return m_baseMapId;}
        }

        public string Title
        {
            get { return m_title; }
        }

        public string RichTextTitle
        {
            get { return m_richTextTitle; }
        }

        public ReadOnlyCollection<string> StyleKinds
        {
            get { return m_styleKinds; }
        }

        public string DefaultStyleKind
        {
            get { return m_defaultStyleKind; }
        }

        public BoundingBox Bounds
        {
            get { return m_bounds; }
        }

        public Location DefaultCenter
        {
            get { return m_defaultCenter; }
        }

        public int DefaultZoom
        {
            get { return m_defaultZoom; }
        }

        public int MinZoom
        {
            get { return m_minZoom; }
        }

        public int MaxZoom
        {
            get { return m_maxZoom; }
        }

        public ReadOnlyCollection<string> Categories
        {
            get { return m_categories; }
        }

        public double Importance
        {
            get { return m_importance; }
        }

        public ReadOnlyCollection<SearchReference> SearchReferences
        {
            get { return m_searchReferences; }
        }

        public string Language
        {
            get { return m_language; }
        }
    }

    /// <summary>
    /// Names one version of a map by its id and an unsigned version number, with an optional
    /// resource id.
    /// </summary>
    public sealed class MapIdentifier
    {
        private readonly string m_mapId;
        private readonly ulong m_mapVersion;
        private readonly string m_resourceId;


        /// <summary>
        /// This overload leaves ResourceId null, so code that reads ResourceId must allow for null
        /// when the identifier was built this way.
        /// </summary>
        public MapIdentifier( string mapId, ulong mapVersion )
        {
            if ( mapId == null )
            {
                throw new ArgumentNullException( "mapId" );
            }

            m_mapId = mapId;
            m_mapVersion = mapVersion;
        }

        /// <summary>
        /// This overload requires a non-null resourceId but does not check it for whitespace.
        /// </summary>
        public MapIdentifier( string mapId, ulong mapVersion, string resourceId )
        {
            if (mapId == null)
            {
                throw new ArgumentNullException("mapId");
            }

            if (resourceId == null)
            {
                throw new ArgumentNullException("resourceId");
            }

            m_mapId = mapId;
            m_mapVersion = mapVersion;
            m_resourceId = resourceId;

        }

        public string MapId
        {
            get { return m_mapId; }
        }

        public ulong MapVersion
        {
            get { return m_mapVersion; }
        }

        public string ResourceId
        {
            get { return m_resourceId; }
        }
    }

    /// <summary>
    /// One page of map identifiers plus the token that comes with it. The maps collection is stored
    /// by reference and the token may be null.
    /// </summary>
    public sealed class MapIdentifierCollection
    {
        private readonly IReadOnlyCollection<MapIdentifier> m_maps;
        private readonly string m_nextBatchToken;

        public MapIdentifierCollection( IReadOnlyCollection<MapIdentifier> maps, string nextBatchToken )
        {
            if ( maps == null )
            {
                throw new ArgumentNullException( "maps" );
            }

            m_maps = maps;
            m_nextBatchToken = nextBatchToken;
        }

        public IReadOnlyCollection<MapIdentifier> Maps
        {
            get { return m_maps; }
        }

        public string NextBatchToken
        {
            get { return m_nextBatchToken;}
        }
    }

    /// <summary>
    /// Reports a map's publication state, version and server revision. The map version is a string
    /// here, while MapIdentifier.MapVersion is a ulong. No argument is checked, so every string
    /// property may be null.
    /// </summary>
    public sealed class MapPublicationStateAndVersion
    {
        private readonly string m_resourceId;
        private readonly string m_mapId;
        private readonly string m_mapVersion;
        private readonly ulong m_serverRevision;
        private readonly string m_publicationState;

        public MapPublicationStateAndVersion(string resourceId, string mapId, string mapVersion,
                                              ulong serverRevision, string publicationState)
        {
            m_resourceId = resourceId;
            m_mapId = mapId;
            m_mapVersion = mapVersion;
            m_serverRevision = serverRevision;
            m_publicationState = publicationState;
        }

        public string ResourceId
        {
            get { return m_resourceId; }
        }

        public string MapId
        {
            get { return m_mapId; }
        }

        public string MapVersion
        {
            get { return m_mapVersion; }
        }

        public string PublicationState
        {
            get { return m_publicationState; }
        }

        public ulong ServerRevision
        {
            get { return m_serverRevision; }
        }
    }

    /// <summary>
    /// The staged form of a map definition. It is keyed by a map name, a client-side version string
    /// and a resource id rather than by a MapIdentifier, and it adds a thumbnail image key.
    /// </summary>
    public sealed class StagedMapDefinition
    {
        private readonly string m_mapName; 
        private readonly MapKind m_kind;
        private readonly string m_baseMapId;
        private readonly string m_title;
        private readonly string m_richTextTitle;
        private readonly string m_defaultStyleKind;
        private readonly BoundingBox m_bounds;
        private readonly Location m_defaultCenter;
        private readonly int m_defaultZoom;
        private readonly int m_minZoom;
        private readonly int m_maxZoom;
        private readonly ReadOnlyCollection<string> m_categories;
        private readonly double m_importance;
        private readonly ReadOnlyCollection<string> m_styleKinds;
        private readonly ReadOnlyCollection<SearchReference> m_searchReferences;
        private readonly string m_clientMapVersion;
        private readonly string m_mapThumbNailImageKey;
        private readonly string m_resourceId;
        private readonly string m_language;

        public StagedMapDefinition( string mapName, string clientMapVersion, MapKind kind, string baseMapId, string title, string richTextTitle,
                             IEnumerable<string> styleKinds, string defaultStyleKind, BoundingBox bounds, Location defaultCenter, 
                             int defaultZoom, int minZoom, int maxZoom, IEnumerable<string> categories, 
                             double importance, IEnumerable<SearchReference> searchReferences, string mapThumbNailImageKey, string resourceId, string language )
        {
            if ( mapName == null )
                throw new ArgumentNullException("mapName");

            // A whitespace-only mapName is rejected after the null test. The same pattern follows
            // for clientMapVersion and resourceId.
            if ( mapName.IsNullOrWhiteSpace() )
                throw new ArgumentException("mapId must not only be whitespace", "mapName" );

            if ( clientMapVersion == null )
                throw new ArgumentNullException( "clientMapVersion" );

            if ( clientMapVersion.IsNullOrWhiteSpace() )
                throw new ArgumentException( "version must not only be whitespace", "clientMapVersion" );

            if ( resourceId == null )
                throw new ArgumentNullException( "resourceId" );

            // Together with the unconditional language check further down, a null language is
            // rejected for every kind, not only for story maps.
            if ( kind == MapKind.StoryMap && language == null )
                throw new ArgumentNullException("language");

            if ( resourceId.IsNullOrWhiteSpace() ) 
                throw new ArgumentException( "resourceId must not only be whitespace", "resourceId" );


            if ( title == null )
                throw new ArgumentNullException( "title" );

            if ( richTextTitle == null )
                throw new ArgumentNullException( "richTextTitle" );

            if ( styleKinds == null )
                throw new ArgumentNullException( "styleKinds" );

            if ( categories == null )
                throw new ArgumentNullException( "categories" );

            if ( searchReferences == null )
                throw new ArgumentNullException( "searchReferences" );

            if ( bounds == null )
                throw new ArgumentNullException( "bounds" );

            if ( defaultCenter == null ) 
                throw new ArgumentNullException( "defaultCenter" );

            if ( language == null )
                throw new ArgumentNullException( "language" );

            m_mapName = mapName;
            m_clientMapVersion = clientMapVersion;
            m_kind = kind;
            m_baseMapId = baseMapId;
            m_title = title;
            m_richTextTitle = richTextTitle;
            m_styleKinds = styleKinds.ToReadOnlyCollection();

            if ( m_styleKinds.Count == 0 ) 
                throw new ArgumentException("styleKinds must not be empty", "styleKinds" );

            // Unlike MapDefinition, a null default is stored as null rather than replaced by the
            // first style kind. A non-null default still has to appear in StyleKinds.
            if ( defaultStyleKind != null && m_styleKinds.Contains( defaultStyleKind ) == false ) 
                throw new ArgumentException( "defaultStyleKind must equal one of the style in styleKinds or be null", "defaultStyleKind" );

            m_defaultStyleKind = defaultStyleKind;

            m_bounds = bounds;
            m_defaultCenter = defaultCenter;
            m_defaultZoom = defaultZoom;
            m_minZoom = minZoom;
            m_maxZoom = maxZoom;
            m_categories = categories.ToReadOnlyCollection();
            m_importance = importance;
            // The thumbnail image key and baseMapId are stored without any check and may be null.
            m_mapThumbNailImageKey = mapThumbNailImageKey;
            m_resourceId = resourceId;
            m_language = language;
            m_searchReferences = searchReferences.ToReadOnlyCollection();
        }

        public string MapName
        {
            get { return m_mapName; }
        }

        public MapKind Kind
        {
            get { return m_kind; }
        }

        public string BaseMapId
        {
            get { return m_baseMapId; }
        }

        public string Title
        {
            get { return m_title; }
        }

        public string RichTextTitle
        {
            get { return m_richTextTitle; }
        }

        public ReadOnlyCollection<string> StyleKinds
        {
            get { return m_styleKinds; }
        }

        public string DefaultStyleKind
        {
            get { return m_defaultStyleKind; }
        }

        public BoundingBox Bounds
        {
            get { return m_bounds; }
        }

        public Location DefaultCenter
        {
            get { return m_defaultCenter; }
        }

        public int DefaultZoom
        {
            get { return m_defaultZoom; }
        }

        public int MinZoom
        {
            get { return m_minZoom; }
        }

        public int MaxZoom
        {
            get { return m_maxZoom; }
        }

        public ReadOnlyCollection<string> Categories
        {
            get { return m_categories; }
        }

        public double Importance
        {
            get { return m_importance; }
        }

        public ReadOnlyCollection<SearchReference> SearchReferences
        {
            get { return m_searchReferences; }
        }

        public string ClientMapVersion
        {
            get { return m_clientMapVersion; }
        }

        public string MapThumbnailImageKey
        {
            get { return m_mapThumbNailImageKey; }
        }

        public string ResourceId
        {
            get { return m_resourceId; }
        }

        public string Language
        {
            get { return m_language; }
        }
    }
    
    /// <summary>
    /// A search reference string paired with an integer priority. Priority is not range-checked, so
    /// negative values are accepted.
    /// </summary>
    public sealed class SearchReference
    {
        private readonly string m_reference;
        private readonly int m_priority;

        public SearchReference( string reference, int priority )
        {
            if ( reference == null )
                throw new ArgumentNullException("reference");

            m_reference = reference;
            m_priority = priority;
        }

        public string Reference
        {
            get { return m_reference; }
        }

        public int Priority
        {
            get { return m_priority; }
        }

    }

    /// <summary>
    /// A rectangular range of tile columns and rows at one zoom level. Each coordinate must be
    /// non-negative and no greater than 2 to the power of the zoom level.
    /// </summary>
    public sealed class TileBoundsWithZoom
    {
        private readonly int m_zoomLevel;
        private readonly int m_minX;
        private readonly int m_maxX;
        private readonly int m_minY;
        private readonly int m_maxY;

        public TileBoundsWithZoom( int zoomLevel, int minX, int maxX, int minY, int maxY )
        {
            if ( zoomLevel < 0 )
                throw new ArgumentOutOfRangeException( "zoomLevel", "zoomLevel must be non-negative" );

            if ( minX < 0 )
                throw new ArgumentOutOfRangeException("minX", "minX must be non-negative" );

            if ( minY < 0 )
                throw new ArgumentOutOfRangeException("minY", "minY must be non-negative");

            // Both ranges must not be reversed. A single column or row is allowed, because minX
            // equal to maxX passes.
            if ( minX > maxX ) 
                throw new ArgumentException( "minX must not be bigger than maxX" );

            if ( minY > maxY ) 
                throw new ArgumentException( "minY must not be bigger than maxY" );

            // The upper limit is 2^zoomLevel, and the comparisons below allow equality. For zoom 3
            // the limit is 8, so maxX 8 is accepted and maxX 9 throws.
            var maxVal = (int)Math.Pow( 2, zoomLevel );
            if ( maxX > maxVal )
                throw new ArgumentException( "maxX must be less than 2^zoomLevel" );

            if (maxY > maxVal)
                throw new ArgumentException("maxY must be less than 2^zoomLevel");

            m_zoomLevel = zoomLevel;
            m_minX = minX;
            m_maxX = maxX;
            m_minY = minY;
            m_maxY = maxY;
        }

        public int ZoomLevel
        {
            get { return m_zoomLevel; }
        }

        public int MaxY
        {
            get { return m_maxY; }
        }

        public int MinY
        {
            get { return m_minY; }
        }

        public int MaxX
        {
            get { return m_maxX; }
        }

        public int MinX
        {
            get { return m_minX; }
        }
    }

    public sealed class TileIdentifier
    {
        private readonly int m_zoom;
        private readonly int m_x;
        private readonly int m_y;

        /// <summary>
        /// Addresses one tile by zoom, column and row, with the same non-negative and 2^zoom
        /// upper-limit rules as TileBoundsWithZoom.
        /// </summary>
        public TileIdentifier(int zoom, int x, int y)
        {
            if ( zoom < 0 )
                throw new ArgumentOutOfRangeException("zoom", "zoomLevel must be non-negative");

            if ( x < 0 )
                throw new ArgumentOutOfRangeException("x", "minX must be non-negative");

            if ( y < 0 )
                throw new ArgumentOutOfRangeException("y", "minY must be non-negative");

            // At zoom 0 the limit is 2^0 = 1, so x and y may each be 0 or 1. At zoom 4 the limit
            // is 16.
            var maxValue = (int)Math.Pow( 2, zoom );
            if ( x > maxValue ) 
                throw new ArgumentException("x must not be greater than 2^zoomLevel");

            if ( y > maxValue ) 
                throw new ArgumentException("y must not be greater than 2^zoomLevel");

            m_zoom = zoom;
            m_x = x;
            m_y = y;
        }

        public int Zoom
        {
            get { return m_zoom; }
        }

        public int X
        {
            get { return m_x; }
        }

        public int Y
        {
            get { return m_y; }
        }
    }

    /// <summary>
    /// Holds the data for a tile: a required image key and an optional hot-spot grid.
    /// </summary>
    public sealed class TileIdentifierWithData
    {
        private readonly string m_imageKey;
        private readonly HotSpotGrid m_hotSpotGrid;

        /// <summary>
        /// Only imageKey is checked. hotSpotGrid may be null, so readers of HotSpotGrid must handle
        /// a tile that has no grid.
        /// </summary>
        public TileIdentifierWithData( [NotNull] string imageKey, HotSpotGrid hotSpotGrid )
        {
            if ( imageKey == null )
                throw new ArgumentNullException("imageKey");

            m_imageKey = imageKey;
            m_hotSpotGrid = hotSpotGrid;
        }

        public string ImageKey
        {
            get { return m_imageKey; }
        }

        public HotSpotGrid HotSpotGrid
        {
            get { return m_hotSpotGrid; }
        }
    }

}
