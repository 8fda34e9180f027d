/*
 * Loads map category names from an embedded XML resource and defines the immutable map metadata
 * the atlas uses. AtlasMapItemCollection keeps only story maps from the AtlasMapInfo list it is
 * given. On first use it builds a lookup from each AtlasSearchReference's reference to the maps
 * that cite it, along with their priorities. Lookups by Bible passage, by other data type
 * reference, by search query or by title text all read from that story-map set. Each lookup
 * returns new AtlasMapItem wrappers.
 */
using Lorvinix.AtlasServices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Atlas
{
	public static class MapCategoryUtility
	{
		private const String c_rootElementName = "map-categories";
		private const String c_categoryElementName = "category";
		private const String c_mapCategoriesPath = "Sytato.DigitalLibrary.Atlas.MapCategories.lbxmapcategories";

		/// <summary>
		/// Returns the name attributes in the order the category elements appear in the resource;
		/// no sorting happens here. The whole resource is read into a string before it is parsed.
		/// </summary>
		public static List<String> GetSortedCategories()
		{
			var xmlString = Assembly.GetExecutingAssembly().GetManifestResourceStream(c_mapCategoriesPath)
				.DisposeAfter(stream => new StreamReader(stream).DisposeAfter(reader => reader.ReadToEnd()));

			using (var sr = new StringReader(xmlString))
			using (var reader = XmlReader.Create(sr))
			{
				return ParseCategoriesFromXml(reader);
			}
		}

		private static List<String> ParseCategoriesFromXml(XmlReader reader)
		{
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			// MoveToContent skips the XML declaration and whitespace so that ReadFrom starts on
			// the root element. ReadFrom then loads that element's whole subtree.
			reader.MoveToContent();
			var rootElement = (XElement)XNode.ReadFrom(reader);

			if (rootElement.Name.LocalName != c_rootElementName)
			{
				throw new ArgumentException("XML reader could not find {0}".FormatWithInvariantCulture(c_rootElementName), "reader");
			}

			// Only direct children named "category" are read. A category with no name attribute
			// gives a null entry, because the explicit string cast of a missing XAttribute yields
			// null.
			return rootElement.Elements(c_categoryElementName)
				.Select(element => (String)element.Attribute("name"))
				.ToList();
		}

	}

	public sealed class AtlasMapItemCollection : IReadOnlyCollection<AtlasMapItem>
	{
		private readonly IAtlasSearchIndex m_atlasSearchIndex;
		private readonly AtlasManager m_atlasManager;
		private readonly ReadOnlyCollection<AtlasMapItem> m_mapItems;
		/// <summary>
		/// Maps each search reference to the story maps that cite it, with each map's priority for
		/// that reference, ordered by AtlasMapInfoSearchResultComparer. It is built only on the
		/// first lookup that needs it.
		/// </summary>
		private readonly Lazy<Dictionary<DataTypeReference, ReadOnlyCollection<Tuple<AtlasMapInfo, Int32>>>> m_prioritizedMapInfos;

		internal AtlasMapItemCollection(AtlasManager atlasManager, IAtlasSearchIndex atlasSearchIndex, IEnumerable<AtlasMapInfo> mapInfos)
		{
			if (atlasManager == null)
			{
				throw new ArgumentNullException("atlasManager");
			}

			if (atlasSearchIndex == null)
			{
				throw new ArgumentNullException("atlasSearchIndex");
			}

			if (mapInfos == null)
			{
				throw new ArgumentNullException("mapInfos");
			}

			m_atlasManager = atlasManager;
			m_atlasSearchIndex = atlasSearchIndex;
			// Maps of any kind other than StoryMap are dropped here, so Count, enumeration and
			// every lookup see only story maps.
			m_mapItems = mapInfos.Where(mapInfo => mapInfo.Kind == MapKind.StoryMap).Select(mapInfo => new AtlasMapItem(atlasManager, mapInfo)).ToReadOnlyCollection();
			m_prioritizedMapInfos = new Lazy<Dictionary<DataTypeReference, ReadOnlyCollection<Tuple<AtlasMapInfo, Int32>>>>(
				() =>
				{
					var references = new Dictionary<DataTypeReference, List<Tuple<AtlasMapInfo, Int32>>>();
					foreach (var mapItem in m_mapItems)
					{
						foreach (var searchReference in mapItem.MapInfo.SearchReferences)
						{
							var pair = new Tuple<AtlasMapInfo, Int32>(mapItem.MapInfo, searchReference.Priority);
							List<Tuple<AtlasMapInfo, Int32>> existingValues;

							// Groups by reference equality of the keys. A map that lists the same
							// reference twice gets two entries in that reference's list.
							if (references.TryGetValue(searchReference.Reference, out existingValues))
							{
								existingValues.Add(pair);
							}
							else
							{
								references.Add(searchReference.Reference, new List<Tuple<AtlasMapInfo, Int32>>() { pair });
							}
						}
					}

					return references.ToDictionary(
						kvp => kvp.Key,
						kvp => kvp.Value.OrderBy(x => x, new AtlasMapInfoSearchResultComparer()).ToReadOnlyCollection());
				});
		}

		public int Count
		{
			get { return m_mapItems.Count; }
		}

		public IEnumerator<AtlasMapItem> GetEnumerator()
		{
			return m_mapItems.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Uses the same matching as GetMapsIntersectingReference, so it also throws on a null
		/// reference.
		/// </summary>
		public Boolean MapAssociationIntersects(DataTypeReference reference)
		{
			return GetMapsIntersectingReference(reference).Any();
		}

		public ReadOnlyCollection<AtlasMapItem> GetMapsMatchingSearchQuery(QueryNode node, IWorkState state)
		{
			// Keeps the order of ids returned by the index. Ids with no matching story map are
			// dropped, and each id is resolved by a linear scan of the items.
			return m_atlasSearchIndex.SearchForMapIds(node, state)
									 .Select(x => m_mapItems.FirstOrDefault(map => map.MapInfo.MapIdentifier.Id == x))
									 .WhereNotNull().ToReadOnlyCollection();
		}

		public ReadOnlyCollection<AtlasMapItem> GetMapsIntersectingReference(DataTypeReference reference)
		{
			ReadOnlyCollection<Tuple<AtlasMapInfo, Int32>> mapInfos;

			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}

			// A Bible reference is matched by overlap, not by equality. The query and each Bible
			// key are passed through ConvertIfNeeded, and a key qualifies when its first converted
			// form intersects the query. If the query itself converts to nothing, the method falls
			// through to the empty result.
			if (reference is BibleReference)
			{
				reference = CommonDataTypes.Bible.ConvertIfNeeded(reference).FirstOrDefault();

				if (reference != null)
				{
					var results = new List<Tuple<AtlasMapInfo, Int32>>();

					foreach (var kvp in m_prioritizedMapInfos.Value)
					{
						var bibleReference = kvp.Key as BibleReference;

						if (bibleReference != null)
						{
							var bible = CommonDataTypes.Bible.ConvertIfNeeded(bibleReference)
								.FirstOrDefault();

							if (bible != null && bible.Intersects(reference))
							{
								results.AddRange(kvp.Value);
							}
						}
					}

					// Entries from every overlapping key are merged and reordered with the
					// comparer. DistinctBy then keeps one entry per map identifier, the first one
					// in that order.
					return results.OrderBy(x => x, new AtlasMapInfoSearchResultComparer())
								  .DistinctBy(x => x.Item1.MapIdentifier)
								  .Select(x => new AtlasMapItem(m_atlasManager, x.Item1))
								  .ToReadOnlyCollection();
				}
			}
			else if (m_prioritizedMapInfos.Value.TryGetValue(reference, out mapInfos))
			{
				return mapInfos.Select(x => new AtlasMapItem(m_atlasManager, x.Item1))
							   .ToReadOnlyCollection();
			}

			return ListUtility.CreateReadOnlyCollection<AtlasMapItem>();
		}

		/// <summary>
		/// A map matches when any whitespace-separated word of the text is a case-insensitive
		/// prefix of any title word; for example, "jer wall" matches a title containing
		/// "Jerusalem". Whitespace-only text is not empty but yields no search words, so nothing
		/// matches.
		/// </summary>
		public ReadOnlyCollection<AtlasMapItem> GetMapsWithTitleMatchingText(string text)
		{
			var searchWords = text.SplitOnWhitespace(StringSplitOptions.RemoveEmptyEntries);

			if (!text.IsNullOrEmpty())
			{
				return m_mapItems.Where
					(
						x =>
						{
							var titleWords = x.MapInfo.Title.SplitOnWhitespace(StringSplitOptions.RemoveEmptyEntries);

							return searchWords.Any(searchWord =>
								titleWords.Any(word =>
									word.StartsWith(searchWord, StringComparison.CurrentCultureIgnoreCase)));
						}
					)
					.OrderByDescending(x => x.MapInfo.Title.Equals(text, StringComparison.CurrentCultureIgnoreCase))
					.ThenByDescending(x => x.MapInfo.Title.StartsWith(text, StringComparison.CurrentCultureIgnoreCase))
					.ThenByDescending(x => x.MapInfo.Importance)
					.ToReadOnlyCollection();
			}
			else
			{
				return ListUtility.CreateReadOnlyCollection<AtlasMapItem>();
			}
		}
	}

	/// <summary>
	/// Immutable description of one map: identity, kind, titles, categories, style kinds,
	/// geographic bounds, zoom range, default view, importance and search references. Its
	/// constructor enforces the rules between these values.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class AtlasMapInfo
	{

		/// <summary>
		/// TileWidthHeight returns this same value for every map; it is not a constructor argument.
		/// </summary>
		private const Int32 c_defaultTileWidthHeight = 256;

		private readonly MapIdentifier m_mapIdentifier;
		private readonly MapKind m_kind;
		private readonly LanguageName? m_language;
		private readonly String m_baseMapId;
		private readonly String m_title;
		private readonly String m_richTextTitle;
		private readonly ReadOnlyCollection<String> m_categories;
		private readonly ReadOnlyCollection<String> m_styleKinds;
		private readonly String m_defaultStyleKind;
		private readonly GeoEnvelope m_bounds;
		private readonly Int32 m_minZoomLevel;
		private readonly Int32 m_maxZoomLevel;
		private readonly GeoCoordinate m_defaultCenter;
		private readonly Int32 m_defaultZoomLevel;
		/// <summary>
		/// Used as the last tiebreak when ordering title search results.
		/// </summary>
		private readonly Double m_importance;
		/// <summary>
		/// Supplies the keys and priorities for AtlasMapItemCollection's reference index.
		/// </summary>
		private readonly ReadOnlyCollection<AtlasSearchReference> m_searchReferences;

		public AtlasMapInfo(MapIdentifier mapIdentifier, String baseMapId, LanguageName? language, MapKind kind, String title, String richTextTitle, ReadOnlyCollection<String> categories, ReadOnlyCollection<String> styleKinds, String defaultStyleKind, GeoEnvelope bounds, Int32 minZoomLevel, Int32 maxZoomLevel, GeoCoordinate defaultCenter, Int32 defaultZoomLevel, Double importance, ReadOnlyCollection<AtlasSearchReference> searchReferences)
		{
			if (mapIdentifier == null)
			{
				throw new ArgumentNullException("mapIdentifier");
			}

			if (title == null)
			{
				throw new ArgumentNullException("title");
			}

			if (richTextTitle == null)
			{
				throw new ArgumentNullException("richTextTitle");
			}

			if (categories == null)
			{
				throw new ArgumentNullException("categories");
			}

			if (styleKinds == null)
			{
				throw new ArgumentNullException("styleKinds");
			}

			if (bounds == null)
			{
				throw new ArgumentNullException("bounds");
			}

			if (defaultCenter == null)
			{
				throw new ArgumentNullException("defaultCenter");
			}

			if (searchReferences == null)
			{
				throw new ArgumentNullException("searchReferences");
			}

			// Only story maps must carry a language. Other kinds may pass null, and baseMapId is
			// never checked.
			if (kind == MapKind.StoryMap && language == null)
			{
				throw new ArgumentException("language cannot be null on story maps");
			}

			styleKinds.RemoveWhere(x => x == null);

			// At least one style kind must remain after the RemoveWhere call for null entries,
			// because the default style falls back to the first one.
			if (styleKinds.IsNullOrEmpty())
			{
				throw new ArgumentOutOfRangeException("styleKinds", "Map must have at lease one styleKinds.");
			}

			if (minZoomLevel > maxZoomLevel)
			{
				throw new ArgumentOutOfRangeException("minZoomLevel", "minZoomLevel must be less then or equal to maxZoomLevel.");
			}

			// The default zoom must lie inside the inclusive range. For example, min 3 and max 10
			// accept 3 through 10, but 11 throws.
			if (defaultZoomLevel < minZoomLevel || defaultZoomLevel > maxZoomLevel)
			{
				throw new ArgumentOutOfRangeException("defaultZoomLevel", "defaultZoomLevel must be between or equal to minZoomLevel and maxZoomLevel.");
			}

			m_mapIdentifier = mapIdentifier;
			m_kind = kind;
			m_language = language;
			m_baseMapId = baseMapId;
			m_title = title;
			m_richTextTitle = richTextTitle;
			m_categories = categories;
			m_styleKinds = styleKinds;
			// A null defaultStyleKind becomes the first listed style kind. A supplied value is not
			// checked against styleKinds.
			m_defaultStyleKind = defaultStyleKind ?? m_styleKinds.First();
			m_bounds = bounds;
			m_defaultZoomLevel = defaultZoomLevel;
			m_defaultCenter = defaultCenter;
			m_minZoomLevel = minZoomLevel;
			m_maxZoomLevel = maxZoomLevel;
			m_importance = importance;
			m_searchReferences = searchReferences;
		}

		public Int32 TileWidthHeight
		{
			get { return c_defaultTileWidthHeight; }
		}

		public MapIdentifier MapIdentifier
		{
			get { return m_mapIdentifier; }
		}

		public MapKind Kind
		{
			get { return m_kind; }
		}

		public LanguageName? Language
		{
			get { return m_language; }
		}

		public String BaseMapId
		{
			get { return m_baseMapId; }
		}

		public String Title
		{
			get { return m_title; }
		}

		public String RichTextTitle
		{
			get { return m_richTextTitle; }
		}

		public ReadOnlyCollection<String> Categories
		{
			get { return m_categories; }
		}

		public ReadOnlyCollection<String> StyleKinds
		{
			get { return m_styleKinds; }
		}

		public String DefaultStyleKind
		{
			get { return m_defaultStyleKind; }
		}

		public GeoEnvelope Bounds
		{
			get { return m_bounds; }
		}

		public Int32 MinZoomLevel
		{
			get { return m_minZoomLevel; }
		}

		public Int32 MaxZoomLevel
		{
			get { return m_maxZoomLevel; }
		}

		public GeoCoordinate DefaultCenter
		{
			get { return m_defaultCenter; }
		}

		public Int32 DefaultZoomLevel
		{
			get { return m_defaultZoomLevel; }
		}

		public Double Importance
		{
			get { return m_importance; }
		}

		public ReadOnlyCollection<AtlasSearchReference> SearchReferences
		{
			get { return m_searchReferences; }
		}
	}

	/// <summary>
	/// Carries a non-null AtlasException to handlers of an atlas feature query failure.
	/// </summary>
	public sealed class AtlasQueryFeatureExceptionEventArgs : EventArgs
	{
		private readonly AtlasException m_ex;

		public AtlasQueryFeatureExceptionEventArgs(AtlasException ex)
		{
			if (ex == null)
			{
				throw new ArgumentNullException("ex");
			}

			m_ex = ex;
		}

		public AtlasException Exception
		{
			get { return m_ex; }
		}
	}

	/// <summary>
	/// Pairs a data type reference with the priority a map gives it. The priority becomes Item2 of
	/// the tuples in AtlasMapItemCollection's index.
	/// </summary>
	[DebuggerDisplay("Reference={Reference.ToString()}, Priority={Priority}")]
	public sealed class AtlasSearchReference
	{
		private readonly DataTypeReference m_reference;
		private readonly Int32 m_priority;

		public AtlasSearchReference(DataTypeReference reference, Int32 priority)
		{
			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}

			m_reference = reference;
			m_priority = priority;
		}

		public DataTypeReference Reference
		{
			get { return m_reference; }
		}

		public Int32 Priority
		{
			get { return m_priority; }
		}
	}

}
