/*
 * Builds a handout item that carries a word-find puzzle and a revealed flag, on top of the four
 * text fields from ImageHandoutItem. Save writes the four fields, then a wordfind element that is
 * either empty or holds isrevealed followed by the serialized puzzle. Create reads that fifth
 * child by position and rebuilds both values. Items never change after construction: Clone and the
 * Set methods return new instances that share the same WordFindImageData. The static
 * HandoutItemKind pairs "WordFindExcerpt" with Create.
 */
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using Sytato.RichText;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.SearchEngine;
using Sytato.RichText.Conversions;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Documents.WordFind;

namespace Sytato.DigitalLibrary.Documents.Handout
{
	public sealed class WordFindHandoutItem : ImageHandoutItem
	{
		/// <summary>
		/// This field is null when the saved wordfind element was empty.
		/// </summary>
		private readonly WordFindImageData  m_wordFindImageData;

		public WordFindHandoutItem(IEnumerable<RichTextElement> seqTitle, IEnumerable<RichTextElement> seqCaption, IEnumerable<RichTextElement> seqCredit, IEnumerable<RichTextElement> seqCopyright,
									WordFindImageData wordFindImageStorageData)
			: base(seqTitle, seqCaption, seqCredit, seqCopyright)
		{
			m_wordFindImageData = wordFindImageStorageData;
		}

		/// <summary>
		/// Reads the children by position. Verify.IsTrue fails when fewer than five children exist.
		/// </summary>
		public static WordFindHandoutItem Create(XmlReader reader)
		{
			IEnumerable<RichTextElement>    seqTitle, seqCaption, seqCredit, seqCopyright;
			WordFindImageData               wordFindImageData = null;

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

					// The fifth child's name is not checked, so the wordfind element written by
					// Save is read here. An empty element leaves wordFindImageData null.
					Verify.IsTrue(enumerator.MoveNext());
					using (XmlReader subReader = enumerator.Current)

						if (!subReader.IsEmptyElement)
						{
							// ReadString returns the element's text, and bool.TryParse accepts
							// "True" or "False" in any letter case. Text that cannot be parsed
							// leaves bIsRevealed false, because TryParse sets its out value to
							// false when it fails.
							subReader.ReadToFollowing("isrevealed");
                            bool bIsRevealed;
                            bool.TryParse(subReader.ReadString(), out bIsRevealed);
							// Advances to the word-find-data element and hands the reader to
							// DeserializeWordFindData, passing an empty string and no data type
							// references.
							subReader.ReadToFollowing("word-find-data");
							var wordFindData = WordFindSerializationUtility.DeserializeWordFindData(subReader, "", Enumerable.Empty<DataTypeReference>());
                            wordFindImageData = new WordFindImageData(wordFindData, bIsRevealed);
                        }
				}
			}

			return new WordFindHandoutItem(seqTitle, seqCaption, seqCredit, seqCopyright, wordFindImageData);
		}

		public WordFindImageData ImageData
		{
			get { return m_wordFindImageData; }
		}

		public override void Save(XmlWriter writer)
		{
			base.Save(writer);
			// Unlike the other items, the puzzle is saved under a wordfind element. Without puzzle
			// data an empty wordfind element is written after the four text fields.
			if (m_wordFindImageData != null)
			{
				using (XmlWriterUtility.WriteScopedElement(writer, "wordfind"))
				{
					// bool.ToString writes "True" or "False", which TryParse in Create reads back.
					// The puzzle is written after the flag, matching the order Create reads.
					XmlWriterUtility.WriteElement(writer, "isrevealed", m_wordFindImageData.IsRevealed.ToString());
					WordFindSerializationUtility.SerializeWordFindData(writer, m_wordFindImageData.WordFindData);
				}
			}
			else
			{
				writer.WriteStartElement("wordfind");
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Every word-find item's Kind returns this one shared object.
		/// </summary>
		public static readonly HandoutItemKind HandoutItemKind = new StandardHandoutItemKind("WordFindExcerpt", Create);

		/// <summary>
		/// Copies the text lists and shares the WordFindImageData instance, which has no setters.
		/// </summary>
		public override HandoutItem Clone()
		{
			return new WordFindHandoutItem(Title, Caption, Credit, Copyright, m_wordFindImageData);
		}

		/// <summary>
		/// Returns a new item and leaves this one unchanged.
		/// </summary>
		public override ImageHandoutItem SetTitle(IEnumerable<RichTextElement> seqTitle)
		{
			return new WordFindHandoutItem(seqTitle, Caption, Credit, Copyright, m_wordFindImageData);
		}

		public override ImageHandoutItem SetCaption(IEnumerable<RichTextElement> seqCaption)
		{
			return new WordFindHandoutItem(Title, seqCaption, Credit, Copyright, m_wordFindImageData);
		}

		public override ImageHandoutItem SetCredit(IEnumerable<RichTextElement> seqCredit)
		{
			return new WordFindHandoutItem(Title, Caption, seqCredit, Copyright, m_wordFindImageData);
		}

		public override ImageHandoutItem SetCopyright(IEnumerable<RichTextElement> seqCopyright)
		{
			return new WordFindHandoutItem(Title, Caption, Credit, seqCopyright, m_wordFindImageData);
		}

		public override HandoutItemKind Kind
		{
			get { return HandoutItemKind; }
		}
	}

	/// <summary>
	/// Pairs the puzzle data with the revealed flag. Both are fixed at construction.
	/// </summary>
	public sealed class WordFindImageData
	{
		private readonly WordFindData   m_wordFindData;
		private readonly bool           m_bIsRevealed;

		public WordFindImageData(WordFindData wordFindData, bool bIsRevealed)
		{
			m_wordFindData  = wordFindData;
			m_bIsRevealed   = bIsRevealed;
		}

		public WordFindData WordFindData
		{
			get { return m_wordFindData; }
		}

		public bool IsRevealed
		{
			get { return m_bIsRevealed; }
		}
	}
}
