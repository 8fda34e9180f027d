namespace Sytato.RichText
{
	/// <summary>
	/// A <see cref="RichTextContainer"/> contains rich text elements. These
	/// elements can be serialized as XML and are compressed.
	/// </summary>
	public abstract class RichTextContainer
	{
		/// <summary>
		/// Gets the rich text elements from the XML, reconstituting them if needed.
		/// </summary>
		/// <value>The elements.</value>
		public global::System.Collections.ObjectModel.ReadOnlyCollection<RichTextElement> Elements
		{
			get
			{
				// A container whose Xml was never set returns null rather than an empty
				// collection.
				if (m_value == null)
					return null;

				// return the value if it still exists, weakly
				var elements = m_value as global::System.Collections.ObjectModel.ReadOnlyCollection<RichTextElement>;
				if (elements != null)
					return elements;
				// The weak reference lets the parsed collection be collected between reads; a
				// collected target falls through to decompressing and parsing again.
				elements = m_weakValue == null ? null : m_weakValue.Target as global::System.Collections.ObjectModel.ReadOnlyCollection<RichTextElement>;
				if (elements != null)
					return elements;

				// reconstitute the rich text and return it (which lets it disappear at any time)
				using (var stream = new global::System.IO.MemoryStream((byte[]) m_value, false))
					using (global::System.IO.TextReader xmlReader = global::Sytato.Utility.StringUtility.CreateDecompressingTextReader(stream, global::Sytato.Utility.Ownership.None))
						using (var xmlTextReader = global::System.Xml.XmlReader.Create(xmlReader, RichTextSerializer.DefaultXmlReaderSettings))
							elements = GetSerializerCore().ReadRichTextFromXmlFragment(xmlTextReader);

				// Each rebuild replaces the weak reference, so callers holding an older collection
				// keep a separate copy from later callers.
				m_weakValue = new global::System.WeakReference(elements);
				return elements;
			}
			set
			{
				// Set elements are held strongly until FreeExtra compresses them.
				m_weakValue = null;
				m_value = value;
			}
		}

		/// <summary>
		/// Gets or sets the compressed XML of the elements (the form the notes store).
		/// </summary>
		public byte[] CompressedXml
		{
			get
			{
				var elements = m_value as global::System.Collections.ObjectModel.ReadOnlyCollection<RichTextElement>;
				return elements != null ? global::Sytato.Utility.StringUtility.Compress(GetSerializerCore().WriteRichTextToXml(elements)) : (byte[]) m_value;
			}
			set
			{
				m_weakValue = null;
				m_value = value;
			}
		}

		/// <summary>
		/// Copies the rich text of another container.
		/// </summary>
		public void CopyFrom(RichTextContainer container)
		{
			m_value = container.m_value;
			m_weakValue = container.m_weakValue;
		}

		/// <summary>
		/// Frees the parsed elements, keeping only their compressed form.
		/// </summary>
		public void FreeExtra()
		{
			if (m_value is global::System.Collections.ObjectModel.ReadOnlyCollection<RichTextElement>)
				m_value = CompressedXml;
			m_weakValue = null;
		}

		/// <summary>
		/// Sets Elements from XML. The formatting of the XML doesn't matter; the real purpose
		/// is to store a compressed form of the rich text.
		/// </summary>
		public string Xml
		{
			set
			{
				// Clearing the weak reference first keeps a getter from returning elements parsed
				// from the previous XML.
				m_weakValue = null;
				m_value = global::Sytato.Utility.StringUtility.Compress(value);
			}
		}

		/// <summary>
		/// Gets the serializer to use for serializing and deserializing the rich text elements.
		/// This method must be overridden in derived classes.
		/// </summary>
		protected abstract RichTextSerializer GetSerializerCore();

		protected RichTextContainer()
		{
		}

		private object m_value;
		private global::System.WeakReference m_weakValue;
	}
}
