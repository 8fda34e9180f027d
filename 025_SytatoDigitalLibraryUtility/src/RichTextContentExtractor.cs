/*
 * Breaks rich text into a stream of content units: words, non-words, links, inline objects and
 * reverse-interlinear translations. ExtractUnits checks its arguments and returns the lazy
 * YieldUnits sequence. YieldUnits pulls the source's rich text through a SplitLongRunFilter into a
 * Visitor, one element at a time. The filter and visitor share state: the filter reads the
 * visitor's ancestry stack and interlinear flag as each element is pulled, so filtering and
 * visiting are interleaved, not sequential. ExtractUnitsOld is a separate path: it reads a
 * resource's text for a reference into a list, and VisitorOld walks it recursively, emitting one
 * unit per run inside a "bible" field.
 */
namespace Sytato.DigitalLibrary.Utility
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using Sytato.DataTypes;
	using Sytato.DataTypes.Bible;
	using Sytato.DataTypes.RichText;
	using Sytato.DataTypes.Specific;
	using Sytato.DigitalLibrary.Resources;
	using Sytato.DigitalLibrary.Resources.Bible;
	using Sytato.DigitalLibrary.Resources.Monograph;
	using Sytato.DigitalLibrary.Resources.People;
	using Sytato.DigitalLibrary.Resources.Places;
	using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
	using Sytato.DigitalLibrary.Resources.Things;
	using Sytato.DigitalLibrary.RichText;
	using Sytato.Globalization;
	using Sytato.RichText;
	using Sytato.RichText.Filters;
	using Sytato.Utility;
	using Sytato.Utility.IfNotNull;
	using Sytato.Utility.Threading;

	/// <summary>
	/// Provides the ability to extract discrete, linguistically parsed units from a resource.
	/// </summary>
	public class RichTextContentExtractor
	{
		/// <summary>
		/// Constructs a new RichTextContentExtractor.
		/// </summary>
		/// <param name="resourceManager">The current resource manager.</param>
		/// <param name="libraryCatalog">The library catalog.</param>
		public RichTextContentExtractor( ResourceManager resourceManager, LibraryCatalog libraryCatalog, ReverseInterlinearManager reverseInterlinearManager, ResourceLists resourceLists, TransliterationManager transliterationManager ) {
			// Only stores the collaborators; none are checked here, and the visitors reach them
			// later through this instance.
			m_resourceManager = resourceManager;
			m_libraryCatalog = libraryCatalog;
			m_reverseInterlinearManager = reverseInterlinearManager;
			m_resourceLists = resourceLists;
			m_transliterationManager = transliterationManager;
		}

		/// <summary>
		/// Extracts each content unit (e.g., word) from a source.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="state">The work state.</param>
		/// <returns>The content units.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> and/or <paramref name="state"/> is null.</exception>
		public IEnumerable<RichTextContentUnit> ExtractUnits( RichTextContentSource source, IWorkState state ) {
			// A null settings argument is replaced with RichTextContentExtractorSettings.Default
			// by the overload below.
			return this.ExtractUnits( source, state, null );
		}

		/// <summary>
		/// Extracts each content unit (e.g., word) from a source.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="state">The work state.</param>
		/// <param name="settings">The extractor settings.</param>
		/// <returns>The content units.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> and/or <paramref name="state"/> is null.</exception>
		public IEnumerable<RichTextContentUnit> ExtractUnits( RichTextContentSource source, IWorkState state, RichTextContentExtractorSettings settings ) {
			// The checks sit outside the iterator method because an iterator body runs only on
			// enumeration; putting them in YieldUnits would delay the exceptions until the first
			// MoveNext.
			if ( source == null )
				throw new ArgumentNullException( "source" );
			if ( state == null )
				throw new ArgumentNullException( "state" );

			settings = settings ?? RichTextContentExtractorSettings.Default;

			return this.YieldUnits( source, state, settings );
		}

		/// <summary>
		/// The visitor appends units to a linked-list buffer while this loop keeps the ancestry
		/// stack and drains the buffer. Units are yielded lazily, so no unit is produced before the
		/// caller starts enumerating.
		/// </summary>
		private IEnumerable<RichTextContentUnit> YieldUnits( RichTextContentSource source, IWorkState state, RichTextContentExtractorSettings settings ) {
			// A fresh visitor per call keeps all buffer, ancestry and interlinear state private to
			// one enumeration.
			RichTextContentExtractor.Visitor visitor = new RichTextContentExtractor.Visitor( this, source, state, settings, m_transliterationManager );

			foreach ( RichTextElement rt in visitor.Filter.Execute( source.GetRichText( state ) ) ) {
				// On cancellation, or when a visit returns false, the iterator stops at once, and
				// any units still in the buffer are never yielded.
				if ( state.Canceled )
					yield break;

				// End elements are not pushed. A start stays on the stack until its end element
				// arrives, so during each visit the stack holds the element being visited and
				// everything enclosing it.
				if ( !rt.IsEnd )
					visitor.Ancestry.Add( rt );

				if ( !rt.Accept( visitor ) )
					yield break;

				// Pops leaves (non-start elements pushed just above) right after their visit, and
				// pops the matching start when its end element is seen.
				if ( !rt.IsStart || rt.IsEnd )
					visitor.Ancestry.Pop();

				// After an end element or an inline, one unit is held back so that a following run
				// can still merge into it (see the merge step in Visit(RichTextRun)). After any
				// other element, such as a block start, the buffer is drained fully, so no merge
				// crosses it.
				bool bExcludeLastCount = rt.IsEnd || rt is RichTextInline;

				while ( visitor.Units.Count > (bExcludeLastCount ? 1 : 0) ) {
					RichTextContentUnit unit = visitor.Units.First.Value;
					yield return unit;
					visitor.Units.RemoveFirst();
				}
			}

			// Flushes whatever is left, including the unit held back after the last element.
			while ( visitor.Units.Count > 0 ) {
				RichTextContentUnit unit = visitor.Units.First.Value;
				yield return unit;
				visitor.Units.RemoveFirst();
			}
		}

		/// <summary>
		/// Extracts each content unit from a resource, using the given collections as source.
		/// </summary>
		/// <param name="state">The work state.</param>
		/// <param name="strResourceId">The resource ID.</param>
		/// <param name="reference">The data reference.</param>
		/// <returns>A sequence of content units extracted from the resource, in the order they appear.</returns>
		public IEnumerable<RichTextContentUnitOld> ExtractUnitsOld( IWorkState state, string strResourceId, DataTypeReference reference ) {
			// A resource that cannot be opened gives an empty list instead of an exception.
			Resource res = m_resourceManager.OpenResource( strResourceId );

			if ( res == null )
				return new List<RichTextContentUnitOld>();

			// Every text range for the reference is expanded into one materialized list of
			// elements, using s_richTextSettings, so the visitor can walk it with a single
			// enumerator.
			List<RichTextElement> richTextElements = res
				.CreateTextRangesFromReference( reference )
				.UntilCanceled( AsyncWorkItem.Current )
				.SelectMany( tr => tr.GetRichTextContent( s_richTextSettings, state ) ).ToList();
			List<RichTextContentUnitOld> listContentUnits = new List<RichTextContentUnitOld>();

			// VisitorOld expects its reader already on the first element. An empty element list
			// yields no units.
			using ( IEnumerator<RichTextElement> reader = richTextElements.GetEnumerator() ) {
				if ( reader.MoveNext() ) {
					new VisitorOld( reader, listContentUnits, c_strSkipTag ).ConvertSubtree();
				}
			}

			return listContentUnits;
		}

		#region Visitor private class

		/// <summary>
		/// Turns the filtered element stream into units in Units, keeping interlinear state across
		/// several visits until the interlinear run's end element resets it.
		/// </summary>
		private sealed class Visitor : IRichTextVisitor {
			/// <summary>
			/// Units are added here by Visit methods and removed from the front by YieldUnits. Only
			/// the last unit is ever replaced by a merge.
			/// </summary>
			public readonly LinkedList<RichTextContentUnit> Units = new LinkedList<RichTextContentUnit>();
			/// <summary>
			/// Used as a stack: YieldUnits adds and pops, and the visitor reads the top with Peek
			/// in Visit(RichTextEndElement).
			/// </summary>
			public readonly List<RichTextElement> Ancestry = new List<RichTextElement>();

			private readonly RichTextContentSource m_source;
			private readonly RichTextContentExtractor m_extractor;
			private readonly IWorkState m_state;
			private readonly RichTextContentExtractorSettings m_settings;
			/// <summary>
			/// Cached by GetResource on first successful open.
			/// </summary>
			private Resource m_resource;
			/// <summary>
			/// Cached by GetResourceType once the catalog returns a value.
			/// </summary>
			private ResourceInfo? m_infoResource;
			private readonly SplitLongRunFilter m_filterSplitLongRuns;
			/// <summary>
			/// Computed once in the constructor. When false, GetAncestryForUnit never looks up
			/// alignment data.
			/// </summary>
			private readonly bool m_bHasReverseInterlinearResources;

			/// <summary>
			/// Set when an interlinear run starts and cleared at its end element; while set, runs
			/// feed the interlinear ancestry instead of producing word units.
			/// </summary>
			private bool m_bInInterlinearRun;
			/// <summary>
			/// Null before the first interlinear line of a run, then 0, 1, 2 and so on for each
			/// line.
			/// </summary>
			private int? m_nInterlinearLine;
			private List<RichTextElement> m_listInterlinearAncestry;
			/// <summary>
			/// Alternate text gathered on the current non-zero line; reset at each new line.
			/// </summary>
			private List<RichTextElement> m_listAlternateRichText;

			private readonly TransliterationManager m_transliterationManager;

			public Visitor( RichTextContentExtractor extractor, RichTextContentSource source, IWorkState state, RichTextContentExtractorSettings settings, TransliterationManager transliterationManager ) {
				m_extractor = extractor;
				m_transliterationManager = transliterationManager;

				m_source = source;
				m_state = state;
				m_settings = settings;
				// The filter holds this visitor so it can read the ancestry and interlinear flag
				// while splitting runs.
				m_filterSplitLongRuns = new SplitLongRunFilter( this );

				// Reverse-interlinear lookups happen only when the settings allow them and the
				// source names a resource; a resource with no associated reverse interlinears is
				// treated the same as excluded.
				if ( !settings.ExcludeReverseInterlinears && m_source.ResourceId != null ) {
					m_bHasReverseInterlinearResources = extractor.m_reverseInterlinearManager.GetAssociatedReverseInterlinearResources( m_source.ResourceId ).Count > 0;
				}

				m_listInterlinearAncestry = new List<RichTextElement>();
			}

			#region Public Methods

			/// <summary>
			/// Gets the filter applied to the real text.
			/// </summary>
			/// <value>The filter applied to the real text.</value>
			public RichTextFilter Filter {
				// YieldUnits runs the source text through this filter before visiting, so long
				// runs arrive already split into per-word runs.
				get {
					return m_filterSplitLongRuns;
				}
			}

			#endregion

			#region IRichTextVisitor Members

			/// <summary>
			/// Called when visiting a RichTextParagraph.
			/// </summary>
			/// <param name="para">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextParagraph para ) {
				// Structural elements need no work here; YieldUnits already maintains their place
				// on the ancestry stack.
				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextSection.
			/// </summary>
			/// <param name="section">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextSection section ) {
				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextTable.
			/// </summary>
			/// <param name="table">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextTable table ) {
				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextTableRow.
			/// </summary>
			/// <param name="row">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextTableRow row ) {
				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextTableCell.
			/// </summary>
			/// <param name="cell">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextTableCell cell ) {
				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextList.
			/// </summary>
			/// <param name="list">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextList list ) {
				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextListItem.
			/// </summary>
			/// <param name="item">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextListItem item ) {
				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextRun.
			/// </summary>
			/// <param name="run">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextRun run ) {

				// Outside an interlinear run, the run becomes one Link unit, a series of Word
				// units, or a single NonWord unit.
				if ( false == m_bInInterlinearRun ) {
					// The copy includes the run itself as its last element, because YieldUnits
					// pushes the run before visiting it. Inserts below use Count - 1 so the run
					// stays last.
					List<RichTextElement> listAncestry = GetAncestryForUnit();

					// Returns true on cancellation; YieldUnits sees state.Canceled on the next
					// element and stops there.
					if ( m_state.Canceled )
						return true;

					// Any link data among the open elements turns the whole run into one Link unit
					// without text.
					if ( Ancestry.OfType<RichTextData>().Where( x => x.IsLink() ).Any() ) {
						// This is a URL link
						Units.AddLast( RichTextContentUnit.Create( RichTextContentUnitKind.Link, listAncestry.AsReadOnly() ) );
					} else if ( false == string.IsNullOrEmpty( run.Text ) ) {
						LanguageName language = RichTextContentUnit.GetLanguageFromElements( Ancestry );
						Culture culture = Culture.Create( language );
						bool bHasWords = false;

						// The language comes from the enclosing elements, so the same text can
						// break differently under different language tags.
						List<StringSegment> words = WordBreaker.GetWords( run.Text, culture ).ToList();
						for ( int i = 0, count = words.Count; i < count; i++ ) {
							if ( m_state.Canceled )
								return true;

							bHasWords = true;

							StringSegment segment = words[i];
							string strWord = segment.ToString();

							// Each word shares listAncestry unless automatic people, places and
							// things are wanted. In that case the word gets its own copy, with the
							// found references inserted just before the run.
							List<RichTextElement> ancestry = listAncestry;
							if ( false == m_settings.ExcludeAutomaticPeoplePlacesThings ) {
								ancestry = new List<RichTextElement>( listAncestry );
								ancestry.InsertRange( listAncestry.Count - 1, GetExtraReferencesForWord( strWord, language, m_state ).Select( x => new RichTextReference() { Reference = x } ) );
							}

							if ( m_state.Canceled )
								return true;

							string strText;

							// The pieces cover the run exactly: the first piece also takes any
							// leading text, and each piece runs up to the next word's offset. For
							// "  in the", with words at offsets 2 and 5, the pieces are "  in "
							// and "the".
							if ( 1 == count )
								strText = run.Text;
							else if ( i == (count - 1) )
								strText = run.Text.Substring( segment.Offset );
							else if ( 0 == i )
								strText = run.Text.Substring( 0, words[1].Offset );
							else
								strText = run.Text.Substring( segment.Offset, words[i + 1].Offset - segment.Offset );

							RichTextContentUnit unitNew = RichTextContentUnit.Create( RichTextContentUnitKind.Word, ancestry.AsReadOnly(), strWord, strText );

							// A new word merges into the previous Word unit when their joined full
							// text still breaks as exactly one word. For example, "lo" and "ve" in
							// separate runs become one unit for "love". A null result from Merge
							// keeps them separate.
							if ( 0 != Units.Count ) {
								RichTextContentUnit unitLast = Units.Last.Value;

								if ( RichTextContentUnitKind.Word == unitLast.Kind ) {
									string strLastText = unitLast.FullText;

									if ( strLastText.Length > 0 ) {
										string strNewText = strLastText + strText;

										if ( WordBreaker.GetWords( strNewText, culture ).CountIsExactly( 1 ) ) {
											RichTextContentUnit unitMerged = unitLast.Merge( unitNew );

											if ( unitMerged != null ) {
												Units.RemoveLast();
												Units.AddLast( unitMerged );
												unitNew = null;
											}
										}
									}
								}
							}

							if ( unitNew != null )
								Units.AddLast( unitNew );
						}

						// The run had text but no words, for example only spaces or punctuation.
						if ( false == bHasWords ) {
							bool bAddNonWord = true;

							// For English only, a lone right single quote directly after a word
							// ending in a letter or digit is merged into that word when the joined
							// text breaks as one word. Otherwise it falls through to a NonWord
							// unit.
							if ( 0 != Units.Count && "’" == run.Text ) {
								if ( "en" == culture.LanguageName.Language ) {
									RichTextContentUnit lastUnit = Units.Last.Value;
									if ( RichTextContentUnitKind.Word == lastUnit.Kind ) {
										string strLastText = lastUnit.FullText;

										if ( strLastText.Length > 0 && char.IsLetterOrDigit( strLastText.Last() ) ) {
											string strNewText = strLastText + run.Text;

											if ( WordBreaker.GetWords( strNewText, culture ).CountIsExactly( 1 ) ) {
												RichTextContentUnit unitMerged = lastUnit.Merge( RichTextContentUnit.Create( RichTextContentUnitKind.Word, listAncestry.AsReadOnly(), run.Text, run.Text ) );

												if ( unitMerged != null ) {
													Units.RemoveLast();
													Units.AddLast( unitMerged );

													bAddNonWord = false;
												}
											}
										}
									}
								}
							}

							if ( bAddNonWord )
								Units.AddLast( RichTextContentUnit.Create( RichTextContentUnitKind.NonWord, listAncestry.AsReadOnly(), run.Text ) );
						}
					}
				} else {
					if ( 0 == (m_nInterlinearLine ?? 1) ) {
						if ( m_listInterlinearAncestry.Count == 0 )
							m_listInterlinearAncestry.AddRange( this.Ancestry );
					} else {
						// Runs on later lines that carry no reference become alternate text.
						// Without a line-0 snapshot they are ignored.
						if ( false == this.Ancestry.OfType<RichTextReference>().Any() && m_listInterlinearAncestry.Count > 0 ) {
							if ( null == m_listAlternateRichText ) {
								// The first such run on a line creates a field, run, end list and
								// wraps it in a RichTextAlternate placed just before the
								// snapshot's run. AsReadOnly wraps the same list, so later inserts
								// into m_listAlternateRichText show up in that alternate.
								m_listAlternateRichText = new List<RichTextElement>() {
									new RichTextField() { Fields = RichTextContentUnit.GetFieldsFromElements( this.Ancestry ), Language = RichTextContentUnit.GetLanguageFromElements( this.Ancestry ) },
									run.Clone(),
									new RichTextEndElement()
								};
								m_listInterlinearAncestry.Insert( m_listInterlinearAncestry.Count - 1, new RichTextAlternate() { RichText = m_listAlternateRichText.AsReadOnly() } );
							} else {
								// Later runs on the same line go in before the closing end
								// element, keeping the alternate's content well formed.
								m_listAlternateRichText.Insert( m_listAlternateRichText.Count - 1, run.Clone() );
							}
						}
					}
				}

				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextInterlinearRun.
			/// </summary>
			/// <param name="run">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextInterlinearRun run ) {
				// Runs are routed to the interlinear branch of Visit(RichTextRun) until
				// Visit(RichTextEndElement) clears this flag.
				this.m_bInInterlinearRun = true;

				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextInterlinearLine.
			/// </summary>
			/// <param name="line">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextInterlinearLine line ) {
				// The first line gets 0 and each later one the next number. Clearing the alternate
				// list makes each line start its own RichTextAlternate.
				m_nInterlinearLine = (m_nInterlinearLine.HasValue) ? m_nInterlinearLine.Value + 1 : 0;
				m_listAlternateRichText = null;

				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextInterlinearColumnSeparator.
			/// </summary>
			/// <param name="separator">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextInterlinearColumnSeparator separator ) {
				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextInlineStart.
			/// </summary>
			/// <param name="inlineStart">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextInlineStart inlineStart ) {
				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextInlineEnd.
			/// </summary>
			/// <param name="inlineEnd">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextInlineEnd inlineEnd ) {
				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextTab.
			/// </summary>
			/// <param name="tab">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextTab tab ) {
				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextSpan.
			/// </summary>
			/// <param name="span">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextSpan span ) {
				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextData.
			/// </summary>
			/// <param name="data">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextData data ) {
				if ( data is RichTextReference && this.m_bInInterlinearRun && m_listInterlinearAncestry.Count > 0 ) {
					RichTextReference reference = (RichTextReference) data;

					m_listInterlinearAncestry.Insert( m_listInterlinearAncestry.Count - 1, new RichTextReference() { Reference = reference.Reference, ReferenceFields = RichTextContentUnit.GetFieldsFromElements( this.Ancestry ) } );
				}

				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextInlineObject.
			/// </summary>
			/// <param name="obj">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextInlineObject obj ) {
				// A reverse-interlinear placeholder becomes a Word unit with a bullet as its text,
				// with alignment data attached through GetAncestryForUnit. Any other inline object
				// gets a plain copy of the ancestry, without alignment lookups.
				if ( obj is RichTextReverseInterlinearPlaceholder ) {
					List<RichTextElement> listAncestry = GetAncestryForUnit();

					Units.AddLast( RichTextContentUnit.Create( RichTextContentUnitKind.Word, listAncestry.AsReadOnly(), "•" ) );
				}
				else {
					Units.AddLast( RichTextContentUnit.Create( RichTextContentUnitKind.InlineObject, this.Ancestry.ToList().AsReadOnly() ) );
				}

				return true;
			}

			/// <summary>
			/// Called when visiting a RichTextEndElement.
			/// </summary>
			/// <param name="end">The visited element.</param>
			/// <returns>True to continue.</returns>
			public bool Visit( RichTextEndElement end ) {
				// The ancestry has not been popped yet at this point, so its top is the element
				// being closed. Closing an interlinear run that collected an ancestry emits one
				// translation unit whose text is the last collected run's text, or empty if that
				// entry is not a run. Then all interlinear state is reset.
				if ( this.Ancestry.Peek() is RichTextInterlinearRun ) {
					RichTextRun rt = m_listInterlinearAncestry.LastOrDefault() as RichTextRun;

					if ( m_listInterlinearAncestry.Count > 0 )
						Units.AddLast( RichTextContentUnit.Create( RichTextContentUnitKind.ReverseInterlinearTranslation, m_listInterlinearAncestry.ToList().AsReadOnly(), rt != null ? rt.Text ?? string.Empty : string.Empty ) );

					m_bInInterlinearRun = false;
					m_listInterlinearAncestry.Clear();
					m_nInterlinearLine = null;
				}

				return true;
			}

			#endregion

			/// <summary>
			/// Copies the ancestry and, when reverse interlinears exist, inserts alignment elements
			/// for the element being visited (the last in the copy). The alignment comes from a
			/// placeholder's column, from a split run's own text range, or from a range resolved
			/// from the element's tag, in that order of preference.
			/// </summary>
			private List<RichTextElement> GetAncestryForUnit() {
				List<RichTextElement> listAncestry = Ancestry.ToList();

				if ( m_bHasReverseInterlinearResources ) {
					RichTextElement richTextLast = listAncestry.Last();

					ReadOnlyCollection<TextAlignmentColumnBase> listTextAlignment = null;

					if ( richTextLast is RichTextReverseInterlinearPlaceholder ) {
						listTextAlignment = GetReverseInterlinarDataForPlaceholder( (RichTextReverseInterlinearPlaceholder) richTextLast );
					} else {
						ResourceTextRange textRange = null;

						RichTextTaggedElement rte = richTextLast as RichTextTaggedElement;

						// Runs split by SplitLongRunFilter carry their word's range directly, so
						// no tag lookup happens for them.
						if ( richTextLast is RichTextRunWithTextRange )
							textRange = ( (RichTextRunWithTextRange) richTextLast ).TextRange;
						else if ( rte != null && false == rte.Tag.IsNullOrEmpty() )
							textRange = GetTextRangeForTag( rte.Tag );

						if ( textRange != null ) {
							listTextAlignment = GetReverseInterlinarDataFromTextRange( textRange );
						}
					}

					if ( listTextAlignment != null ) {
						ExtractAlignmentData( listAncestry, listTextAlignment );
					}
				}

				return listAncestry;
			}

			/// <summary>
			/// Returns null when the placeholder has no column id or its resource cannot be opened.
			/// </summary>
			private ReadOnlyCollection<TextAlignmentColumnBase> GetReverseInterlinarDataForPlaceholder( RichTextReverseInterlinearPlaceholder richTextPlaceholder ) {
				int? nColumnId = richTextPlaceholder.ColumnId;

				if ( nColumnId != null ) {
					ReverseInterlinearResource riResource = (ReverseInterlinearResource) m_extractor.m_resourceManager.OpenResource( richTextPlaceholder.ResourceId );

					if ( riResource != null ) {
						return riResource.GetTextAlignmentForWord( m_state, nColumnId.Value );
					}
				}

				return null;
			}

			/// <summary>
			/// Finds the milestone at the range's position in the index that best matches the
			/// reverse interlinear's data type. It then locates which occurrence of the word this
			/// is within that milestone and asks the associated reverse-interlinear resource for
			/// that word's alignment. Any failed step returns null.
			/// </summary>
			private ReadOnlyCollection<TextAlignmentColumnBase> GetReverseInterlinarDataFromTextRange( ResourceTextRange textRange ) {
				Resource resource = textRange.Resource;
				string strResourceId = resource.ResourceId;

				ResourceInfo? info = m_extractor.m_libraryCatalog.GetResourceInfo( strResourceId, new ResourceFieldSet( ResourceField.MediaType ) );
				// Bible monographs are read through their "bible" field and everything else
				// through "content" when counting word occurrences.
				string strFormatField = info.HasValue && info.Value.Type == "text.monograph.bible" ? "bible" : "content";

				DataType dataTypeRI = m_extractor.m_reverseInterlinearManager.GetAssociatedReverseInterlinearResourceDataType( strResourceId );

				if ( dataTypeRI != null ) {
					ReadOnlyCollection<ResourceMilestoneIndex> listMilestoneIndexes = resource.MilestoneIndexes;
					ResourceMilestoneIndex mi = DataTypeUtility.FindBestMatch( dataTypeRI, listMilestoneIndexes, x => x.DataType );
					ResourceMilestone m = mi.GetMilestoneAtPosition( textRange.Position );

					if ( m != null ) {
						DataTypeReference refData = m.References.First();
						string strResourceIdRI = m_extractor.m_reverseInterlinearManager.GetAssociatedReverseInterlinearResource( strResourceId, refData );

						ReverseInterlinearResource riResource = (ReverseInterlinearResource) m_extractor.m_resourceManager.OpenResource( strResourceIdRI );

						if ( riResource != null ) {
							string strWord;
							int nOccurrence;

							nOccurrence = Sytato.DigitalLibrary.Resources.ReverseInterlinear.ReverseInterlinearUtility.GetWordOccurrence( textRange, riResource.TranslationLanguage, m, new RichTextIncludeFieldsFilter() { Fields = { strFormatField } }, m_state, out strWord );
							// A negative occurrence means the word was not located, so no
							// alignment is requested.
							if ( nOccurrence >= 0 ) {
								return riResource.GetTextAlignmentForWord( m_state, refData, strWord, nOccurrence );
							}
						}
					}
				}

				return null;
			}

			#region Alignment Extraction

			/// <summary>
			/// Gathers original-language words from containers in the selected group only, whether
			/// a container holds one word or a series. It renders them as rich text and keeps only
			/// start elements. When anything was rendered, existing Strong's Greek, Strong's Hebrew
			/// and Louw-Nida references are removed from the ancestry, and the rendered elements go
			/// in just before its last element.
			/// </summary>
			private void ExtractAlignmentData( List<RichTextElement> listAncestry, IEnumerable<TextAlignmentColumnBase> listTextAlignment ) {
				if ( listTextAlignment == null )
					throw new ArgumentNullException( "listTextAlignment" );

				List<RichTextElement> rtAlignment = new List<RichTextElement>();
				List<TextAlignmentOriginalWord> listOriginalWords = new List<TextAlignmentOriginalWord>();

				foreach ( var x in listTextAlignment.OfType<TextAlignmentContainer>() ) {
					if ( false == x.IsInSelectedGroup )
						continue;

					TextAlignmentOriginalWord taow = x.OriginalLine as TextAlignmentOriginalWord;
					if ( taow != null )
						listOriginalWords.Add( taow );

					TextAlignmentOriginalWordSeries taos = x.OriginalLine as TextAlignmentOriginalWordSeries;
					if ( taos != null )
						listOriginalWords.AddRange( taos.Words );
				}

				rtAlignment.AddRange( Sytato.DigitalLibrary.Resources.ReverseInterlinear.ReverseInterlinearUtility.GenerateRichText( listOriginalWords, Enumerable.Empty<RichTextElement>(), m_transliterationManager ).Where( x => x.IsStart ) );

				if ( rtAlignment.Count != 0 ) {
					// Only reference types actually present in the ancestry trigger a removal;
					// null references are skipped.
					List<DataType> listDataTypeReferences = listAncestry.OfType<RichTextReference>().Select( x => x.Reference ).WhereNotNull().Select( x => x.DataType ).ToList();

					if ( listDataTypeReferences.Contains( CommonDataTypes.StrongsGreek ) ) {
						listAncestry.RemoveWhere( x => RichTextElementMatchesDataType( x, CommonDataTypes.StrongsGreek ) );
					}
					if ( listDataTypeReferences.Contains( CommonDataTypes.StrongsHebrew ) ) {
						listAncestry.RemoveWhere( x => RichTextElementMatchesDataType( x, CommonDataTypes.StrongsHebrew ) );
					}
					if ( listDataTypeReferences.Contains( CommonDataTypes.LouwNida ) ) {
						listAncestry.RemoveWhere( x => RichTextElementMatchesDataType( x, CommonDataTypes.LouwNida ) );
					}

					listAncestry.InsertRange( listAncestry.Count - 1, rtAlignment );
				}
			}

			#endregion

			/// <summary>
			/// True only for a RichTextReference whose reference is non-null and of exactly the
			/// given data type.
			/// </summary>
			private static bool RichTextElementMatchesDataType( RichTextElement element, DataType dataType ) {
				RichTextReference rt = element as RichTextReference;
				return null != rt && null != rt.Reference && rt.Reference.DataType == dataType;
			}

			/// <summary>
			/// Returns null when the source's resource cannot be opened.
			/// </summary>
			private ResourceTextRange GetTextRangeForTag( string strTag ) {
				Resource resource = this.GetResource();

				if ( resource != null )
					return resource.CreateTextRangeFromTag( strTag );

				return null;
			}

			/// <summary>
			/// A null result is not cached, so a failed open is retried on the next call.
			/// </summary>
			private Resource GetResource() {
				return m_resource ?? ( m_resource = m_extractor.m_resourceManager.OpenResource( m_source.ResourceId ) );
			}

			/// <summary>
			/// Like GetResource, the catalog info is cached only once it has a value; the type is
			/// null when there is none.
			/// </summary>
			private string GetResourceType() {
				return (m_infoResource
				        ?? (m_infoResource = m_extractor.m_libraryCatalog.GetResourceInfo( this.m_source.ResourceId, new ResourceFieldSet( ResourceField.MediaType ) )))
				       .IfNotNull( x => x.Type );
			}

			/// <summary>
			/// Looks for people, places or things only for a verse-level Bible reference in a Bible
			/// monograph. The reference used is the first Bible reference among the source's data
			/// milestones, and missing milestones count as none. The sequence is lazy and runs when
			/// InsertRange in Visit(RichTextRun) enumerates it.
			/// </summary>
			private IEnumerable<DataTypeReference> GetExtraReferencesForWord( string strWord, LanguageName language, IWorkState state ) {
				BibleReference refBible = ( from m in m_source.Milestones ?? new ReadOnlyCollection<ResourceMilestoneRange>( new List<ResourceMilestoneRange>() )
				                            where m.Kind == ResourceMilestoneKind.Data
				                            from r in m.References
				                            where r is BibleReference
				                            select (BibleReference) r ).FirstOrDefault();

				if ( refBible != null && refBible.StartPoint.HasVerse && GetResourceType() == "text.monograph.bible" ) {
					List<DataTypeReference> listRefWord = GetExtraReferencesForText( refBible, strWord, state ).ToList();

					// Falls back to the word's stem only when the exact word found nothing, the
					// language is not neutral, and the stem differs from the word ignoring case,
					// so the same query is never repeated.
					if ( listRefWord.Count == 0 && language != LanguageName.Neutral ) {
						// Object ref not found, try stemming.
						LanguageInfo langinfo = new LanguageInfo( language );
						if ( langinfo.CanStem ) {
							string strWordStem = langinfo.Stem( strWord );
							if ( false == strWordStem.IsNullOrEmpty() && strWordStem.FoldCase() != strWord.FoldCase() ) {
								listRefWord = GetExtraReferencesForText( refBible, strWordStem, state ).ToList();
							}
						}
					}

					foreach ( DataTypeReference dr in listRefWord ) {
						yield return dr;
					}
				}
			}

			/// <summary>
			/// Queries people, then places, then things, each limited to one result. This yields at
			/// most one reference of each kind, in that order; a list resource that cannot be
			/// opened is skipped.
			/// </summary>
			private IEnumerable<DataTypeReference> GetExtraReferencesForText( BibleReference refBible, string strWord, IWorkState state ) {
				{
					PeopleResource peopleResource = m_extractor.m_resourceLists.OpenBiblicalPeople();
					if ( peopleResource != null ) {
						Person person = peopleResource.FindPeople( new PersonQuery() {
							Text = strWord,
							Reference = refBible,
							MaxResults = 1
						}, state ).Select( result => result.Person ).FirstOrDefault();

						if ( person != null ) {
							yield return person.CreateReference();
						}
					}
				}
				{
					PlacesResource placesResource = m_extractor.m_resourceLists.OpenBiblicalPlaces();
					if ( placesResource != null ) {
						Place place = placesResource.FindPlaces( new PlaceQuery() {
							Text = strWord,
							Reference = refBible,
							MaxResults = 1
						}, state ).Select( result => result.Place ).FirstOrDefault();

						if ( place != null ) {
							yield return place.CreateReference();
						}
					}
				}
				{
					ThingsResource thingsResource = m_extractor.m_resourceLists.OpenBiblicalThings();
					if ( thingsResource != null ) {
						Realia realia = thingsResource.FindRealia( new RealiaQuery() {
							Text = strWord,
							Reference = refBible,
							MaxResults = 1
						}, state ).Select( result => result.Realia ).FirstOrDefault();

						if ( realia != null ) {
							yield return realia.CreateReference();
						}
					}
				}
			}


			#region SplitLongRunFilter private class

			/// <summary>
			/// Splits a run into one run per word before the visitor sees it, so each word gets its
			/// own language context and, when possible, its own text range. It also inserts an
			/// empty run where an inline start is directly followed by an end element.
			/// </summary>
			private sealed class SplitLongRunFilter : RichTextFilter {
				public SplitLongRunFilter( Visitor visitor ) {
					m_visitor = visitor;
				}

				/// <summary>
				/// Elements are yielded one at a time, so the visitor's ancestry and interlinear
				/// flag read here reflect everything visited before the current element, not the
				/// current element itself.
				/// </summary>
				protected override IEnumerable<RichTextElement> ExecuteCore( IEnumerable<RichTextElement> seqRichText ) {
					RichTextElement elemLast = null;

					foreach ( RichTextElement elem in seqRichText ) {
						RichTextRun run = elem as RichTextRun;

						// elemLast is the previous input element, so only an inline start
						// immediately followed by an end qualifies. The empty run is then visited
						// like any other run.
						if ( elem is RichTextEndElement && elemLast != null && elemLast.IsInline && elemLast.IsStart ) {
							// Apparently most localized versions of Firefox do not automatically insert
							// spaces between </p> and <i>, and as such, we end up with "love.For" instead
							// of "love." and "for" when these go uninterrupted through the text.
							yield return new RichTextRun();
							yield return elem;
						} else if ( run != null && false == m_visitor.m_bInInterlinearRun && false == m_visitor.Ancestry.OfType<RichTextData>().Where( x => x.IsLink() ).Any() && false == string.IsNullOrEmpty( run.Text ) ) {
							// This section ensures that each word has its own language tag.  Not doing so
							// would cause the extractor to send the wrong language to the word breaker.

							Visitor visitor = m_visitor;

							LanguageName language = RichTextContentUnit.GetLanguageFromElements( visitor.Ancestry );
							Culture culture = Culture.Create( language );
							int? nIndexedOffset = null;
							bool bFirstWord = true;

							// Punctuation is kept as its own segments here. A single segment
							// spanning the whole text means nothing needs splitting, and the
							// original run is yielded.
							foreach ( StringSegment segWord in WordBreaker.GetWords( run.Text, culture, WordBreakerOptions.AllowPunctuation | WordBreakerOptions.IncludePunctuation ) ) {
								if ( segWord.Length == run.Text.Length )
									yield return run;
								else {
									// The run's tagged range is resolved once, for the first
									// segment. Offsets are used only when its indexed length
									// equals the run's text length, so segment offsets map one to
									// one onto indexed positions.
									if ( bFirstWord ) {
										ResourceTextRange textRange = false == run.Tag.IsNullOrEmpty()
										                              ? visitor.GetTextRangeForTag( run.Tag )
										                              : null;
										if ( textRange != null && textRange.IndexedLength == run.Text.Length )
											nIndexedOffset = textRange.IndexedOffset;
										bFirstWord = false;
									}

									RichTextRunWithTextRange runYield = new RichTextRunWithTextRange();
									runYield.InheritFrom( run );
									runYield.Text = segWord.ToString();
									// The piece does not keep the whole run's tag; its own range,
									// when known, is in TextRange instead.
									runYield.Tag = null;

									if ( nIndexedOffset != null ) {
										// Example: with an indexed offset of 100, a segment at
										// offset 3 of length 3 gets the range starting at 103 with
										// length 3. m_resource is set here because an offset
										// exists only after GetTextRangeForTag found the resource.
										runYield.TextRange = visitor.m_resource.CreateTextRangeFromIndexedOffset( nIndexedOffset.Value + segWord.Offset, segWord.Length );
									}
									yield return runYield;
								}
							}
						} else {
							yield return elem;
						}

						elemLast = elem;
					}
				}

				private readonly Visitor m_visitor;
			}

			#endregion
		}

		#endregion

		/// <summary>
		/// A run made by SplitLongRunFilter that carries the text range of its single word, for
		/// GetAncestryForUnit.
		/// </summary>
		private class RichTextRunWithTextRange : RichTextRun
		{
			public ResourceTextRange TextRange { get; set; }
		}

		#region VisitorOld private class

		/// <summary>
		/// Walks the element list by recursive descent. A container visit moves past its start,
		/// converts children until an end element, then moves past that end; leaf visits only
		/// advance. Verify.IsTrue requires that an element follows every start.
		/// </summary>
		private sealed class VisitorOld : IRichTextVisitor {
			/// <summary>
			/// Constructs a RichText visitor the extracts content units.
			/// </summary>
			/// <param name="reader">The rich text stream.</param>
			/// <param name="listContentUnits">The list to populate with content units.</param>
			/// <param name="strSkipTag">Run tags that match this value will not be extracted.</param>
			public VisitorOld( IEnumerator<RichTextElement> reader, List<RichTextContentUnitOld> listContentUnits, string strSkipTag ) {
				m_reader = reader;
				m_setNewTags = new HashSet<string>();
				m_dictReferencesForTag = new Dictionary<string, List<DataTypeReference>>();
				m_nBibleFlagDepth = 0;
				m_bIsInterlinearLineVisible = true;
				m_listContentUnits = listContentUnits;
				m_strSkipTag = strSkipTag;
				m_nTabsSinceLastText = 0;
			}

			/// <summary>
			/// Processes siblings until the reader sits on an end element of this level, or until a
			/// visit returns false because the reader ran out.
			/// </summary>
			public void ConvertSubtree() {
				while ( !m_reader.Current.IsEnd )
					if ( !m_reader.Current.Accept( this ) )
						return;
			}

			#region IRichTextVisitor Members

			public bool Visit( RichTextParagraph para ) {
				Verify.IsTrue( MoveNext() );
				ConvertSubtree();
				// Tabs inside a paragraph do not carry over into the text that follows it.
				m_nTabsSinceLastText = 0; // Top-level text begins with no tabs added to it
				return MoveNext();
			}

			public bool Visit( RichTextSection section ) {
				Verify.IsTrue( MoveNext() );
				ConvertSubtree();
				m_nTabsSinceLastText = 0; // Top-level text begins with no tabs added to it
				return MoveNext();
			}

			public bool Visit( RichTextTable table ) {
				Verify.IsTrue( MoveNext() );
				ConvertSubtree();
				return MoveNext();
			}

			public bool Visit( RichTextTableRow row ) {
				Verify.IsTrue( MoveNext() );
				ConvertSubtree();
				return MoveNext();
			}

			public bool Visit( RichTextTableCell cell ) {
				Verify.IsTrue( MoveNext() );
				ConvertSubtree();
				return MoveNext();
			}

			public bool Visit( RichTextList list ) {
				Verify.IsTrue( MoveNext() );
				ConvertSubtree();
				return MoveNext();
			}

			public bool Visit( RichTextListItem item ) {
				Verify.IsTrue( MoveNext() );
				ConvertSubtree();
				return MoveNext();
			}

			public bool Visit( RichTextRun run ) {
				// Only runs inside a "bible" field become units. Inside an interlinear run, only
				// the first run on a visible line is kept, to be added when the interlinear run
				// finishes.
				if ( BibleFlag ) {
					if ( null == m_strInterlinearTag ) {
						AddWord( run );
					}
					else if ( m_bIsInterlinearLineVisible ) {
						if ( null == m_runInterlinear )
							m_runInterlinear = run;
					}
				}

				return MoveNext();
			}

			private bool BibleFlag {
				get {
					return m_nBibleFlagDepth > 0;
				}
			}

			public bool Visit( RichTextInterlinearRun run ) {
				Verify.IsTrue( MoveNext() );
				// References inside the interlinear run are filed under this tag, and the added
				// run takes it as its tag. The check below requires that no earlier interlinear
				// run left a pending run.
				m_strInterlinearTag = run.Tag;
				Verify.IsTrue( m_runInterlinear == null );
				ConvertSubtree();
				if ( BibleFlag && m_runInterlinear != null ) {
					AddWord( m_runInterlinear );
					m_runInterlinear = null;
				}
				m_strInterlinearTag = null;
				return MoveNext();
			}

			public bool Visit( RichTextInterlinearLine line ) {
				Verify.IsTrue( MoveNext() );
				if ( BibleFlag ) {
					// A line with no visibility value counts as visible. Outside a "bible" field
					// the whole line is skipped unread.
					m_bIsInterlinearLineVisible = !line.IsVisible.HasValue || line.IsVisible.Value;
					ConvertSubtree();
				} else {
					SkipSubtree();
				}
				return MoveNext();
			}

			/// <summary>
			/// Counts nested starts and ends to skip a subtree, and stops on the end element at
			/// depth zero, leaving it for the caller's MoveNext. For run, span start, run, end,
			/// end: the depth goes 0, 1, 1, 0, then it stops on the last end.
			/// </summary>
			private void SkipSubtree() {
				int nDepth = 0;
				while ( nDepth > 0 || !m_reader.Current.IsEnd ) {
					RichTextElement elem = m_reader.Current;
					if ( elem.IsStart && !elem.IsEnd )
						nDepth++;
					else if ( elem.IsEnd && !elem.IsStart )
						nDepth--;
					if ( !MoveNext() )
						return;
				}
			}

			public bool Visit( RichTextInterlinearColumnSeparator separator ) {
				return MoveNext();
			}

			public bool Visit( RichTextInlineStart inlineStart ) {
				Verify.IsTrue( MoveNext() );
				ConvertSubtree();
				return MoveNext();
			}

			public bool Visit( RichTextInlineEnd inlineEnd ) {
				Verify.IsTrue( MoveNext() );
				ConvertSubtree();
				return MoveNext();
			}

			public bool Visit( RichTextTab tab ) {
				// Tabs only accumulate; AddWord turns any positive count into one space unit.
				++m_nTabsSinceLastText;

				return MoveNext();
			}

			public bool Visit( RichTextSpan span ) {
				Verify.IsTrue( MoveNext() );
				ConvertSubtree();
				return MoveNext();
			}

			public bool Visit( RichTextData data ) {
				bool bIsBibleTag = false;

				// A "bible" field raises the depth for its own subtree only; the depth is lowered
				// again after ConvertSubtree returns.
				if ( data is RichTextField ) {
					bIsBibleTag = ( (RichTextField) data ).Fields.Contains( "bible" );
					if ( bIsBibleTag ) {
						m_nBibleFlagDepth++;
					}
				} else if ( data is RichTextReference ) {
					RichTextReference rtReference = (RichTextReference) data;
					// Only references carrying the "bible" field are kept. They are grouped under
					// the interlinear tag inside an interlinear run, otherwise under the
					// reference's own tag, which must be non-empty. The tag is marked new so the
					// next added word receives it.
					if ( rtReference.ReferenceFields != null && rtReference.ReferenceFields.Contains( "bible" ) ) {
						string strTag = string.IsNullOrEmpty( m_strInterlinearTag ) ? rtReference.Tag : m_strInterlinearTag;
						Verify.IsFalse( string.IsNullOrEmpty( strTag ) );

						AddReferenceForTag( strTag, rtReference.Reference );
						m_setNewTags.Add( strTag );
					}
				}

				Verify.IsTrue( MoveNext() );
				ConvertSubtree();
				if ( bIsBibleTag ) {
					m_nBibleFlagDepth--;
				}

				return MoveNext();
			}

			public bool Visit( RichTextInlineObject obj ) {
				Verify.IsTrue( MoveNext() );
				ConvertSubtree();
				return MoveNext();
			}

			public bool Visit( RichTextEndElement end ) {
				Verify.IsTrue( MoveNext() );
				return MoveNext();
			}

			#endregion

			private bool MoveNext() {
				return m_reader.MoveNext();
			}

			private void AddReferenceForTag( string strTag, DataTypeReference dataTypeReference ) {
				// Several references under the same tag accumulate in one list until a word takes
				// them.
				List<DataTypeReference> listRefForThisTag = m_dictReferencesForTag.GetOrAddValue( strTag, () => new List<DataTypeReference>() );
				listRefForThisTag.Add( dataTypeReference );
			}

			/// <summary>
			/// Runs tagged with the skip tag, such as the line-break runs from s_richTextSettings,
			/// add nothing and leave pending references for the next word.
			/// </summary>
			private void AddWord( RichTextRun run ) {
				if ( m_strSkipTag == run.Tag )
					return;

				List<RichTextContentWordData> wordData = new List<RichTextContentWordData>();

				// Every tag in m_setNewTags has a dictionary entry, because both are filled
				// together in Visit(RichTextData). Removing the entry makes each reference list go
				// to exactly one word.
				foreach ( string strTag in m_setNewTags ) {
					wordData.Add( new RichTextContentWordData( strTag, m_dictReferencesForTag[strTag] ) );
					m_dictReferencesForTag.Remove( strTag );
				}

				// The culture comes from the first word data that has a lemma, or is null when
				// none does.
				Culture culture = wordData.Select( data => data.Lemma ).WhereNotNull().Select( lemma => Culture.Create( lemma.Language ) ).FirstOrDefault();

				if ( false == string.IsNullOrEmpty( m_strInterlinearTag ) ) {
					// This overwrites the tag on the run object itself, which is stored in the
					// unit.
					run.Tag = m_strInterlinearTag;
				}

				// Any number of tabs since the last word produces a single space unit before it,
				// which shares the word's culture but carries no word data.
				if ( m_nTabsSinceLastText > 0 ) {
					m_nTabsSinceLastText = 0;
					m_listContentUnits.Add( new RichTextContentUnitOld( new RichTextRun() { Text = " " }, ListUtility.CreateReadOnlyCollection<RichTextContentWordData>(), culture ) );
				}

				m_listContentUnits.Add( new RichTextContentUnitOld( run, wordData.AsReadOnly(), culture ) );
				m_setNewTags.Clear();
			}

			private readonly IEnumerator<RichTextElement> m_reader;
			/// <summary>
			/// Tags whose references have not yet been given to a word; cleared after each added
			/// word.
			/// </summary>
			private readonly HashSet<string> m_setNewTags;
			private readonly Dictionary<string, List<DataTypeReference>> m_dictReferencesForTag;
			private readonly List<RichTextContentUnitOld> m_listContentUnits;
			private readonly string m_strSkipTag;
			private string m_strInterlinearTag;
			private RichTextRun m_runInterlinear;
			/// <summary>
			/// Nesting depth of "bible" fields; positive means runs are extracted.
			/// </summary>
			private int m_nBibleFlagDepth;
			private int m_nTabsSinceLastText;
			private bool m_bIsInterlinearLineVisible;
		}

		#endregion

		#region Private Members

		private readonly ResourceManager m_resourceManager;
		private readonly LibraryCatalog m_libraryCatalog;
		private readonly ReverseInterlinearManager m_reverseInterlinearManager;
		private readonly ResourceLists m_resourceLists;
		private readonly TransliterationManager m_transliterationManager;

		#endregion

		#region Private Constants...

		/// <summary>
		/// Line-break runs from s_richTextSettings carry this tag, and AddWord ignores runs that
		/// carry it.
		/// </summary>
		private const string c_strSkipTag = "RichTextContentExtractor:SkipTag";

		/// <summary>
		/// Shared by every ExtractUnitsOld call; the line-break list holds one empty run tagged
		/// with c_strSkipTag.
		/// </summary>
		private static readonly ResourceRichTextSettings s_richTextSettings = new ResourceRichTextSettings() {
			// Removes bible:SYMBOL in the get-resource-itext response
			ExcludeAlternateText = true,
			// Removes external links inserted by browser plugins when copying from web sites
			ExcludeLinks = true,
			// Else we will get <milestone href="pf:/milestone/gkm39cd6e87" rel="note-end" /> for notes; later, when GetRichTextContentAtMilestone resolves the note-start, </p> ends up in the gap between them
			ExcludeMilestones = true,
			// So that we can hit our skip tag and avoid assigning certain words to be "Unknown"
			IncludeTags = true,
			// Put a RichTextElement into the LineBreak list so that rich text will not be processed by RemapProcessorMilestones.SupplementRichTextIntoOpenTag
			LineBreak = new List<RichTextElement>() { new RichTextRun() { Text = string.Empty, Tag = c_strSkipTag } }.AsReadOnly()
		};

		#endregion
	}
}
