namespace Sytato.Utility
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.IO;
	using System.Xml;
	using System.Xml.XPath;

	/// <summary>
	/// An XmlWriter that outputs to a string.
	/// </summary>
	public sealed class XmlStringWriter : XmlWrappingWriter
	{
		private readonly StringWriter m_stringWriter;

		/// <summary>
		/// Creates a writer that outputs to a string and returns it as a <c>string</c>.
		/// </summary>
		public static XmlStringWriter Create()
		{
			// Create a StringWriter that uses the invariant culture.
			var stringWriter = new StringWriter(CultureInfo.InvariantCulture);

			// Output goes only to the StringWriter, so GetString returns exactly what has been
			// written so far with no file or stream involved.
			var xmlWriter = new XmlTextWriter(stringWriter);
			// Attribute values are wrapped in single quotes instead of the default double quotes,
			// which changes the text that GetString returns.
			xmlWriter.QuoteChar = '\'';

			return new XmlStringWriter(stringWriter, xmlWriter);
		}

		/// <summary>
		/// Retrieves the output created by this XmlWriter as a <c>string</c>.
		/// </summary>
		public String GetString()
		{
			// This can be called at any point; content still held in the XmlWriter buffer may be
			// missing unless Flush is called first.
			return m_stringWriter.ToString();
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override String ToString()
		{
			return GetString();
		}

		/// <summary>Does nothing; no XML declaration is written.</summary>
		public override void WriteStartDocument()
		{
		}

		/// <summary>Does nothing; no XML declaration is written.</summary>
		/// <param name="standalone">Ignored.</param>
		public override void WriteStartDocument(bool standalone)
		{
		}

		/// <summary>
		/// When overridden in a derived class, writes the given text content.
		/// </summary>
		/// <param name="text">The text to write.</param>
		public override void WriteString(string text)
		{
			// VerifyXmlChars throws XmlException on any character that is not allowed in XML, so
			// bad text fails here instead of producing malformed output.
			base.WriteString(this.CheckCharacters(text));
		}

		/// <summary>
		/// When overridden in a derived class, writes out the <c>String</c> representation of the typed value.
		/// </summary>
		/// <param name="value">A <c>String</c> representation of the typed value.</param>
		/// <exception cref="T:System.ArgumentException">
		/// The <c>String</c> value is not in a valid format.
		/// </exception>
		public override void WriteValue(string value)
		{
			// Typed string values get the same character check as WriteString.
			base.WriteValue(this.CheckCharacters(value));
		}

		private XmlStringWriter(StringWriter stringWriter, XmlTextWriter xmlWriter)
			: base(xmlWriter)
		{
			m_stringWriter = stringWriter;
		}

		private string CheckCharacters(string value)
		{
			return XmlConvert.VerifyXmlChars(value);
		}
	}
}
