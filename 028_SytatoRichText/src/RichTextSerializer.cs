using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.RichText
{
	/// <summary>
	/// Reads and writes rich text as XML. Each start element becomes an XML element that holds the
	/// elements up to its matching <see cref="RichTextEndElement"/>; other elements become XML
	/// elements of their own. Element types are known by the XML names of the prototypes passed to
	/// <see cref="AddElement"/>.
	/// </summary>
	public sealed class RichTextSerializer
	{
		/// <summary>
		/// Gets the read-only serializer that knows the elements of this assembly.
		/// </summary>
		public static RichTextSerializer Default
		{
			get { return s_default; }
		}

		/// <summary>
		/// Gets new reader settings for rich text XML, which is a fragment (it may have several
		/// top-level elements).
		/// </summary>
		public static XmlReaderSettings DefaultXmlReaderSettings
		{
			get
			{
				return new XmlReaderSettings
				{
					ConformanceLevel = ConformanceLevel.Fragment,
					IgnoreComments = true,
					IgnoreProcessingInstructions = true,
				};
			}
		}

		/// <summary>
		/// Gets or sets whether elements can no longer be added. Once set, it cannot be cleared.
		/// </summary>
		public bool IsReadOnly
		{
			get { return m_bIsReadOnly; }
			set
			{
				if (m_bIsReadOnly && !value)
					throw new InvalidOperationException("The serializer is read-only.");
				m_bIsReadOnly = value;
			}
		}

		/// <summary>
		/// Gets whether a read fails on content it does not support (rather than logging a warning
		/// and skipping it).
		/// </summary>
		public bool IsStrict
		{
			get { return m_readBehavior == RichTextUnsupportedReadBehavior.Throw; }
		}

		/// <summary>
		/// Registers an element type, by the XML name of the specified prototype; an element
		/// registered under the same name before is replaced.
		/// </summary>
		public void AddElement(RichTextElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			if (m_bIsReadOnly)
				throw new InvalidOperationException("The serializer is read-only.");
			m_dictElements[element.InternalXmlName] = element;
		}

		/// <summary>
		/// Returns a serializer, not read-only, that knows the same elements.
		/// </summary>
		public RichTextSerializer Clone()
		{
			return new RichTextSerializer(new Dictionary<string, RichTextElement>(m_dictElements), m_readBehavior);
		}

		/// <summary>
		/// Writes the elements as an XML fragment.
		/// </summary>
		public string WriteRichTextToXml(IEnumerable<RichTextElement> elements)
		{
			var settings = new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment, OmitXmlDeclaration = true };
			using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
			{
				using (var writer = XmlWriter.Create(stringWriter, settings))
					WriteRichTextToXml(elements, writer);
				return stringWriter.ToString();
			}
		}

		/// <summary>
		/// Writes the elements to the writer. Start elements that are still open at the end are
		/// closed.
		/// </summary>
		/// <exception cref="InvalidOperationException">An end element has no start element.</exception>
		public void WriteRichTextToXml(IEnumerable<RichTextElement> elements, XmlWriter writer)
		{
			int nDepth = 0;
			foreach (RichTextElement element in elements)
			{
				if (element.IsEnd)
				{
					if (nDepth == 0)
						throw new InvalidOperationException("RichTextEndElement is not associated with a start element.");
					writer.WriteEndElement();
					nDepth--;
					continue;
				}

				writer.WriteStartElement(element.InternalXmlName);
				element.InternalWriteXml(writer, this);
				if (element.IsStart)
					nDepth++;
				else
					writer.WriteEndElement();
			}

			for (; nDepth > 0; nDepth--)
				writer.WriteEndElement();
		}

		/// <summary>
		/// Reads rich text from an XML fragment; unsupported elements throw.
		/// </summary>
		public ReadOnlyCollection<RichTextElement> ReadRichTextFromXml(string xml)
		{
			return ReadRichTextFromXml(xml, RichTextUnsupportedReadBehavior.Throw);
		}

		/// <summary>
		/// Reads rich text from an XML fragment, handling unsupported elements as specified.
		/// </summary>
		public ReadOnlyCollection<RichTextElement> ReadRichTextFromXml(string xml, RichTextUnsupportedReadBehavior behavior)
		{
			using (var reader = XmlReader.Create(new StringReader(xml), DefaultXmlReaderSettings))
				return WithReadBehavior(behavior).ReadRichTextFromXmlFragment(reader);
		}

		/// <summary>
		/// Reads rich text from the rest of the reader's input.
		/// </summary>
		public ReadOnlyCollection<RichTextElement> ReadRichTextFromXmlFragment(XmlReader reader)
		{
			var elements = new List<RichTextElement>();
			ReadElements(reader, elements, new RichTextSerializationCache());
			if (!reader.EOF)
				throw new XmlException("Unexpected end element '{0}'.".FormatInvariant(reader.Name));
			return elements.AsReadOnly();
		}

		/// <summary>
		/// Reads rich text from the child nodes of the element the reader is positioned on, and
		/// moves the reader past that element.
		/// </summary>
		public ReadOnlyCollection<RichTextElement> ReadRichTextFromXmlChildNodes(XmlReader reader)
		{
			var elements = new List<RichTextElement>();
			reader.MoveToContent();
			if (reader.IsEmptyElement)
			{
				reader.Read();
			}
			else
			{
				reader.ReadStartElement();
				ReadElements(reader, elements, new RichTextSerializationCache());
				reader.ReadEndElement();
			}
			return elements.AsReadOnly();
		}

		#region Conversions

		// The attribute conversions: each ToString writes a value in invariant XML form and each
		// To... reads it back; null stands for an unset property both ways, and a value that cannot
		// be read throws.

		public static string ToString(bool? value)
		{
			return value.HasValue ? XmlConvert.ToString(value.Value) : null;
		}

		public static bool? ToBoolean(string value)
		{
			if (value == null)
				return null;
			bool bValue;
			return bool.TryParse(value, out bValue) ? bValue : XmlConvert.ToBoolean(value);
		}

		public static string ToString(int? value)
		{
			return value.HasValue ? XmlConvert.ToString(value.Value) : null;
		}

		public static int? ToInt32(string value)
		{
			return value != null ? XmlConvert.ToInt32(value) : default(int?);
		}

		public static string ToString(double value)
		{
			return XmlConvert.ToString(value);
		}

		public static string ToString(double? value)
		{
			return value.HasValue ? ToString(value.Value) : null;
		}

		public static double? ToDouble(string value)
		{
			return value != null ? XmlConvert.ToDouble(value) : default(double?);
		}

		public static string ToString(TimeSpan? value)
		{
			return value.HasValue ? XmlConvert.ToString(value.Value) : null;
		}

		public static TimeSpan? ToTimeSpan(string value)
		{
			return value != null ? XmlConvert.ToTimeSpan(value) : default(TimeSpan?);
		}

		public static string ToString(Uri value)
		{
			return value != null ? value.OriginalString : null;
		}

		public static Uri ToUri(string value)
		{
			return value != null ? new Uri(value, UriKind.RelativeOrAbsolute) : null;
		}

		public static string ToString(LanguageName? value)
		{
			return value.HasValue ? value.Value.ToString() : null;
		}

		public static LanguageName? ToLanguage(string value)
		{
			return value != null ? new LanguageName(value) : default(LanguageName?);
		}

		/// <summary>
		/// Writes a color as #AARRGGBB.
		/// </summary>
		public static string ToString(Color32? value)
		{
			if (!value.HasValue)
				return null;
			Color32 color = value.Value;
			return "#{0:X2}{1:X2}{2:X2}{3:X2}".FormatInvariant(color.A, color.R, color.G, color.B);
		}

		/// <summary>
		/// Reads a color written as #AARRGGBB or #RRGGBB.
		/// </summary>
		public static Color32? ToColor(string value)
		{
			if (value == null)
				return null;
			uint nValue;
			if (value.Length < 1 || value[0] != '#' || (value.Length != 7 && value.Length != 9) ||
				!uint.TryParse(value.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out nValue))
				throw new FormatException("Invalid color: '{0}'.".FormatInvariant(value));
			byte a = value.Length == 7 ? (byte) 0xFF : (byte) (nValue >> 24);
			return Color32.FromArgb(a, (byte) (nValue >> 16), (byte) (nValue >> 8), (byte) nValue);
		}

		public static string ToString(RichTextFrameThickness? value)
		{
			return value.HasValue ? value.Value.ToString() : null;
		}

		/// <summary>
		/// Reads a thickness written as one uniform value or as left,top,right,bottom.
		/// </summary>
		public static RichTextFrameThickness? ToThickness(string value)
		{
			if (value == null)
				return null;
			double[] afSides = value.Split(',').Select(XmlConvert.ToDouble).ToArray();
			if (afSides.Length == 1)
				return new RichTextFrameThickness(afSides[0]);
			if (afSides.Length == 4)
				return new RichTextFrameThickness(afSides[0], afSides[1], afSides[2], afSides[3]);
			throw new FormatException("Invalid thickness: '{0}'.".FormatInvariant(value));
		}

		/// <summary>
		/// Writes tab stops as Kind/Position items separated by semicolons.
		/// </summary>
		public static string ToString(ReadOnlyCollection<RichTextTabStop> value)
		{
			return value != null ? string.Join(";", value.Select(x => x.ToString())) : null;
		}

		public static ReadOnlyCollection<RichTextTabStop> ToTabStops(string value)
		{
			if (value == null)
				return null;
			var list = new List<RichTextTabStop>();
			foreach (string strTabStop in value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int nSlash = strTabStop.IndexOf('/');
				if (nSlash < 0)
					throw new FormatException("Invalid tab stop: '{0}'.".FormatInvariant(strTabStop));
				list.Add(new RichTextTabStop(ParseEnum<RichTextTabKind>(strTabStop.Substring(0, nSlash)).Value, XmlConvert.ToDouble(strTabStop.Substring(nSlash + 1))));
			}
			return list.AsReadOnly();
		}

		/// <summary>
		/// Writes column widths separated by semicolons; a column without a width is left empty.
		/// </summary>
		public static string ToString(ReadOnlyCollection<RichTextColumn> value)
		{
			return value != null ? string.Join(";", value.Select(x => ToString(x.Width) ?? "")) : null;
		}

		public static ReadOnlyCollection<RichTextColumn> ToColumns(string value)
		{
			if (value == null)
				return null;
			return value.Split(';').Select(x => new RichTextColumn { Width = x.Length == 0 ? null : ToDouble(x) }).ToList().AsReadOnly();
		}

		public static string ToString(RichTextAlignment? value)
		{
			return EnumToString(value);
		}

		public static RichTextAlignment? ToAlignment(string value)
		{
			return ParseEnum<RichTextAlignment>(value);
		}

		public static string ToString(RichTextListKind? value)
		{
			return EnumToString(value);
		}

		public static RichTextListKind? ToListKind(string value)
		{
			return ParseEnum<RichTextListKind>(value);
		}

		public static string ToString(RichTextTabKind? value)
		{
			return EnumToString(value);
		}

		public static RichTextTabKind? ToTabKind(string value)
		{
			return ParseEnum<RichTextTabKind>(value);
		}

		public static string ToString(RichTextFloat? value)
		{
			return EnumToString(value);
		}

		public static RichTextFloat? ToFloat(string value)
		{
			return ParseEnum<RichTextFloat>(value);
		}

		public static string ToString(RichTextFontVariant? value)
		{
			return EnumToString(value);
		}

		public static RichTextFontVariant? ToFontVariant(string value)
		{
			return ParseEnum<RichTextFontVariant>(value);
		}

		public static string ToString(RichTextFontCapitals? value)
		{
			return EnumToString(value);
		}

		public static RichTextFontCapitals? ToFontCapitals(string value)
		{
			return ParseEnum<RichTextFontCapitals>(value);
		}

		public static string ToString(RichTextFontNumeralStyle? value)
		{
			return EnumToString(value);
		}

		public static RichTextFontNumeralStyle? ToFontNumeralStyle(string value)
		{
			return ParseEnum<RichTextFontNumeralStyle>(value);
		}

		public static string ToString(RichTextFlowDirection? value)
		{
			return EnumToString(value);
		}

		public static RichTextFlowDirection? ToFlowDirection(string value)
		{
			return ParseEnum<RichTextFlowDirection>(value);
		}

		public static string ToString(RichTextCellFlowDirection? value)
		{
			return EnumToString(value);
		}

		public static RichTextCellFlowDirection? ToCellFlowDirection(string value)
		{
			return ParseEnum<RichTextCellFlowDirection>(value);
		}

		public static string ToString(RichTextVerticalAlignment? value)
		{
			return EnumToString(value);
		}

		public static RichTextVerticalAlignment? ToVerticalAlignment(string value)
		{
			return ParseEnum<RichTextVerticalAlignment>(value);
		}

		#endregion

		#region Implementation

		private RichTextSerializer(Dictionary<string, RichTextElement> dictElements, RichTextUnsupportedReadBehavior readBehavior)
		{
			m_dictElements = dictElements;
			m_readBehavior = readBehavior;
		}

		static RichTextSerializer()
		{
			s_default = new RichTextSerializer(new Dictionary<string, RichTextElement>(), RichTextUnsupportedReadBehavior.Throw);
			RichTextConcreteElements.AddElementsToSerializer(s_default);
			s_default.IsReadOnly = true;
		}

		/// <summary>
		/// Returns a serializer that reads the same elements with the specified behavior; its
		/// IsStrict tells the elements being read how to treat what they cannot load.
		/// </summary>
		private RichTextSerializer WithReadBehavior(RichTextUnsupportedReadBehavior behavior)
		{
			if (behavior == m_readBehavior)
				return this;
			return new RichTextSerializer(m_dictElements, behavior) { m_bIsReadOnly = true };
		}

		/// <summary>
		/// Reads sibling elements until an end element or the end of the input.
		/// </summary>
		private void ReadElements(XmlReader reader, List<RichTextElement> elements, RichTextSerializationCache cache)
		{
			while (true)
			{
				switch (reader.MoveToContent())
				{
				case XmlNodeType.Element:
					ReadElement(reader, elements, cache);
					break;
				case XmlNodeType.EndElement:
				case XmlNodeType.None:
					return;
				default:
					ReadUnsupported(reader, "text");
					break;
				}
			}
		}

		private void ReadElement(XmlReader reader, List<RichTextElement> elements, RichTextSerializationCache cache)
		{
			RichTextElement prototype;
			if (!m_dictElements.TryGetValue(reader.LocalName, out prototype))
			{
				ReadUnsupported(reader, "element '{0}'".FormatInvariant(reader.LocalName));
				return;
			}

			RichTextElement element = prototype.Clone();
			element.InternalReadXmlAttributes(new RichTextAttributeReader(reader), this, cache);
			elements.Add(element);

			bool bIsEmpty = reader.IsEmptyElement;
			reader.Read();
			if (!bIsEmpty)
			{
				element.InternalReadXmlContent(reader, this);
				if (element.IsStart)
					ReadElements(reader, elements, cache);
				else
					while (reader.NodeType != XmlNodeType.EndElement && !reader.EOF)
						reader.Skip();
				reader.ReadEndElement();
			}

			if (element.IsStart)
				elements.Add(RichTextEndElement.Instance);
		}

		private void ReadUnsupported(XmlReader reader, string strWhat)
		{
			string strMessage = "Unsupported rich text {0}.".FormatInvariant(strWhat);
			if (IsStrict)
				throw new InvalidOperationException(strMessage);
			Log.Warn(strMessage);
			reader.Skip();
		}

		/// <summary>
		/// Writes the first declared name of the value, so that an alias never changes what is written.
		/// </summary>
		private static string EnumToString<T>(T? value)
			where T : struct
		{
			if (!value.HasValue)
				return null;
			string strName;
			return EnumNames<T>.Names.TryGetValue(value.Value, out strName) ? strName : value.Value.ToString();
		}

		private static class EnumNames<T>
			where T : struct
		{
			public static readonly Dictionary<T, string> Names = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static)
				.OrderBy(x => x.MetadataToken)
				.GroupBy(x => (T) x.GetValue(null))
				.ToDictionary(x => x.Key, x => x.First().Name);
		}

		private static T? ParseEnum<T>(string value)
			where T : struct
		{
			return value != null ? (T) Enum.Parse(typeof(T), value) : default(T?);
		}

		#endregion

		static readonly Logger Log = LogManager.GetLogger("RichTextSerializer");
		static readonly RichTextSerializer s_default;

		readonly Dictionary<string, RichTextElement> m_dictElements;
		readonly RichTextUnsupportedReadBehavior m_readBehavior;
		bool m_bIsReadOnly;
	}
}
