/*
 * Builds a handout item for a people diagram, identified by a diagram name, on top of the four
 * text fields from ImageHandoutItem. Create parses the layout that Save writes: four rich-text
 * children, then an image element that is either empty or holds a diagramName. It is the only
 * handout item here whose IsThemed returns true. Items never change after construction: Clone and
 * the Set methods build new instances that share the same PeopleImageData. The static
 * HandoutItemKind pairs "PeopleExcerpt" with Create.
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
	public sealed class PeopleHandoutItem : ImageHandoutItem
	{
		/// <summary>
		/// This field is null when the saved image element was empty.
		/// </summary>
		private readonly PeopleImageData    m_peopleImageData;

		public PeopleHandoutItem(IEnumerable<RichTextElement> seqTitle, IEnumerable<RichTextElement> seqCaption, IEnumerable<RichTextElement> seqCredit, IEnumerable<RichTextElement> seqCopyright, PeopleImageData peopleImageData)
			: base(seqTitle, seqCaption, seqCredit, seqCopyright)
		{
			m_peopleImageData = peopleImageData;
		}

		/// <summary>
		/// Reads the children by position. Verify.IsTrue fails when fewer than five children exist,
		/// and each sub-reader is disposed before the next one is taken.
		/// </summary>
		public static PeopleHandoutItem Create(XmlReader reader)
		{
			IEnumerable<RichTextElement>    seqTitle, seqCaption, seqCredit, seqCopyright;
			PeopleImageData                 peopleImageData = null;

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
					// peopleImageData null.
					Verify.IsTrue(enumerator.MoveNext());
					using (XmlReader subReader = enumerator.Current)

						if (!subReader.IsEmptyElement)
						{
							// Moves to the first diagramName element below image and takes its
							// text content.
							subReader.ReadToFollowing("diagramName");
							string strDiagramName = subReader.ReadElementContentAsString();

							peopleImageData = new PeopleImageData(strDiagramName);
						}
				}
			}

			return new PeopleHandoutItem(seqTitle, seqCaption, seqCredit, seqCopyright, peopleImageData);
		}

		public PeopleImageData ImageData
		{
			get { return m_peopleImageData; }
		}

		/// <summary>
		/// Overrides the base default of false. Code that reads IsThemed on an ImageHandoutItem
		/// gets true only for people items.
		/// </summary>
		public override bool IsThemed
		{
			get { return true; }
		}

		public override void Save(XmlWriter writer)
		{
			base.Save(writer);
			// Without diagram data the image element is written empty, which Create reads as no
			// data.
			if (m_peopleImageData != null)
			{
				using (XmlWriterUtility.WriteScopedElement(writer, "image"))
				{
					// A single diagramName child is written, which is what Create looks for.
					XmlWriterUtility.WriteElement(writer, "diagramName", m_peopleImageData.DiagramName);
				}
			}
			else
			{
				writer.WriteStartElement("image");
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Every people item's Kind returns this one shared object.
		/// </summary>
		public static readonly HandoutItemKind HandoutItemKind = new StandardHandoutItemKind("PeopleExcerpt", Create);

		/// <summary>
		/// Copies the text lists and shares the PeopleImageData instance, which has no setters.
		/// </summary>
		public override HandoutItem Clone()
		{
			return new PeopleHandoutItem(Title, Caption, Credit, Copyright, m_peopleImageData);
		}

		/// <summary>
		/// Returns a new item and leaves this one unchanged.
		/// </summary>
		public override ImageHandoutItem SetTitle(IEnumerable<RichTextElement> seqTitle)
		{
			return new PeopleHandoutItem(seqTitle, Caption, Credit, Copyright, m_peopleImageData);
		}

		public override ImageHandoutItem SetCaption(IEnumerable<RichTextElement> seqCaption)
		{
			return new PeopleHandoutItem(Title, seqCaption, Credit, Copyright, m_peopleImageData);
		}

		public override ImageHandoutItem SetCredit(IEnumerable<RichTextElement> seqCredit)
		{
			return new PeopleHandoutItem(Title, Caption, seqCredit, Copyright, m_peopleImageData);
		}

		public override ImageHandoutItem SetCopyright(IEnumerable<RichTextElement> seqCopyright)
		{
			return new PeopleHandoutItem(Title, Caption, Credit, seqCopyright, m_peopleImageData);
		}

		public override HandoutItemKind Kind
		{
			get { return HandoutItemKind; }
		}

		/// <summary>
		/// Returns the same value as ImageData under a second name.
		/// </summary>
		public PeopleImageData PeopleImageData
		{
			get { return m_peopleImageData; }
		}
	}

	/// <summary>
	/// Holds the diagram name as given. There is no validation, so it may be null.
	/// </summary>
	public class PeopleImageData
	{
		private readonly string m_strDiagramName;

		public PeopleImageData(string strDiagramName)
		{
			m_strDiagramName = strDiagramName;
		}

		public string DiagramName
		{
			get { return m_strDiagramName; }
		}
	}
}
