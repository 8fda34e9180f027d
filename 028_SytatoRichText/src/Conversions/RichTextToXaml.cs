/*
 * Converts a flat stream of RichText elements into WPF flow-document XAML written to an XmlWriter.
 * The stream is a pre-order walk: each container element is followed by its children and then an
 * end element. Convert starts the enumerator, wraps leading inline content in a Paragraph or Span
 * as the settings' top level needs, and hands the stream to a Visitor. The Visitor's Visit methods
 * each write one element, advance the shared enumerator through the element's children by calling
 * WriteSubtree, and step past the closing end element. GetXamlAttributes turns each element's
 * formatting into flat name/value attribute arrays.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Sytato.Utility;
using Sytato.Utility.Invariant;
using Sytato.Utility.Threading;

namespace Sytato.RichText.Conversions
{
	public static class RichTextToXaml
	{
		#region Interface

		/// <summary>
		/// Converts RichText elements to XAML format.
		/// </summary>
		/// <param name="elements">Elements to convert.</param>
		/// <param name="writer">Where to write formatted output.</param>
		/// <param name="state">A state control object for the transform.</param>
		public static void Convert(IEnumerable<RichTextElement> elements, XmlWriter writer, IWorkState state)
		{
			Convert(elements, writer, state, RichTextToXamlSettings.Default);
		}
		public static void Convert(IEnumerable<RichTextElement> elements, XmlWriter writer, IWorkState state,
			RichTextToXamlSettings settings)
		{
			// The enumerator is shared by every Visitor call, so all reading advances this one
			// position; an empty sequence writes nothing.
			using (var reader = elements.GetEnumerator())
			{
				if (reader.MoveNext())
				{
					// A Block or Document top level cannot hold bare inline content, so a leading
					// inline element gets a Paragraph wrapper that carries the xmlns. The inner
					// Visitor is then told not to emit it again.
					if ((settings.TopLevel == RichTextTopLevel.Block || settings.TopLevel == RichTextTopLevel.Document) &&
						reader.Current.IsInline)
					{
						using (writer.WriteScopedElement("Paragraph",
							GetXamlAttributes(new RichTextParagraph(), settings.EmitXmlnsDeclaration, settings.TopLevel,
							"xml:space", "preserve")))
						{
							new Visitor(reader, writer, settings, false, state).WriteSubtree();
						}
					}
					else if (reader.Current.IsInline)
					{
						using (writer.WriteScopedElement("Span",
							GetXamlAttributes(new RichTextSpan(), settings.EmitXmlnsDeclaration, settings.TopLevel,
							"xml:space", "preserve")))
						{
							new Visitor(reader, writer, settings, false, state).WriteSubtree();
						}
					}
					else
					{
						new Visitor(reader, writer, settings, settings.EmitXmlnsDeclaration, state).WriteSubtree();
					}
				}
			}
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Returns a flat array of alternating names and values, starting with astrFirst. When a
		/// namespace is needed, "xmlns" and its URI are inserted at the front in that order.
		/// Block-only attributes such as alignment, margins, spans and list markers are added only
		/// when the top level is Block or Document.
		/// </summary>
		private static string[] GetXamlAttributes(RichTextContent elem, bool bNeedsXmlnsDeclaration,
			RichTextTopLevel level, params string[] astrFirst)
		{
			var listAttributes = new List<string>(astrFirst);
			if (bNeedsXmlnsDeclaration)
			{
				listAttributes.Insert(0, @"http://schemas.microsoft.com/winfx/2006/xaml/presentation");
				listAttributes.Insert(0, @"xmlns");
			}
			if (elem.FontFamily != null)
				AddXamlAttribute(listAttributes, "FontFamily", elem.FontFamily);
			if (elem.FontBold != null)
				AddXamlAttribute(listAttributes, "FontWeight", elem.FontBold.Value ? "Bold" : "Normal");
			if (elem.FontItalic != null)
				AddXamlAttribute(listAttributes, "FontStyle", elem.FontItalic.Value ? "Italic" : "Normal");
			if (elem.FontSize != null)
				AddXamlAttribute(listAttributes, "FontSize", RenderDistance(elem.FontSize.Value));
			if (elem.FontColor != null)
				AddXamlAttribute(listAttributes, "Foreground", RenderColor(elem.FontColor.Value));
			if (elem.BackgroundColor != null)
				AddXamlAttribute(listAttributes, "Background", RenderColor(elem.BackgroundColor.Value));
			if (elem.FontVariant != null)
			{
				AddXamlAttribute(listAttributes, "Typography.Variants",
					elem.FontVariant.Value == RichTextFontVariant.Superscript ? "Superscript" :
					elem.FontVariant.Value == RichTextFontVariant.Subscript ? "Subscript" : "Normal");
			}
			if (elem.FontCapitals != null)
			{
				AddXamlAttribute(listAttributes, "Typography.Capitals",
					elem.FontCapitals.Value == RichTextFontCapitals.AllSmallCaps ? "AllSmallCaps" :
					elem.FontCapitals.Value == RichTextFontCapitals.SmallCaps ? "SmallCaps" :
					elem.FontCapitals.Value == RichTextFontCapitals.AllCaps ? "Titling" : "Normal");
			}
			if (elem.FontNumeralStyle != null)
			{
				AddXamlAttribute(listAttributes, "Typography.NumeralStyle",
					elem.FontNumeralStyle.Value == RichTextFontNumeralStyle.Lining ? "Lining" :
					elem.FontNumeralStyle.Value == RichTextFontNumeralStyle.OldStyle ? "OldStyle" : "Normal");
			}
			if (elem.FlowDirection != null)
			{
				AddXamlAttribute(listAttributes, "FlowDirection",
					elem.FlowDirection.Value == RichTextFlowDirection.RightToLeft ? "RightToLeft" : "LeftToRight");
			}
			Boolean bShowUnderline = elem.HasUnderline ?? false;
			Boolean bShowStrikethrough = elem.HasStrikethrough ?? false;
			if (bShowUnderline || bShowStrikethrough)
			{
				// Only the set flags are joined, so both flags give "Underline, Strikethrough" and
				// a single flag gives just that name.
				AddXamlAttribute(listAttributes, "TextDecorations",
					new[] { (bShowUnderline == false ? null : "Underline"), (bShowStrikethrough == false ? null : "Strikethrough") }
						.WhereNotNull().Join(", "));
			}
			if (level == RichTextTopLevel.Block || level == RichTextTopLevel.Document)
			{
				var block = elem as RichTextBlock;
				if (block != null)
				{
					if (block.TextAlignment != null)
					{
						AddXamlAttribute(listAttributes, "TextAlignment",
							(block.TextAlignment.Value == RichTextAlignment.Left) ? "Left" :
							(block.TextAlignment.Value == RichTextAlignment.Right) ? "Right" :
							(block.TextAlignment.Value == RichTextAlignment.Center) ? "Center" : "Justify");
					}
				}
				var bordered = elem as RichTextBorderedBlock;
				if (bordered != null)
				{
					RichTextFrameThickness? thicknessMargin = bordered.Margin;
					RichTextFrameThickness? thicknessPadding = bordered.Padding;
					// A table cell's margin is folded into its padding and no Margin is emitted.
					// For example, margin 2,0,2,0 with padding 1,1,1,1 becomes Padding 3,1,3,1.
					if (elem is RichTextTableCell && thicknessMargin != null)
					{
						if (thicknessPadding == null)
							thicknessPadding = RichTextFrameThickness.Empty;
						thicknessPadding = new RichTextFrameThickness(
							(thicknessMargin.Value.Left + thicknessPadding.Value.Left),
							(thicknessMargin.Value.Top + thicknessPadding.Value.Top),
							(thicknessMargin.Value.Right + thicknessPadding.Value.Right),
							(thicknessMargin.Value.Bottom + thicknessPadding.Value.Bottom));
						thicknessMargin = null;
					}
					// Block quotes get c_fBlockQuoteIndent added to the left padding. No padding
					// becomes 20,0,0,0, which renders as "20pt,0,0,0".
					if (elem is RichTextBlockQuote)
					{
						if (thicknessPadding == null)
							thicknessPadding = RichTextFrameThickness.Empty;
						thicknessPadding = new RichTextFrameThickness(
							(thicknessPadding.Value.Left + c_fBlockQuoteIndent),
							thicknessPadding.Value.Top, thicknessPadding.Value.Right, thicknessPadding.Value.Bottom);
					}
					if (thicknessMargin != null)
						AddXamlAttribute(listAttributes, "Margin", RenderThickness(thicknessMargin.Value));
					if (thicknessPadding != null)
						AddXamlAttribute(listAttributes, "Padding", RenderThickness(thicknessPadding.Value));
					if (bordered.BorderThickness != null)
					{
						AddXamlAttribute(listAttributes, "BorderBrush", "Black");
						AddXamlAttribute(listAttributes, "BorderThickness", RenderThickness(bordered.BorderThickness.Value));
					}
				}
				var para = elem as RichTextParagraph;
				if (para != null)
				{
					if (para.TextIndent != null)
						AddXamlAttribute(listAttributes, "TextIndent", RenderDistance(para.TextIndent.Value));
				}
				var cell = elem as RichTextTableCell;
				if (cell != null)
				{
					// A span is written only above 1, so a null or 1 span leaves the attribute
					// out.
					if ((cell.RowSpan ?? 1) > 1)
						AddXamlAttribute(listAttributes, "RowSpan", (cell.RowSpan ?? 1).ToString());
					if ((cell.ColumnSpan ?? 1) > 1)
						AddXamlAttribute(listAttributes, "ColumnSpan", (cell.ColumnSpan ?? 1).ToString());
				}
				var list = elem as RichTextList;
				if (list != null)
				{
					// Decimal maps to Decimal and any other non-null kind maps to Disc. A null
					// kind still writes MarkerStyle "None", so a List never falls back to the XAML
					// default marker.
					if (list.Kind != null)
					{
						AddXamlAttribute(listAttributes, "MarkerStyle",
							(list.Kind == RichTextListKind.Decimal) ? "Decimal" : "Disc");
					}
					else
					{
						AddXamlAttribute(listAttributes, "MarkerStyle", "None");
					}
				}
			}
			return listAttributes.ToArray();
		}

		/// <summary>
		/// Keeps the name/value pairing that the flat attribute array depends on.
		/// </summary>
		private static void AddXamlAttribute(List<string> listAttributes, string strName, string strValue)
		{
			listAttributes.Add(strName);
			listAttributes.Add(strValue);
		}

		/// <summary>
		/// Values under half a point either way render as "0". Other values are rounded to whole
		/// points with invariant formatting, for example 12.4 gives "12pt" and -0.7 gives "-1pt".
		/// </summary>
		private static string RenderDistance(Double fDistance)
		{
			return (Math.Abs(fDistance) < .5) ? "0" : fDistance.ToString("f0",
				CultureInfo.InvariantCulture) + "pt";
		}

		/// <summary>
		/// Produces #AARRGGBB with alpha first. For example, A=255, R=0, G=128, B=0 gives
		/// "#FF008000".
		/// </summary>
		private static string RenderColor(Color32 color)
		{
			return StringUtility.FormatInvariant("#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
		}

		private static string RenderThickness(RichTextFrameThickness thicknessMargin)
		{
			// Negative sides are clamped to 0 before rendering, so a thickness of -3,5,0,2 gives
			// "0,5pt,0,2pt".
			return RenderDistance(Math.Max(thicknessMargin.Left, 0)) + "," +
				RenderDistance(Math.Max(thicknessMargin.Top, 0)) + "," +
				RenderDistance(Math.Max(thicknessMargin.Right, 0)) + "," +
				RenderDistance(Math.Max(thicknessMargin.Bottom, 0));
		}

		private const Double c_fBlockQuoteIndent = 20;
		/// <summary>
		/// Removes U+FEFF characters from run text before it is written.
		/// </summary>
		private static readonly Regex c_reRemoveFromText = new Regex(@"[\ufeff]");

		#endregion

		#region class Visitor

		/// <summary>
		/// Holds the single read position and the xmlns flag for one conversion. Each container
		/// Visit writes its element, then calls MoveNext, which must succeed and land on the first
		/// child or the end. It then calls WriteSubtree for the children and calls MoveNext again
		/// to step past the end element. A false return means the input is exhausted and stops
		/// every enclosing loop.
		/// </summary>
		private sealed class Visitor : IRichTextVisitor
		{
			public Visitor(IEnumerator<RichTextElement> reader, XmlWriter writer,
				RichTextToXamlSettings settings, Boolean bNeedsXmlnsDeclaration, IWorkState state)
			{
				m_reader = reader;
				m_state = state;
				m_writer = writer;
				m_settings = settings;
				// The enumerator has already been advanced by Convert, so the current element is
				// fed to the validator here; MoveNext feeds every later one.
				if (m_settings.ValidateRichText)
				{
					m_validator = new RichTextValidator();
					m_reader.Current.Accept(m_validator);
				}
				m_bNeedsXmlnsDeclaration = bNeedsXmlnsDeclaration;
			}

			public void WriteSubtree()
			{
				// Stops at an end element without consuming it, leaving the calling Visit to step
				// past it.
				while (!m_reader.Current.IsEnd)
				{
					if (!m_reader.Current.Accept(this))
						break;
				}
			}

			#region IRichTextVisitor Members

			public Boolean Visit(RichTextParagraph para)
			{
				using (m_writer.WriteScopedElement((m_settings.TopLevel != RichTextTopLevel.Inline) ? "Paragraph" : "Span",
					GetXamlAttributes(para, m_bNeedsXmlnsDeclaration, m_settings.TopLevel, "xml:space", "preserve")))
				{
					// The Inline top level has no Paragraph, so these visits write a Span instead
					// and follow it with a LineBreak to keep the line separation.
					if (m_settings.TopLevel != RichTextTopLevel.Inline && para.KeepWithNext.HasValue)
						m_writer.WriteAttribute("KeepWithNext", para.KeepWithNext.Value.ToInvariantString());
					// Cleared once the attributes are built, so only the outermost written element
					// carries the xmlns declaration.
					m_bNeedsXmlnsDeclaration = false;
					// write zero-width space to force XAML empty paragraphs to be non-empty (fixes WPF rendering bug)
					m_writer.WriteString("");
					Verify.IsTrue(MoveNext());
					WriteSubtree();
					if (m_settings.TopLevel == RichTextTopLevel.Inline)
						m_writer.WriteElement("LineBreak");
					return MoveNext();
				}
			}

			public Boolean Visit(RichTextSection section)
			{
				using (m_writer.WriteScopedElement((m_settings.TopLevel != RichTextTopLevel.Inline) ? "Section" : "Span",
					GetXamlAttributes(section, m_bNeedsXmlnsDeclaration, m_settings.TopLevel)))
				{
					m_bNeedsXmlnsDeclaration = false;
					Verify.IsTrue(MoveNext());
					WriteSubtree();
					return MoveNext();
				}
			}

			public Boolean Visit(RichTextTable table)
			{
				// A Table takes only the optional namespace, not formatting attributes.
				using (m_writer.WriteScopedElement("Table", m_bNeedsXmlnsDeclaration ?
					new[] { "xmlns", @"http://schemas.microsoft.com/winfx/2006/xaml/presentation" } : new string[0]))
				{
					m_bNeedsXmlnsDeclaration = false;
					if (!table.Columns.IsNullOrEmpty())
					{
						using (m_writer.WriteScopedElement("Table.Columns"))
						{
							foreach (var column in table.Columns)
							{
								m_writer.WriteStartElement("TableColumn");
								if (column.Width != null)
								{
									// Zero or negative widths are omitted so the column keeps its
									// automatic width.
									if (column.Width.Value > 0)
										m_writer.WriteAttributeString("Width", RenderDistance(column.Width.Value));
								}
								m_writer.WriteEndElement();
							}
						}
					}
					// All rows go into a single TableRowGroup, because the rows in the stream are
					// the table's direct children.
					using (m_writer.WriteScopedElement("TableRowGroup"))
					{
						Verify.IsTrue(MoveNext());
						WriteSubtree();
						return MoveNext();
					}
				}
			}

			public Boolean Visit(RichTextTableRow row)
			{
				using (m_writer.WriteScopedElement("TableRow"))
				{
					Verify.IsTrue(MoveNext());
					WriteSubtree();
					return MoveNext();
				}
			}

			public Boolean Visit(RichTextTableCell cell)
			{
				using (m_writer.WriteScopedElement("TableCell", GetXamlAttributes(cell, m_bNeedsXmlnsDeclaration, m_settings.TopLevel)))
				{
					Verify.IsTrue(MoveNext());
					WriteSubtree();
					return MoveNext();
				}
			}

			public Boolean Visit(RichTextList list)
			{
				using (m_writer.WriteScopedElement("List", GetXamlAttributes(list, m_bNeedsXmlnsDeclaration, m_settings.TopLevel)))
				{
					Verify.IsTrue(MoveNext());
					WriteSubtree();
					return MoveNext();
				}
			}

			public Boolean Visit(RichTextListItem item)
			{
				using (m_writer.WriteScopedElement("ListItem"))
				{
					Verify.IsTrue(MoveNext());
					WriteSubtree();
					return MoveNext();
				}
			}

			/// <summary>
			/// Interlinear runs produce no element of their own; their children are written
			/// straight into the enclosing element.
			/// </summary>
			public Boolean Visit(RichTextInterlinearRun run)
			{
				Verify.IsTrue(MoveNext());
				WriteSubtree();
				return MoveNext();
			}

			public Boolean Visit(RichTextInterlinearLine line)
			{
				// A space is written before each interlinear line so that adjacent lines do not
				// run together in the flat text.
				m_writer.WriteString(" ");
				Verify.IsTrue(MoveNext());
				WriteSubtree();
				return MoveNext();
			}

			/// <summary>
			/// Column separators and inline start and end markers add no output and are only
			/// stepped over.
			/// </summary>
			public Boolean Visit(RichTextInterlinearColumnSeparator separator)
			{
				return MoveNext();
			}

			public Boolean Visit(RichTextInlineStart inlineStart)
			{
				return MoveNext();
			}

			public Boolean Visit(RichTextInlineEnd inlineEnd)
			{
				return MoveNext();
			}

			public Boolean Visit(RichTextTab tab)
			{
				m_writer.WriteString(" "); // XAML doesn't support \t
				return MoveNext();
			}

			public Boolean Visit(RichTextRun run)
			{
				String[] astrAttributes = GetXamlAttributes(run, m_bNeedsXmlnsDeclaration, m_settings.TopLevel);
				m_bNeedsXmlnsDeclaration = false;
				// A run without formatting or namespace attributes writes its text directly into
				// the parent rather than in an empty Run.
				using (astrAttributes.Length == 0 ? Scope.Empty :
					m_writer.WriteScopedElement("Run", astrAttributes))
				{
					m_writer.WriteString(c_reRemoveFromText.Replace(run.Text ?? String.Empty, String.Empty));
					return MoveNext();
				}
			}

			public Boolean Visit(RichTextSpan span)
			{
				String[] astrAttributes = GetXamlAttributes(span, m_bNeedsXmlnsDeclaration, m_settings.TopLevel);
				m_bNeedsXmlnsDeclaration = false;
				using (astrAttributes.Length == 0 ? Scope.Empty : m_writer.WriteScopedElement("Span", astrAttributes))
				{
					Verify.IsTrue(MoveNext());
					WriteSubtree();
					return MoveNext();
				}
			}

			public Boolean Visit(RichTextData data)
			{
				// A custom converter in the settings replaces the default choice of element. Both
				// receive the current hyperlink state so they can avoid nesting one Hyperlink
				// inside another.
				RichTextToXamlDataSpan dataSpan = (m_settings.RichTextToXamlDataConverter == null) ?
					RichTextToXamlSettings.CreateDefaultDataSpan(data, m_bInHyperlink) :
					m_settings.RichTextToXamlDataConverter(data, m_bInHyperlink);
				Boolean bWasInHyperlink = m_bInHyperlink;
				// Once inside a hyperlink, the flag stays set for all descendants, even if those
				// descendants are plain spans.
				m_bInHyperlink |= dataSpan.IsHyperlink;
				// The converter's attributes go first, followed by the element's formatting. A
				// data span with neither is not wrapped in any element.
				String[] astrAttributes = GetXamlAttributes(data, m_bNeedsXmlnsDeclaration, m_settings.TopLevel,
					dataSpan.Attributes.ToArray());
				m_bNeedsXmlnsDeclaration = false;
				using (astrAttributes.Length == 0 ? Scope.Empty :
					m_writer.WriteScopedElement(dataSpan.ElementName, astrAttributes))
				{
					Verify.IsTrue(MoveNext());
					WriteSubtree();
					// The flag is restored to its earlier value once the data element's children
					// are written.
					m_bInHyperlink = bWasInHyperlink;
					return MoveNext();
				}
			}

			public Boolean Visit(RichTextInlineObject obj)
			{
				// Inline objects that cannot convert themselves are skipped; those that can write
				// their own XAML with the work state and baggage path.
				var xaml = obj as IRichTextConvertibleInlineObject;
				if (xaml != null)
					xaml.ToXaml(m_state, m_writer, m_settings.BaggagePath);
				return MoveNext();
			}

			/// <summary>
			/// Container visits step past their end element with their final MoveNext. An end
			/// element dispatched here instead means the stream structure was not followed.
			/// </summary>
			public Boolean Visit(RichTextEndElement end)
			{
				throw new InvalidOperationException();
			}

			#endregion

			/// <summary>
			/// Advances the shared enumerator and keeps the validator in step: each newly reached
			/// element is validated, and the validator is closed when the input runs out.
			/// </summary>
			private Boolean MoveNext()
			{
				Boolean bRV = m_reader.MoveNext();
				if (m_validator != null)
				{
					if (bRV)
						m_reader.Current.Accept(m_validator);
					else
						m_validator.Close();
				}
				return bRV;
			}

			private readonly IEnumerator<RichTextElement> m_reader;
			private readonly XmlWriter m_writer;
			private readonly RichTextToXamlSettings m_settings;
			private readonly RichTextValidator m_validator;
			private readonly IWorkState m_state;
			private Boolean m_bNeedsXmlnsDeclaration;
			private Boolean m_bInHyperlink;
		}

		#endregion
	}

	/// <summary>
	/// Describes the element a RichTextData is written as. Attributes are stored as a read-only
	/// copy of alternating names and values.
	/// </summary>
	public class RichTextToXamlDataSpan
	{
		public RichTextToXamlDataSpan(String elementName, IEnumerable<String> attributes)
		{
			m_strElementName = elementName;
			m_listAttributes = attributes.ToList().AsReadOnly();
		}
		public String ElementName
		{
			get { return m_strElementName; }
		}
		public ReadOnlyCollection<String> Attributes
		{
			get { return m_listAttributes; }
		}
		public Boolean IsHyperlink
		{
			// Only the exact element name "Hyperlink" counts, so converters must use that name for
			// nested data to see the hyperlink state.
			get { return m_strElementName == "Hyperlink"; }
		}

		private readonly String m_strElementName;
		private readonly ReadOnlyCollection<String> m_listAttributes;
	}

	public sealed class RichTextToXamlSettings
	{
		/// <summary>
		/// Default is a single shared instance with every property at its default value. The
		/// parameterless Convert overload uses it.
		/// </summary>
		public static readonly RichTextToXamlSettings Default = new RichTextToXamlSettings();

		public RichTextToXamlSettings()
		{
		}
		public Boolean ValidateRichText { get; set; }
		public Boolean EmitXmlnsDeclaration { get; set; }
		public RichTextTopLevel TopLevel { get; set; }
		public Func<RichTextData, Boolean, RichTextToXamlDataSpan> RichTextToXamlDataConverter { get; set; }
		public String BaggagePath { get; set; }

		/// <summary>
		/// Only a URI link with a non-null Uri outside an existing hyperlink becomes a Hyperlink
		/// with an absolute NavigateUri. Everything else becomes a Span with no attributes of its
		/// own.
		/// </summary>
		public static RichTextToXamlDataSpan CreateDefaultDataSpan(RichTextData data, Boolean bInHyperlink)
		{
			var uri = data as RichTextUriLink;
			if (!bInHyperlink && uri != null && uri.Uri != null)
				return new RichTextToXamlDataSpan("Hyperlink", new[] { "NavigateUri", uri.Uri.AbsoluteUri });
			return new RichTextToXamlDataSpan("Span", Array.Empty<string>());
		}
	}
}
