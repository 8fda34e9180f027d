using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Xml;
using Sytato.DataTypes.Specific;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows.Threading;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility.Windows;
using Sytato.DigitalLibrary.Guides;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
using Sytato.DigitalLibrary.Resources.PreachingThemes;
using Sytato.DigitalLibrary.Resources.WordSenses;
using Sytato.DigitalLibrary.ViewModels.ResourceList;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.RichText.Filters;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// The definition guide section class
    /// </summary>
    [ObjectiveCVisible]
    public sealed partial class DefinitionSection : GuideSection
    {
        /// <summary>
        /// Character length of the maximum character count
        /// </summary>
        private const int c_nMaxCharacterCount = 1000;

        /// <summary>
        /// Any collections below this size are considered small
        /// </summary>
        private const int c_smallCollectionSize = 5;

        /// <summary>
        /// XML element for writing/reading the selected collection
        /// </summary>
        private const string c_strSelectedCollection = "selected-collection";

        /// <summary>
        /// Backing field for the rich text content property.
        /// </summary>
        private IEnumerable<RichTextElement> m_seqContent;

        /// <summary>
        /// The name of the <see cref="RichTextContent"/> property.
        /// </summary>
        public static readonly string RichTextContentProperty = ExpressionUtility.GetPropertyName(
            ( DefinitionSection x ) => x.RichTextContent
        );

        /// <summary>
        /// Backing field for the resource link property.
        /// </summary>
        private ResourceLink m_resourceLink;

        /// <summary>
        /// The name of the <see cref="ResourceLink"/> property.
        /// </summary>
        public static readonly string ResourceLinkProperty = ExpressionUtility.GetPropertyName(
            ( DefinitionSection x ) => x.ResourceLink
        );

        /// <summary>
        /// Backing field for the resource link collection property.
        /// </summary>
        private ResourceLinkCollection m_articleLinkCollection;

        /// <summary>
        /// The name of the <see cref="ResourceLinkCollection"/> property.
        /// </summary>
        public static readonly string ResourceLinkCollectionProperty = ExpressionUtility.GetPropertyName(
            ( DefinitionSection x ) => x.ResourceLinkCollection
        );

        /// <summary>
        /// Backing field for the scope used to watch the selection toggle state.
        /// </summary>
        private Scope m_scopeCollectionSelectionActivation;

        /// <summary>
        /// The name of the <see cref="SelectedCollectionTitle"/> property.
        /// </summary>
        public static readonly string SelectedCollectionTitleProperty = ExpressionUtility.GetPropertyName(
            ( DefinitionSection x ) => x.SelectedCollectionTitle
        );

        /// <summary>
        /// Backing field for the selected collection.
        /// </summary>
        private ResourceCollectionInfo m_infoCollection;

        private ReadOnlyCollection<Concept> m_relatedTopics;

        /// <summary>
        /// The name of the <see cref="RelatedTopics"/> property.
        /// </summary>
        public static readonly string RelatedTopicsProperty = ExpressionUtility.GetPropertyName(
            ( DefinitionSection x ) => x.RelatedTopics
        );

        /// <summary>
        /// The name of the <see cref="HasRelatedTopics"/> property.
        /// </summary>
        public static readonly string HasRelatedTopicsProperty = ExpressionUtility.GetPropertyName(
            ( DefinitionSection x ) => x.HasRelatedTopics
        );

        /// <summary>
        /// Backing field for the RelatedThemes property.
        /// </summary>
        private ReadOnlyCollection<PreachingTheme> m_relatedThemes;

        /// <summary>
        /// The name of the <see cref="RelatedThemes"/> property.
        /// </summary>
        public static readonly string RelatedThemesProperty = ExpressionUtility.GetPropertyName(
            ( DefinitionSection x ) => x.RelatedThemes
        );

        /// <summary>
        /// The name of the <see cref="HasRelatedThemes"/> property.
        /// </summary>
        public static readonly string HasRelatedThemesProperty = ExpressionUtility.GetPropertyName(
            ( DefinitionSection x ) => x.HasRelatedThemes
        );

        private string m_searchTerms;

        /// <summary>
        /// The name of the <see cref="SearchTerms"/> property.
        /// </summary>
        public static string SearchTermsProperty = ExpressionUtility.GetPropertyName(
           ( Sections.RelatedTopicsSection x ) => x.SearchTerms
        );

        private string m_displaySearchTerms;

        /// <summary>
        /// The name of the <see cref="DisplaySearchTerms"/> property.
        /// </summary>
        public static string DisplaySearchTermsProperty = ExpressionUtility.GetPropertyName(
           ( Sections.RelatedTopicsSection x ) => x.DisplaySearchTerms
        );

        private ReadOnlyCollection<TopicGuideKey> m_parentConcepts;

        /// <summary>
        /// The name of the <see cref="ParentConcepts"/> property.
        /// </summary>
        public static string ParentConceptsProperty = ExpressionUtility.GetPropertyName(
           ( Sections.RelatedTopicsSection x ) => x.ParentConcepts
        );

        private ReadOnlyCollection<TopicGuideKey> m_childConcepts;

        /// <summary>
        /// The name of the <see cref="ChildConcepts"/> property.
        /// </summary>
        public static string ChildConceptsProperty = ExpressionUtility.GetPropertyName(
           ( Sections.RelatedTopicsSection x ) => x.ChildConcepts
        );

        private ReadOnlyCollection<WordSense> m_wordSenses;
        /// <summary>
        /// The name of the <see cref="BibleSenseLexiconLinks"/> property.
        /// </summary>
        public static string BibleSenseLexiconLinksProperty = ExpressionUtility.GetPropertyName(
            ( Sections.DefinitionSection x ) => x.BibleSenseLexiconLinks
        );

        /// <summary>
        /// Used to filter out punctuation keys
        /// </summary>
        private static readonly Regex s_rePunctuation = new Regex(@"^\p{P}+$");

        /// <summary>
        /// The resource collection manager.
        /// </summary>
        private readonly ResourceCollectionManager m_resourceCollectionManager;

        /// <summary>
        /// The key link manager.
        /// </summary>
        private readonly KeyLinkManager m_keyLinkManager;

        /// <summary>
        /// Manages the resources
        /// </summary>
        private readonly ResourceManager m_resourceManager;

        /// <summary>
        /// The library catalog
        /// </summary>
        private readonly LibraryCatalog m_libraryCatalog;

        /// <summary>
        /// The resource lists.
        /// </summary>
        private readonly Sytato.DigitalLibrary.Resources.ResourceLists m_resourceLists;

        /// <summary>
        /// Cached collection selector control.
        /// </summary>
        private readonly CollectionResourceListProviderSelectorViewModel m_collectionSelector;

        /// <summary>
        /// Initializes a new instance of the <see cref="DefinitionSection" /> class.
        /// </summary>
        /// <param name="resourceCollectionManager">The resource manager.</param>
        /// <param name="libraryCatalog">The library catalog.</param>
        /// <param name="keyLinkManager">The key link manager.</param>
        /// <param name="resourceLists">The resource lists.</param>
        /// <param name="resourceManager">The Resource Manager</param>
        public DefinitionSection(
            ResourceCollectionManager resourceCollectionManager,
            LibraryCatalog libraryCatalog,
            KeyLinkManager keyLinkManager,
            Sytato.DigitalLibrary.Resources.ResourceLists resourceLists,
            ResourceManager resourceManager )
        {
            if( resourceCollectionManager == null )
                throw new ArgumentNullException( "resourceCollectionManager" );
            if (libraryCatalog == null)
                throw new ArgumentNullException("libraryCatalog");
            if ( keyLinkManager == null )
                throw new ArgumentNullException( "keyLinkManager" );
            if ( resourceLists == null )
                throw new ArgumentNullException( "resourceLists" );
            if ( resourceManager == null )
                throw new ArgumentNullException( "resourceManager" );

            // The selector gets callbacks instead of a value, so it reads and writes
            // m_infoCollection through GetSelectedResources and SetCollection.
            m_collectionSelector = new CollectionResourceListProviderSelectorViewModel(
                resourceCollectionManager,
                libraryCatalog,
                GetSelectedResources,
                SetCollection,
                OurResources.CollectionsSelectorAllResources );

            m_resourceCollectionManager = resourceCollectionManager;
            m_keyLinkManager = keyLinkManager;
            m_libraryCatalog = libraryCatalog;
            m_resourceLists = resourceLists;
            m_resourceManager = resourceManager;
        }

        /// <summary>
        /// Gets the section name.
        /// </summary>
        /// <value>The name.</value>
        public override string Name
        {
            get
            {
                return "Definition";
            }
        }

        /// <summary>
        /// Gets the section title.
        /// </summary>
        /// <value>The title.</value>
        public override string Title
        {
            get
            {
                return OurResources.GuidePanelDefinitionSectionTitle;
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public override string Description
        {
            get
            {
                return OurResources.GuidePanelDefinitionSectionDescription;
            }
        }

        /// <summary>
        /// Gets the sort title for a guide section
        /// </summary>
        /// <value>The title.</value>
        public override string SortTitle
        {
            get
            {
                return OurResources.GuidePanelDefinitionSectionTitle;
            }
        }

        /// <summary>
        /// Gets the version of the section.
        /// </summary>
        /// <value>The version.</value>
        public override int Version
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Returns true if user settings are supported for this guide
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has settings; otherwise, <c>false</c>.
        /// </value>
        public override bool HasSettings
        {
            get
            {
                // Settings, meaning the collection choice, are offered only for word guides, even
                // though topic guides are also supported.
                return this.Parent.KeyKind == GuideKeyKind.Word;
            }
        }

        /// <summary>
        /// Gets the rich text content.
        /// </summary>
        /// <value>The content.</value>
        public IEnumerable<RichTextElement> RichTextContent
        {
            get { VerifyAccess(); return m_seqContent; }
            private set { VerifyAccess(); SetPropertyField( RichTextContentProperty, value, ref m_seqContent ); }
        }

        /// <summary>
        /// Gets the resource link.
        /// </summary>
        /// <value>The resource link.</value>
        public ResourceLink ResourceLink
        {
            get { VerifyAccess(); return m_resourceLink; }
            private set { VerifyAccess(); SetPropertyField( ResourceLinkProperty, value, ref m_resourceLink ); }
        }

        /// <summary>
        /// Gets the resource link collection.
        /// </summary>
        /// <value>The resource link collection.</value>
        public ResourceLinkCollection ResourceLinkCollection
        {
            get { VerifyAccess(); return m_articleLinkCollection; }
            private set { VerifyAccess(); SetPropertyField( ResourceLinkCollectionProperty, value, ref m_articleLinkCollection ); }
        }

        /// <summary>
        /// Gets the selected collection title or the "All Resources" text.
        /// </summary>
        public string SelectedCollectionTitle
        {
            get
            {
                VerifyAccess();

                if( m_infoCollection != null )
                    return m_infoCollection.Title;

                return OurResources.CollectionsSelectorAllResources;
            }
        }

        /// <summary>
        /// Gets the related topics.
        /// </summary>
        /// <value>The related topics.</value>
        public ReadOnlyCollection<Concept> RelatedTopics
        {
            get { VerifyAccess(); return m_relatedTopics; }
            // HasRelatedTopics is raised only when SetPropertyField reports that the value
            // changed. Unlike the other setters, this one does not call VerifyAccess.
            private set { if( SetPropertyField( RelatedTopicsProperty, value, ref m_relatedTopics ) ) RaisePropertyChanged( HasRelatedTopicsProperty ); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has related topics.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has related topics; otherwise, <c>false</c>.
        /// </value>
        public bool HasRelatedTopics
        {
            get
            {
                return !m_relatedTopics.IsNullOrEmpty();
            }
        }

        /// <summary>
        /// Gets the related themes.
        /// </summary>
        /// <value>The related themes.</value>
        public ReadOnlyCollection<PreachingTheme> RelatedThemes
        {
            get { VerifyAccess(); return m_relatedThemes; }
            private set { if( SetPropertyField( RelatedThemesProperty, value, ref m_relatedThemes ) ) RaisePropertyChanged( HasRelatedThemesProperty ); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has related themes.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has related themes; otherwise, <c>false</c>.
        /// </value>
        public bool HasRelatedThemes
        {
            get { return !m_relatedThemes.IsNullOrEmpty(); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a topic guide.
        /// </summary>
        public bool IsTopicGuide
        {
            get
            {
                return Key.Kind == GuideKeyKind.Topic;
            }
        }


        /// <summary>
        /// Gets the terms in the default Search resource when the guide is for a Topic Key
        /// </summary>
        public string SearchTerms
        {
            get
            {
                VerifyAccess();
                return m_searchTerms;
            }
            private set
            {
                SetPropertyField(DefinitionSection.SearchTermsProperty, value, ref m_searchTerms);
            }
        }

        /// <summary>
        /// Gets the search terms to display when the guide is for a Topic Key
        /// </summary>
        public string DisplaySearchTerms
        {
            get
            {
                VerifyAccess();
                return m_displaySearchTerms;
            }
            private set
            {
                SetPropertyField(DefinitionSection.DisplaySearchTermsProperty, value, ref m_displaySearchTerms);
            }
        }

        /// <summary>
        /// Gets the names of the parent concepts when the guide is for a Topic Key
        /// </summary>
        public ReadOnlyCollection<TopicGuideKey> ParentConcepts
        {
            get
            {
                VerifyAccess();
                return m_parentConcepts;
            }
            private set
            {
                SetPropertyField(DefinitionSection.ParentConceptsProperty, value, ref m_parentConcepts);
            }
        }

        /// <summary>
        /// Gets the names of the child concepts when the guide is for a Topic Key
        /// </summary>
        public ReadOnlyCollection<TopicGuideKey> ChildConcepts
        {
            get
            {
                VerifyAccess();
                return m_childConcepts;
            }
            private set
            {
                SetPropertyField(DefinitionSection.ChildConceptsProperty, value, ref m_childConcepts);
            }
        }

        /// <summary>
        /// Gets the names of the Bible Sense Lexicon (BSL) links when the guide is for a Topic Key
        /// </summary>
        public ReadOnlyCollection<WordSense> BibleSenseLexiconLinks
        {
            get
            {
                VerifyAccess();
                return m_wordSenses;
            }
            private set
            {
                SetPropertyField(DefinitionSection.BibleSenseLexiconLinksProperty, value, ref m_wordSenses);
            }
        }

        /// <summary>
        /// Gets the collection selector.
        /// </summary>
        public CollectionResourceListProviderSelectorViewModel CollectionSelector
        {
            get
            {
                VerifyAccess();
                return m_collectionSelector;
            }
        }

        /// <summary>
        /// Gets the small thrshold size.
        /// </summary>
        /// <value>The size.</value>
        public int SmallCollectionSize
        {
            get
            {
                return c_smallCollectionSize;
            }
        }

        /// <summary>
        /// Exports to rich text core.
        /// </summary>
        /// <param name="workState">State of the work.</param>
        /// <returns></returns>
        protected override IEnumerable<RichTextElement> ExportToRichTextCore( IWorkState workState )
        {
            List<RichTextElement> listContent = new List<RichTextElement>( GuideSectionExportUtility.CreateSectionHeading( Title, Subtitle ) );
            listContent.AddRange( GuideSectionExportUtility.CreateArticleResourceLinkRichText( ResourceLink ) );

            // Strip start tags at beginning and end tags at end.
            RichTextFilterChain filterChain = new RichTextFilterChain
            {
                Filters = 
                {
                    new RichTextStripStartAndMatchingEndFilter<RichTextParagraph>(),
                    new RichTextTruncateWordsFilter
                    {
                        MaximumCharacterCount = c_nMaxCharacterCount,
                        AppendEllipsis = true
                    }
                }
            };

            // The truncated text is wrapped in a paragraph with a margin of 8 on the left and
            // right and 4 on the top and bottom. The filters first strip a leading start tag and
            // its matching end tag, then cut the text to at most 1000 characters and add an
            // ellipsis.
            using( RichTextUtility.AddScopedElement( listContent, new RichTextParagraph { Margin = new RichTextFrameThickness( 8, 4, 8, 4 ) } ) )
                listContent.AddRange( filterChain.Execute( this.RichTextContent ) );

            // This dereferences ResourceLinkCollection without a null check. Clear and
            // InitializeFromKey set it to null, so export needs it to be assigned again before it
            // is reached.
            foreach( ResourceLink itemResourceLink in ResourceLinkCollection.Items )
                listContent.AddRange( GuideSectionExportUtility.CreateArticleResourceLinkRichText( itemResourceLink ) );

            if( !RelatedThemes.IsNullOrEmpty() )
                listContent.AddRange( GuideSectionExportUtility.CreateGenericSection( OurResources.OpenSermonStarterGuideOnPreachingTheme, RelatedThemes.Select( x => x.Title ) ) );

            if (!BibleSenseLexiconLinks.IsNullOrEmpty())
                listContent.AddRange(GuideSectionExportUtility.CreateGenericSection(OurResources.BibleSenseLexiconLinksIntroText, BibleSenseLexiconLinks.Select(x => x.Label)));
            
            // Exports the SearchTerms for the Topic Guides
            if (!DisplaySearchTerms.IsNullOrEmpty())
                listContent.AddRange(GuideSectionExportUtility.CreateGenericSection(OurResources.GuideSectionRelatedTopicsSearchFor, new string[] { DisplaySearchTerms }));

            // Exports the terms in RelatedTopics section
            if (!RelatedTopics.IsNullOrEmpty())
                listContent.AddRange(GuideSectionExportUtility.CreateGenericSection(OurResources.GuideSectionRelatedTopicsSeeAlsoHeading, RelatedTopics.Select(item => { return item.PrimaryLabel; })));

            // Notes are exported last, after the links, themes, lexicon links, search terms and
            // related topics, so their order in the export is fixed.
            if( Notes != null )
                listContent.AddRange( GuideSectionExportUtility.CreateNotesSection( Notes ) );

            return listContent;
        }

        /// <summary>
        /// Runs the section's work again to find more content.
        /// </summary>
        protected override void FindMore()
        {
            // This runs the same DoWork sequence as OnStartWork, in the parent guide's work group.
            DispatcherAsyncWorker.Start( Parent.WorkGroup, DoWork( this ) );
        }

        /// <summary>
        /// Initializes this instance with the specified guide key.
        /// </summary>
        /// <param name="key">The guide key.</param>
        protected override void InitializeFromKey( GuideKey key )
        {
            // Only the link collection is reset here. The collection choice loaded from XML is
            // kept.
            this.ResourceLinkCollection = null;
        }

        /// <summary>
        /// Initializes the section from previously saved data.
        /// </summary>
        /// <param name="reader">The XML reader for the data.</param>
        protected override void InitializeFromXml( System.Xml.XmlReader reader )
        {
            // Read the initial element
            if( reader.Read() )
            {
                // The cast expects the next node to be an element. Any other node kind makes the
                // cast throw an InvalidCastException.
                var elemRoot = (System.Xml.Linq.XElement)System.Xml.Linq.XNode.ReadFrom( reader );

                // A missing selected-collection element leaves the selection unchanged, which
                // means "All Resources" on a new instance.
                string strSelectedCollection = elemRoot.Element( c_strSelectedCollection ).IfNotNull( elemSelectedCollection => elemSelectedCollection.Value );

                // GetResourceCollection is called with false. Whatever it returns, null included,
                // is passed to SetCollection, and that call also marks the section as needing to
                // be saved.
                if( strSelectedCollection != null )
                    SetCollection( m_resourceCollectionManager.GetResourceCollection( strSelectedCollection, false ) );
            }
        }

        /// <summary>
        /// Copies the section.
        /// </summary>
        /// <returns></returns>
        protected override GuideSection OnCopy()
        {
            // The copy shares the same managers but carries over only the collection choice. Its
            // content, links and topics all start empty.
            return new DefinitionSection( m_resourceCollectionManager, m_libraryCatalog, m_keyLinkManager, m_resourceLists, m_resourceManager ) { m_infoCollection = m_infoCollection };
        }

        /// <summary>
        /// Called when a guide's settings control has been opened.
        /// </summary>
        protected override void OnSettingsOpen()
        {
            // This captures the collection as it was when settings opened. The scope's action
            // compares the current choice against it when the scope is disposed in
            // OnSettingsClose.
            ResourceCollectionInfo previousCollection = m_infoCollection;
            m_scopeCollectionSelectionActivation = Scope.Create( () => {
                if ( Key != null )
                {
                    // Only refresh if the underlying collection has changed.
                    if ( m_infoCollection.IfNotNull( x => x.Name ) != previousCollection.IfNotNull( x => x.Name ) )
                        BehaviorUtility.TryExecute( RefreshBehavior );
                }
            });
        }

        /// <summary>
        /// Called when a guide's settings control has been closed.
        /// </summary>
        protected override void OnSettingsClose()
        {
            // Disposing the scope runs the refresh check set up in OnSettingsOpen and sets the
            // field to null.
            DisposableUtility.Dispose( ref m_scopeCollectionSelectionActivation );
        }

        /// <summary>
        /// Called when saving a guide, in order to save any guide specific data
        /// </summary>
        /// <param name="writer">The XmlWriter for the output</param>
        /// <param name="options">Options describing what information to save</param>
        protected override void OnSave( System.Xml.XmlWriter writer, GuideSectionXmlOptions options )
        {
            // Other save options write nothing. When "All Resources" is selected, no element is
            // written, so loading it back falls through to the default.
            if( options == GuideSectionXmlOptions.All || options == GuideSectionXmlOptions.ConfigurationOnly )
            {
                if( m_infoCollection != null )
                    XmlWriterUtility.WriteElement( writer, c_strSelectedCollection, m_infoCollection.Name );
            }
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        protected override void Clear()
        {
            // RelatedTopics, RelatedThemes and BibleSenseLexiconLinks are not reset here. They
            // keep their values until something assigns them again.
            this.CanContinue = false;
            this.HasContent = false;
            this.ResourceLink = null;
            this.ResourceLinkCollection = null;
            this.RichTextContent = null;
            this.SearchTerms = null;
            this.DisplaySearchTerms = null;
            this.ParentConcepts = null;
            this.ChildConcepts = null;
        }

        /// <summary>
        /// Called when an instance of this guide section is instantiated to verify that it
        /// is able to provide information about the given key kind
        /// </summary>
        /// <param name="kind">The kind of guide key</param>
        /// <returns></returns>
        protected override bool OnSupportsKind( GuideKeyKind kind )
        {
            return kind == GuideKeyKind.Word || kind == GuideKeyKind.Topic;
        }

        /// <summary>
        /// Called to verify that an instance of this guide section can provide
        /// information about the given key
        /// </summary>
        /// <param name="key">The guide key for which to determine support</param>
        /// <returns></returns>
        protected override bool OnSupportsKey( WordGuideKey key )
        {
            // Words made up only of punctuation characters are rejected, for example "..." or
            // "--". A word that mixes letters and punctuation is still supported.
            return key.Word != null && !s_rePunctuation.IsMatch( key.Word );
        }

        /// <summary>
        /// Called to verify that an instance of this guide section can provide
        /// information about the given key
        /// </summary>
        /// <param name="key">The guide key for which to determine support</param>
        /// <returns></returns>
        protected override bool OnSupportsKey(TopicGuideKey key)
        {
            // The topic is rendered to text first, so the same punctuation-only rule used for
            // words also applies to topics. A topic that renders to null is not supported.
            string strTopic = key.Render( m_resourceLists );

            return strTopic != null && !s_rePunctuation.IsMatch( strTopic );
        }

        /// <summary>
        /// Called when the IsShowing property has become true, to populate section data.
        /// </summary>
        protected override IEnumerable<AsyncAction> OnStartWork()
        {
            return DoWork( this );
        }

        /// <summary>
        /// Gives resources not in the priority list a sort key equal to the list's count, which
        /// places them after every listed one. For example, with a list of 3 entries, a listed
        /// resource gets 0 to 2 and an unlisted one gets 3.
        /// </summary>
        private static int GetSortOrder(string resourceId, ReadOnlyCollection<string> resourcesByPriority)
        {
            int nResult = resourcesByPriority.IndexOf(resourceId);

            if (nResult != -1)
                return nResult;
            return resourcesByPriority.Count;
        }

        /// <summary>
        /// Returns the trimmed rich text with the font family and font size cleared.
        /// </summary>
        /// <param name="seqRichText">The rich text.</param>
        /// <returns></returns>
        private static IEnumerable<RichTextElement> CleanText( IEnumerable<RichTextElement> seqRichText )
        {
            // Only RichTextContent items have their font family and size cleared. All other
            // elements pass through unchanged, in the order TrimRichText produced them.
            foreach( RichTextElement itemRichText in TrimRichText( seqRichText ) )
            {
                RichTextContent content = itemRichText as RichTextContent;

                // Hack to get rid of the weird space character that appears in some guides.
                if ( content != null )
                {
                    content.FontFamily = null;
                    content.FontSize = null;
                }

                yield return itemRichText;
            }
        }

        /// <summary>
        /// Filters the definition text so output starts at the first paragraph that holds visible
        /// text. Elements of a paragraph are held in listRun until a run with non-blank text
        /// appears, and then the held elements are released in order. Once a whole paragraph with
        /// text has closed, every later element passes through unchanged.
        /// </summary>
        private static IEnumerable<object> TrimRichText(IEnumerable<RichTextElement> text)
        {
            List<RichTextElement> listRun = new List<RichTextElement>();

            // Null means no paragraph has been seen yet, false means inside a paragraph with no
            // text so far, and true means text was found and elements are being emitted directly.
            bool? RunContainsData = null;
            // Counts start elements opened inside the current paragraph while its text is still
            // pending. It goes below zero only at the end element that closes the paragraph
            // itself.
            int depth = 0;
            bool skipFirstRun = false;
            // Set by a paragraph whose font color has an alpha of zero. While it is set, nothing
            // is yielded, so a hidden paragraph never reaches the output even if it holds text.
            bool startAnnotation = false;
            foreach (RichTextElement element in text)
            {
                // After the first paragraph with text has closed, no further filtering happens.
                // The rest of the stream is yielded as is, including blank or hidden paragraphs.
                if (skipFirstRun)
                {
                    yield return element;
                    continue;
                }

                // End elements are never added to listRun. They are emitted only when the current
                // paragraph already produced text, which keeps the output's starts and ends
                // balanced.
                if (element.IsEnd)
                {
                    if (!startAnnotation && RunContainsData.HasValue && RunContainsData.Value)
                    {
                        // For example <p>text</p> or <p>text<a>...</a></p> will display all the text and annotations.
                        yield return element;
                    }

                    depth--;
                    // A negative depth means this end closes the paragraph, so the per-paragraph
                    // state is reset. An empty or hidden paragraph is dropped along with whatever
                    // was buffered in listRun.
                    if (depth < 0)
                    {
                        if (RunContainsData.HasValue && RunContainsData.Value)
                        {
                            // We are at the end of a run and <p></p> was preceded by text so we already outputted these
                            skipFirstRun = true;
                        }

                        startAnnotation = false;
                        depth = 0;
                        RunContainsData = null;
                        listRun.Clear();
                    }
                    continue;
                }

                listRun.Add(element);

                // This only runs after a paragraph has set RunContainsData. Elements before the
                // first paragraph are buffered, but they are output only if a later paragraph
                // finds text before listRun is cleared.
                if (!startAnnotation && RunContainsData.HasValue)
                {
                    if (RunContainsData.Value)
                    {
                        yield return element;
                    }
                    else
                    {
                        if (element.IsStart)
                            depth++;

                        // Whitespace-only runs do not count as data. The first run with non-blank
                        // text flushes the whole buffer, including itself, because it was added to
                        // listRun above.
                        if (element is RichTextRun run && run.Text != null && run.Text.Trim().Length > 0)
                        {
                            RunContainsData = true;
                            foreach (var i in listRun)
                            {
                                yield return i;
                            }
                        }
                    }
                }

                // This check runs after the yield logic, so a nested paragraph start also resets
                // RunContainsData to false. Text found later then flushes listRun again from its
                // start.
                if (element is RichTextParagraph paragraph)
                {
                    RunContainsData = false;
                    // A color with alpha 0 is fully transparent, so the paragraph is treated as
                    // hidden annotation content.
                    if (paragraph.FontColor != null && paragraph.FontColor.Value.A <= 0)
                    {
                        // HIDE definitions annotations before the first most relevant definitions. They will become visible
                        // once a visible paragraph tag is found followed by some text or a visible "a" tag.
                        startAnnotation = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the ResourceCollectionInfo of the selected provider.
        /// </summary>
        /// <returns></returns>
        private ResourceListProvider GetSelectedResources()
        {
            // No collection selected means the all-resources provider is used. A new provider is
            // created on every call.
            ResourceListProvider provider = m_infoCollection.IfNotNull( info => (ResourceListProvider) new ResourceListCollectionProvider( info, m_libraryCatalog ) );
            if( provider == null )
                provider = new ResourceListAllProvider( OurResources.CollectionsSelectorAllResources );

            return provider;
        }

        /// <summary>
        /// Sets the name of the selected collection.
        /// </summary>
        /// <param name="info">The info.</param>
        private void SetCollection( ResourceCollectionInfo info )
        {
            m_infoCollection = info;

            // Changing the collection counts as a minor change that needs saving. It raises a
            // change only for the title here, and the refresh itself happens in OnSettingsOpen's
            // scope.
            SetNeedsSavingWithMinorChanges();

            RaisePropertyChanged( DefinitionSection.SelectedCollectionTitleProperty );
        }
    }
}
