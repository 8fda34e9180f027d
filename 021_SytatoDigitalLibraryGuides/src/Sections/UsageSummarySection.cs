/*
 * Builds a usage summary guide section for a word. For each grammatical context in which the key's
 * lemma occurs within the parent's selected reference range, it gathers example hits as
 * concordance lines in both the translation language and the original language. DoWork runs as a
 * sequence of async actions started by OnStartWork: it reads the key on the calling context, opens
 * resources and renders hits on the thread pool, and switches back to the sync context to publish
 * languages and results. Within a context, hits whose stemmed center word repeats are folded into
 * a count on the first such hit, and only the most frequent few are kept. SelectedLanguage picks
 * which of the two stored result sets GrammaticalContexts exposes, and GetReferenceGroups and
 * ExportToRichTextCore both follow that choice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Documents;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.GrammaticalRelationships;
using Sytato.DigitalLibrary.Resources.LemmaList;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.DigitalLibrary.Resources.WordLexicon;
using Sytato.DigitalLibrary.RichText;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections {
	/// <summary>
	/// Guide section that keeps two parallel result sets, one for the translation and one for the
	/// original language, and swaps between them when SelectedLanguage changes.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class UsageSummarySection: GrammaticalRelationshipsSectionBase {

		#region Constants

		/// <summary>
		/// Upper bound on hits kept per context and per language, applied after the hits are ranked
		/// by SimilarMarkCount in DoWork.
		/// </summary>
		private const int c_nMaxResults = 4;

		#endregion

		#region Constructors

		/// <summary>
		/// Passes null grammatical relationship resource selectors to the base; the private copy
		/// constructor passes the source section's selectors instead.
		/// </summary>
		public UsageSummarySection( ResourceManager resourceManager, LibraryCatalog libraryCatalog, ResourceLists resourceLists, ReverseInterlinearManager reverseInterlinearManager )
			: base( resourceManager, libraryCatalog, resourceLists, reverseInterlinearManager, null ) {
		}

		#endregion

		#region Public exposed for Sytato Shell Functionality

		/// <summary>
		/// The grammatical contexts to display for the selected language
		/// </summary>
		public ReadOnlyCollection<UsageSummaryContextModel> GrammaticalContexts {
			// VerifyAccess guards reads; DoWork switches to the sync context before it assigns
			// this property, directly or through SetLanguage.
			get {
				VerifyAccess();
				return m_collGrammaticalContexts;
			}
			set {
				// Holds whichever of the translated or original collections SetLanguage last
				// chose; it is null until DoWork has produced results.
				SetPropertyField(GrammaticalContextsProperty, value, ref m_collGrammaticalContexts);
			}
		}

		/// <summary>
		/// Returns the name for the section
		/// </summary>
		public override string Name {
			get {
				// Fixed identifier for the section, separate from the localized Title.
				return "UsageSummary";
			}
		}

		/// <summary>
		/// Returns the human-readable title of the section
		/// </summary>
		public override string Title {
			get {
				return OurResources.GuidePanelUsageSummarySectionTitle;
			}
		}

		public override string Description {
			get {
				return OurResources.GuidePanelUsageSummarySectionDescription;
			}
		}

		public override string SortTitle {
			get {
				return OurResources.GuidePanelUsageSummarySectionTitle;
			}
		}

		/// <summary>
		/// Returns the version number of this section
		/// </summary>
		public override int Version {
			get {
				return 1;
			}
		}

		/// <summary>
		/// Returns a collection of languages that are available in this section.
		/// </summary>
		public ReadOnlyCollection<LanguageName> AvailableLanguages {
			get {
				// Filled by DoWork with exactly two entries, the translation language first and
				// the original language second.
				VerifyAccess();
				return m_collAvailableLanguages;
			}
			set {
				SetPropertyField(AvailableLanguagesProperty, value, ref m_collAvailableLanguages);
			}
		}

		/// <summary>
		/// Returns the selected language.
		/// </summary>
		public LanguageName SelectedLanguage {
			get {
				VerifyAccess();
				return m_languageSelected;
			}
			set {
				// The field is stored before SetLanguage runs, so SetLanguage compares the new
				// value against the translation language.
				SetPropertyField(SelectedLanguageProperty, value, ref m_languageSelected);
				// Re-points GrammaticalContexts at the matching result set on every assignment.
				SetLanguage();
			}
		}

		/// <summary>
		/// Indicates if this guide section supports exposing reference groups to the Save As Passage List feature.
		/// </summary>
		public override bool SupportsSaveAsPassageList {
			get {
				return true;
			}
		}

		#endregion

		#region Override Methods

		/// <summary>
		/// Formats the localized passage list title from the section title, the subtitle (the
		/// grammatical resource's short title), the selected language's display title and the
		/// rendered key.
		/// </summary>
		public override string GetPassageListTitle( ResourceLists resourceLists ) {
			var languageName = Culture.Current.GetLanguageTitle( m_languageSelected );
			var keyText = Key.Render( resourceLists );
			return Culture.Current.Format( OurResources.GuidePanelUsageSummaryPassageListTitle, Title, Subtitle, languageName, keyText );
		}

		/// <summary>
		/// Returns a collection of reference groups to expose to the Save As feature.
		/// </summary>
		public override IEnumerable<AsyncAction> GetReferenceGroups() {
			// Builds one reference group per context, titled with the context's head-token display
			// text and listing the Bible reference of each of its hits.
			var list = new List<ReferenceGroup>();
			// Uses the same comparison as SetLanguage, so the saved groups match the contexts
			// currently on screen.
			if ( m_languageSelected == m_languageTranslated ) {
				list.AddRange( m_collGrammaticalContextsTranslated.Select(
					context => new ReferenceGroup( SectionsUtility.ConvertHeadTokenToDisplayText( context.Title ),
						context.Hits.Select( hit => hit.Reference.BibleReference ) ) ) );
			} else {
				list.AddRange( m_collGrammaticalContextsOriginal.Select(
					context => new ReferenceGroup( SectionsUtility.ConvertHeadTokenToDisplayText( context.Title ),
						context.Hits.Select( hit => hit.Reference.BibleReference ) ) ) );
			}

			// Yields a single action that returns the finished groups as a read-only collection.
			yield return AsyncActions.Return( list.ToReadOnlyCollection() );
		}

		/// <summary>
		/// Renders a heading, then for each exposed context a bold title and a table with one row
		/// per hit, then the notes section.
		/// </summary>
		protected override IEnumerable<RichTextElement> ExportToRichTextCore( IWorkState workState ) {
			List<RichTextElement> list = new List<RichTextElement>( GuideSectionExportUtility.CreateSectionHeading( Title, Subtitle ) );

			// Nothing but the heading and notes is written when DoWork has not yet produced
			// results.
			if ( GrammaticalContexts != null ) {
				foreach ( UsageSummaryContextModel context in GrammaticalContexts ) {
					if ( context.Title != null ) {
						// The paragraph's top margin of 4 separates each context title from the
						// table of the previous context.
						using ( RichTextUtility.AddScopedElement( list, new RichTextParagraph() { Margin = new RichTextFrameThickness( 0, 4, 0, 0 ) } ) ) {
							list.Add( new RichTextRun() { FontBold = true, Text = context.Title } );
						}
					}
					if ( context.Hits != null ) {
						using ( RichTextUtility.AddScopedElement( list, new RichTextTable() ) ) {
							// Each row has four cells with column spans 4, 10, 5 and 10 (29 in
							// total): reference, right-aligned left context, centered hit, and
							// left-aligned right context.
							foreach ( UsageSummaryHitModel hit in context.Hits ) {
								// Character count of the hit's first run, taken from the space left for the surrounding text
								var bc = new { nCharCount = 0 };

								// KeepRowsTogether asks the layout not to split a hit's row across
								// pages.
								using ( RichTextUtility.AddScopedElement( list, new RichTextTableRow() { KeepRowsTogether = true } ) ) {
									// Reference cell
									using ( RichTextUtility.AddScopedElement( list, new RichTextTableCell() { ColumnSpan = 4 } ) ) {
										using ( RichTextUtility.AddScopedElement( list, new RichTextParagraph() ) ) {
											if ( hit.Reference != null ) {
												RichTextRun firstRun;
												firstRun = hit.Text.FirstOrDefault() as RichTextRun;
												// Anonymous type properties are read-only, so a new
												// instance replaces bc; nCharCount stays 0 for hits
												// without a Reference.
												bc = new { nCharCount = firstRun.Text.ToString().Length };

												// Wraps the rendered reference in a link to that
												// Bible reference.
												using ( RichTextUtility.AddScopedElement( list, new RichTextResourceLinkFromResource() { Reference = hit.Reference.BibleReference } ) ) {
													list.AddRange( DataTypeUtility.RenderRichTextCurrentCulture( hit.Reference.BibleReference, DataTypeRenderStyle.R ) );
												}
											}
										}
									}

									// "pre-text" cell
									using ( RichTextUtility.AddScopedElement( list, new RichTextTableCell() { ColumnSpan = 10 } ) ) {
										// Right alignment pushes the kept text up against the hit
										// cell.
										using ( RichTextUtility.AddScopedElement( list, new RichTextParagraph() { TextAlignment = RichTextAlignment.Right } ) ) {
											// Convert a list of scattered RichTextRuns to a single string
											int maximumCharacterCount = 34;
											string strPreRun = "";
											// Joins every RichTextRun's text and ignores other
											// element kinds. The query that follows keeps the
											// smallest word break whose tail fits in 34 minus
											// nCharCount characters. For example, a 50-character
											// string with nCharCount 4 has a budget of 30, so only
											// breaks at 20 or later qualify and the earliest of
											// them wins; the text from that break on is kept, with
											// leading spaces trimmed.
											for ( int i = 0; i <= hit.PreText.Count - 1; i++ ) {
												var r = hit.PreText[i] as RichTextRun;
												if ( r != null ) {
													strPreRun += r.Text;
												}
											}
											// Find out the set of acceptable truncation positions
											int nPosition = (from nBreak in TextBreaker.GetWordBreaks( strPreRun, Culture.Current )
															 where strPreRun.Length - nBreak <= (maximumCharacterCount - bc.nCharCount)
															 select nBreak).Min();

											// Resize the substring
											list.Add( new RichTextRun { Text = strPreRun.Substring( nPosition ).TrimStart() } );
										}
									}

									// The hit itself
									using ( RichTextUtility.AddScopedElement( list, new RichTextTableCell() { ColumnSpan = 5 } ) ) {
										// The hit cell uses GrammarUtility's mark background so
										// the hit stands out from its context cells.
										using ( RichTextUtility.AddScopedElement( list, new RichTextParagraph() { TextAlignment = RichTextAlignment.Center, BackgroundColor = GrammarUtility.MarkBackgroundColor } ) ) {
											if ( hit.Reference != null ) {
												// Links the hit text to its position in the reverse
												// interlinear's associated resource; HasUnderline is
												// false so the link looks like plain text.
												using ( RichTextUtility.AddScopedElement( list, new RichTextResourceLink() { ResourceId = hit.Reference.ResourceId, Reference = hit.Reference.BibleReference, HasUnderline = false } ) ) {
													list.AddRange( hit.Text );
												}
											}
										}
									}
									// "post-text" cell
									using ( RichTextUtility.AddScopedElement( list, new RichTextTableCell() { ColumnSpan = 10 } ) ) {
										using ( RichTextUtility.AddScopedElement( list, new RichTextParagraph() { TextAlignment = RichTextAlignment.Left } ) ) {
											// Convert a list of scattered RichTextRuns to a single string
											string strPostRun = "";
											for ( int i = 0; i <= hit.PostText.Count - 1; i++ ) {
												var r = hit.PostText[i] as RichTextRun;
												if ( r != null ) {
													strPostRun += r.Text;
												}
											}
											// The same 34-character budget less nCharCount applies
											// here, but the largest word break within the budget
											// is chosen and the text before it is kept. With
											// budget 30 and breaks at 5, 12, 28 and 35, the cut
											// falls at 28.
											int maximumCharacterCount = 34;
											// Find out the set of acceptable truncation positions
											int nPosition = (from nBreak in TextBreaker.GetWordBreaks( strPostRun, Culture.Current )
															 where nBreak <= (maximumCharacterCount - bc.nCharCount)
															 select nBreak).Max();

											// Resize the substring
											list.Add( new RichTextRun { Text = strPostRun.Substring( 0, nPosition ).TrimEnd() } );
										}
									}
								}
							}
						}
					}
				}
			}

			// Notes are appended after all contexts.
			list.AddRange( GuideSectionExportUtility.CreateNotesSection( Notes ) );
			return list;
		}

		/// <summary>
		/// The copy carries over only the constructor dependencies and resource selectors;
		/// languages and results are left unset until work runs again on the copy.
		/// </summary>
		protected override GuideSection OnCopy() {
			return new UsageSummarySection( this );
		}

		private UsageSummarySection( UsageSummarySection other )
			: base( other.ResourceManager, other.LibraryCatalog, other.ResourceLists, other.ReverseInterlinearManager, other.GrammaticalRelationshipResourceSelectors ) {

		}

		/// <summary>
		/// DoWork is static and receives the section explicitly, so every access to section state
		/// in it goes through that reference.
		/// </summary>
		protected override IEnumerable<AsyncAction> OnStartWork() {
			return DoWork( this );
		}

		#endregion

		#region Private Methods

		private static IEnumerable<AsyncAction> DoWork( UsageSummarySection section ) {
			// The StartWorking scope stays open for the whole sequence, including every early
			// yield break.
			using ( var scope = section.StartWorking() ) {
				//String Renderer object for reverse interlinear highlights
				Func<string, RichTextRun> renderer = null;

				// The key is cast straight to WordGuideKey; a null key ends the work with no
				// content set.
				var wordGuideKey = (WordGuideKey) section.Key;
				if( wordGuideKey == null ) {
					// Just get out silently if there is no key
					yield break;
				}

				var lemma = wordGuideKey.Lemma;

				// The word number is used only when the lemma is converted to another
				// versification below.
				var wordOccurrence = wordGuideKey.WordNumber;
				var resourceManager = section.ResourceManager;

				var reverseInterlinearManager = section.ReverseInterlinearManager;

				var resourceLists = section.ResourceLists;

				var libraryCatalog = section.LibraryCatalog;

				// The grammatical resource id is resolved from the selectors for the lemma's
				// language before leaving the calling context.
				string grammaticalResourceId = GetSelectedGrammaticalResource( section.GrammaticalRelationshipResourceSelectors, lemma.Language );

				// The highlight color is read from application resources here, before the switch
				// to the thread pool, and captured by the renderer for center words.
				var colorMarkForeground = ColorUtility.ToColor32( ApplicationResourceUtility.FindResource<System.Windows.Media.Color>( "SearchResultHitForegroundColor" ) );
				renderer = ( string s ) => new RichTextRun() {
					Text = s,
					FontColor = colorMarkForeground,
				};

				// Everything from here until the next SwitchToSyncContext opens resources and
				// queries documents off the UI context.
				yield return AsyncActions.SwitchToThreadPool;

				// Caches aligned words per merged Bible reference, so hits that share a reference
				// within this run read the alignment only once.
				var mapReferencesToAlignedWords = new Dictionary<BibleReference, ReadOnlyCollection<TextAlignmentColumnBase>>();

				// Attempt to open the grammatical relationship resource first; if we fail, break out silently
				GrammaticalRelationshipsResource grammaticalResource = GetGrammaticalRelationshipsResource( resourceLists, resourceManager, lemma, grammaticalResourceId );

				// A missing grammatical relationships resource ends the work quietly; the
				// section's properties keep their previous values.
				if( grammaticalResource == null ) {
					// Just get out silently
					yield break;
				}

				// The short title becomes the section's Subtitle once results are published.
				string subtitle = LibraryCatalogUtility.GetShortTitle( libraryCatalog, grammaticalResource.ResourceId );

				// The lemma might be for an alternate versification
				lemma = LemmaUtility.ConvertIfNecessary( lemma, wordOccurrence, grammaticalResource.ResourceId,
																						resourceLists, AsyncWorkItem.Current, true );

				// Ask the grammatical relationship resource document for the hits by context for the lemma given the current
				// selection
				ReadOnlyCollection<GrammaticalContext> hits = grammaticalResource.GetLemmaHitsByContext( lemma,
																											section.Parent.SelectedReferenceRange,
																											AsyncWorkItem.Current );

				// Each context yields one model in each list, even when none of its hits produced
				// text.
				var listTranslated = new List<UsageSummaryContextModel>();
				var listOriginal = new List<UsageSummaryContextModel>();

				// Open the reverse interlinear resource to extract the words in the hits so we can build the concordances

				//1. Open the view model
				var revInterlinearResource = SectionsUtility.OpenSectionReverseInterlinear( wordGuideKey.SourceResourceId, lemma.Language, reverseInterlinearManager, resourceManager, resourceLists, AsyncWorkItem.Current );

				//2. Check that it exists
				if ( revInterlinearResource == null ) {
					// Just get out silently
					yield break;
				}
				//3. Dynamically cast to the BibleDataType.
				var currentBibleDataType = revInterlinearResource.DataType as BibleDataType;
				if ( currentBibleDataType == null ) {
					// Just get out silently
					yield break;
				}

				// Reference supersets of the reverse interlinear are used to merge each hit's
				// references into one Bible reference.
				var superReferences = ( revInterlinearResource.GetReferenceSupersets() ).Cast<BibleReference>();

				// Right-to-left original languages have their before and after text swapped when
				// the original-language hit models are built.
				bool isRightToLeft = TextScriptUtility.IsRightToLeft( lemma.Language );

				// Languages are set on the sync context because the property setters call
				// VerifyAccess-guarded members and SetLanguage.
				yield return AsyncActions.SwitchToSyncContext;

				section.m_languageOriginal = lemma.Language;
				section.m_languageTranslated = revInterlinearResource.TranslationLanguage;

				section.AvailableLanguages = new List<LanguageName>() {
						section.m_languageTranslated,
						section.m_languageOriginal
					}
				.AsReadOnly();

				// Selecting the translation here makes it the default view whenever new work runs.
				section.SelectedLanguage = section.m_languageTranslated;

				// Hit rendering and stemming continue on the thread pool; UntilCanceled stops both
				// loops early when the work item is canceled.
				yield return AsyncActions.SwitchToThreadPool;

				// For each grammatical context...
				foreach( GrammaticalContext context in hits.UntilCanceled() ) {
					// Per-context accumulators; the stem dictionary is shared by the original and
					// translated hits of one context and is keyed by stem plus context title.
					var listOriginalContextHits = new List<UsageSummaryHitModel>();
					var listTranslatedContextHits = new List<UsageSummaryHitModel>();
					var stemDictionary = new Dictionary<String, UsageSummaryHitModel>();

					// For each hit in the context...
					foreach( GrammaticalHit hit in context.Hits.UntilCanceled() ) {
						// Receives the original-language verse position of the center word; a
						// negative value skips the original-language model for this hit.
						int nCenterColumnWordVersePosition = 0;
						// Hits without references, or whose references do not merge into a single
						// reference, are skipped entirely.
						if( !hit.References.Any() ) {
							continue;
						}

						// Create a concordance of the text for presentation
						BibleReference reference = GrammarUtility.ConvertAndMergeReferences( hit.References, superReferences );

						if( reference == null ) {
							continue;
						}

						// Hit.Hits feeds marks and hit.Marks feeds highlights, and the same pair
						// is passed to every ConcordanceUtility and rendering call below.
						IEnumerable<StringReference> marks = hit.Hits.Downcast<DataTypeReference, StringReference>();
						IEnumerable<StringReference> highlights = hit.Marks.Downcast<DataTypeReference, StringReference>();
						ReadOnlyCollection<TextAlignmentColumnBase> alignedWords = mapReferencesToAlignedWords.GetOrAddValue( reference, () => BibleReferenceUtility.EnumerateVerses( reference.StartPoint, reference.EndPoint ).SelectMany( dtr => revInterlinearResource.GetTextAlignment( AsyncWorkItem.Current, dtr ) ).ToList().AsReadOnly() );

						ReverseInterlinearReference reverseInterlinearReference = null;

						// Only a positive document position produces a
						// ReverseInterlinearReference; otherwise the hit models carry a null
						// Reference.
						int documentPosition = ConcordanceUtility.GetFirstHitDocumentPosition( alignedWords, highlights );

						if( documentPosition > 0 ) {
							reverseInterlinearReference = new ReverseInterlinearReference( revInterlinearResource.GetAssociatedResourceId(),
																								reference, documentPosition );
						}

						int leftBoundaryDelta;
						int centralBoundaryDelta;
						string displayText;

						// leftBoundaryDelta is the number of tuples before the center span, and
						// centralBoundaryDelta is the length of that span. A negative
						// leftBoundaryDelta means no translated hit is built.
						ReadOnlyCollection<TupleStruct<string, ConcordanceUtility.ConcordanceHighlight>> recordTranslatedTuples =
							ConcordanceUtility.GetTranslatedTuples( alignedWords, marks, highlights, out leftBoundaryDelta, out centralBoundaryDelta, out displayText );
												
						// Three renderers: plain for ordinary words, bold for pre and post
						// context, and gray for words tagged as having no lemma.
						Func<string, RichTextRun> normalRenderer = ( string s ) => new RichTextRun() {
							Text = s,
						};

						Func<string, RichTextRun> centralRenderer = ( string s ) => new RichTextRun() {
							Text = s,
							FontBold = true,
						};

						Func<string, RichTextRun> noLemmaRenderer = ( string s ) => new RichTextRun() {
							Text = s,
							FontColor = s_colorNoneForeground,
						};

						// Empty defaults keep the hit model valid when a segment is not rendered.
						IEnumerable<RichTextElement> preRichText = new RichTextElement[] { };
						IEnumerable<RichTextElement> centerRichText = new RichTextElement[] { };
						IEnumerable<RichTextElement> postRichText = new RichTextElement[] { };
						// For example, with 10 tuples, leftBoundaryDelta 3 and
						// centralBoundaryDelta 2, the pre text is tuples 0 to 2, the center is 3
						// and 4 rendered in the highlight color, and the post text is 5 to 9.
						if ( leftBoundaryDelta >= 0 ) {
							// Render all the words leading up to the boundary
							
							//This first render is only applicable if we actually found a lemma
							preRichText = leftBoundaryDelta > 0 ? recordTranslatedTuples.Take( leftBoundaryDelta ).GetTranslatedSummaryRichTextForReference( marks, highlights, normalRenderer, centralRenderer, noLemmaRenderer ) : new RichTextElement[] { };
							if ( leftBoundaryDelta >= 0 ) {
								// Render all the words after the boundary up to the number of tokens that we wish
								centerRichText = recordTranslatedTuples.Skip( leftBoundaryDelta ).Take( centralBoundaryDelta ).GetTranslatedSummaryRichTextForReference( marks, highlights, normalRenderer, renderer, noLemmaRenderer );

								// Render all the words after the above
								postRichText = recordTranslatedTuples.Skip( leftBoundaryDelta + centralBoundaryDelta ).GetTranslatedSummaryRichTextForReference( marks, highlights, normalRenderer, centralRenderer, noLemmaRenderer );
							}
						}


						ReadOnlyCollection<TupleStruct<TextAlignmentOriginalWord, ConcordanceUtility.ConcordanceHighlight>> recordOriginalTuples =
							ConcordanceUtility.GetOriginalTuples( alignedWords, marks, highlights, out nCenterColumnWordVersePosition );

						// Original words are split by VersePosition relative to the center
						// position; the center words use the highlight renderer. The model takes
						// (reference, center, pre, post), so for right-to-left scripts the
						// after-text fills the pre slot.
						if ( nCenterColumnWordVersePosition >= 0 ) {
							IEnumerable<RichTextElement> originalBeforeRichText = recordOriginalTuples.Where( word => word.First.VersePosition < nCenterColumnWordVersePosition ).GetOriginalSummaryRichTextForReference( marks, highlights, normalRenderer, centralRenderer, noLemmaRenderer );
							IEnumerable<RichTextElement> originalCenterRichText = recordOriginalTuples.Where( word => word.First.VersePosition == nCenterColumnWordVersePosition ).GetOriginalSummaryRichTextForReference( marks, highlights, normalRenderer, renderer, noLemmaRenderer );
							IEnumerable<RichTextElement> originalAfterRichText = recordOriginalTuples.Where( word => word.First.VersePosition > nCenterColumnWordVersePosition ).GetOriginalSummaryRichTextForReference( marks, highlights, normalRenderer, centralRenderer, noLemmaRenderer );

							// UsageSummaryHit data type will store the model for an individual hit
							UsageSummaryHitModel hitOriginal = isRightToLeft ? new UsageSummaryHitModel( reverseInterlinearReference, originalCenterRichText, originalAfterRichText, originalBeforeRichText ) : new UsageSummaryHitModel( reverseInterlinearReference, originalCenterRichText, originalBeforeRichText, originalAfterRichText );

							// The stem key is the language stemmer's stem of the first center
							// run's text, with punctuation stripped and one trailing whitespace
							// character removed, followed by the context title.
							var stemmer = new LanguageInfo( section.m_languageOriginal );
							string stemDictionaryKey = stemmer.Stem( s_reEndWhiteSpace.Replace( s_rePunctuation.Replace( ( ( RichTextRun ) originalCenterRichText.First() ).Text ?? string.Empty, "" ), "" ) ) + context.Title;

							UsageSummaryHitModel stemExampleOriginal;
							// The first hit with a given key is kept as the example; later ones
							// only increase its SimilarMarkCount.
							if ( !stemDictionary.TryGetValue( stemDictionaryKey, out stemExampleOriginal ) ) {
								stemDictionary.Add( stemDictionaryKey, hitOriginal );
								listOriginalContextHits.Add( hitOriginal );
							} else {
								++stemExampleOriginal.SimilarMarkCount;
							}
						}
						// The translated hit model uses the display text returned with the
						// translated tuples as the source of its stem key.
						if ( leftBoundaryDelta >= 0 ) {
							// Argument order is reference, center, pre, post.
							UsageSummaryHitModel hitTranslated = new UsageSummaryHitModel( reverseInterlinearReference, centerRichText, preRichText, postRichText );

							var stemmer = new LanguageInfo( section.m_languageTranslated );
							string stemDictionaryKey = stemmer.Stem( s_reEndWhiteSpace.Replace( s_rePunctuation.Replace( displayText, "" ), "" ) ) + context.Title;

							UsageSummaryHitModel stemExampleTranslated;
							if ( !stemDictionary.TryGetValue( stemDictionaryKey, out stemExampleTranslated ) ) {
								stemDictionary.Add( stemDictionaryKey, hitTranslated );
								listTranslatedContextHits.Add( hitTranslated );
							} else {
								++stemExampleTranslated.SimilarMarkCount;
							}
						}
						
					}

					// OrderByDescending is stable, so hits with equal counts keep their encounter
					// order before Take keeps the first four.
					listTranslated.Add( new UsageSummaryContextModel( context.Title, listTranslatedContextHits.OrderByDescending( x => x.SimilarMarkCount ).Take( c_nMaxResults ) ) );
					listOriginal.Add( new UsageSummaryContextModel( context.Title, listOriginalContextHits.OrderByDescending( x => x.SimilarMarkCount ).Take( c_nMaxResults ) ) );
				}

				// Results are published back on the sync context.
				yield return AsyncActions.SwitchToSyncContext;

				// Both lists are ordered by the shared GrammaticalRelationshipsUtility ordering
				// before they are stored.
				section.m_collGrammaticalContextsTranslated = GrammaticalRelationshipsUtility.OrderModels( listTranslated ).ToList().AsReadOnly();

				section.m_collGrammaticalContextsOriginal = GrammaticalRelationshipsUtility.OrderModels( listOriginal ).ToList().AsReadOnly();

				// Called after both collections are stored, because the SelectedLanguage
				// assignment earlier ran before results existed.
				section.SetLanguage();

				// Counts contexts, not hits, so a lemma with any context marks the section as
				// having content.
				section.HasContent = listTranslated.Count > 0 || listOriginal.Count > 0;

				section.Subtitle = subtitle;
			}
		}

		/// <summary>
		/// Any selected language other than the translation language shows the original-language
		/// results.
		/// </summary>
		private void SetLanguage() {
			GrammaticalContexts = m_languageSelected == m_languageTranslated ? m_collGrammaticalContextsTranslated : m_collGrammaticalContextsOriginal;
		}
		#endregion

		#region Private Fields
		/// <summary>
		/// Set by DoWork to the translation and original languages in that order.
		/// </summary>
		private ReadOnlyCollection<LanguageName> m_collAvailableLanguages;
		private ReadOnlyCollection<UsageSummaryContextModel> m_collGrammaticalContexts;
		/// <summary>
		/// Built once per DoWork run; SetLanguage chooses between this and the original-language
		/// set.
		/// </summary>
		private ReadOnlyCollection<UsageSummaryContextModel> m_collGrammaticalContextsTranslated;
		private ReadOnlyCollection<UsageSummaryContextModel> m_collGrammaticalContextsOriginal;
		/// <summary>
		/// Taken from the reverse interlinear's TranslationLanguage; it is compared with the
		/// selected language to pick a result set.
		/// </summary>
		private LanguageName m_languageTranslated;
		/// <summary>
		/// Taken from the lemma's language and used for the original-language stemmer.
		/// </summary>
		private LanguageName m_languageOriginal;
		private LanguageName m_languageSelected;
		#endregion

		#region Private Static Members
		/// <summary>
		/// Property names derived from member expressions, passed as the keys to SetPropertyField.
		/// </summary>
		public static readonly string GrammaticalContextsProperty = ExpressionUtility.GetPropertyName<UsageSummarySection, ReadOnlyCollection<UsageSummaryContextModel>>( x => x.GrammaticalContexts );
		public static readonly string AvailableLanguagesProperty = ExpressionUtility.GetPropertyName<UsageSummarySection, ReadOnlyCollection<LanguageName>>( x => x.AvailableLanguages );
		public static readonly string SelectedLanguageProperty = ExpressionUtility.GetPropertyName<UsageSummarySection, LanguageName>( x => x.SelectedLanguage );
		// This matches any punctuation character recognized by the .NET Framework 4
		private static readonly Regex s_rePunctuation = new Regex( @"\p{P}" );
		// This matches a white space only if it occurs at the end of the string.
		private static readonly Regex s_reEndWhiteSpace = new Regex( @"\s$" );

		/// <summary>
		/// Opaque gray used by noLemmaRenderer for words tagged as having no lemma.
		/// </summary>
		private static readonly Color32 s_colorNoneForeground = Color32.FromArgb( 0xFF, 0xBE, 0xBE, 0xBE );
		#endregion
	}
}
