/*
 * Holds, as string constants, the XML attribute names for rich text elements; each value is
 * spelled exactly like its constant's name. Values are passed to
 * RichTextAttributeWriter.WriteAttribute and RichTextAttributeReader.GetAttribute, and XML
 * attribute names match case-sensitively. So changing a value changes the stored format: XML
 * written under the old name no longer reads back, and its attribute reads as null, like an unset
 * property. Because these are const fields, C# copies each value into every assembly that uses it
 * when that assembly is compiled, so callers must be rebuilt after a change.
 */
namespace Sytato.RichText
{
	/// <summary>
	/// The names of the XML attributes that rich text elements are serialized with.
	/// </summary>
	public static class RichTextAttributeName
	{
		/// <summary>
		/// An attribute is never written when its value is null, so an attribute missing from the
		/// XML is how an unset property comes back on reading.
		/// </summary>
		public const string Action = "Action";
		public const string Article = "Article";
		public const string BackgroundColor = "BackgroundColor";
		public const string BaggagePath = "BaggagePath";
		public const string BibleReference = "BibleReference";
		public const string BorderThickness = "BorderThickness";
		public const string CellFlowDirection = "CellFlowDirection";
		public const string Color = "Color";
		public const string ColumnId = "ColumnId";
		public const string ColumnSpan = "ColumnSpan";
		public const string Columns = "Columns";
		public const string DocumentId = "DocumentId";
		public const string DocumentPosition = "DocumentPosition";
		public const string EndPosition = "EndPosition";
		public const string Fields = "Fields";
		public const string Filter = "Filter";
		public const string Float = "Float";
		public const string FlowDirection = "FlowDirection";
		public const string FontBold = "FontBold";
		public const string FontCapitals = "FontCapitals";
		public const string FontColor = "FontColor";
		public const string FontFamily = "FontFamily";
		public const string FontItalic = "FontItalic";
		public const string FontNumeralStyle = "FontNumeralStyle";
		public const string FontSize = "FontSize";
		public const string FontVariant = "FontVariant";
		public const string HasStrikethrough = "HasStrikethrough";
		public const string HasUnderline = "HasUnderline";
		public const string Headword = "Headword";
		public const string HeadwordLanguage = "HeadwordLanguage";
		public const string Height = "Height";
		public const string Id = "Id";
		public const string IsCitation = "IsCitation";
		public const string IsFragmentEnd = "IsFragmentEnd";
		public const string IsFragmentStart = "IsFragmentStart";
		public const string IsLink = "IsLink";
		public const string IsSidebar = "IsSidebar";
		public const string IsVisible = "IsVisible";
		public const string KeepRowsTogether = "KeepRowsTogether";
		public const string KeepWithNext = "KeepWithNext";
		public const string Kind = "Kind";
		/// <summary>
		/// This is a plain attribute with no namespace. It is not xml:lang, which
		/// RichTextAttributeReader.GetXmlLang reads as "lang" in the XML namespace, so the two are
		/// looked up independently.
		/// </summary>
		public const string Language = "Language";
		public const string Lemma = "Lemma";
		public const string Level = "Level";
		public const string Lines = "Lines";
		public const string LockCriteria = "LockCriteria";
		public const string Margin = "Margin";
		public const string MediaKind = "MediaKind";
		public const string MediaPath = "MediaPath";
		public const string Name = "Name";
		public const string NamedStyle = "NamedStyle";
		public const string Offset = "Offset";
		public const string OverrideReference = "OverrideReference";
		public const string Padding = "Padding";
		public const string PopupPosition = "PopupPosition";
		public const string Position = "Position";
		public const string Prompt = "Prompt";
		public const string Reference = "Reference";
		public const string ReferenceEx = "ReferenceEx";
		public const string ReferenceFields = "ReferenceFields";
		public const string ReferenceLabel = "ReferenceLabel";
		public const string References = "References";
		public const string Resource = "Resource";
		public const string ResourceId = "ResourceId";
		public const string ResourceIndex = "ResourceIndex";
		public const string RowSpan = "RowSpan";
		public const string SourceResourceId = "SourceResourceId";
		public const string TabStops = "TabStops";
		public const string Tag = "Tag";
		public const string TemplateTitle = "TemplateTitle";
		public const string TermId = "TermId";
		public const string Text = "Text";
		public const string TextAlignment = "TextAlignment";
		public const string TextIndent = "TextIndent";
		public const string ToggleId = "ToggleId";
		public const string ToggleIds = "ToggleIds";
		public const string U = "U";
		public const string Uri = "Uri";
		public const string VerticalAlignment = "VerticalAlignment";
		public const string Width = "Width";
		public const string WordNumber = "WordNumber";
	}
}
