using System.Collections.Generic;
using System.Xml;
using System.Linq;
using Sytato.RichText;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.SearchEngine;
using Sytato.RichText.Conversions;

namespace Sytato.DigitalLibrary.Documents.Handout
{
	public abstract class ImageHandoutItem : HandoutItem
	{
		/// <summary>
		/// These lists are never null once the object is built, because ToList throws on a null
		/// argument.
		/// </summary>
		private readonly System.Collections.ObjectModel.ReadOnlyCollection<RichTextElement>    m_collTitle;
		private readonly System.Collections.ObjectModel.ReadOnlyCollection<RichTextElement>    m_collCaption;
		private readonly System.Collections.ObjectModel.ReadOnlyCollection<RichTextElement>    m_collCredit;
		private readonly System.Collections.ObjectModel.ReadOnlyCollection<RichTextElement>    m_collCopyright;

		/// <summary>
		/// Each Set method returns a new item with one field replaced. The subclasses keep the
		/// other three fields and the image data unchanged.
		/// </summary>
		public abstract ImageHandoutItem SetTitle(IEnumerable<RichTextElement> seqTitle);

		public abstract ImageHandoutItem SetCaption(IEnumerable<RichTextElement> seqCaption);

		public abstract ImageHandoutItem SetCredit(IEnumerable<RichTextElement> seqCredit);

		public abstract ImageHandoutItem SetCopyright(IEnumerable<RichTextElement> seqCopyright);

		/// <summary>
		/// Every argument must be non-null. An empty sequence is accepted and gives a field with no
		/// content.
		/// </summary>
		protected ImageHandoutItem(IEnumerable<RichTextElement> seqTitle, IEnumerable<RichTextElement> seqCaption, IEnumerable<RichTextElement> seqCredit, IEnumerable<RichTextElement> seqCopyright)
		{
			m_collTitle     = seqTitle.ToList().AsReadOnly();
			m_collCaption   = seqCaption.ToList().AsReadOnly();
			m_collCredit    = seqCredit.ToList().AsReadOnly();
			m_collCopyright = seqCopyright.ToList().AsReadOnly();
		}

		/// <summary>
		/// Title returns the read-only list directly, so the null check in HasTitle never fires for
		/// these items.
		/// </summary>
		public override IEnumerable<RichTextElement> Title
		{
			get { return m_collTitle; }
		}

		public IEnumerable<RichTextElement> Caption
		{
			get { return m_collCaption; }
		}

		public bool HasCaption
		{
			get { return m_collCaption.HasContent(); }
		}

		public IEnumerable<RichTextElement> Credit
		{
			get { return m_collCredit; }
		}

		public bool HasCredit
		{
			get { return m_collCredit.HasContent(); }
		}

		public IEnumerable<RichTextElement> Copyright
		{
			get { return m_collCopyright; }
		}

		public bool HasCopyright
		{
			get { return m_collCopyright.HasContent(); }
		}

		/// <summary>
		/// PeopleHandoutItem overrides this to return true. The map, media and word-find items keep
		/// false.
		/// </summary>
		public virtual bool IsThemed
		{
			get { return false; }
		}

		public override void Save(XmlWriter writer)
		{
			using (XmlWriterUtility.WriteScopedElement(writer, "title"))
				RichText.DigitalLibraryRichText.Serializer.WriteRichTextToXml(m_collTitle, writer);
			using (XmlWriterUtility.WriteScopedElement(writer, "caption"))
				RichText.DigitalLibraryRichText.Serializer.WriteRichTextToXml(m_collCaption, writer);
			using (XmlWriterUtility.WriteScopedElement(writer, "credit"))
				RichText.DigitalLibraryRichText.Serializer.WriteRichTextToXml(m_collCredit, writer);
			using (XmlWriterUtility.WriteScopedElement(writer, "copyright"))
				RichText.DigitalLibraryRichText.Serializer.WriteRichTextToXml(m_collCopyright, writer);
		}

		public override void Index(IDocumentIndexer docIndex, ref int nCharacterOffset, ref int nWordOffset)
		{
			LanguageName languageName = Culture.Current.LanguageName;
			DocumentIndexerUtility.IndexWords(docIndex, RichTextToPlainText.Convert(m_collTitle), languageName, "title", ref nCharacterOffset, ref nWordOffset);
			DocumentIndexerUtility.IndexWords(docIndex, RichTextToPlainText.Convert(m_collCaption), languageName, "caption", ref nCharacterOffset, ref nWordOffset);
			DocumentIndexerUtility.IndexWords(docIndex, RichTextToPlainText.Convert(m_collCredit), languageName, "credit", ref nCharacterOffset, ref nWordOffset);
			DocumentIndexerUtility.IndexWords(docIndex, RichTextToPlainText.Convert(m_collCopyright), languageName, "copyright", ref nCharacterOffset, ref nWordOffset);
		}
	}
}
