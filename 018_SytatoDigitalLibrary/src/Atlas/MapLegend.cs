using Lorvinix.AtlasServices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Atlas
{
	// the RichText of a MapLegend will contain layout information along with references to images.
	public sealed class MapLegend
	{
		#region constant strings
		
		private const string c_legendImageUriScheme = @"legendimage";

		#endregion

		#region field member variables

		private readonly MapIdentifier m_mapIdentifier;
		private readonly string m_styleKind;
		private readonly ReadOnlyCollection<RichTextElement> m_richText;

		#endregion

		#region constructor

		/// <summary>
		/// Legend for one map and style. Images are referenced inside the rich text by legendimage
		/// URIs.
		/// </summary>
		public MapLegend(MapIdentifier mapIdentifier, string styleKind, ReadOnlyCollection<RichTextElement> richText)
		{
			if (mapIdentifier == null)
			{
				throw new ArgumentNullException(nameof(mapIdentifier));
			}

			if (styleKind == null)
			{
				throw new ArgumentNullException(nameof(styleKind));
			}

			if (richText == null)
			{
				throw new ArgumentNullException(nameof(richText));
			}

			m_mapIdentifier = mapIdentifier;
			m_styleKind = styleKind;
			m_richText = richText;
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

		public ReadOnlyCollection<RichTextElement> RichText
		{
			get { return m_richText; }
		}

		#endregion

		#region public methods
		
		// legend images can be referenced via URLs like legendimage://MyImageKey, and RichTextMedia will reference
		// images using some kind of URI. This utility method will convert from the legendimage:// URL to the key
		public static bool TryGetLegendImageKey(Uri uri, out string imageKey)
		{
			imageKey = null;

			if (uri == null)
			{
				throw new ArgumentNullException(nameof(uri));
			}

			// The comparison is case-sensitive. Other schemes leave imageKey null and the method
			// returns false.
			if (uri.Scheme == c_legendImageUriScheme)
			{
				try
				{
					// The last path segment is the key, or the host when there is no path segment.
					// GetFileName throws ArgumentException for invalid path characters, which is
					// treated as no key.
					imageKey = System.IO.Path.GetFileName(uri.AbsolutePath);
					if (imageKey.Length == 0)
					{
						// Uri lowercases the host, so the key is read from the original string.
						int hostStart = uri.Host.Length != 0 ? uri.OriginalString.IndexOf(uri.Host, uri.Scheme.Length + 3, StringComparison.OrdinalIgnoreCase) : -1;
						imageKey = hostStart >= 0 ? uri.OriginalString.Substring(hostStart, uri.Host.Length) : null;
					}
				}
				catch (ArgumentException)
				{
				}
			}

			return imageKey != null;
		}

		/// <summary>
		/// Collects distinct image keys in first-seen order. Media entries without a URI or with
		/// another scheme are skipped.
		/// </summary>
		public static ReadOnlyCollection<string> GetLegendImageKeys(ReadOnlyCollection<RichTextElement> richText)
		{
			var imageKeys = new List<string>();
			string imageKey;
			foreach (var richTextMedia in richText.OfType<RichTextUriMedia>())
			{
				if (richTextMedia.Uri != null && TryGetLegendImageKey(richTextMedia.Uri, out imageKey) && !imageKeys.Contains(imageKey))
				{
					imageKeys.Add(imageKey);
				}
			}

			return imageKeys.AsReadOnly();
		}

		#endregion
	}
}
