using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using Sytato.Utility;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
	using TextAlignment = System.Windows.TextAlignment;

	/// <summary>
	/// Holds settings that are used to define the style of one or more diagram shapes.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class DiagramShapeStyleData
	{
		/// <summary>
		/// Gets or sets the value that indicates the type of end cap at the end of the line.
		/// </summary>
		public LineEndCapKind? LineEndCap
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the stroke color of the line.
		/// </summary>
		public Color32? LineStroke
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the style of the line.
		/// </summary>
		public LineStyleKind? LineStyle
		{
			get; set;
		}

		/// <summary>
		/// Determines the weight of the line, which specifies the width of the line.
		/// </summary>
		public double? LineWeight
		{
			get; set;
		}

		/// <summary>
		/// Determines how to align the text horizontally with the text edges of the shape.
		/// </summary>
		public TextAlignment? TextAlignment
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the name of the alternate font.
		/// </summary>
		public FontFamilyInfo TextAlternateFontInfo
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the name of the primary font.
		/// </summary>
		public FontFamilyInfo TextPrimaryFontInfo
		{
			get; set;
		}

		/// <summary>
		/// Specifies a bold version of the text.
		/// </summary>
		public bool? TextBold
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the color to use when drawing text.
		/// </summary>
		public Color32? TextForeground
		{
			get; set;
		}

		/// <summary>
		/// Specifies the italic version of the glyphs.
		/// </summary>
		public bool? TextItalic
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the font size to use for text computations.
		/// </summary>
		public double? TextSize
		{
			get; set;
		}

		/// <summary>
		/// Specifies a value that indicates whether the text has an underline.
		/// </summary>
		public bool? TextUnderline
		{
			get; set;
		}

		/// <summary>
		/// Gets the default data for a shape as built in to the application.
		/// </summary>
		public static DiagramShapeStyleData Default
		{
			// A copy is returned on each call so that callers cannot change the shared default.
			get { return s_dataDefault.Clone(); }
		}

		/// <summary>
		/// The narrow weight that could be applied in the LineWeight property.
		/// </summary>
		public static readonly double LineWeightNarrow = 1.25;

		/// <summary>
		/// The medium weight that could be applied in the LineWeight property.
		/// </summary>
		public static readonly double LineWeightMedium = 2.0;

		/// <summary>
		/// The wide weight that could be applied in the LineWeight property.
		/// </summary>
		public static readonly double LineWeightWide = 3.0;

		/// <summary>
		/// The root XML element name of the data item.
		/// </summary>
		public static readonly string XmlName = "DiagramShapeStyleData";

		/// <summary>
		/// Copies the data from the given style object into this object.
		/// </summary>
		public void Apply(DiagramShapeStyleData data)
		{
			// Only non-null values overwrite, so a partial style can be layered over a full one. A
			// null argument throws.
			if (data.LineEndCap != null)
				this.LineEndCap = data.LineEndCap.Value;
			if (data.LineStroke != null)
				this.LineStroke = data.LineStroke;
			if (data.LineStyle != null)
				this.LineStyle = data.LineStyle.Value;
			if (data.LineWeight != null)
				this.LineWeight = data.LineWeight.Value;
			if (data.TextAlignment != null)
				this.TextAlignment = data.TextAlignment.Value;
			if (data.TextAlternateFontInfo != null)
				this.TextAlternateFontInfo = data.TextAlternateFontInfo;
			if (data.TextPrimaryFontInfo != null)
				this.TextPrimaryFontInfo = data.TextPrimaryFontInfo;
			if (data.TextBold != null)
				this.TextBold = data.TextBold.Value;
			if (data.TextForeground != null)
				this.TextForeground = data.TextForeground;
			if (data.TextItalic != null)
				this.TextItalic = data.TextItalic.Value;
			if (data.TextSize != null)
				this.TextSize = data.TextSize.Value;
			if (data.TextUnderline != null)
				this.TextUnderline = data.TextUnderline.Value;
		}

		/// <summary>
		/// Merges the data from the given style objects into this one.
		/// </summary>
		public void MergeWith(IEnumerable<DiagramShapeStyleData> seqData)
		{
			// Each property is merged separately against the same sequence. The sequence is
			// enumerated once per property, twelve times in all, so it should be a materialized
			// collection.
			this.LineEndCap = DiagramShapeSettingsUtility.MergeValues(this.LineEndCap, seqData.Select(x => x.LineEndCap));
			this.LineStroke = DiagramShapeSettingsUtility.MergeValues(this.LineStroke, seqData.Select(x => x.LineStroke));
			this.LineStyle = DiagramShapeSettingsUtility.MergeValues(this.LineStyle, seqData.Select(x => x.LineStyle));
			this.LineWeight = DiagramShapeSettingsUtility.MergeValues(this.LineWeight, seqData.Select(x => x.LineWeight));
			this.TextAlignment = DiagramShapeSettingsUtility.MergeValues(this.TextAlignment, seqData.Select(x => x.TextAlignment));
			this.TextAlternateFontInfo = DiagramShapeSettingsUtility.MergeValues(this.TextAlternateFontInfo, seqData.Select(x => x.TextAlternateFontInfo));
			this.TextPrimaryFontInfo = DiagramShapeSettingsUtility.MergeValues(this.TextPrimaryFontInfo, seqData.Select(x => x.TextPrimaryFontInfo));
			this.TextBold = DiagramShapeSettingsUtility.MergeValues(this.TextBold, seqData.Select(x => x.TextBold));
			this.TextForeground = DiagramShapeSettingsUtility.MergeValues(this.TextForeground, seqData.Select(x => x.TextForeground));
			this.TextItalic = DiagramShapeSettingsUtility.MergeValues(this.TextItalic, seqData.Select(x => x.TextItalic));
			this.TextSize = DiagramShapeSettingsUtility.MergeValues(this.TextSize, seqData.Select(x => x.TextSize));
			this.TextUnderline = DiagramShapeSettingsUtility.MergeValues(this.TextUnderline, seqData.Select(x => x.TextUnderline));
		}
		
		/// <summary>
		/// Creates a copy of the data in this object without referencing the underlying data.
		/// This means that changes to the copy will not affect the original.
		/// </summary>
		public DiagramShapeStyleData Clone()
		{
			// The nullable values are copied. The FontFamilyInfo references are shared with the
			// original and not duplicated.
			return new DiagramShapeStyleData() {
				 LineEndCap = this.LineEndCap,
				 LineStroke = this.LineStroke,
				 LineStyle = this.LineStyle,
				 LineWeight = this.LineWeight,
				 TextAlignment = this.TextAlignment,
				 TextAlternateFontInfo = this.TextAlternateFontInfo,
				 TextPrimaryFontInfo = this.TextPrimaryFontInfo,
				 TextBold = this.TextBold,
				 TextForeground = this.TextForeground,
				 TextItalic = this.TextItalic,
				 TextSize = this.TextSize,
				 TextUnderline = this.TextUnderline
			};
		}

		/// <summary>
		/// Saves the contents of this object to the given XML writer.
		/// </summary>
		public void Save(XmlWriter writer)
		{
			using (writer.WriteScopedElement(DiagramShapeStyleData.XmlName)) {
				// Write the enumerations or scalar item values as attributes for easy reading.
				DiagramShapeSerializerUtility.WriteOptionalAttributeEnum(writer, "LineEndCap", this.LineEndCap);
				DiagramShapeSerializerUtility.WriteOptionalAttributeEnum(writer, "LineStyle", this.LineStyle);
				DiagramShapeSerializerUtility.WriteOptionalAttribute(writer, "LineWeight", this.LineWeight);
				DiagramShapeSerializerUtility.WriteOptionalAttributeEnum(writer, "TextAlignment", this.TextAlignment);
				DiagramShapeSerializerUtility.WriteOptionalAttribute(writer, "TextBold", this.TextBold);
				DiagramShapeSerializerUtility.WriteOptionalAttribute(writer, "TextItalic", this.TextItalic);
				DiagramShapeSerializerUtility.WriteOptionalAttribute(writer, "TextSize", this.TextSize);
				DiagramShapeSerializerUtility.WriteOptionalAttribute(writer, "TextUnderline", this.TextUnderline);

				// Write the non-scalar items as child elements.
				DiagramShapeSerializerUtility.WriteOptionalElement(writer, "LineStroke", this.LineStroke);
				DiagramShapeSerializerUtility.WriteOptionalElement(writer, "TextAlternateFontInfo", this.TextAlternateFontInfo);
				DiagramShapeSerializerUtility.WriteOptionalElement(writer, "TextPrimaryFontInfo", this.TextPrimaryFontInfo);
				DiagramShapeSerializerUtility.WriteOptionalElement(writer, "TextForeground", this.TextForeground);
			}
		}

		/// <summary>
		/// Creates a data object by reading its contents from the xml reader.
		/// </summary>
		public static DiagramShapeStyleData Load(XmlReader reader)
		{
			DiagramShapeStyleData style = new DiagramShapeStyleData();

			// When the reader is not positioned on this element, an empty style is returned with
			// every value null, so Apply with it changes nothing.
			if (reader.LocalName == DiagramShapeStyleData.XmlName) {
				style.LineEndCap = DiagramShapeSerializerUtility.ReadOptionalAttributeEnum<LineEndCapKind>(reader, "LineEndCap");
				style.LineStyle = DiagramShapeSerializerUtility.ReadOptionalAttributeEnum<LineStyleKind>(reader, "LineStyle");
				style.LineWeight = DiagramShapeSerializerUtility.ReadOptionalAttributeDouble(reader, "LineWeight");
				style.TextBold = DiagramShapeSerializerUtility.ReadOptionalAttributeBoolean(reader, "TextBold");
				style.TextItalic = DiagramShapeSerializerUtility.ReadOptionalAttributeBoolean(reader, "TextItalic");
				style.TextUnderline = DiagramShapeSerializerUtility.ReadOptionalAttributeBoolean(reader, "TextUnderline");

				// An old TextFontName attribute sets both fonts to the same name with no base URI.
				// A later TextPrimaryFontInfo or TextAlternateFontInfo child element still
				// overrides either one, because child elements are read after the attributes.
				var strFontName = reader.GetAttribute("TextFontName");	// support the old value
				if (strFontName != null) {
					style.TextPrimaryFontInfo = new FontFamilyInfo(null, strFontName);
					style.TextAlternateFontInfo = style.TextPrimaryFontInfo;
				}

				double? dTextScale = DiagramShapeSerializerUtility.ReadOptionalAttributeDouble(reader, "TextScale");	// support the old format
				if (dTextScale != null) {
					// The old format stored the text size as a percent of the default size, so a
					// TextScale of 150 with a default size of 10 gives (10 * 150) / 100 = 15. If
					// either value is null the lifted arithmetic leaves TextSize null.
					style.TextSize = (s_dataDefault.TextSize * dTextScale) / 100;	// we assume the percent was based on the default text size
					// Old-format files always get centered text, and any TextSize or TextAlignment
					// attribute is ignored whenever TextScale is present.
					style.TextAlignment = System.Windows.TextAlignment.Center;
				} else {
					style.TextSize = DiagramShapeSerializerUtility.ReadOptionalAttributeDouble(reader, "TextSize");
					style.TextAlignment = DiagramShapeSerializerUtility.ReadOptionalAttributeEnum<TextAlignment>(reader, "TextAlignment");
				}

				// Attributes are read first, before the children are walked, because reading the
				// child nodes moves the reader off the element's attributes.
				foreach (var readerChild in reader.ReadChildNodes()) {
					if (readerChild.LocalName == "LineStroke")
						style.LineStroke = DiagramShapeSerializerUtility.ReadElementColor(reader);
					else if (readerChild.LocalName == "TextForeground")
						style.TextForeground = DiagramShapeSerializerUtility.ReadElementColor(reader);
					else if (readerChild.LocalName == "TextFontInfo") {	// support old value
						// The old TextFontInfo element sets both fonts to one value. A newer font
						// element that comes after it in the document overrides the matching font,
						// and one that comes before it is overwritten.
						style.TextPrimaryFontInfo = DiagramShapeSerializerUtility.ReadElementFont(reader);
						style.TextAlternateFontInfo = style.TextPrimaryFontInfo;
					} else if (readerChild.LocalName == "TextAlternateFontInfo")
						style.TextAlternateFontInfo = DiagramShapeSerializerUtility.ReadElementFont(reader);
					else if (readerChild.LocalName == "TextPrimaryFontInfo")
						style.TextPrimaryFontInfo = DiagramShapeSerializerUtility.ReadElementFont(reader);
				}
			}

			return style;
		}

		/// <summary>
		/// The default style object.
		/// </summary>
		private static readonly DiagramShapeStyleData s_dataDefault = new DiagramShapeStyleData() {
			LineEndCap = LineEndCapKind.Line,
			LineStroke = Color32.FromRgb(0x00, 0x00, 0x00),
			LineStyle = LineStyleKind.Solid,
			LineWeight = DiagramShapeStyleData.LineWeightNarrow,
			TextAlignment = System.Windows.TextAlignment.Left,
			TextAlternateFontInfo = new FontFamilyInfo("pack://application:,,,/", "Lorvinix;Component/Fonts/#Sytato User Interface"),
			TextPrimaryFontInfo = new FontFamilyInfo("pack://application:,,,/", "Lorvinix;Component/Fonts/#Sytato User Interface"),
			TextBold = false,
			TextForeground = Color32.FromRgb(0x00, 0x00, 0x00),
			TextItalic = false,
			TextSize = 10,
			TextUnderline = false
		};
	};
}
