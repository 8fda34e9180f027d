/*
 * Turns an HTML fragment into a flat sequence of rich text elements, where each container is
 * emitted as an opening element, then its children, then a RichTextEndElement. The public Convert
 * strips characters that break Tidy and runs Tidy to repair the markup into XHTML body content. It
 * then parses the result with HtmlAgilityPack, hands the tree to the private converter, runs the
 * output through a validating filter and materializes it. The converter walks the tree in two
 * modes: block processing maps paragraphs, sections, tables and lists, and inline processing maps
 * spans, links, references, fields and text runs. Inline content found where blocks are expected
 * is gathered into an implicit paragraph, held in converter state and closed by the next block or
 * by the end of conversion.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility.Logging;
using HtmlAgilityPack;
using Sytato.Utility;
using Sytato.Utility.Invariant;
using Mark.Tidy;
using Sytato.DigitalLibrary.Uris;
using Sytato.RichText.Conversions;
using System.Drawing;

namespace Sytato.DigitalLibrary.Utility
{
	/// <summary>
	/// A class for converting html fragments to rich text
	/// </summary>
	public static class HtmlToRichText
	{
		#region Public Methods

		/// <summary>
		/// Converts an html fragment to rich text
		/// </summary>
		/// <param name="strHtml">The html fragment to convert</param>
		/// <returns>The rich text</returns>
		public static ReadOnlyCollection<RichTextElement> Convert( string strHtml )
		{
			// Passes null settings, so no block or inline callbacks are applied.
			return Convert( strHtml, null );
		}

		/// <summary>
		/// Converts an html fragment to rich text
		/// </summary>
		/// <param name="strHtml">The html fragment to convert</param>
		/// <param name="settings">The context record controlling the conversion</param>
		/// <returns>The rich text</returns>
		public static ReadOnlyCollection<RichTextElement> Convert( string strHtml, HtmlToRichTextSettings settings )
		{
			// Only null is rejected; an empty string goes on to Tidy like any other fragment.
			if ( strHtml == null )
			{
				throw new ArgumentNullException( "strHtml" );
			}

			// PlaneFourteen's are not usable in rich text
			strHtml = Plane14TextToPlainText.Convert( strHtml );
			// These are not usable, and will crash the tidy conversion
			strHtml = Regex.Replace( strHtml, "[\u200B\uFEFF]", "" );

			// Tidy repairs the markup with warnings and console output suppressed. It writes XHTML
			// with no line wrapping, produces output even when errors remain, and saves only the
			// body's contents, so the parsed document below starts with the fragment's own
			// top-level nodes.
			using ( Document document = new Document( strHtml ) )
			{
				document.ShowWarnings = false;
				document.Quiet = true;
				document.OutputXhtml = true;
				document.WrapAt = 0;
				document.ForceOutput = true;
				document.OutputBodyOnly = AutoBool.Yes;
				document.CleanAndRepair();
				// Trimming keeps surrounding whitespace from becoming leading or trailing
				// top-level text nodes.
				strHtml = document.Save().Trim();
			}

			HtmlDocument hdDocument = new HtmlDocument();
			hdDocument.LoadHtml( strHtml );
			// A fresh converter is built for each call because it holds per-conversion state such
			// as the open wrapper paragraph.
			HtmlToRichTextConverter converter = new HtmlToRichTextConverter( hdDocument, settings );
			RichTextFilter validator = new RichTextValidatingFilter();
			// ToList drives the converter's lazy sequence to completion, in order, inside this
			// call, after each element has passed through the validating filter.
			return validator.Execute( converter.Convert() ).ToList().AsReadOnly();
		}
		#endregion

		#region Variables

		/// <summary>
		/// Shared by the hyperlink error in ReadInline and by the converter's warning and info
		/// messages.
		/// </summary>
		private static readonly Logger Log = LogManager.GetLogger( "HtmlToRichText" );

		#endregion

		#region HtmlToRichTextConverter class

		/// <summary>
		/// Holds the state for one conversion. Its methods are iterators that change
		/// m_paragraphWrapper and m_fnUpdateChildProperties as elements are produced, so the order
		/// of enumeration decides which paragraph a run lands in and which indent a paragraph
		/// receives.
		/// </summary>
		private sealed class HtmlToRichTextConverter
		{
			#region Public methods
			public HtmlToRichTextConverter( HtmlDocument document, HtmlToRichTextSettings settings )
			{
				m_document = document;
				m_settings = settings;
				m_bLoggedHtml = true;
			}

			public IEnumerable<RichTextElement> Convert()
			{
				// Each top-level node is handled on its own. Nodes accepted by IsBlockElement go
				// through block processing. Anything else is converted as inlines and, when that
				// yields anything, wrapped in a paragraph of its own, so a top-level text node
				// followed by a top-level <b> gives two separate paragraphs.
				foreach ( HtmlNode node in m_document.DocumentNode.ChildNodes )
				{
					if ( IsBlockElement( node ) )
					{
						foreach ( RichTextElement element in
							GetNodesFromBlocks( node, GetNodesFromBlocksBehavior.RequireBlockContent ) )
						{
							yield return element;
						}
					}
					else
					{
						List<RichTextElement> listElements = GetNodesFromInlines( node,
							GetNodesFromInlinesBehavior.FlattenBlockContent ).ToList();
						if ( listElements.Count > 0 )
						{
							yield return new RichTextParagraph();
							foreach ( RichTextElement element in listElements )
							{
								yield return element;
							}
							yield return new RichTextEndElement();
						}
					}
				}

				// Block processing can leave an implicit paragraph open after the last node. A
				// top-level h1, for example, passes IsBlockElement but is handled as inline
				// content by DoGetNodesFromBlocks. The paragraph is closed here so it gets its end
				// element.
				if ( ClearWrapperParagraph() )
				{
					yield return new RichTextEndElement();
				}
			}
			#endregion /Public methods


			#region Private methods
			/// <summary>
			/// Collects the block output for every node eagerly, so all state changes for this
			/// range of children happen before the caller hands on the first of them.
			/// </summary>
			private ReadOnlyCollection<RichTextElement> GetNodesFromBlocks( HtmlNodeCollection nodes, GetNodesFromBlocksBehavior behavior )
			{
				List<RichTextElement> listElements = new List<RichTextElement>();
				foreach ( HtmlNode node in nodes )
				{
					listElements.AddRange( GetNodesFromBlocks( node, behavior ) );
				}
				return listElements.AsReadOnly();
			}

			/// <summary>
			/// A BlockCallback receives the node and the not-yet-enumerated default output, and its
			/// return value is used instead. The state changes inside that output only happen if,
			/// and as often as, the callback enumerates it.
			/// </summary>
			private IEnumerable<RichTextElement> GetNodesFromBlocks( HtmlNode node, GetNodesFromBlocksBehavior behavior )
			{
				return
					m_settings != null && m_settings.BlockCallback != null ?
						m_settings.BlockCallback( node, DoGetNodesFromBlocks( node, behavior ) ) :
						DoGetNodesFromBlocks( node, behavior );
			}

			/// <summary>
			/// Converts one node in a block context; the behavior value decides what a child
			/// position accepts, as traced in the cases below.
			/// </summary>
			private IEnumerable<RichTextElement> DoGetNodesFromBlocks( HtmlNode node, GetNodesFromBlocksBehavior behavior )
			{
				if ( node.NodeType == HtmlNodeType.Element )
				{
					bool bEndRequiresCheck = false;
					if ( behavior == GetNodesFromBlocksBehavior.ExpectListItem )
					{
						// This is a list item, but has wrongly been put in a ExpectListItem context
						// due to lack of tidyness in the html.  We create a fake list item, and run the
						// list element processing on it instead.
						RichTextListItem item = new RichTextListItem();
						// Formatting is only read from a real li; any other element gets a bare
						// list item. For a li, ReadFormatting may instead tag the item as
						// Tidy-generated so the ol/ul case can merge it away.
						if ( node.Name == "li" )
						{
							ReadFormatting( node, item );
						}
						yield return item;

						// The item is closed after the switch, together with any wrapper paragraph
						// opened inside it.
						bEndRequiresCheck = true;
					}

					switch ( node.Name )
					{
						case "p":
						case "dt":
							// A paragraph cannot sit inside the implicit wrapper paragraph, so any
							// open one is closed first; the same step precedes every block that
							// opens its own container.
							if ( ClearWrapperParagraph() )
							{
								yield return new RichTextEndElement();
							}

							RichTextParagraph para = new RichTextParagraph();
							ReadFormatting( node, para );
							// Inside a section whose style set text-indent, the section's action
							// gives this paragraph that indent.
							if ( m_fnUpdateChildProperties != null )
							{
								m_fnUpdateChildProperties( para );
							}
							yield return para;
							// Children are always converted as inlines, so a block element nested
							// here normally becomes a span inside this paragraph.
							foreach ( RichTextElement child in GetNodesFromInlines( node.ChildNodes, GetNodesFromInlinesBehavior.FlattenBlockContent ) )
							{
								yield return child;
							}
							yield return new RichTextEndElement();
							break;

						case "blockquote":
						case "div":
						case "dd":
							if ( ClearWrapperParagraph() )
							{
								yield return new RichTextEndElement();
							}

							RichTextSection section = new RichTextSection();
							Action<RichTextElement> fnUpdateChildProperties;
							// ReadFormatting returns an action only when the style has text-indent
							// and the element is not a paragraph. The action is installed for the
							// children and the previous one restored afterwards, so nested
							// sections apply their own indent and an outer indent resumes once the
							// inner section ends. A section without text-indent keeps the outer
							// action in force.
							ReadFormatting( node, section, out fnUpdateChildProperties );

							Action<RichTextElement> fnOldUpdateChildProperties = m_fnUpdateChildProperties;
							if ( fnUpdateChildProperties != null )
							{
								m_fnUpdateChildProperties = fnUpdateChildProperties;
							}
							yield return section;

							foreach ( RichTextElement child in GetNodesFromBlocks( node.ChildNodes, GetNodesFromBlocksBehavior.AllowInlineContent ) )
							{
								yield return child;
							}

							// Inline children leave the wrapper paragraph open; it has to close
							// inside the section, before the section's own end.
							if ( ClearWrapperParagraph() )
							{
								yield return new RichTextEndElement();
							}

							m_fnUpdateChildProperties = fnOldUpdateChildProperties;
							yield return new RichTextEndElement();
							break;

						case "tr":
							RichTextTableRow row = new RichTextTableRow();
							ReadFormatting( node, row );
							yield return row;

							foreach ( RichTextElement child in GetNodesFromBlocks( node.ChildNodes, GetNodesFromBlocksBehavior.AllowInlineContent ) )
							{
								yield return child;
							}
							yield return new RichTextEndElement();
							break;

						case "td":
						case "th":
							RichTextTableCell cell = new RichTextTableCell();
							ReadFormatting( node, cell );
							yield return cell;

							foreach ( RichTextElement child in GetNodesFromBlocks( node.ChildNodes, GetNodesFromBlocksBehavior.AllowInlineContent ) )
							{
								yield return child;
							}

							// A cell's inline content sits in a wrapper paragraph, which is closed
							// before the cell's end so the next cell starts a fresh one.
							if ( ClearWrapperParagraph() )
							{
								yield return new RichTextEndElement();
							}
							yield return new RichTextEndElement();
							break;

						case "table":
							if ( ClearWrapperParagraph() )
							{
								yield return new RichTextEndElement();
							}

							RichTextTable table = new RichTextTable();
							ReadFormatting( node, table );
							yield return table;

							foreach ( RichTextElement child in GetNodesFromBlocks( node.ChildNodes, GetNodesFromBlocksBehavior.AllowInlineContent ) )
							{
								yield return child;
							}
							yield return new RichTextEndElement();

							break;

						// tbody emits no element of its own; its rows become direct children of
						// the enclosing table.
						case "tbody":
							foreach ( RichTextElement child in GetNodesFromBlocks( node.ChildNodes, GetNodesFromBlocksBehavior.AllowInlineContent ) )
							{
								yield return child;
							}

							break;

						case "ol":
						case "ul":
							if ( ClearWrapperParagraph() )
							{
								yield return new RichTextEndElement();
							}

							RichTextList list = new RichTextList();
							list.Kind = node.Name == "ol" ? RichTextListKind.Ordered : RichTextListKind.Unordered;
							ReadFormatting( node, list );
							yield return list;

							// Children are gathered into a list so that Tidy-generated items can
							// be removed. Each child element produces an item, its content and an
							// item end. When item i is tagged, removing it and the element just
							// before it, the previous item's end, merges its content into the
							// previous item, and its own end then closes that item. For example
							// [item1, run A, End, item2(tagged), run B, End] becomes [item1, run
							// A, run B, End].
							List<RichTextElement> listElements = new List<RichTextElement>(
								GetNodesFromBlocks( node.ChildNodes, GetNodesFromBlocksBehavior.ExpectListItem ) );
							for ( int i = 1; i < listElements.Count; ++i )
							{
								RichTextTaggedElement taggedElem = listElements[i] as RichTextTaggedElement;
								if ( taggedElem != null && taggedElem.Tag == c_strTidyGeneratedListItemTag )
								{
									listElements.RemoveAt( i );
									listElements.RemoveAt( i - 1 );
									// Stepping back two makes the loop's increment land on the
									// element that now follows the removed pair.
									i -= 2;
								}
							}
							foreach ( RichTextElement child in listElements )
							{
								yield return child;
							}
							yield return new RichTextEndElement();
							break;

						case "dl":
							if ( ClearWrapperParagraph() )
							{
								yield return new RichTextEndElement();
							}

							RichTextSection dl = new RichTextSection();
							ReadFormatting( node, dl );
							yield return dl;

							// Definition list children are read as blocks only: dt becomes a
							// paragraph and dd a section, while stray text nodes are dropped.
							foreach ( RichTextElement child in GetNodesFromBlocks( node.ChildNodes, GetNodesFromBlocksBehavior.RequireBlockContent ) )
							{
								yield return child;
							}
							yield return new RichTextEndElement();
							break;

						case "li":
							// In a list, the enclosing list item was already emitted above, so
							// only the content is produced here. Outside a list the warning is
							// logged, and the content is still converted as blocks that allow
							// inline content.
							if ( behavior != GetNodesFromBlocksBehavior.ExpectListItem )
							{
								LogHtmlWarning( "Encountered <li> in an unexpected context; omitting." );
							}

							foreach ( RichTextElement child in GetNodesFromBlocks( node.ChildNodes, GetNodesFromBlocksBehavior.AllowInlineContent ) )
							{
								yield return child;
							}
							break;

						// Scripts are dropped together with their content.
						case "script":
							break;

						default:
							// Any other element, including headings and pre, is treated as inline
							// content. It joins the open wrapper paragraph or opens one, and the
							// warning marks it when the context did not allow inline content.
							if ( behavior != GetNodesFromBlocksBehavior.AllowInlineContent )
							{
								LogHtmlWarning( "Unexpected inline content in a block context." );
							}

							if ( m_paragraphWrapper == null )
							{
								m_paragraphWrapper = new RichTextParagraph();
								if ( m_fnUpdateChildProperties != null )
								{
									m_fnUpdateChildProperties( m_paragraphWrapper );
								}
								yield return m_paragraphWrapper;
							}

							foreach ( RichTextElement child in GetNodesFromInlines( node, GetNodesFromInlinesBehavior.FlattenBlockContent ) )
							{
								yield return child;
							}
							break;
					}

					if ( bEndRequiresCheck )
					{
						if ( ClearWrapperParagraph() )
						{
							yield return new RichTextEndElement();
						}
						yield return new RichTextEndElement();
					}
				}
				else if ( behavior == GetNodesFromBlocksBehavior.AllowInlineContent &&
					node.NodeType == HtmlNodeType.Text )
				{
					// Text is taken only where inline content is allowed; text under
					// RequireBlockContent or ExpectListItem reaches the last branch and is
					// dropped.
					RichTextRun run = GenerateRunForTextNode( (HtmlTextNode) node );
					if ( run != null )
					{
						if ( m_paragraphWrapper == null )
						{
							m_paragraphWrapper = new RichTextParagraph();
							if ( m_fnUpdateChildProperties != null )
							{
								m_fnUpdateChildProperties( m_paragraphWrapper );
							}
							yield return m_paragraphWrapper;
						}

						yield return run;
					}
				}
				else
				{
					// Comments and other non-element nodes, and text in the other contexts, are
					// dropped; the assertion only checks that they have no children.
					Verify.IsTrue( !node.HasChildNodes );
				}
			}

			/// <summary>
			/// Reports whether a wrapper paragraph was open and forgets it. A true result obliges
			/// the caller to emit the RichTextEndElement that closes it, since the paragraph itself
			/// was already yielded.
			/// </summary>
			private bool ClearWrapperParagraph()
			{
				bool bPreviousValue = m_paragraphWrapper != null;
				m_paragraphWrapper = null;
				return bPreviousValue;
			}

			private static RichTextRun GenerateRunForTextNode( HtmlTextNode node )
			{
				string strText = node.Text;
				// Text made only of one or more CRLF pairs is treated as layout whitespace and
				// produces no run.
				if ( Regex.IsMatch( strText, "^(\r\n)+$" ) )
				{
					return null;
				}
				// A literal </form> appearing as text is dropped as well.
				if ( strText == "</form>" )
				{
					return null;
				}

				// One CRLF is trimmed from each end, then entities are decoded, so "\r\nA &amp;
				// B\r\n" becomes "A & B". Other whitespace is kept as it is.
				if ( strText.StartsWith( "\r\n" ) )
				{
					strText = strText.Remove( 0, 2 );
				}
				if ( strText.EndsWith( "\r\n" ) )
				{
					strText = strText.Remove( strText.Length - 2 );
				}

				RichTextRun run = new RichTextRun();
				run.Text = HtmlEntity.DeEntitize( strText );
				return run;
			}

			/// <summary>
			/// Collects the inline output eagerly, in the same way as the block collection
			/// overload.
			/// </summary>
			private ReadOnlyCollection<RichTextElement> GetNodesFromInlines( HtmlNodeCollection nodes, GetNodesFromInlinesBehavior behavior )
			{
				List<RichTextElement> listElements = new List<RichTextElement>();
				foreach ( HtmlNode node in nodes )
				{
					listElements.AddRange( GetNodesFromInlines( node, behavior ) );
				}
				return listElements.AsReadOnly();
			}

			/// <summary>
			/// An InlineCallback, when set, receives the node and the lazy default output and
			/// decides what is used, as with BlockCallback.
			/// </summary>
			private IEnumerable<RichTextElement> GetNodesFromInlines( HtmlNode node, GetNodesFromInlinesBehavior behavior )
			{
				IEnumerable<RichTextElement> enumElems = DoGetNodesFromInlines( node, behavior );
				return m_settings != null && m_settings.InlineCallback != null ?
					m_settings.InlineCallback( node, enumElems ) : enumElems;
			}

			/// <summary>
			/// Elements become an opening element from ReadInline, their converted children, and an
			/// end element; text nodes become at most one run.
			/// </summary>
			private IEnumerable<RichTextElement> DoGetNodesFromInlines( HtmlNode node, GetNodesFromInlinesBehavior behavior )
			{
				if ( node.NodeType == HtmlNodeType.Element )
				{
					RichTextElement elem = ReadInline( node );
					yield return elem;

					foreach ( RichTextElement child in GetNodesFromInlines( node.ChildNodes, GetNodesFromInlinesBehavior.StopOnBlockContent ) )
					{
						yield return child;
					}

					yield return new RichTextEndElement();
				}
				else if ( node.NodeType == HtmlNodeType.Text )
				{
					RichTextRun run = GenerateRunForTextNode( (HtmlTextNode) node );
					if ( run != null )
					{
						yield return run;
					}
				}
				else
				{
					Verify.IsTrue( !node.HasChildNodes );
				}
			}

			/// <summary>
			/// Picks one element by precedence: a field attribute, then a reference (xref, or an
			/// href that resolves to a SytatoDlsUri reference), then any other href as a hyperlink,
			/// then br, then a formatted span. Only the last case reads formatting; every fallback
			/// in the earlier cases returns a plain span.
			/// </summary>
			private RichTextElement ReadInline( HtmlNode node )
			{
				Verify.IsTrue( node.NodeType == HtmlNodeType.Element );
				string strFields = node.GetAttributeValue( "field", null );
				if ( strFields != null )
				{
					// Field names are separated by spaces, and empty entries from repeated spaces
					// are dropped, so "a  b" gives [a, b].
					return new RichTextField
					{
						Fields = ( Array.AsReadOnly( strFields.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries ) ) )
					};
				}

				// Tests for presence of data that imply that this is a reference
				string strReference = node.GetAttributeValue( "xref", null );
				if ( strReference == null )
				{
					string href = node.GetAttributeValue( "href", null );
					if ( href != null )
					{
						// Only an href that parses as a SytatoDlsUri with a reference counts as
						// a reference. Any other href is handled as a plain hyperlink further
						// down.
						SytatoDlsUri uri = SytatoDlsUri.Parse( href );
						if ( uri is SytatoDlsUri )
						{
							DataTypeReference dtrefRichText = uri.Reference;
							if ( dtrefRichText != null )
							{
								// The reference is serialized to a string so it takes the same
								// path as an xref attribute.
								strReference = dtrefRichText.SaveToString();
							}
						}
					}
				}

				if ( strReference != null )
				{
					string[] astrReferenceFields = null;
					// xfields is only applied when the reference turns out to be a plain data type
					// reference; the popup and link forms ignore it.
					string strIdentifiedFields = node.GetAttributeValue( "xfields", null );
					if ( strIdentifiedFields != null )
					{
						astrReferenceFields = strIdentifiedFields.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );
					}

					// The text after a popup. or link. prefix is read as parameters: pos, res and,
					// for link only, a ref loaded as a data type reference. A FormatException
					// while loading leaves that reference null.
					if ( strReference.StartsWith( "popup.", StringComparison.Ordinal ) ||
						strReference.StartsWith( "link.", StringComparison.Ordinal ) )
					{
						bool bIsPopup = strReference.StartsWith( "popup.", StringComparison.Ordinal );
						int nOffset = bIsPopup ? "popup.".Length : "link.".Length;

						ParametersDictionary dictParameters = new ParametersDictionary( strReference.Substring( nOffset ) );
						string strPosition;
						dictParameters.TryGetValue( "pos", out strPosition );
						string strResource;
						dictParameters.TryGetValue( "res", out strResource );
						DataTypeReference dtRef = null;
						if ( !bIsPopup )
						{
							try
							{
								string strFootnoteRef;
								dictParameters.TryGetValue( "ref", out strFootnoteRef );
								if ( !string.IsNullOrEmpty( strFootnoteRef ) )
								{
									dtRef = DataTypeManager.Instance.LoadReference( strFootnoteRef );
								}
							}
							catch ( FormatException )
							{
							}
						}

						// Without res no resource link is made. With res, a loaded ref takes
						// priority over pos; with pos, a popup becomes a popup link and a link
						// becomes a positioned resource link. Anything else becomes a plain span.
						if ( !String.IsNullOrEmpty( strResource ) )
						{
							if ( dtRef != null )
							{
								return new RichTextResourceLink
								{
									ResourceId = strResource,
									Reference = dtRef
								};
							}
							if ( !string.IsNullOrEmpty( strPosition ) )
							{
								if ( bIsPopup )
								{
									return new RichTextResourcePopupLink
									{
										ResourceId = strResource,
										Position = strPosition
									};
								}
								return new RichTextResourceLink
								{
									ResourceId = strResource,
									Position = strPosition
								};
							}
						}

						return new RichTextSpan();
					}

					// llsmacro. references are replaced by a plain span.
					if ( strReference.StartsWith( "llsmacro.", StringComparison.Ordinal ) )
					{
						return new RichTextSpan();
					}

					// Any other reference string is loaded directly; a FormatException leaves it
					// null, which yields a plain span.
					DataTypeReference reference = null;
					try
					{
						reference = DataTypeManager.Instance.LoadReference( strReference );
					}
					catch ( FormatException )
					{
					}

					if ( reference != null )
					{
						RichTextReference refElement = new RichTextReference();
						refElement.Reference = reference;
						refElement.IsLink = true;

						if ( astrReferenceFields != null )
						{
							refElement.ReferenceFields = ( Array.AsReadOnly( astrReferenceFields ) );
						}
						return refElement;
					}

					return new RichTextSpan();
				}

				// Test for presence of data that implies this is a hyperlink
				string strHref = node.GetAttributeValue( "href", null );
				// Any other href must be an absolute URI that RichTextUtility.IsValidRichTextUri
				// accepts. Relative or rejected links are logged as errors and become a plain
				// span, which keeps the text but loses the link.
				if ( strHref != null )
				{
					strHref = strHref.Trim();
					Uri uriValidation;
					if ( !Uri.TryCreate( strHref, UriKind.Absolute, out uriValidation ) || !RichTextUtility.IsValidRichTextUri( uriValidation ) )
					{
						Log.Error( "Uri is not valid: " + strHref );
						return new RichTextSpan();
					}

					RichTextUriLink linkElement = new RichTextUriLink();
					linkElement.Uri = new Uri( strHref );
					return linkElement;
				}

				// Ignore <p>, <blockquote>, <div>, and <dd> blocks as inlines and treat them as spans
				// instead.  This is because they may have CSS styling applied over Word's ugly tag-based
				// text formatting.
				if ( node.Name == "br" )
				{
					// br becomes a newline run instead of a span.
					RichTextRun run = new RichTextRun();
					run.Text = "\n";
					return run;
				}

				// All remaining elements, such as b, i, u, sup, sub and stray block elements,
				// become spans whose formatting comes from ReadFormatting.
				RichTextSpan span = new RichTextSpan();
				ReadFormatting( node, span );
				return span;
			}

			/// <summary>
			/// Used where text-indent does not need to reach child paragraphs; any action the full
			/// overload produces is discarded.
			/// </summary>
			private void ReadFormatting( HtmlNode node, RichTextContent elem )
			{
				Action<RichTextElement> fnDummy;
				ReadFormatting( node, elem, out fnDummy );
			}

			private void ReadFormatting( HtmlNode node, RichTextContent elem, out Action<RichTextElement> fnUpdateChildProperties )
			{
				fnUpdateChildProperties = null;

				// Only an exact match counts: a single attribute, style, with precisely this
				// value. Such an item is tagged for the merge in the ol/ul case and no other
				// formatting is read.
				if ( node.Name == "li" &&
					node.Attributes.Count == 1 &&
					node.Attributes["style"] != null &&
					node.Attributes["style"].Value == "list-style: none; display: inline" )
				{
					((RichTextTaggedElement) elem).Tag = c_strTidyGeneratedListItemTag;
					// Tidy somehow failed to get the list element around this list item (works in designer
					// but not in preview builds).   We mark it as needing removal later.
					return;
				}

				// Tag names set font flags first; the attributes and inline style read afterwards
				// can add to them.
				switch ( node.Name )
				{
					case "strong":
					case "b":
						elem.FontBold = true;
						break;

					case "em":
					case "i":
						elem.FontItalic = true;
						break;

					case "u":
						elem.HasUnderline = true;
						break;

					case "sup":
						elem.FontVariant = RichTextFontVariant.Superscript;
						break;

					case "sub":
						elem.FontVariant = RichTextFontVariant.Subscript;
						break;
				}

				foreach ( HtmlAttribute attr in node.Attributes )
				{
					switch ( attr.Name )
					{
						case "align":
							// align only applies to blocks; on other elements ReadTextAlignValue
							// logs at info level and changes nothing.
							ReadTextAlignValue( attr.Value, elem as RichTextBlock );
							break;

						case "style":
							// Only the style attribute can produce a child-property action.
							ReadStyleValue( attr.Value, elem, out fnUpdateChildProperties );
							break;

						case "lang":
							elem.Language = LanguageName.TryCreate( attr.Value );
							break;

						case "dir":
							ReadDirValue( attr.Value, elem );
							break;

						case "colspan":
							ReadColspanValue( attr.Value, elem as RichTextTableCell );
							break;

							// We always drop these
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
						case "lbxrt:exec":
						case "lbxrt:xref":
						case "lbxrt:rich-text":
						case "lbxrt:mark":
						case "lbxrt:field":
						case "border":
						case "class":
						case "face":
						case "size":
						case "valign":
						case "width":
							break;

						default:
							// An attribute without a case here is ignored apart from this warning,
							// so supporting or silencing a new one needs its own case.
							LogHtmlWarning( "Unhandled attribute {0} (value: {1})", attr.Name, attr.Value );
							break;
					}
				}
			}

			/// <summary>
			/// Reads a CSS declaration list. Declarations are split on semicolons and those without
			/// a colon are skipped. Name and value are trimmed and lower-cased before matching, so
			/// "Color: #FF0000" is read as color = #ff0000 and font-family names arrive
			/// lower-cased. Later declarations override earlier ones for the same property.
			/// </summary>
			private void ReadStyleValue( string strStyle, RichTextContent elem, out Action<RichTextElement> fnUpdateChildProperties )
			{
				fnUpdateChildProperties = null;

				// Box properties need a bordered block, alignment a block and a direct text-indent
				// a paragraph; on other element types these declarations are skipped without a
				// warning.
				RichTextBlock block = elem as RichTextBlock;
				RichTextBorderedBlock bord = elem as RichTextBorderedBlock;
				RichTextParagraph para = elem as RichTextParagraph;

				foreach ( string strStylePair in strStyle.Split( new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries ) )
				{
					string strStylePairTrimmed = strStylePair.Trim();
					if ( strStylePairTrimmed.Length == 0 )
					{
						continue;
					}

					int nColon = strStylePairTrimmed.IndexOf( ':' );
					if ( nColon < 0 )
					{
						continue;
					}

					string strName = strStylePairTrimmed.Substring( 0, nColon ).Trim().ToLowerInvariant();
					string strValue = strStylePairTrimmed.Substring( nColon + 1 ).Trim().ToLowerInvariant();
					switch ( strName )
					{
						case "color":
							elem.FontColor = ParseColor( strValue );
							break;

						case "background":
						case "background-color":
							elem.BackgroundColor = ParseColor( strValue );
							break;

						case "direction":
							ReadDirValue( strValue, elem );
							break;

						case "font-family":
							elem.FontFamily = strValue;
							break;

						case "text-align":
							if ( block != null )
							{
								ReadTextAlignValue( strValue, block );
							}
							break;

						case "margin":
							if ( bord != null )
							{
								bord.Margin = ParseMarginOrPadding( strValue );
							}
							break;

						case "margin-left":
							if ( bord != null )
							{
								// Side-specific values replace one side of the current thickness,
								// starting from empty. So "margin: 1pt 2pt 3pt 4pt; margin-left:
								// 5pt" gives left 5, top 1, right 2 and bottom 3; the same pattern
								// holds for padding and borders.
								bord.Margin = ChangeLeft( bord.Margin ?? RichTextFrameThickness.Empty, ParseDistance( strValue ) );
							}
							break;

						case "margin-top":
							if ( bord != null )
							{
								bord.Margin = ChangeTop( bord.Margin ?? RichTextFrameThickness.Empty, ParseDistance( strValue )  );
							}
							break;

						case "margin-right":
							if ( bord != null )
							{
								bord.Margin = ChangeRight( bord.Margin ?? RichTextFrameThickness.Empty, ParseDistance( strValue )  );
							}
							break;

						case "margin-bottom":
							if ( bord != null )
							{
								bord.Margin = ChangeBottom( bord.Margin ?? RichTextFrameThickness.Empty, ParseDistance( strValue ) );
							}
							break;

						case "padding":
							if ( bord != null )
							{
								bord.Padding = ParseMarginOrPadding( strValue );
							}
							break;

						case "padding-left":
							if ( bord != null )
							{
								bord.Padding = ChangeLeft( bord.Padding ?? RichTextFrameThickness.Empty, ParseDistance( strValue )  );
							}
							break;

						case "padding-top":
							if ( bord != null )
							{
								bord.Padding = ChangeTop( bord.Padding ?? RichTextFrameThickness.Empty, ParseDistance( strValue )  );
							}
							break;

						case "padding-right":
							if ( bord != null )
							{
								bord.Padding = ChangeRight( bord.Padding ?? RichTextFrameThickness.Empty, ParseDistance( strValue )  );
							}
							break;

						case "padding-bottom":
							if ( bord != null )
							{
								bord.Padding = ChangeBottom( bord.Padding ?? RichTextFrameThickness.Empty, ParseDistance( strValue )  );
							}
							break;

						case "border":
							if ( bord != null )
							{
								// Only the first piece ending in pt is used, so "1pt solid black"
								// gives 1, and a border given in px or by keyword gives 0.
								bord.BorderThickness = new RichTextFrameThickness( ParseBorderThickness( strValue ) );
							}
							break;

						case "border-left":
							if ( bord != null )
							{
								bord.BorderThickness = ChangeLeft( bord.BorderThickness ?? RichTextFrameThickness.Empty, ParseBorderThickness( strValue ) );
							}
							break;

						case "border-top":
							if ( bord != null )
							{
								bord.BorderThickness = ChangeTop( bord.BorderThickness ?? RichTextFrameThickness.Empty, ParseBorderThickness( strValue ) );
							}
							break;

						case "border-right":
							if ( bord != null )
							{
								bord.BorderThickness = ChangeRight( bord.BorderThickness ?? RichTextFrameThickness.Empty, ParseBorderThickness(  strValue ) );
							}
							break;

						case "border-bottom":
							if ( bord != null )
							{
								bord.BorderThickness = ChangeBottom( bord.BorderThickness ?? RichTextFrameThickness.Empty, ParseBorderThickness(  strValue ) );
							}
							break;

						case "text-indent":
							if ( para != null )
							{
								// On a paragraph the indent is set directly. On any other bordered
								// block it becomes an action that DoGetNodesFromBlocks applies to
								// each paragraph opened inside a div, blockquote or dd section.
								// The action captures this declaration's value and parses it again
								// on every call.
								para.TextIndent = ParseDistance( strValue );
							}
							else if ( bord != null )
							{
								fnUpdateChildProperties = delegate( RichTextElement x )
								{
									RichTextParagraph childpara = x as RichTextParagraph;
									if ( childpara != null )
									{
										childpara.TextIndent =
											ParseDistance( strValue );
									}
								};
							}
							break;

						case "line-height":
							// Ignore dynamic line height for now
							break;

						case "font-size":
							ReadFontSizeValue( strValue, elem );
							break;

						case "font-variant":
							ReadFontVariantValue( strValue, elem );
							break;

						case "text-transform":
							ReadTextTransformValue( strValue, elem );
							break;

						case "border-collapse":
						case "width":
						case "vertical-align":
						case "white-space":
						case "text-decoration":
							// Ignored for now
							break;

						default:
							// Declarations with the mso- prefix are ignored without a warning; any
							// other unknown name logs one.
							if ( !strName.StartsWith( "mso-", StringComparison.OrdinalIgnoreCase ) )
							{
								LogHtmlWarning( "Unhandled style name {0} (value: {1})", strName, strValue );
							}
							break;
					}
				}
			}

			/// <summary>
			/// Returns null for any value it cannot read, so an unreadable color leaves the
			/// property unset rather than failing.
			/// </summary>
			private static Color32? ParseColor( string strValue )
			{
				// Hack: Chrome, specifically, appends "!important" to the background-color in highlighted
				// text.  Strip it out of the string if it is on a textcolor property
				strValue = Regex.Replace( strValue, @"!\s*important\s*$", "" );

				// Decimal rgb(r, g, b) is matched case-insensitively, with spaces allowed after
				// each comma but not before it, and the alpha is fixed at 255. "rgb(255, 128, 0)"
				// gives A 255, R 255, G 128, B 0.
				Match match = Regex.Match( strValue, c_strMatchRGB, RegexOptions.IgnoreCase );
				if ( match.Success )
				{
					try
					{
						int r = int.Parse( match.Groups["R"].Value );
						int g = int.Parse( match.Groups["G"].Value );
						int b = int.Parse( match.Groups["B"].Value );
						return Color32.FromArgb( 255, r, g, b );
					}
					catch ( ArgumentException )
					{
						// An ArgumentException from building the color yields null without trying
						// the name-based parse.
						return default(Color32?);
					}
				}

				// Otherwise the System.Drawing Color converter reads named colors and hex forms
				// such as "#ff0000"; an empty result counts as no color.
				TypeConverter converter = TypeDescriptor.GetConverter( typeof( Color ) );
				try
				{
					Color clrConvertedColor = (Color) converter.ConvertFromString( strValue );
					if ( !clrConvertedColor.IsEmpty )
					{
						return Color32.FromArgb( (int) clrConvertedColor.A, (int) clrConvertedColor.R, (int) clrConvertedColor.G, (int) clrConvertedColor.B );
					}
				}
				catch ( ArgumentException )
				{
				}
				catch ( FormatException )
				{
				}
				catch ( NotSupportedException )
				{
				}
				catch ( Exception ex )
				{
					// Conversion errors are swallowed, including a general exception whose inner
					// exception is a FormatException; anything else propagates.
					if ( !( ex.InnerException is FormatException ) )
					{
						throw;
					}
				}

				return default(Color32?);
			}

			/// <summary>
			/// Converts a CSS length to points. "0" and "auto" give 0. Otherwise the last two
			/// characters are the unit and the rest an invariant-culture number, expected
			/// lower-case as ReadStyleValue supplies it. Examples: 2.54cm and 25.4mm give 72, 1.5em
			/// gives 18, and 90px gives 72.
			/// </summary>
			private double ParseDistance( string strValue )
			{
				if ( strValue == "0" ||
					strValue == "auto" )
				{
					return 0;
				}

				if ( strValue.Length > 2 )
				{
					string strNumber = strValue.Substring( 0, strValue.Length - 2 );
					string strUnits = strValue.Substring( strValue.Length - 2 );
					double number;
					// An unparsable number clears the unit, so the switch matches nothing and the
					// warning path returns 0. The same happens for unknown units, for percentages
					// such as "50%", whose last two characters are "0%", and for strings of two
					// characters or fewer.
					if ( !double.TryParse( strNumber, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out number ) )
					{
						strUnits = null;
					}
					switch ( strUnits )
					{
						case "pt":
							return number;

						case "cm":
							return number / c_fCmPerInch * c_fPointsPerInch;

						case "em":
						case "ex":
							return number * c_fDefaultFontSize;

						case "in":
							return number * c_fPointsPerInch;

						case "mm":
							return number / 10.0 / c_fCmPerInch * c_fPointsPerInch;

						case "pc":
							return number * c_fPointsPerPica;

						case "px":
							return number / c_fPixelsPerInch * c_fPointsPerInch;
					}
				}

				LogHtmlWarning( "Invalid distance {0}.", strValue );
				return 0;
			}
			/// <summary>
			/// Takes the first space-separated piece ending in pt and parses the number before it,
			/// so "solid 2pt red" gives 2; with no such piece the thickness is 0.
			/// </summary>
			private double ParseBorderThickness( string strValue )
			{
				string[] astrPieces = strValue.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );
				string strPieceWithPointSize;
				if ( !astrPieces.TryFirst( s => s.EndsWith( "pt", StringComparison.Ordinal ), out strPieceWithPointSize ) )
				{
					return 0;
				}
				return InvariantConvert.ParseDouble( strPieceWithPointSize.Substring( 0, strPieceWithPointSize.Length - 2 ) );
			}

			/// <summary>
			/// Expands CSS shorthand, written top, right, bottom, left, into the constructor's
			/// left, top, right, bottom order. "1pt 2pt 3pt 4pt" gives left 4, top 1, right 2,
			/// bottom 3, and "1pt 2pt" gives top and bottom 1, left and right 2. Three values reuse
			/// the second for left and right. No pieces, or more than four, log a warning and give
			/// zeros.
			/// </summary>
			private RichTextFrameThickness ParseMarginOrPadding( string strValue )
			{
				string[] astrPieces = strValue.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );
				IList<double> pieces = astrPieces.Select( s => ParseDistance( s ) ).ToList();

				switch ( pieces.Count )
				{
					case 1:
						return new RichTextFrameThickness( pieces[0] );

					case 2:
						return new RichTextFrameThickness( pieces[1], pieces[0], pieces[1], pieces[0] );

					case 3:
						return new RichTextFrameThickness( pieces[1], pieces[0], pieces[1], pieces[2] );

					case 4:
						return new RichTextFrameThickness( pieces[3], pieces[0], pieces[1], pieces[2] );
				}
				LogHtmlWarning( "Invalid margin or padding {0}.", strValue );
				return new RichTextFrameThickness( 0, 0, 0, 0 );
			}

			/// <summary>
			/// Each of these helpers returns a new thickness with one side replaced and the other
			/// three copied from the given one.
			/// </summary>
			private static RichTextFrameThickness ChangeLeft( RichTextFrameThickness thickness, double fLeft )
			{
				return new RichTextFrameThickness( fLeft, thickness.Top, thickness.Right, thickness.Bottom );
			}

			private static RichTextFrameThickness ChangeTop( RichTextFrameThickness thickness, double fTop )
			{
				return new RichTextFrameThickness( thickness.Left, fTop, thickness.Right, thickness.Bottom );
			}

			private static RichTextFrameThickness ChangeRight( RichTextFrameThickness thickness, double fRight )
			{
				return new RichTextFrameThickness( thickness.Left, thickness.Top, fRight, thickness.Bottom );
			}

			private static RichTextFrameThickness ChangeBottom( RichTextFrameThickness thickness, double fBottom )
			{
				return new RichTextFrameThickness( thickness.Left, thickness.Top, thickness.Right, fBottom );
			}

			private void ReadColspanValue( string strValue, RichTextTableCell tableCell )
			{
				if ( tableCell == null ) { LogHtmlWarning( "Attempting to set colspan on a non table cell." ); return; }
				int colspan;
				// NumberStyles.None accepts digits only, so a sign, surrounding spaces or "2.0"
				// leave the column span unchanged.
				if ( int.TryParse( strValue, NumberStyles.None, CultureInfo.InvariantCulture, out colspan ) )
				{
					tableCell.ColumnSpan = colspan;
				}
			}

			private void ReadDirValue( string strValue, RichTextContent elem )
			{
				// Values are matched case-insensitively; inherit clears the direction, and
				// anything else logs a warning and leaves the direction as it was.
				switch ( strValue.ToLowerInvariant() )
				{
					case "ltr":
						elem.FlowDirection = RichTextFlowDirection.LeftToRight;
						return;

					case "rtl":
						elem.FlowDirection = RichTextFlowDirection.RightToLeft;
						return;

					case "inherit":
						elem.FlowDirection = null;
						return;
				}
				LogHtmlWarning( "Invalid direction {0}.", strValue );
			}

			private void ReadTextAlignValue( string strValue, RichTextBlock block )
			{
				// Non-block targets are logged at info level only; unknown values log a warning
				// and leave the alignment unchanged.
				if ( block == null ) { LogHtmlInfo( "Attempting to set textalign on a non block element." ); return; }
				switch ( strValue.ToLowerInvariant() )
				{
					case "left":
						block.TextAlignment = RichTextAlignment.Left;
						return;

					case "right":
						block.TextAlignment = RichTextAlignment.Right;
						return;

					case "center":
						block.TextAlignment = RichTextAlignment.Center;
						return;

					case "justify":
						block.TextAlignment = RichTextAlignment.Justified;
						return;
				}
				LogHtmlWarning( "Invalid text-align {0}.", strValue );
			}

			private void ReadFontSizeValue( string strValue, RichTextContent elem )
			{
				if ( strValue.EndsWith( "%", StringComparison.Ordinal ) )
				{
					// Percentages are taken relative to the 12-point default, not to any parent
					// size, so 150% gives 18 points. Other values go through ParseDistance, so 1em
					// also gives 12.
					elem.FontSize = c_fDefaultFontSize * InvariantConvert.ParseDouble( strValue.Substring( 0, strValue.Length - 1 ) ) / 100.0;
				}
				else
				{
					elem.FontSize = ParseDistance( strValue );
				}
			}

			private void ReadTextTransformValue( string strValue, RichTextContent elem )
			{
				// Only capitalize is recognized, and it is mapped to all small caps; other values,
				// including none and uppercase, log a warning.
				switch ( strValue.ToLowerInvariant() )
				{
					case "capitalize":
						elem.FontCapitals = RichTextFontCapitals.AllSmallCaps;
						return;
				}

				LogHtmlWarning( "Invalid text-transform {0}.", strValue );
			}

			private void ReadFontVariantValue( string strValue, RichTextContent elem )
			{
				// Only small-caps is recognized; any other value logs a warning and changes
				// nothing.
				switch ( strValue.ToLowerInvariant() )
				{
					case "small-caps":
						elem.FontCapitals = RichTextFontCapitals.SmallCaps;
						return;
				}

				LogHtmlWarning( "Invalid font-variant {0}.", strValue );
			}

			private void LogHtmlWarning( string strError, params object[] aobjParams )
			{
				LogHtml( Log.Warn, strError, aobjParams );
			}

			private void LogHtmlInfo( string strError, params object[] aobjParams )
			{
				LogHtml( Log.Info, strError, aobjParams );
			}

			/// <summary>
			/// The message always goes through fnLog; m_bLoggedHtml limits the dump of the whole
			/// parsed document to at most once per converter.
			/// </summary>
			private void LogHtml( Action<string, object[]> fnLog, string strError, params object[] aobjParams )
			{
				fnLog( strError, aobjParams );
				if ( !m_bLoggedHtml )
				{
					m_bLoggedHtml = true;
					fnLog( "Warning generating html is:\n{0}", new object[] { m_document.DocumentNode.OuterHtml } );
				}
			}

			/// <summary>
			/// Used only to route top-level nodes in Convert. A name listed here without its own
			/// case in DoGetNodesFromBlocks, such as h1, pre or hr, still ends up as inline content
			/// in a wrapper paragraph.
			/// </summary>
			private static bool IsBlockElement( HtmlNode node )
			{
				if ( node.NodeType == HtmlNodeType.Element )
				{
					switch ( node.Name )
					{
						case "p":
						case "div":
						case "h1":
						case "h2":
						case "h3":
						case "h4":
						case "h5":
						case "h6":
						case "ol":
						case "ul":
						case "dl":
						case "pre":
						case "hr":
						case "blockquote":
						case "address":
						case "fieldset":
						case "table":
							return true;
					}
				}
				return false;
			}
			#endregion /Private methods

			#region Variables

			/// <summary>
			/// Tells DoGetNodesFromBlocks what a child position accepts.
			/// </summary>
			private enum GetNodesFromBlocksBehavior
			{
				/// <summary>
				/// Elements are converted and text nodes dropped; elements without a block case log
				/// a warning.
				/// </summary>
				RequireBlockContent,
				/// <summary>
				/// Every element child gets its own list item wrapper; text nodes are dropped.
				/// </summary>
				ExpectListItem,
				/// <summary>
				/// Text and inline elements join the wrapper paragraph without a warning.
				/// </summary>
				AllowInlineContent
			}

			/// <summary>
			/// Top-level inline conversions pass FlattenBlockContent, and the children of an inline
			/// element are given StopOnBlockContent.
			/// </summary>
			private enum GetNodesFromInlinesBehavior
			{
				FlattenBlockContent,
				StopOnBlockContent
			}

			/// <summary>
			/// Marks list items matched by the special case in ReadFormatting so the ol/ul case can
			/// merge them into the preceding item.
			/// </summary>
			private const string c_strTidyGeneratedListItemTag = "TIDY_GENERATED_LIST_ITEM";

			/// <summary>
			/// Anchored at the start only, so text after the closing parenthesis does not stop a
			/// match.
			/// </summary>
			private const string c_strMatchRGB = @"^rgb\(" +
												  @"(?<R>\d+)\,\s*" +
												  @"(?<G>\d+)\,\s*" +
												  @"(?<B>\d+)\s*\)";

			private const double c_fCmPerInch = 2.54;
			private const double c_fPointsPerInch = 72;
			private const double c_fPointsPerPica = 12;
			/// <summary>
			/// CSS pixels are converted at 90 per inch, so 1px is 0.8 points.
			/// </summary>
			private const double c_fPixelsPerInch = 90;
			/// <summary>
			/// Point size used for em, ex and percentage font sizes.
			/// </summary>
			private const double c_fDefaultFontSize = 12;

			/// <summary>
			/// Root of the conversion, also written to the log by LogHtml.
			/// </summary>
			private readonly HtmlDocument m_document;
			private bool m_bLoggedHtml;
			/// <summary>
			/// Applied to each paragraph opened inside a section that set it; null when no
			/// enclosing section did.
			/// </summary>
			private Action<RichTextElement> m_fnUpdateChildProperties;
			/// <summary>
			/// The open implicit paragraph or null; non-null means its opening element has been
			/// yielded and its end has not.
			/// </summary>
			private RichTextParagraph m_paragraphWrapper;
			/// <summary>
			/// May be null, in which case neither callback is used.
			/// </summary>
			private HtmlToRichTextSettings m_settings;

			#endregion
		}

		#endregion
	}
}
