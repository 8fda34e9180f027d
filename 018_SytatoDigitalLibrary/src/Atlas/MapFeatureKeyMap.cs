/*
 * Holds, for one map identifier and style, a read-only lookup from feature key strings to
 * data-type references together with a list of hotspot search references. It answers key lookups,
 * text searches over hotspot labels and searches by reference. All four constructor arguments must
 * be non-null, and nothing changes after construction.
 */
using Lorvinix.AtlasServices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Atlas
{
	// See MapTileHotSpotGrid for an explanation of how this is used.
	[DebuggerDisplay(@"Id={MapIdentifier.Id}, Version={MapIdentifier.Version}, Style={Style}, Count={Count}")]
	public sealed class MapFeatureKeyMap
	{
		#region constructor

		public MapFeatureKeyMap(MapIdentifier mapIdentifier, string styleKind, IDictionary<string, ReadOnlyCollection<DataTypeReference>> keyMap, ReadOnlyCollection<AtlasHotspotSearchReference> hotspotSearchReferences)
		{
			if (mapIdentifier == null)
			{
				throw new ArgumentNullException("mapIdentifier");
			}

			if (styleKind == null)
			{
				throw new ArgumentNullException("styleKind");
			}

			if (keyMap == null)
			{
				throw new ArgumentNullException("keyMap");
			}

			if (hotspotSearchReferences == null)
			{
				throw new ArgumentNullException("hotspotSearchReferences");
			}

			m_mapIdentifier = mapIdentifier;
			m_styleKind = styleKind;
			// The field is a ReadOnlyDictionary, so callers of KeyMap can't add or remove keys
			// through it.
			m_keyMap = keyMap.AsReadOnly();
			m_hotspotSearchReferences = hotspotSearchReferences;
		}

		#endregion

		#region public properties

		public MapIdentifier MapIdentifier
		{
			get { return m_mapIdentifier; }
		}

		public string StyleKind
		{
			get { return m_styleKind; }
		}

		public ReadOnlyDictionary<string, ReadOnlyCollection<DataTypeReference>> KeyMap
		{
			get { return m_keyMap; }
		}

		public ReadOnlyCollection<AtlasHotspotSearchReference> HotspotSearchReferences
		{
			get { return m_hotspotSearchReferences; }
		}

		public int Count
		{
			get { return m_keyMap.Count; }
		}

		public bool IsEmpty
		{
			get { return m_keyMap.Count == 0; }
		}

		#endregion

		#region public methods

		/// <summary>
		/// Case-insensitive substring match using the current culture; an empty text matches every
		/// label, since IndexOf of an empty string returns 0.
		/// </summary>
		public ReadOnlyCollection<AtlasHotspotSearchReference> FindHotspotsMatchingText(String text)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			return m_hotspotSearchReferences.Where(x => x.Label.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) != -1).ToReadOnlyCollection();
		}

		public AtlasHotspotSearchReference FindHotspotMatchingReference(DataTypeReference reference)
		{
			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}

			// Returns the first search reference whose Reference compares equal with ==, or null
			// when none does.
			return m_hotspotSearchReferences.FirstOrDefault(name => name.Reference == reference);
		}

		/// <summary>
		/// Returns false and leaves references null when the key is absent.
		/// </summary>
		public Boolean TryGetFeatureByKey(string key, out ReadOnlyCollection<DataTypeReference> references)
		{
			return m_keyMap.TryGetValue(key, out references);
		}

		#endregion

		#region private fields

		private readonly MapIdentifier m_mapIdentifier;
		private readonly string m_styleKind;
		private readonly ReadOnlyDictionary<string, ReadOnlyCollection<DataTypeReference>> m_keyMap;
		private readonly ReadOnlyCollection<AtlasHotspotSearchReference> m_hotspotSearchReferences;

		#endregion
	}
}
