/*
 * Turns an XHTML-like markup fragment into a flat stream of rich-text elements, where each start
 * element (paragraph, section, table, row, cell, span or link) is later closed by a
 * RichTextEndElement. The string overloads normalize whitespace, build a fragment-level XmlReader
 * and pass it to the reader overloads, which run the private Ldls3XhtmlReader to completion. That
 * enumerator walks one shared XmlReader forward. GetNodesFromBlocks maps block tags and
 * GetNodesFromInlines maps text and inline tags, while ReadInline and ReadFormatting choose each
 * element's type and formatting from its name, attributes and CSS-style declarations. Because the
 * walking methods all advance the same cursor, each must leave the reader just past what it
 * consumed, and their sequences must be enumerated in order. Unrecognized attributes, style names
 * and many style values throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.DigitalLibrary.Uris;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Invariant;

namespace Sytato.DigitalLibrary.RichText
{
	/// <summary>
	/// Converts LDLS3 XHTML into rich-text.
	/// </summary>
	public static class Ldls3XhtmlToRichText
	{
		/// <summary>
		/// Converts the XML document to a collection of rich text elements using the default settings.
		/// </summary>
		/// <param name="readerRichText">The XML document as an <see cref="XmlReader"/> instance.</param>
		/// <returns>A collection of rich text elements.</returns>
		public static ReadOnlyCollection<RichTextElement> Convert(XmlReader readerRichText)
		{
			return Convert(readerRichText, Ldls3XhtmlToRichTextSettings.Default);
		}

		/// <summary>
		/// Converts the XML document to a collection of rich text elements using the specified settings.
		/// </summary>
		/// <param name="readerRichText">The XML document as an <see cref="XmlReader"/> instance.</param>
		/// <param name="settings">The settings to use when converting.</param>
		/// <returns>A collection of rich text elements.</returns>
		public static ReadOnlyCollection<RichTextElement> Convert(XmlReader readerRichText, Ldls3XhtmlToRichTextSettings settings)
		{
			// ToArray drains the enumerator before returning, so the whole fragment is read while
			// the reader is still open; the string overload disposes its reader as soon as this
			// returns, which a lazy sequence would not survive.
			return new Ldls3XhtmlReader(readerRichText, settings).ToArray().AsReadOnly();
		}

		/// <summary>
		/// Converts the XML document to a collection of rich text elements using the default settings.
		/// </summary>
		/// <param name="strRichText">The XML document as a <see cref="string"/>.</param>
		/// <returns>A collection of rich text elements.</returns>
		public static ReadOnlyCollection<RichTextElement> Convert(string strRichText)
		{
			return Convert(strRichText, Ldls3XhtmlToRichTextSettings.Default);
		}

		/// <summary>
		/// Converts the XML document to a collection of rich text elements using the specified settings.
		/// </summary>
		/// <param name="strRichText">The XML document as a <see cref="string"/>.</param>
		/// <param name="settings">The settings to use when converting.</param>
		/// <returns>A collection of rich text elements.</returns>
		public static ReadOnlyCollection<RichTextElement> Convert(string strRichText, Ldls3XhtmlToRichTextSettings settings)
		{
			// Drops whitespace that follows a "<br >" or "<br />" tag and writes the tag as "<br
			// />", so a line break in the source does not also add a space: "<br />\n  next"
			// becomes "<br />next". ExplicitCapture keeps the optional slash group from capturing.
			strRichText = Regex.Replace(strRichText, @"\<br (\/)?\>\s+", "<br />", RegexOptions.ExplicitCapture);
			// Collapses every remaining whitespace run, including newlines and tabs, to one space,
			// so "a\n\t b" reads as "a b".
			strRichText = Regex.Replace(strRichText, @"\s+", " ");
			// Fragment conformance lets the input hold several top-level elements or bare text;
			// whitespace nodes are kept so spaces between inline tags survive as runs.
			XmlReaderSettings readerSettings = new XmlReaderSettings
			{
				CheckCharacters = false,
				CloseInput = true,
				ConformanceLevel = ConformanceLevel.Fragment,
				IgnoreComments = true,
				IgnoreProcessingInstructions = true,
				IgnoreWhitespace = false,
			};
			// Predeclares the lbxrt prefix for the rich-text namespace, so fragments can use
			// lbxrt:field or lbxrt:xref attributes without declaring the prefix themselves.
			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(new NameTable());
			namespaceManager.AddNamespace("lbxrt", "http://www.sytato.com/xmlns/rich-text");
			XmlParserContext parseContext = new XmlParserContext(null, namespaceManager, null, XmlSpace.Default);
			// Appends an empty XML comment after the fragment; IgnoreComments makes the reader
			// skip it as content.
			strRichText += "<!---->";
			// CloseInput disposes the StringReader together with the XmlReader when the using
			// block ends.
			using (XmlReader readerRichText = XmlReader.Create(new StringReader(strRichText), readerSettings, parseContext))
				return Convert(readerRichText, settings);
		}

		/// <summary>
		/// Enumerator over one XmlReader that yields start elements, their content and matching
		/// RichTextEndElement markers in document order. Enumerating it advances the reader it was
		/// given, so a second GetEnumerator continues from wherever the reader stopped.
		/// </summary>
		private sealed class Ldls3XhtmlReader : IEnumerable<RichTextElement>
		{
			#region Life

			public Ldls3XhtmlReader(XmlReader readerRichText, Ldls3XhtmlToRichTextSettings settings)
			{
				m_reader = readerRichText;
				m_settings = settings;
			}

			#endregion Life

			#region IEnumerable<RichTextElement>

			public IEnumerator<RichTextElement> GetEnumerator()
			{
				// IsBlockElement first moves the reader onto the first content node, so leading
				// whitespace and comments are passed over and the choice rests on the first
				// element's name.
				if (IsBlockElement())
				{
					if (m_settings.TopLevel == RichTextTopLevel.RichTextSection)
						throw new NotImplementedException();

					// At this level RequireBlockContent applies, so a stray non-block element
					// throws and loose text is skipped.
					foreach (var element in GetNodesFromBlocks(GetNodesFromBlocksBehavior.RequireBlockContent))
						yield return element;
				}
				else
				{
					// Inline-first input is read with nested block tags flattened into spans, so
					// "Hello <b>world</b>" yields a run, then a bold span holding a run, then its
					// end marker.
					IEnumerable<RichTextElement> seqInlines = GetNodesFromInlines(GetNodesFromInlinesBehavior.FlattenBlockContent);
					// Only the RichTextBlock top level wraps the inline stream in one paragraph
					// with a closing end marker; other top levels yield the inlines bare.
					bool bWrapInParagraph = m_settings.TopLevel == RichTextTopLevel.RichTextBlock;
					if (bWrapInParagraph)
					{
						if (m_settings.AutoKeepWithNextHeadings)
						{
							// ToList reads the inline content now, advancing the shared reader, so
							// KeepWithNext can be decided before the paragraph start is yielded;
							// the list is replayed below.
							seqInlines = seqInlines.ToList();
							yield return new RichTextParagraph { KeepWithNext = HasHeadingField(seqInlines) };
						}
						else
						{
							yield return new RichTextParagraph();
						}
					}
					foreach (RichTextElement element in seqInlines)
						yield return element;
					if (bWrapInParagraph)
						yield return new RichTextEndElement();
				}
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			#endregion IEnumerable<RichTextElement>

			private IEnumerable<RichTextElement> GetNodesFromBlocks(GetNodesFromBlocksBehavior behavior)
			{
				// Reads sibling nodes until the parent's end tag or the end of input; the end tag
				// itself is left for the caller to consume with Read.
				while (m_reader.NodeType != XmlNodeType.EndElement && m_reader.NodeType != XmlNodeType.None)
				{
					if (m_reader.NodeType == XmlNodeType.Element)
					{
						// Captured before ReadFormatting and Read move the reader, because an
						// empty element such as <p/> has no content or end tag to consume
						// afterwards.
						bool bHasChildren = !m_reader.IsEmptyElement;
						string strName = m_reader.LocalName.ToLowerInvariant();
						switch (strName)
						{
						case "p":
						case "dt":
							RichTextParagraph paragraph = new RichTextParagraph();
							ReadFormatting(paragraph);
							// Moves off the start tag onto the first child, or, for an empty
							// element, onto its next sibling.
							m_reader.Read();
							IEnumerable<RichTextElement> seqInlines;
							if (bHasChildren)
							{
								// Paragraph content is inline-only: block tags nested in a p or dt
								// are read as spans rather than closing the paragraph.
								seqInlines = GetNodesFromInlines(GetNodesFromInlinesBehavior.FlattenBlockContent);
								if (m_settings.AutoKeepWithNextHeadings)
								{
									seqInlines = seqInlines.ToList();
									paragraph.KeepWithNext = HasHeadingField(seqInlines);
								}
								yield return paragraph;
								foreach (RichTextElement element in seqInlines)
									yield return element;
								// Consumes the element's end tag, which GetNodesFromInlines left
								// in place.
								m_reader.Read();
							}
							else
							{
								yield return paragraph;
							}
							// Closes the paragraph; an empty <p/> still yields a start and end
							// pair.
							yield return new RichTextEndElement();
							break;
						case "blockquote":
						case "div":
						case "dd":
							// blockquote, div and dd become sections whose children may mix blocks
							// and loose text; each run of inline content between blocks is wrapped
							// in its own paragraph.
							RichTextSection group = new RichTextSection();
							ReadFormatting(group);
							m_reader.Read();
							yield return group;
							if (bHasChildren)
							{
								foreach (RichTextElement element in GetNodesFromBlocks(GetNodesFromBlocksBehavior.AllowInlineContent))
									yield return element;
								m_reader.Read();
							}
							yield return new RichTextEndElement();
							break;
						// Rows, cells and tables follow the same pattern as sections: a formatted
						// start marker, mixed block and inline children, then an end marker.
						case "tr":
							RichTextTableRow tableRow = new RichTextTableRow();
							ReadFormatting(tableRow);
							m_reader.Read();
							yield return tableRow;
							if (bHasChildren)
							{
								foreach (RichTextElement element in GetNodesFromBlocks(GetNodesFromBlocksBehavior.AllowInlineContent))
									yield return element;
								m_reader.Read();
							}
							yield return new RichTextEndElement();
							break;
						case "td":
						case "th":
							RichTextTableCell tableCell = new RichTextTableCell();
							ReadFormatting(tableCell);
							m_reader.Read();
							yield return tableCell;
							if (bHasChildren)
							{
								foreach (RichTextElement element in GetNodesFromBlocks(GetNodesFromBlocksBehavior.AllowInlineContent))
									yield return element;
								m_reader.Read();
							}
							yield return new RichTextEndElement();
							break;
						case "table":
							RichTextTable table = new RichTextTable();
							ReadFormatting(table);
							m_reader.Read();
							yield return table;
							if (bHasChildren)
							{
								foreach (RichTextElement element in GetNodesFromBlocks(GetNodesFromBlocksBehavior.AllowInlineContent))
									yield return element;
								m_reader.Read();
							}
							yield return new RichTextEndElement();
							break;
						case "ol":
						case "ul":
						case "dl":
							// Lists become plain sections. li, l, dt and dd children are matched
							// by their own cases, while any other non-block child throws and loose
							// text is skipped.
							RichTextSection list = new RichTextSection();
							ReadFormatting(list);
							m_reader.Read();
							yield return list;
							// An empty list tag has no content or end tag, so both are read only
							// when the list has children.
							if (bHasChildren)
							{
								foreach (RichTextElement element in GetNodesFromBlocks(GetNodesFromBlocksBehavior.RequireBlockContent))
									yield return element;
								m_reader.Read();
							}
							yield return new RichTextEndElement();
							break;
						case "li":
						case "l":
							// Items are paragraphs with a hanging indent: a 20 pt left margin and
							// a -10 pt first-line indent put the bullet at 10 pt, with the tab
							// after it moving the text along. This margin replaces any margin set
							// by ReadFormatting.
							RichTextParagraph item = new RichTextParagraph();
							ReadFormatting(item);
							item.Margin = new RichTextFrameThickness(20.0, 0.0, 0.0, 0.0);
							item.TextIndent = -10.0;
							m_reader.Read();
							if (bHasChildren)
							{
								seqInlines = GetNodesFromInlines(GetNodesFromInlinesBehavior.FlattenBlockContent);
								if (m_settings.AutoKeepWithNextHeadings)
								{
									seqInlines = seqInlines.ToList();
									item.KeepWithNext = HasHeadingField(seqInlines);
								}
								yield return item;
								// The bullet run is yielded only for items with content; an empty
								// item yields an empty paragraph with no bullet.
								yield return new RichTextRun { Text = "\u2022\t" };
								foreach (RichTextElement element in seqInlines)
									yield return element;
								m_reader.Read();
							}
							else
							{
								yield return item;
							}
							yield return new RichTextEndElement();
							break;
						default:
							// Names in s_setBlockElements without their own case (h1 to h6, pre,
							// hr, address, fieldset) become one paragraph each. A non-block
							// element is allowed only under AllowInlineContent, where it starts a
							// paragraph that gathers it and the inline siblings after it.
							bool bIsBlockElement = s_setBlockElements.Contains(strName);
							if (!bIsBlockElement && behavior != GetNodesFromBlocksBehavior.AllowInlineContent)
								throw new NotSupportedException(StringUtility.FormatInvariant("Invalid block element {0}", strName));

							// A block element's start tag is consumed here, while an inline
							// element is left for GetNodesFromInlines to read as the paragraph's
							// first item.
							if (bIsBlockElement)
								m_reader.Read();

							// StopOnBlockContent ends the paragraph at the next block element,
							// leaving that element for the next loop pass; for an empty block such
							// as <hr/> this gathers the inline siblings that follow it.
							seqInlines = GetNodesFromInlines(GetNodesFromInlinesBehavior.StopOnBlockContent);
							if (m_settings.AutoKeepWithNextHeadings)
							{
								seqInlines = seqInlines.ToList();
								yield return new RichTextParagraph { KeepWithNext = HasHeadingField(seqInlines) };
							}
							else
							{
								yield return new RichTextParagraph();
							}
							foreach (RichTextElement element in seqInlines)
								yield return element;

							// Only a block element with children has an end tag of its own to
							// consume here; an inline element's end tag was already read inside
							// GetNodesFromInlines.
							if (bIsBlockElement && bHasChildren)
								m_reader.Read();

							yield return new RichTextEndElement();
							break;
						}
					}
					else if (behavior == GetNodesFromBlocksBehavior.AllowInlineContent && (m_reader.NodeType == XmlNodeType.Text || m_reader.NodeType == XmlNodeType.SignificantWhitespace || m_reader.NodeType == XmlNodeType.CDATA))
					{
						// Loose text inside a section, row, cell or table is wrapped in a
						// paragraph that runs until the next block element or the parent's end
						// tag. Plain Whitespace nodes are not matched here and fall through to
						// Skip.
						IEnumerable<RichTextElement> seqInlines = GetNodesFromInlines(GetNodesFromInlinesBehavior.StopOnBlockContent);
						if (m_settings.AutoKeepWithNextHeadings)
						{
							seqInlines = seqInlines.ToList();
							yield return new RichTextParagraph { KeepWithNext = HasHeadingField(seqInlines) };
						}
						else
						{
							yield return new RichTextParagraph();
						}
						foreach (RichTextElement element in seqInlines)
							yield return element;
						yield return new RichTextEndElement();
					}
					else
					{
						// Comments, processing instructions, plain whitespace and, under
						// RequireBlockContent, text are stepped over without output.
						m_reader.Skip();
					}
				}
			}

			private bool HasHeadingField(IEnumerable<RichTextElement> seq)
			{
				// A paragraph keeps with next when any field in its content lists "heading" among
				// its names; because the sequence is flat, fields nested inside spans are found
				// too.
				return seq.OfType<RichTextField>().Any(x => x.Fields.EmptyIfNull().Contains("heading"));
			}

			private IEnumerable<RichTextElement> GetNodesFromInlines(GetNodesFromInlinesBehavior behavior)
			{
				// Loops over inline siblings until an end tag or the end of input; the caller
				// consumes that end tag.
				while (m_reader.NodeType != XmlNodeType.EndElement && m_reader.NodeType != XmlNodeType.None)
				{
					switch (m_reader.NodeType)
					{
					case XmlNodeType.Text:
						RichTextRun content = new RichTextRun();
						// Each run of tabs and line breaks becomes one space, so "a\r\nb" becomes
						// "a b"; this matters for the XmlReader overloads, whose input is not
						// pre-collapsed like the string overload's.
						content.Text = Regex.Replace(m_reader.Value, "[\n\t\r]+", " ");
						yield return content;
						m_reader.Read();
						break;

					case XmlNodeType.Element:
						// Under StopOnBlockContent the block element is left unread, so the
						// enclosing GetNodesFromBlocks handles it next.
						if (behavior == GetNodesFromInlinesBehavior.StopOnBlockContent && IsBlockElement())
						{
							yield break;
						}
						else
						{
							RichTextElement element = ReadInline();
							if (element.IsStart)
							{
								// The empty flag must be read before Read moves off the element;
								// an empty inline such as <span/> still yields its start and end
								// pair.
								bool bHasChildren = !m_reader.IsEmptyElement;
								m_reader.Read();
								yield return element;
								if (bHasChildren)
								{
									// Children of an inline element are always flattened, so a
									// block tag nested in a span becomes another span instead of
									// ending the enclosing paragraph.
									foreach (RichTextElement childElement in GetNodesFromInlines(GetNodesFromInlinesBehavior.FlattenBlockContent))
										yield return childElement;
									m_reader.Read();
								}
								yield return new RichTextEndElement();
							}
							else
							{
								// Results that are not start elements get no end marker; the
								// reader just moves past the tag.
								m_reader.Read();
								yield return element;
							}
						}
						break;
					default:
						// CDATA sections and significant or plain whitespace are kept verbatim as
						// runs; comments, processing instructions and other node types are
						// skipped.
						if (m_reader.NodeType != XmlNodeType.Whitespace && m_reader.NodeType != XmlNodeType.SignificantWhitespace && m_reader.NodeType != XmlNodeType.CDATA)
						{
							m_reader.Skip();
						}
						else
						{
							yield return new RichTextRun { Text = m_reader.Value };
							m_reader.Read();
						}
						break;
					}
				}
			}

			private RichTextElement ReadInline()
			{
				// The reader must sit on an element's start tag; attributes are read with
				// GetAttribute, which leaves that position unchanged.
				Verify.IsTrue(m_reader.NodeType == XmlNodeType.Element);

				// A field attribute in the rich-text namespace takes precedence over any link
				// attribute, and ReadFormatting is not applied to such an element. Its value is
				// split on spaces, so "heading title" gives two field names.
				string strLdlsFieldType = m_reader.GetAttribute("field", m_strLdlsNamespace);
				if (strLdlsFieldType != null)
				{
					RichTextField field = new RichTextField();
					field.Fields = strLdlsFieldType.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToArray().AsReadOnly();
					return field;
				}
				else
				{
					// The reference comes from the namespaced xref attribute; failing that, from
					// an href whose parsed URI carries a data-type reference; failing that, when
					// SupportLinkReferences is on, from the ref attribute of an element whose
					// qualified name is link.
					string strLdlsReference = m_reader.GetAttribute("xref", m_strLdlsNamespace);
					string strReference = strLdlsReference;

					// Fallback to normal sytatodls:/ URIs.
					if (strReference == null)
					{
						string uri = m_reader.GetAttribute("href", "");
						if (uri != null)
						{
							SytatoDlsUri sytatoDlsUri = SytatoDlsUri.Parse(uri);
							if (sytatoDlsUri != null)
							{
								DataTypeReference dtref = sytatoDlsUri.Reference;
								if (dtref != null)
									strReference = dtref.SaveToString();
							}
						}
					}

					if (m_settings.SupportLinkReferences && strReference == null && m_reader.Name == "link")
						strReference = m_reader.GetAttribute("ref");

					if (strReference != null)
					{
						string[] aFields = null;
						// xfields is read for every reference but is used only by the plain
						// data-type reference branch below.
						string strFields = m_reader.GetAttribute("xfields", m_strLdlsNamespace);
						if (strFields != null)
							aFields = strFields.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
						// The prefix picks the kind. Each flag is checked only when the ones
						// before it are false, so at most one holds, and the text after the prefix
						// is parsed as parameters.
						bool bIsPopup = strReference.StartsWith("popup.", StringComparison.Ordinal);
						bool bIsLink = !bIsPopup && strReference.StartsWith("link.", StringComparison.Ordinal);
						bool bIsCommand = !bIsLink && strReference.StartsWith("cmd.jump", StringComparison.Ordinal);
						if (bIsPopup || bIsLink || bIsCommand)
						{
							// For example, a reference starting with "link." has its parameter
							// text start at index 5, and one starting with "cmd.jump" at index 8.
							int iParams = bIsPopup ? "popup.".Length : bIsLink ? "link.".Length : "cmd.jump".Length;
							ParametersDictionary dictionary = new ParametersDictionary(strReference.Substring(iParams));
							dictionary.TryGetValue("pos", out string strPosition);
							dictionary.TryGetValue("res", out string strResourceId);
							DataTypeReference dtref = null;
							// Popups never load a ref parameter. For links and commands a
							// FormatException from a malformed ref is swallowed, leaving dtref
							// null so the position parameter is used instead.
							if (!bIsPopup)
							{
								try
								{
									dictionary.TryGetValue("ref", out string _ref);
									if (!string.IsNullOrEmpty(_ref))
										dtref = DataTypeManager.Instance.LoadReference(_ref);
								}
								catch (FormatException)
								{
								}
							}

							// A resource id is required for every link result. With a loaded
							// reference it becomes a resource link to that reference; without one,
							// a position makes it a popup or resource link at that position.
							// Anything else, including a missing res, falls back to a plain span
							// so the content still appears.
							if (!string.IsNullOrEmpty(strResourceId))
							{
								if (dtref != null)
								{
									RichTextResourceLink reflink = new RichTextResourceLink();
									reflink.ResourceId = strResourceId;
									reflink.Reference = dtref;
									return reflink;
								}
								else if (!string.IsNullOrEmpty(strPosition))
								{
									if (bIsPopup)
									{
										RichTextResourcePopupLink link = new RichTextResourcePopupLink();
										link.ResourceId = strResourceId;
										link.Position = strPosition;
										return link;
									}
									else
									{
										RichTextResourceLink link = new RichTextResourceLink();
										link.ResourceId = strResourceId;
										link.Position = strPosition;
										return link;
									}
								}
							}
							return new RichTextSpan();
						}
						else if (strReference.StartsWith("llsmacro.", StringComparison.Ordinal))
						{
							// References with the llsmacro. prefix keep only their content, inside
							// an unformatted span.
							return new RichTextSpan();
						}
						else
						{
							// Any other reference string is loaded as a data-type reference; a
							// FormatException from an unparseable string is swallowed and the
							// content becomes a plain span.
							DataTypeReference dtref = null;
							try
							{
								dtref = DataTypeManager.Instance.LoadReference(strReference);
							}
							catch (FormatException)
							{
							}
							if (dtref != null)
							{
								RichTextReference reference = new RichTextReference();
								reference.Reference = dtref;
								reference.IsLink = true;
								// The space-split xfields value is attached as ReferenceFields
								// only when the attribute is present.
								if (aFields != null)
									reference.ReferenceFields = ListUtility.AsReadOnly(aFields);
								return reference;
							}
							else
							{
								return new RichTextSpan();
							}
						}
					}
					else
					{
						// Without a reference, an href that trims to empty or starts with the
						// scheme constant (compared case-insensitively) becomes a plain span. Any
						// other href must be an absolute URI, since the Uri constructor throws on
						// relative strings.
						string strUri = m_reader.GetAttribute("href", "");
						if (strUri != null)
						{
							strUri = strUri.Trim();
							if (strUri.Length == 0 || strUri.StartsWith(m_strSytatoDlsScheme, StringComparison.OrdinalIgnoreCase))
								return new RichTextSpan();

							RichTextUriLink link = new RichTextUriLink();
							link.Uri = new Uri(strUri);
							return link;
						}
						else if (m_reader.LocalName == "br")
						{
							// br maps to a newline run; this test comes after the href test, so a
							// br carrying an href becomes a link instead.
							RichTextRun run = new RichTextRun();
							run.Text = "\n";
							return run;
						}
						else if (m_reader.LocalName == "img")
						{
							// Only src values that match s_reBaggagePath become media:
							// "lbxres:abc/img/x.png" gives resource id "abc" and path "img/x.png".
							// Any other source leaves a plain span.
							string strSrc = m_reader.GetAttribute("src", "");
							if (strSrc != null)
							{
								strSrc = strSrc.Trim();
								Match mtch = s_reBaggagePath.Match(strSrc);
								if (mtch.Success)
								{
									string strResourceId = mtch.Groups["ResourceId"].Value;
									string strPath = mtch.Groups["Path"].Value;
									RichTextResourceMedia media = new RichTextResourceMedia();
									media.ResourceId = strResourceId;
									media.MediaPath = strPath;
									media.MediaKind = ResourceMediaKind.Image;
									return media;
								}
							}
							return new RichTextSpan();
						}
						else if (m_reader.LocalName == "font")
						{
							// font elements become unformatted spans; their attributes are never
							// read, so font attributes cannot make the conversion throw.
							return new RichTextSpan();
						}
						else
						{
							// Any other inline element takes formatting from its tag name (b, i,
							// u, sup and so on) and from its attributes.
							RichTextSpan span = new RichTextSpan();
							ReadFormatting(span);
							return span;
						}
					}
				}
			}

			private void ReadFormatting(RichTextContent elem)
			{
				// Zero margins are set first so that a margin from a style attribute, read below,
				// can still override them.
				if (m_settings.DefaultZeroMargins && elem is RichTextBorderedBlock borderedBlock)
				{
					borderedBlock.Margin = new RichTextFrameThickness(0.0);
				}

				// Formatting implied by the tag name itself; names are lower-cased first, so <B>
				// is bold too.
				switch (m_reader.LocalName.ToLowerInvariant())
				{
				case "b": elem.FontBold = true; break;
				case "i": elem.FontItalic = true; break;
				case "bi": elem.FontBold = true; elem.FontItalic = true; break;
				case "u": elem.HasUnderline = true; break;
				case "sc": elem.FontCapitals = RichTextFontCapitals.SmallCaps; break;
				case "sup": elem.FontVariant = RichTextFontVariant.Superscript; break;
				case "sub": elem.FontVariant = RichTextFontVariant.Subscript; break;
				}

				// MoveToFirstAttribute returns false for an element without attributes and leaves
				// the reader on the element.
				if (!m_reader.MoveToFirstAttribute())
				{
					return;
				}
				for (;;)
				{
					// Local names are compared lower-cased, so a prefixed attribute such as
					// xml:lang is matched as lang.
					string strName = m_reader.LocalName.ToLowerInvariant();
					switch (strName)
					{
					case "align":
						ReadTextAlignValue(m_reader.Value, elem as RichTextBlock);
						break;
					case "style":
						ReadStyleValue(m_reader.Value, elem);
						break;
					case "lang":
						elem.Language = LanguageName.TryCreate(m_reader.Value);
						break;
					case "dir":
						ReadDirValue(m_reader.Value, elem);
						break;
					case "colspan":
						ReadColspanValue(m_reader.Value, elem);
						break;
					// These attributes are accepted but read elsewhere or ignored; any attribute
					// not listed throws NotSupportedException.
					case "xfields":
					case "name":
					case "ref":
					case "xmlns":
					case "t":
					case "n":
					case "rend":
					case "res":
					case "cellpadding":
					case "cellspacing":
					case "class":
					case "type":
						break;
					default:
						throw new NotSupportedException(StringUtility.FormatInvariant("Invalid attribute {0}", strName));
					}

					if (!m_reader.MoveToNextAttribute())
						break;
				}
				// Returns the reader from the last attribute to the element, so callers can still
				// test IsEmptyElement and Read past the start tag.
				m_reader.MoveToElement();
			}

			private void ReadStyleValue(string strStyle, RichTextContent elem)
			{
				// Each cast yields null when the element is not of that kind, and declarations
				// needing that kind are then ignored for it.
				RichTextBlock block = elem as RichTextBlock;
				RichTextBorderedBlock borderedBlock = elem as RichTextBorderedBlock;
				RichTextParagraph paragraph = elem as RichTextParagraph;

				// Declarations are split on semicolons, so "color: red; margin-left: 2pt" gives
				// two chunks; the empty chunk after a trailing semicolon is dropped.
				string[] aStyles = strStyle.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string strChunk in aStyles)
				{
					string strChunkT = strChunk.Trim();
					if (strChunkT.Length != 0)
					{
						// Name and value are split at the first colon and trimmed; style names are
						// matched case-sensitively, unlike element and attribute names.
						int iSep = strChunkT.IndexOf(':');
						string strName = strChunkT.Substring(0, iSep).Trim();
						string strValue = strChunkT.Substring(iSep + 1).Trim();
						switch (strName)
						{
						case "direction": ReadDirValue(strValue, elem); break;
						case "color": elem.FontColor = ParseColor(strValue); break;
						case "font-family": elem.FontFamily = strValue; break;
						case "line-height": break; // ignored
						case "list-style": break; // ignored
						case "border-collapse": break; // ignored
						case "display": break; // ignored
						case "width": break; // ignored
						case "vertical-align": break; // ignored
						case "white-space": break; // ignored
						case "text-decoration": break; // ignored
						case "punctuation-wrap": break; // ignored
						case "tab-stops": break; // ignored
						case "text-autospace": break; // ignored
						case "text-align":
							if (block != null)
								ReadTextAlignValue(strValue, block);
							break;
						case "margin":
							if (borderedBlock != null)
								borderedBlock.Margin = ParseMarginOrPadding(strValue);
							break;
						case "margin-left":
							if (borderedBlock != null)
								borderedBlock.Margin = ChangeLeft(borderedBlock.Margin ?? RichTextFrameThickness.Empty, ParseDistance(strValue));
							break;
						case "margin-top":
							if (borderedBlock != null)
								borderedBlock.Margin = ChangeTop(borderedBlock.Margin ?? RichTextFrameThickness.Empty, ParseDistance(strValue));
							break;
						case "margin-right":
							if (borderedBlock != null)
								borderedBlock.Margin = ChangeRight(borderedBlock.Margin ?? RichTextFrameThickness.Empty, ParseDistance(strValue));
							break;
						case "margin-bottom":
							if (borderedBlock != null)
								borderedBlock.Margin = ChangeBottom(borderedBlock.Margin ?? RichTextFrameThickness.Empty, ParseDistance(strValue));
							break;
						case "padding":
							if (borderedBlock != null)
								borderedBlock.Padding = ParseMarginOrPadding(strValue);
							break;
						case "padding-left":
							if (borderedBlock != null)
								borderedBlock.Padding = ChangeLeft(borderedBlock.Padding ?? RichTextFrameThickness.Empty, ParseDistance(strValue));
							break;
						case "padding-top":
							if (borderedBlock != null)
								borderedBlock.Padding = ChangeTop(borderedBlock.Padding ?? RichTextFrameThickness.Empty, ParseDistance(strValue));
							break;
						case "padding-right":
							if (borderedBlock != null)
								borderedBlock.Padding = ChangeRight(borderedBlock.Padding ?? RichTextFrameThickness.Empty, ParseDistance(strValue));
							break;
						case "padding-bottom":
							if (borderedBlock != null)
								borderedBlock.Padding = ChangeBottom(borderedBlock.Padding ?? RichTextFrameThickness.Empty, ParseDistance(strValue));
							break;
						case "border":
							if (borderedBlock != null)
								borderedBlock.BorderThickness = new RichTextFrameThickness(ParseBorderThickness(strValue));
							break;
						case "border-left":
							if (borderedBlock != null)
								borderedBlock.BorderThickness = ChangeLeft(borderedBlock.BorderThickness ?? RichTextFrameThickness.Empty, ParseBorderThickness(strValue));
							break;
						case "border-top":
							if (borderedBlock != null)
								borderedBlock.BorderThickness = ChangeTop(borderedBlock.BorderThickness ?? RichTextFrameThickness.Empty, ParseBorderThickness(strValue));
							break;
						case "border-right":
							if (borderedBlock != null)
								borderedBlock.BorderThickness = ChangeRight(borderedBlock.BorderThickness ?? RichTextFrameThickness.Empty, ParseBorderThickness(strValue));
							break;
						case "border-bottom":
							if (borderedBlock != null)
								borderedBlock.BorderThickness = ChangeBottom(borderedBlock.BorderThickness ?? RichTextFrameThickness.Empty, ParseBorderThickness(strValue));
							break;
						case "text-indent":
							if (paragraph != null)
								paragraph.TextIndent = ParseDistance(strValue);
							break;
						case "font-size": ReadFontSizeValue(strValue, elem); break;
						case "font-style": ReadFontStyleValue(strValue, elem); break;
						case "font-variant": ReadFontVariantValue(strValue, elem); break;
						case "font-weight": ReadFontWeightValue(strValue, elem); break;
						case "text-transform": ReadTextTransformValue(strValue, elem); break;
						default:
							// Any style name not listed above throws, and the whole conversion
							// fails with it.
							throw new InvalidOperationException(StringUtility.FormatInvariant("Invalid style name {0}: {1}", strName, strValue));
						}
					}
				}
			}

			private static Color32? ParseColor(string strValue)
			{
				return Color32.TryParseInvariant(strValue);
			}

			private double ParseDistance(string strValue)
			{
				// Values longer than two characters are split into a number and a two-letter unit,
				// then converted to points: "12px" is 12 / 90 * 72 = 9.6, "2cm" is 2 / 2.54 * 72 ≈
				// 56.7, and with a DefaultFontSize of 12, "1.5em" is 18.
				if (strValue.Length > 2)
				{
					if (strValue == "auto")
						return 0;

					string strNumber = strValue.Substring(0, strValue.Length - 2);
					string strUnits = strValue.Substring(strValue.Length - 2);
					double fNumber = InvariantConvert.ParseDouble(strNumber);
					switch (strUnits)
					{
					case "pt":
						return fNumber;
					case "cm":
						return fNumber / c_fCmPerInch * c_fPointsPerInch;
					// em and ex are both taken as multiples of the settings' default font size.
					case "em":
					case "ex":
						return fNumber * m_settings.DefaultFontSize;
					case "in":
						return fNumber * c_fPointsPerInch;
					case "mm":
						return fNumber / 10 / c_fCmPerInch * c_fPointsPerInch;
					case "pc":
						return fNumber * c_fPointsPerPica;
					case "px":
						return fNumber / c_fPixelsPerInch * c_fPointsPerInch;
					}
				}
				else if (strValue == "0")
				{
					// A bare "0" is the only value of two characters or fewer that is accepted.
					return 0;
				}

				// Reached for unknown units, such as "50%", whose last two characters "0%" are not
				// a unit, and for short values other than "0", such as "5".
				throw new InvalidOperationException(StringUtility.FormatInvariant("Invalid distance: {0}", strValue));
			}

			private static double ParseBorderThickness(string strValue)
			{
				// Only the first space-separated token is used, and it must be in points: "1pt
				// solid" gives 1, while "thin" or "1px" throws.
				string strT = strValue.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0];
				if (strT.EndsWith("pt", StringComparison.Ordinal))
				{
					return InvariantConvert.ParseDouble(strT.Substring(0, strT.Length - 2));
				}
				throw new InvalidOperationException(StringUtility.FormatInvariant("Invalid distance: {0}", strT));
			}

			private RichTextFrameThickness ParseMarginOrPadding(string strValue)
			{
				// Shorthand values follow CSS order (top, right, bottom, left), mapped onto the
				// constructor's left, top, right, bottom order. "1pt 2pt" gives top and bottom 1
				// with left and right 2, and "1pt 2pt 3pt" changes the bottom to 3.
				IList<double> aValues = strValue.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(ParseDistance).ToList();
				switch (aValues.Count)
				{
				case 1: return new RichTextFrameThickness(aValues[0]);
				case 2: return new RichTextFrameThickness(aValues[1], aValues[0], aValues[1], aValues[0]);
				case 3: return new RichTextFrameThickness(aValues[1], aValues[0], aValues[1], aValues[2]);
				case 4: return new RichTextFrameThickness(aValues[3], aValues[0], aValues[1], aValues[2]);
				}

				// An empty value or more than four values throws.
				throw new InvalidOperationException(StringUtility.FormatInvariant("Invalid margin or padding: {0}", strValue));
			}

			/// <summary>
			/// Each Change helper builds a new thickness with one side replaced and the other three
			/// copied from the old one.
			/// </summary>
			private static RichTextFrameThickness ChangeLeft(RichTextFrameThickness thickness, double fLeft)
			{
				return new RichTextFrameThickness(fLeft, thickness.Top, thickness.Right, thickness.Bottom);
			}

			private static RichTextFrameThickness ChangeTop(RichTextFrameThickness thickness, double fTop)
			{
				return new RichTextFrameThickness(thickness.Left, fTop, thickness.Right, thickness.Bottom);
			}

			private static RichTextFrameThickness ChangeRight(RichTextFrameThickness thickness, double fRight)
			{
				return new RichTextFrameThickness(thickness.Left, thickness.Top, fRight, thickness.Bottom);
			}

			private static RichTextFrameThickness ChangeBottom(RichTextFrameThickness thickness, double fBottom)
			{
				return new RichTextFrameThickness(thickness.Left, thickness.Top, thickness.Right, fBottom);
			}

			private static void ReadColspanValue(string strValue, RichTextContent elem)
			{
				RichTextTableCell cell = (RichTextTableCell)elem;
				// NumberStyles.None accepts only plain digits, so "2" sets a span of 2 while " 2",
				// "+2" or "-1" throws. The cast above requires a table cell, so colspan on any
				// other element throws InvalidCastException.
				if (int.TryParse(strValue, NumberStyles.None, CultureInfo.InvariantCulture, out int iColSpan))
				{
					cell.ColumnSpan = iColSpan;
				}
				else
				{
					throw new InvalidOperationException(StringUtility.FormatInvariant("Invalid colspan {0}", strValue));
				}
			}

			private static void ReadDirValue(string strValue, RichTextContent elem)
			{
				switch (strValue.ToLowerInvariant())
				{
				case "ltr": elem.FlowDirection = RichTextFlowDirection.LeftToRight; break;
				case "rtl": elem.FlowDirection = RichTextFlowDirection.RightToLeft; break;
				// inherit sets FlowDirection to null, removing any direction set earlier on this
				// element.
				case "inherit": elem.FlowDirection = null; break;
				default:
					throw new InvalidOperationException(StringUtility.FormatInvariant("Invalid dir {0}", strValue));
				}
			}

			private void ReadTextAlignValue(string strValue, RichTextBlock block)
			{
				// align on elements that are not blocks, such as spans, arrives here as null and
				// is ignored.
				if (block == null)
					return;
				switch (strValue.ToLowerInvariant())
				{
				case "left": block.TextAlignment = RichTextAlignment.TopLeft; break;
				case "right": block.TextAlignment = RichTextAlignment.TopRight; break;
				case "center": block.TextAlignment = RichTextAlignment.Center; break;
				// justify is mapped to the same left alignment as left.
				case "justify": block.TextAlignment = RichTextAlignment.TopLeft; break;
				default:
					throw new InvalidOperationException(StringUtility.FormatInvariant("Invalid text-align {0}", strValue));
				}
			}

			private void ReadFontSizeValue(string strValue, RichTextContent elem)
			{
				// Percentages scale the default font size, so "150%" with a default of 12 gives
				// 18; other values go through ParseDistance, so "10pt" gives 10.
				if (strValue.EndsWith("%", StringComparison.Ordinal))
				{
					double fPercentage = InvariantConvert.ParseDouble(strValue.Substring(0, strValue.Length - 1));
					elem.FontSize = m_settings.DefaultFontSize * fPercentage / 100;
				}
				else
				{
					elem.FontSize = ParseDistance(strValue);
				}
			}

			private static void ReadFontStyleValue(string strValue, RichTextContent elem)
			{
				switch (strValue.ToLowerInvariant())
				{
				case "italic": elem.FontItalic = true; break;
				case "normal": elem.FontItalic = false; break;
				case "oblique": break; // ignored
				default:
					throw new InvalidOperationException(StringUtility.FormatInvariant("Invalid font-style {0}", strValue));
				}
			}

			private static void ReadFontWeightValue(string strValue, RichTextContent elem)
			{
				switch (strValue.ToLowerInvariant())
				{
				case "bold": elem.FontBold = true; break;
				case "normal": elem.FontBold = false; break;
				default:
					throw new InvalidOperationException(StringUtility.FormatInvariant("Invalid font-weight {0}", strValue));
				}
			}

			private static void ReadTextTransformValue(string strValue, RichTextContent elem)
			{
				// capitalize is the only accepted value; anything else, such as uppercase or none,
				// throws.
				if (strValue.ToLowerInvariant() == "capitalize")
				{
					elem.FontCapitals = RichTextFontCapitals.Capitalize;
				}
				else
				{
					throw new InvalidOperationException(StringUtility.FormatInvariant("Invalid text-transform {0}", strValue));
				}
			}

			private static void ReadFontVariantValue(string strValue, RichTextContent elem)
			{
				switch (strValue.ToLowerInvariant())
				{
				case "small-caps": elem.FontCapitals = RichTextFontCapitals.SmallCaps; break;
				case "normal": elem.FontCapitals = RichTextFontCapitals.Normal; break;
				default:
					throw new InvalidOperationException(StringUtility.FormatInvariant("Invalid font-variant {0}", strValue));
				}
			}

			private bool IsBlockElement()
			{
				// MoveToContent skips whitespace, comments and processing instructions, so the
				// reader is left on the next content node even when the answer is false.
				m_reader.MoveToContent();
				// Non-element nodes give an empty name, which never counts as a block.
				string strName = m_reader.NodeType == XmlNodeType.Element ? m_reader.LocalName.ToLowerInvariant() : "";
				return strName.Length != 0 && s_setBlockElements.Contains(strName);
			}

			private const bool c_bAutoJustifyLeftAlignment = true;
			private const bool c_bAutoJustifyRightAlignment = false;
			private const double c_fCmPerInch = 2.54;
			private const double c_fPointsPerInch = 72;
			private const double c_fPointsPerPica = 12;
			private const double c_fPixelsPerInch = 90;
			private const string m_strLdlsNamespace = "http://www.sytato.com/xmlns/rich-text";
			private const string m_strSytatoDlsScheme = "sytatodls:";

			private static readonly Regex s_reBaggagePath = new Regex("^lbxres:(?'ResourceId'[^/]+)/(?'Path'.+)$");
			/// <summary>
			/// Tags treated as blocks: they pick the block path at the top level, end a
			/// StopOnBlockContent run, and become paragraphs when no specific case matches them.
			/// </summary>
			private static readonly HashSet<string> s_setBlockElements = new HashSet<string>
			{
				"p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "ol", "ul", "dl", "pre", "hr",
				"blockquote", "address", "fieldset", "table"
			};

			/// <summary>
			/// RequireBlockContent rejects non-block elements and skips loose text;
			/// AllowInlineContent wraps runs of inline content in paragraphs.
			/// </summary>
			private enum GetNodesFromBlocksBehavior
			{
				RequireBlockContent,
				AllowInlineContent
			}

			/// <summary>
			/// FlattenBlockContent reads block tags as inline spans; StopOnBlockContent returns at
			/// the first block tag without consuming it.
			/// </summary>
			private enum GetNodesFromInlinesBehavior
			{
				FlattenBlockContent,
				StopOnBlockContent
			}

			/// <summary>
			/// The one cursor shared by every reading method; keeping its position consistent
			/// between calls is the main rule the code depends on.
			/// </summary>
			private readonly XmlReader m_reader;
			private readonly Ldls3XhtmlToRichTextSettings m_settings;
		}
	}
}
