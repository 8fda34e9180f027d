using System;
using System.IO;
using System.Xml;
using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>
	/// <b>RichTextElement</b> is an abstract base class that represents an element (a
	/// start-element or end-element) in a RichText document.
	/// </summary>
	/// <remarks>There are two types of elements; start-elements (such as <see
	/// cref="RichTextTag"/> and <see cref="RichTextData"/>) mark the beginning of a series
	/// of nested scopes; and end-elements (represented by <see cref="RichTextEndElement"/>)
	/// mark the ends of those scopes.</remarks>
	[ObjectiveCVisible]
	public abstract class RichTextElement
	{
		#region General methods

		/// <summary>
		/// When overridden in a derived class, gets a value indicating whether this element
		/// is a start element.
		/// </summary>
		/// <value>
		/// <b>true</b> if this element is a start element; otherwise <b>false</b>.
		/// </value>
		/// <seealso cref="IsEnd"/>
		/// <seealso cref="RichTextTag"/>
		/// <seealso cref="RichTextData"/>
		public abstract bool IsStart { get; }

		/// <summary>
		/// When overridden in a derived class, gets a value indicating whether this element
		/// is an end element.
		/// </summary>
		/// <value>
		/// <b>true</b> if this element is an end element; otherwise <b>false</b>.
		/// </value>
		/// <seealso cref="RichTextEndElement"/>
		/// <seealso cref="IsStart"/>
		public abstract bool IsEnd { get; }

		/// <summary>
		/// When overridden in a derived class, gets a value indicating whether this element
		/// is an inline element.
		/// </summary>
		/// <value>
		/// <b>true</b> if this element is an inline element; otherwise <b>false</b>.
		/// </value>
		public abstract bool IsInline { get; }

		/// <summary>
		/// When overridden in a derived class, calls the appropriate overload of the
		/// <c>Visit</c> method with this instance.
		/// </summary>
		/// <param name="visitor">An <see cref="IRichTextVisitor"/> object.</param>
		/// <returns>When implemented in a derived class, returns a value depending on the
		/// implementation of <see cref="IRichTextVisitor"/> that is passed in.</returns>
		public abstract bool Accept(IRichTextVisitor visitor);

		/// <summary>
		/// Returns a deep copy of this element.
		/// </summary>
		/// <returns>A deep copy of this element.</returns>
		public RichTextElement Clone()
		{
			// Subclasses choose the copy's type and depth through CloneCore. RichTextEndElement
			// returns itself.
			return CloneCore();
		}

		/// <summary>
		/// Initializes this instance with properties that are set in the specified element.
		/// </summary>
		/// <param name="elem">The other element.</param>
		public virtual void InheritFrom(RichTextElement elem)
		{
		}

		/// <summary>
		/// Returns a string representing of the XML block.
		/// </summary>
		/// <returns>A string representing of the XML block.</returns>
		public override string ToString()
		{
			// Builds a one-element XML fragment for debugging display. The null serializer means
			// WriteXmlAttributes overrides must not rely on a serializer here.
			using (StringWriter writer = new StringWriter())
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Indent = false;
				// Fragment conformance lets the writer produce an open start tag with no root
				// element and no XML declaration.
				settings.ConformanceLevel = ConformanceLevel.Fragment;

				using (XmlWriter xmlWriter = XmlWriter.Create(writer, settings))
				{
					xmlWriter.WriteStartElement(XmlName);
					// Only the attributes are written here. WriteXmlContent is never called, so
					// child content is left out of this string.
					WriteXmlAttributes(new RichTextAttributeWriter(xmlWriter), null);
					// A start element stays open, because its scope is closed later by a separate
					// end element. WriteRaw of an empty string closes the start tag's ">" so the
					// attributes are flushed without emitting "/>". Other elements are closed
					// straight away.
					if (IsStart)
						xmlWriter.WriteRaw(String.Empty);
					else
						xmlWriter.WriteEndElement();

					// Both writers are flushed before reading the buffer. Without this, buffered
					// output could be missing from the returned text.
					xmlWriter.Flush();
					writer.Flush();
					return writer.ToString();
				}
			}
		}

		/// <summary>
		/// Returns a deep copy of this element.
		/// </summary>
		/// <returns>A deep copy of this element.</returns>
		protected abstract RichTextElement CloneCore();

		#endregion

		#region Serialization

		/// <summary>
		/// When overridden in a derived class, gets the name of the XML tag to use when
		/// serializing this element.
		/// </summary>
		protected abstract string XmlName { get; }

		/// <summary>
		/// When overridden in a derived class, writes attribute values to the specified
		/// writer.
		/// </summary>
		/// <param name="writer">The writer</param>
		/// <param name="serializer">The serializer.</param>
		protected virtual void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
		}

		/// <summary>
		/// When overridden in a derived class, adds content to the XML block of this
		/// element.
		/// </summary>
		/// <param name="writer">The writer to which the content is written.</param>
		/// <param name="serializer">The serializer.</param>
		protected virtual void WriteXmlContent(XmlWriter writer, RichTextSerializer serializer)
		{
		}

		/// <summary>
		/// When overridden in a derived class, reads the attribute values of this element
		/// as necessary from the supplied reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="serializer">The serializer.</param>
		/// <param name="cache">The cache.</param>
		/// <remarks>After this method is called, the reader remains at the same location.</remarks>
		protected virtual void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
		}

		/// <summary>
		/// When overridden in a derived class, reads the content of the element as
		/// necessary from the supplied reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="serializer">The serializer.</param>
		/// <remarks>After this method is called, the reader remains at the same location.</remarks>
		protected virtual void ReadXmlContent(XmlReader reader, RichTextSerializer serializer)
		{
		}

		#endregion

		#region Internal members

		internal RichTextElement()
		{
		}

		internal RichTextElement(RichTextElement elem)
		{
		}

		/// <summary>
		/// Gives serialization code inside the assembly access to the protected XmlName.
		/// </summary>
		internal string InternalXmlName
		{
			get { return XmlName; }
		}

		/// <summary>
		/// Attributes have to be written before content, because XmlWriter does not allow
		/// attributes after child nodes. The caller opens and closes the element itself.
		/// </summary>
		internal void InternalWriteXml(XmlWriter writer, RichTextSerializer serializer)
		{
			WriteXmlAttributes(new RichTextAttributeWriter(writer), serializer);
			WriteXmlContent(writer, serializer);
		}

		/// <summary>
		/// Internal entry point into the protected virtual reader. Overrides call the base first,
		/// so attributes are read from the base class down.
		/// </summary>
		internal void InternalReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			ReadXmlAttributes(reader, serializer, cache);
		}

		internal void InternalReadXmlContent(XmlReader reader, RichTextSerializer serializer)
		{
			ReadXmlContent(reader, serializer);
		}

		#endregion
	}
}
