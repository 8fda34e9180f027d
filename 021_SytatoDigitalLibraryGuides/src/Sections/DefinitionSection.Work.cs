using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
using Sytato.DigitalLibrary.Resources.PreachingThemes;
using Sytato.DigitalLibrary.Resources.WordSenses;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.DigitalLibrary.Searching;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    public sealed partial class DefinitionSection
    {
        /// <summary>
        /// The section's work (started by <see cref="OnStartWork"/> and again by <see cref="FindMore"/>): the key's
        /// key-link destinations in the selected collection (all resources when none), the first one's article as the
        /// definition and its link, the others as links; the concepts of the key (a word's concepts by its exact text, a
        /// topic's related concepts), their preaching themes and the word senses of the word or topic; for a topic also
        /// its search terms and broader and narrower concepts, as the related-topics section gives them. The section has
        /// content when a definition was found.
        /// </summary>
        private static IEnumerable<AsyncAction> DoWork( DefinitionSection section )
        {
            using( section.StartWorking() )
            {
                GuideKey key = section.Key;
                // A section with no key has nothing to look up and leaves its content as it is.
                if( key == null )
                    yield break;

                // Everything the pool thread needs is read on the sync context first.
                var resourceLists = section.m_resourceLists;
                var keyLinkManager = section.m_keyLinkManager;
                var libraryCatalog = section.m_libraryCatalog;
                var collection = section.m_infoCollection;
                bool bIsTopic = key.Kind == GuideKeyKind.Topic;
                WordGuideKey wordKey = key as WordGuideKey;
                string strText = bIsTopic ? key.Render( resourceLists ) : wordKey.Word;

                yield return AsyncActions.SwitchToThreadPool;

                KeyLinkQuery query = bIsTopic
                    ? new KeyLinkQuery( strText, Globalization.Culture.Current.LanguageName ) { OverrideReference = key.Reference }
                    : new KeyLinkQuery( strText, wordKey.Language );
                if( collection != null )
                {
                    query.ResourceLimit = new ResourceFilter
                    {
                        IncludeRules = new ResourceFilterRules { RecordIds = collection.GetRecordIds( AsyncWorkItem.Current ).ToSet() }
                    };
                }

                // The links are view models of the sync context's thread: their ranges and titles are kept until then.
                var links = new List<(ResourceMilestoneRange Range, string Title, string Description)>();
                (ResourceMilestoneRange Range, string Title, string Description)? linkDefinition = null;
                List<RichTextElement> listContent = null;
                foreach( ResourceMilestoneRange range in keyLinkManager.GetKeyLinkDestinations( AsyncWorkItem.Current, query ).UntilCanceled() )
                {
                    ResourceInfo? info = libraryCatalog.GetResourceInfo( range.Resource.ResourceId, new ResourceFieldSet( ResourceField.Title ) );
                    if( info == null )
                        continue;

                    ResourceDisplayArticle title, bibleBook;
                    range.First.GetDisplayArticles( out title, out bibleBook );
                    var link = ( range, info.Value.Title, title?.Title );

                    // The first destination with text gives the definition; the others are listed as links.
                    if( listContent == null && range.TextRange != null )
                    {
                        listContent = CleanText( range.TextRange.GetRichTextContent( new ResourceRichTextSettings(), AsyncWorkItem.Current ) ).ToList();
                        linkDefinition = link;
                    }
                    else
                    {
                        links.Add( link );
                    }
                }

                yield return AsyncActions.AllowCancel;

                // The concepts: a word's by its exact text, a topic's related ones; a topic's own concept also gives its
                // search terms, broader and narrower concepts.
                var controlledVocabulary = resourceLists.OpenControlledVocabulary();
                var concepts = new List<Concept>();
                Concept conceptTopic = null;
                if( controlledVocabulary != null )
                {
                    if( bIsTopic )
                    {
                        conceptTopic = controlledVocabulary.GetConcept( ( (BibleKnowledgebaseReference) key.Reference ).Value );
                        if( conceptTopic != null )
                            concepts.AddRange( conceptTopic.RelatedConcepts.Select( controlledVocabulary.GetConcept ).WhereNotNull() );
                    }
                    else
                    {
                        concepts.AddRange( controlledVocabulary.FindConcepts( new ConceptQuery { Text = strText, ExactTextMatchesOnly = true }, AsyncWorkItem.Current )
                            .Select( result => result.Concept ).Distinct() );
                    }
                }

                // The preaching themes of the topic's concept, or of the word's concepts, one per title.
                var preachingThemes = resourceLists.OpenPreachingThemes();
                ReadOnlyCollection<PreachingTheme> themes = null;
                if( preachingThemes != null )
                {
                    var conceptsForThemes = conceptTopic != null ? new[] { conceptTopic } : concepts.AsEnumerable();
                    themes = conceptsForThemes.SelectMany( concept => preachingThemes.GetThemesWithConcept( concept.CreateReference() ) )
                        .DistinctBy( theme => theme.Title ).ToReadOnlyCollection();
                }

                // The word senses of the topic's concept, or of the word by its label.
                var wordSenses = resourceLists.OpenWordSense();
                ReadOnlyCollection<WordSense> senses = null;
                if( wordSenses != null )
                {
                    var senseReferences = bIsTopic
                        ? wordSenses.FindSensesByConcept( (BibleKnowledgebaseReference) key.Reference, AsyncWorkItem.Current )
                        : wordSenses.FindSensesByLabel( strText, AsyncWorkItem.Current );
                    senses = senseReferences.Select( wordSenses.GetWordSense ).WhereNotNull().ToReadOnlyCollection();
                }

                string strSearchTerms = null, strDisplaySearchTerms = null;
                ReadOnlyCollection<TopicGuideKey> parentConcepts = null, childConcepts = null;
                if( conceptTopic != null )
                {
                    var searchTerms = conceptTopic.GetExpandedQueryTerms();
                    strSearchTerms = QueryUtility.CreateOrQueryFromTerms( searchTerms );
                    strDisplaySearchTerms = QueryUtility.CreateDisplayOrQueryFromTerms( searchTerms, false );
                    var bibleKnowledgebase = CommonDataTypes.BibleKnowledgebase;
                    parentConcepts = conceptTopic.BroaderConceptIds.Select( x => TopicGuideKey.Create( bibleKnowledgebase.CreateReference( x ) ) ).ToReadOnlyCollection();
                    childConcepts = conceptTopic.NarrowerConceptIds.Select( x => TopicGuideKey.Create( bibleKnowledgebase.CreateReference( x ) ) ).ToReadOnlyCollection();
                }

                // The properties raise change notifications for the view, so they are set on the sync context.
                yield return AsyncActions.SwitchToSyncContext;

                section.RichTextContent = listContent;
                section.ResourceLink = linkDefinition.HasValue ? ResourceLink.Create( linkDefinition.Value.Range, linkDefinition.Value.Title, linkDefinition.Value.Description ) : null;
                section.ResourceLinkCollection = new ResourceLinkCollection( section.Parent.ExecuteUndoableOperation, links.Select( x => ResourceLink.Create( x.Range, x.Title, x.Description ) ) );
                section.RelatedTopics = concepts.ToReadOnlyCollection();
                section.RelatedThemes = themes;
                section.BibleSenseLexiconLinks = senses;
                section.SearchTerms = strSearchTerms;
                section.DisplaySearchTerms = strDisplaySearchTerms;
                section.ParentConcepts = parentConcepts;
                section.ChildConcepts = childConcepts;
                // Every destination is found in one pass, so there is never more to find.
                section.CanContinue = false;
                // The section shows (and exports) a definition: without one it has no content, whatever else was found.
                section.HasContent = listContent != null;
            }
        }
    }
}
