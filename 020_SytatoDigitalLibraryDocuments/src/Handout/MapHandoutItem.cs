/*
 * Builds a handout item for a map excerpt, identified by a map id, on top of the four text fields
 * from ImageHandoutItem. Create parses the layout that Save writes: four rich-text children, then
 * an image element. That element is either empty, meaning no map data, or holds a mapId. Items
 * never change after construction: Clone and the Set methods build new instances that share the
 * same MapImageData reference. The static HandoutItemKind pairs the name "MapExcerpt" with Create
 * as its factory.
 */
using System.Collections.Generic;
using System.Xml;
using Sytato.RichText;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.SearchEngine;
using Sytato.RichText.Conversions;

namespace Sytato.DigitalLibrary.Documents.Handout
{
	public sealed class MapHandoutItem : ImageHandoutItem
	{
		/// <summary>
		/// This field is null when the saved image element was empty, so every reader of ImageData
		/// must allow for null.
		/// </summary>
		private readonly MapImageData       m_mapImageData;

		public MapHandoutItem(IEnumerable<RichTextElement> seqTitle, IEnumerable<RichTextElement> seqCaption, IEnumerable<RichTextElement> seqCredit, IEnumerable<RichTextElement> seqCopyright, MapImageData mapImageData)
			: base(seqTitle, seqCaption, seqCredit, seqCopyright)
		{
			m_mapImageData = mapImageData;
		}

		/// <summary>
		/// Reads the children by position. Verify.IsTrue fails when there are fewer than five
		/// children, and the first four element names are not checked. Each sub-reader is disposed
		/// before the enumerator moves on.
		/// </summary>
		public static MapHandoutItem Create(XmlReader reader)
		{
			IEnumerable<RichTextElement>    seqTitle, seqCaption, seqCredit, seqCopyright;
			MapImageData                    mapImageData = null;

			using (XmlChildNodeCollection childNodeCollection = XmlUtility.ReadChildNodes(reader))
			{
				using (IEnumerator<XmlReader> enumerator = childNodeCollection.GetEnumerator())
				{
					Verify.IsTrue(enumerator.MoveNext());
					using (XmlReader subReader = enumerator.Current)
						seqTitle = RichText.DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(subReader);
					Verify.IsTrue(enumerator.MoveNext());
					using (XmlReader subReader = enumerator.Current)
						seqCaption = RichText.DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(subReader);
					Verify.IsTrue(enumerator.MoveNext());
					using (XmlReader subReader = enumerator.Current)
						seqCredit = RichText.DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(subReader);
					Verify.IsTrue(enumerator.MoveNext());
					using (XmlReader subReader = enumerator.Current)
						seqCopyright = RichText.DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(subReader);

					// The fifth child is the image element. If it is empty, mapImageData stays
					// null.
					Verify.IsTrue(enumerator.MoveNext());
					using (XmlReader subReader = enumerator.Current)

						if (!subReader.IsEmptyElement)
						{
							// Moves to the first mapId element inside image and takes its text
							// content as the id.
							subReader.ReadToFollowing("mapId");
							string strMapId = subReader.ReadElementContentAsString();

							mapImageData = new MapImageData(strMapId);
						}
				}
			}

			return new MapHandoutItem(seqTitle, seqCaption, seqCredit, seqCopyright, mapImageData);
		}

		public MapImageData ImageData
		{
			get { return m_mapImageData; }
		}

		public override void Save(XmlWriter writer)
		{
			base.Save(writer);
			// Without map data the image element is written empty, the fifth child Create expects.
			if (m_mapImageData != null)
			{
				using (XmlWriterUtility.WriteScopedElement(writer, "image"))
				{
					XmlWriterUtility.WriteElement(writer, "mapId", m_mapImageData.MapId);
				}
			}
			else
			{
				writer.WriteStartElement("image");
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// This static field has the same name as its type. Kind returns it, so every map item
		/// reports the same kind object.
		/// </summary>
		public static readonly HandoutItemKind HandoutItemKind = new StandardHandoutItemKind("MapExcerpt", Create);

		/// <summary>
		/// The read-only lists go back through the constructor, which copies them into new lists.
		/// MapImageData is shared, and it has no setters.
		/// </summary>
		public override HandoutItem Clone()
		{
			return new MapHandoutItem(Title, Caption, Credit, Copyright, m_mapImageData);
		}

		/// <summary>
		/// Returns a new item and leaves this one unchanged. The other Set methods follow the same
		/// pattern.
		/// </summary>
		public override ImageHandoutItem SetTitle(IEnumerable<RichTextElement> seqTitle)
		{
			return new MapHandoutItem(seqTitle, Caption, Credit, Copyright, m_mapImageData);
		}

		public override ImageHandoutItem SetCaption(IEnumerable<RichTextElement> seqCaption)
		{
			return new MapHandoutItem(Title, seqCaption, Credit, Copyright, m_mapImageData);
		}

		public override ImageHandoutItem SetCredit(IEnumerable<RichTextElement> seqCredit)
		{
			return new MapHandoutItem(Title, Caption, seqCredit, Copyright, m_mapImageData);
		}

		public override ImageHandoutItem SetCopyright(IEnumerable<RichTextElement> seqCopyright)
		{
			return new MapHandoutItem(Title, Caption, Credit, seqCopyright, m_mapImageData);
		}

		public override HandoutItemKind Kind
		{
			get { return HandoutItemKind; }
		}

		/// <summary>
		/// Returns the same value as ImageData under a second name.
		/// </summary>
		public MapImageData MapImageData
		{
			get { return m_mapImageData; }
		}
	}

	/// <summary>
	/// Holds the map id as given. There is no validation, so the id may be null.
	/// </summary>
	public sealed class MapImageData
	{
		private readonly string m_strMapId;

		public MapImageData(string strMapId)
		{
			m_strMapId = strMapId;
		}

		public string MapId
		{
			get { return m_strMapId; }
		}
	}
}
