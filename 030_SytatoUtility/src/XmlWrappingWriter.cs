/*
 * A pass-through XmlWriter: each member it overrides forwards unchanged to one wrapped writer,
 * which is fixed at construction. A subclass overrides only the calls it wants to change, and
 * reaches the inner writer through the protected Writer property. Disposing the wrapper also
 * disposes the wrapped writer, so the wrapper owns it once it is passed in.
 */
namespace Sytato.Utility
{
	using System;
	using System.Xml;

	/// <summary>
	/// An <see cref="XmlWriter"/> that passes every call on to another writer; subclasses override the calls they change.
	/// </summary>
	public class XmlWrappingWriter : XmlWriter
	{
		/// <summary>
		/// Creates a writer that wraps <paramref name="baseWriter"/> and disposes it when disposed.
		/// </summary>
		public XmlWrappingWriter(XmlWriter baseWriter)
		{
			// Checking for null here lets every forwarding member use m_writer without its own
			// check; a null writer would otherwise fail only at the first write.
			if (baseWriter == null)
				throw new ArgumentNullException("baseWriter");
			m_writer = baseWriter;
		}

		/// <summary>
		/// Gets the wrapped writer.
		/// </summary>
		protected XmlWriter Writer
		{
			// A subclass override writes through this property to reach the inner writer directly,
			// so the call is not routed back through its own overrides.
			get { return m_writer; }
		}

		/// <summary>
		/// These state properties are read from the wrapped writer, so callers see the inner
		/// writer's settings, write state, xml:space and xml:lang rather than values of the
		/// wrapper's own.
		/// </summary>
		public override XmlWriterSettings Settings { get { return m_writer.Settings; } }
		public override WriteState WriteState { get { return m_writer.WriteState; } }
		public override XmlSpace XmlSpace { get { return m_writer.XmlSpace; } }
		public override string XmlLang { get { return m_writer.XmlLang; } }

		public override void Flush() { m_writer.Flush(); }
		public override string LookupPrefix(string ns) { return m_writer.LookupPrefix(ns); }
		public override void WriteBase64(byte[] buffer, int index, int count) { m_writer.WriteBase64(buffer, index, count); }
		public override void WriteCData(string text) { m_writer.WriteCData(text); }
		public override void WriteCharEntity(char ch) { m_writer.WriteCharEntity(ch); }
		public override void WriteChars(char[] buffer, int index, int count) { m_writer.WriteChars(buffer, index, count); }
		public override void WriteComment(string text) { m_writer.WriteComment(text); }
		public override void WriteDocType(string name, string pubid, string sysid, string subset) { m_writer.WriteDocType(name, pubid, sysid, subset); }
		public override void WriteEndAttribute() { m_writer.WriteEndAttribute(); }
		public override void WriteEndDocument() { m_writer.WriteEndDocument(); }
		public override void WriteEndElement() { m_writer.WriteEndElement(); }
		public override void WriteEntityRef(string name) { m_writer.WriteEntityRef(name); }
		public override void WriteFullEndElement() { m_writer.WriteFullEndElement(); }
		public override void WriteProcessingInstruction(string name, string text) { m_writer.WriteProcessingInstruction(name, text); }
		public override void WriteRaw(char[] buffer, int index, int count) { m_writer.WriteRaw(buffer, index, count); }
		public override void WriteRaw(string data) { m_writer.WriteRaw(data); }
		public override void WriteStartAttribute(string prefix, string localName, string ns) { m_writer.WriteStartAttribute(prefix, localName, ns); }
		public override void WriteStartDocument() { m_writer.WriteStartDocument(); }
		public override void WriteStartDocument(bool standalone) { m_writer.WriteStartDocument(standalone); }
		public override void WriteStartElement(string prefix, string localName, string ns) { m_writer.WriteStartElement(prefix, localName, ns); }
		public override void WriteString(string text) { m_writer.WriteString(text); }
		/// <summary>
		/// The two characters are passed on in the same low-then-high order that XmlWriter
		/// declares.
		/// </summary>
		public override void WriteSurrogateCharEntity(char lowChar, char highChar) { m_writer.WriteSurrogateCharEntity(lowChar, highChar); }
		public override void WriteWhitespace(string ws) { m_writer.WriteWhitespace(ws); }
		public override void WriteValue(string value) { m_writer.WriteValue(value); }
		public override void WriteValue(bool value) { m_writer.WriteValue(value); }
		public override void WriteValue(DateTime value) { m_writer.WriteValue(value); }
		public override void WriteValue(double value) { m_writer.WriteValue(value); }
		public override void WriteValue(int value) { m_writer.WriteValue(value); }
		public override void WriteValue(long value) { m_writer.WriteValue(value); }
		/// <summary>
		/// The object is forwarded as is, and the wrapped writer converts it to text.
		/// </summary>
		public override void WriteValue(object value) { m_writer.WriteValue(value); }

		protected override void Dispose(bool disposing)
		{
			// The inner writer is disposed only on explicit disposal, when disposing is true; when
			// disposing is false it is left alone.
			if (disposing)
				((IDisposable) m_writer).Dispose();
			// The base disposal runs last, after the wrapped writer has been released.
			base.Dispose(disposing);
		}

		/// <summary>
		/// The field is readonly, so one wrapper always forwards to the same writer.
		/// </summary>
		readonly XmlWriter m_writer;
	}
}
