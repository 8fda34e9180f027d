/*
 * Builds a handout item for a media excerpt, identified by a resource id and an image name, on top
 * of the four text fields from ImageHandoutItem. Create parses the layout that Save writes: four
 * rich-text children, then an image element. That element is either empty or holds resourceId
 * followed by name, in that order. Items never change after construction: Clone and the Set
 * methods return new instances that share the same ResourceImageData reference. The static
 * HandoutItemKind pairs "MediaExcerpt" with Create.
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
	public sealed class MediaHandoutItem : ImageHandoutItem
	{
		/// <summary>
		/// This field is null when the saved image element was empty.
		/// </summary>
		private readonly ResourceImageData  m_resourceImageData;

		public MediaHandoutItem(IEnumerable<RichTextElement> seqTitle, IEnumerable<RichTextElement> seqCaption, IEnumerable<RichTextElement> seqCredit, IEnumerable<RichTextElement> seqCopyright, 
								ResourceImageData resourceImageData)
			: base(seqTitle, seqCaption, seqCredit, seqCopyright)
		{
			m_resourceImageData = resourceImageData;
		}

		/// <summary>
		/// Uses the same positional layout as the other handout items. Verify.IsTrue fails if any
		/// of the five children is missing.
		/// </summary>
		public static MediaHandoutItem Create(XmlReader reader)
		{
			IEnumerable<RichTextElement>    seqTitle, seqCaption, seqCredit, seqCopyright;
			ResourceImageData               resourceImageData = null;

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

					// The fifth child's name is not checked. An empty element leaves
					// resourceImageData null.
					Verify.IsTrue(enumerator.MoveNext());
					using (XmlReader subReader = enumerator.Current)

						if (!subReader.IsEmptyElement)
						{
							// After ReadElementContentAsString, the reader sits on the node that
							// follows resourceId. MoveToContent skips whitespace so the next read
							// starts on an element. ReadElementContentAsString("name", "") throws
							// if that element is not name with no namespace, so name must come
							// directly after resourceId.
							subReader.ReadToFollowing("resourceId");
							string strResourceId = subReader.ReadElementContentAsString();
							subReader.MoveToContent();
							string strName = subReader.ReadElementContentAsString("name", "");

							resourceImageData = new ResourceImageData(strResourceId, strName);
						}
				}
			}

			return new MediaHandoutItem(seqTitle, seqCaption, seqCredit, seqCopyright, resourceImageData);
		}

		public ResourceImageData ImageData
		{
			get { return m_resourceImageData; }
		}

		public override void Save(XmlWriter writer)
		{
			// The two children of image are written as resourceId and then name, which is the
			// order Create requires.
			base.Save(writer);
			// When there is no resource data, the image element is written empty.
			if (m_resourceImageData != null)
			{
				using (XmlWriterUtility.WriteScopedElement(writer, "image"))
				{
					XmlWriterUtility.WriteElement(writer, "resourceId", m_resourceImageData.ResourceId);
					XmlWriterUtility.WriteElement(writer, "name", m_resourceImageData.ImageName);
				}
			}
			else
			{
				writer.WriteStartElement("image");
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Every media item's Kind returns this one shared object.
		/// </summary>
		public static readonly HandoutItemKind HandoutItemKind = new StandardHandoutItemKind("MediaExcerpt", Create);

		/// <summary>
		/// Copies the text lists into new lists and shares the ResourceImageData, which has no
		/// setters.
		/// </summary>
		public override HandoutItem Clone()
		{
			return new MediaHandoutItem(Title, Caption, Credit, Copyright, m_resourceImageData);
		}

		/// <summary>
		/// Returns a new item and leaves this one unchanged.
		/// </summary>
		public override ImageHandoutItem SetTitle(IEnumerable<RichTextElement> seqTitle)
		{
			return new MediaHandoutItem(seqTitle, Caption, Credit, Copyright, m_resourceImageData);
		}

		public override ImageHandoutItem SetCaption(IEnumerable<RichTextElement> seqCaption)
		{
			return new MediaHandoutItem(Title, seqCaption, Credit, Copyright, m_resourceImageData);
		}

		public override ImageHandoutItem SetCredit(IEnumerable<RichTextElement> seqCredit)
		{
			return new MediaHandoutItem(Title, Caption, seqCredit, Copyright, m_resourceImageData);
		}

		public override ImageHandoutItem SetCopyright(IEnumerable<RichTextElement> seqCopyright)
		{
			return new MediaHandoutItem(Title, Caption, Credit, seqCopyright, m_resourceImageData);
		}

		public override HandoutItemKind Kind
		{
			get { return HandoutItemKind; }
		}

		/// <summary>
		/// Returns the same value as ImageData under a second name.
		/// </summary>
		public ResourceImageData ResourceImageData
		{
			get { return m_resourceImageData; }
		}
	}

	/// <summary>
	/// Holds a resource id and image name without validation. The constructor takes the id first,
	/// even though it assigns the name first.
	/// </summary>
	public class ResourceImageData
	{
		private readonly string m_strResourceId;
		private readonly string m_strImageName;

		public ResourceImageData(string strResourceId, string strImageName)
		{
			m_strImageName  = strImageName;
			m_strResourceId = strResourceId;
		}

		public string ImageName
		{
			get { return m_strImageName; }
		}

		public string ResourceId
		{
			get { return m_strResourceId; }
		}
	}
}
