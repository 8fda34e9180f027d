/*
 * Carries the image bytes for one legend key of a given map and style, checked once in the
 * constructor and read-only afterwards.
 */
using Lorvinix.AtlasServices;
using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Atlas
{
	public sealed class MapLegendImage
	{
		#region constructor

		public MapLegendImage(MapIdentifier mapIdentifier, string styleKind, String key, byte[] image)
		{
			if (mapIdentifier == null)
			{
				throw new ArgumentNullException(@"mapIdentifier");
			}

			// Empty styleKind or key is rejected as well as null, both with ArgumentNullException;
			// mapIdentifier and image are checked only for null.
			if (styleKind.IsNullOrEmpty())
			{
				throw new ArgumentNullException(@"styleKind");
			}

			if (key.IsNullOrEmpty())
			{
				throw new ArgumentNullException(@"key");
			}

			if (image == null)
			{
				throw new ArgumentNullException(@"image");
			}

			m_mapIdentifier = mapIdentifier;
			m_styleKind = styleKind;
			m_key = key;
			// The array is kept without copying, so changes the caller makes to it show through
			// Image.
			m_image = image;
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

		public string Key
		{
			get { return m_key; }
		}

		public byte[] Image
		{
			get { return m_image; }
		}

		#endregion

		#region private fields

		private readonly MapIdentifier m_mapIdentifier;
		private readonly string m_styleKind;
		private readonly string m_key;
		private readonly byte[] m_image;

		#endregion
	}
}
