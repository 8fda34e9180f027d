/*
 * Builds the guide panel's sections and registers them with a GuideLibrary, and supplies two
 * lookups that sections share. RegisterSections constructs a fixed array of built-in sections from
 * the services object, filters it by application family and by whether each section's required
 * resources exist, and registers the survivors in array order. CreateWebSections and
 * AddTopicWebLinkSection register sections built for web content and add configuration-only copies
 * to the passage, sermon starter and topic guide templates read from the library.
 * OpenSectionReverseInterlinear picks a reverse interlinear resource for a language through a
 * chain of fallbacks, and ConvertHeadTokenToDisplayText turns a head token into localized text or
 * returns the token unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JetBrains.Annotations;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// This class holds static methods for constructing and registering Guids Panel sections
	/// </summary>
	[ObjectiveCVisible]
	public static class SectionsUtility
	{
		/// <summary>
		/// Logger shared by the timed registration scope and by the missing-localization warnings
		/// in ConvertHeadTokenToDisplayText.
		/// </summary>
		private static readonly Logger Log = LogManager.GetLogger( "SectionsUtility" );
		/// <summary>
		/// Prefix for the resource keys that ConvertHeadTokenToDisplayText builds: the key is this
		/// prefix, an underscore, then the token.
		/// </summary>
		private const string c_resourcePrefix = "Grammar";

		/// <summary>
		/// Separates a head token's display text from a word in one label (e.g. a grammatical
		/// relationship's reference group "Subject: logos").
		/// </summary>
		public const string TokenSeparator = ": ";

		/// <summary>
		/// This method constructs various Guide Panel sesstions and registers them
		/// </summary>
		/// <param name="services">Services that the sections might need</param>
		/// <param name="guideLibrary">GuideLibrary object that will register the constructed sections</param>
		public static void RegisterSections( IGuideServices services, GuideLibrary guideLibrary )
		{
			// The timed scope encloses construction, filtering and registration, so all three
			// happen before it is disposed at the end of the block.
			using( LogUtility.TimedInfo( Log, "Registering sections" ) )
			{
				// Every built-in section is constructed here before any filtering, so each
				// constructor runs even for a section that is later dropped. The array order is
				// the order in which the kept sections reach RegisterSection. The three
				// CommentariesSection entries differ only in name, title and description resources
				// and the two string lists. Apparatus and Commentaries put resource type strings
				// in the first list and leave the second empty. Visualizations leaves the first
				// list empty and passes "visualization" in the second.
				var builtinSections = new GuideSection[] 
				{
					new LiturgySection( services.ResourceManager,
					                    services.ResourceLists,
					                    services.LibraryIndex,
					                    services.PersonalBookIndex,
					                    services.LibraryCatalog,
					                    services.KeyLinkManager ),

					new CollectionsSection( services.ResourceManager,
					                        services.LibraryCatalog,
					                        services.LibraryIndex,
					                        services.PersonalBookIndex,
					                        services.ResourceCollectionManager,
					                        services.ResourceLists,
					                        services.KeyLinkManager ),

					new TopicCollectionsSection( services.ResourceManager,
					                             services.LibraryCatalog,
					                             services.LibraryIndex,
					                             services.PersonalBookIndex,
					                             services.ResourceCollectionManager,
					                             services.ResourceLists,
					                             services.KeyLinkManager ),

					new GrammarsSection( services.ResourceManager,
					                     services.LibraryCatalog,
					                     services.LibraryIndex,
					                     services.PersonalBookIndex,
					                     services.ResourceCollectionManager,
					                     services.ResourceLists,
					                     services.KeyLinkManager ),

					new TopicsSection( services.ResourceManager,
					                   services.KeyLinkManager,
					                   services.LibraryCatalog,
					                   services.LibraryIndex,
					                   services.PersonalBookIndex,
					                   services.ResourceLists,
					                   services.UserPreferences ),

					new IllustrationsSection( services.ResourceManager,
					                          services.LibraryCatalog,
					                          services.LibraryIndex,
					                          services.PersonalBookIndex,
					                          services.ResourceLists,
					                          services.UserPreferences ),

					new DefinitionSection( services.ResourceCollectionManager,
					                       services.LibraryCatalog,
					                       services.KeyLinkManager,
					                       services.ResourceLists,
					                       services.ResourceManager ),

					new LiteraryTypingSection( services.ResourceManager,
					                           services.LibraryCatalog,
					                           services.GetPriorityOrderedBibleDataTypes() ),

					new WordByWordSection( services ),

					new VersionComparisonSection( services.ResourceManager,
					                              services.VersifiedResourceManager,
					                              services.LibraryCatalog,
					                              services.LibraryIndex,
					                              services.KeyLinkManager,
					                              services.ResourceLists,
					                              services.ResourceListProviderManager,
					                              services.ResourceCollectionManager ),

					new BiblicalPeopleSection( services ),

					new BiblicalPlacesSection( services ),

					new BiblicalThingsSection( services ),

					new MediaResourcesSection( services ),

					new MusicSection( services ),

					new ImportantWordsSection( services.ResourceManager,
					                           services.ResourceLists,
					                           services.LibraryCatalog,
					                           services.LibraryIndex,
					                           services.KeyLinkManager,
					                           services.ReverseInterlinearManager,
					                           services.RichTextContentExtractor ),

					new CrossReferencesSection( services ),

					new MyContentSection( services.DocumentManager ),

					new OriginalLanguageDefinitionSection( services ),

					new CommentariesSection( services.ResourceCollectionManager,
					                         services.ResourceManager,
					                         services.LibraryCatalog,
					                         services.KeyLinkManager,
					                         services.ResourceLists,
					                         "Apparatus",
					                         OurResources.GuidePanelApparatusSectionTitle,
					                         OurResources.GuidePanelApparatusSectionDescription,
					                         OurResources.GuidePanelApparatusSectionTitle,
					                         ListUtility.CreateReadOnlyCollection( "text.monograph.critical-apparatus.bible" ),
					                         ListUtility.CreateReadOnlyCollection<string>() ),

					new CommentariesSection( services.ResourceCollectionManager,
					                         services.ResourceManager,
					                         services.LibraryCatalog,
					                         services.KeyLinkManager,
					                         services.ResourceLists,
					                         "Commentaries",
					                         OurResources.GuidePanelCommentariesSectionTitle,
					                         OurResources.GuidePanelCommentariesSectionDescription,
					                         OurResources.GuidePanelCommentariesSectionTitle,
					                         ListUtility.CreateReadOnlyCollection( "text.monograph.commentary.bible", "text.monograph.notes.bible" ),
					                         ListUtility.CreateReadOnlyCollection<string>() ),

					new CommentariesSection( services.ResourceCollectionManager,
					                         services.ResourceManager,
					                         services.LibraryCatalog,
					                         services.KeyLinkManager,
					                         services.ResourceLists,
					                         "Visualizations",
					                         OurResources.GuidePanelVisualizationsSectionTitle,
					                         OurResources.GuidePanelVisualizationsSectionDescription,
					                         OurResources.GuidePanelVisualizationsSectionTitle,
					                         ListUtility.CreateReadOnlyCollection<string>(),
					                         ListUtility.CreateReadOnlyCollection( "visualization" ) ),

					new HandoutSection( services.DocumentManager,
					                    services.LicenseManager,
					                    services.ResourceManager,
					                    services.LibraryIndex,
					                    services.LibraryCatalog,
					                    services.ResourceLists,
					                    services.ApplicationFamilyProvider ),

					new HebrewWordsSection( services ),

					new GreekWordsSection( services ),

					new SeptuagintTranslationSection( services ),

					new OriginalLanguageTranslationSection( services ),

					new GrammaticalRelationshipsSection( services.ResourceManager,
					                                     services.LibraryCatalog,
					                                     services.ResourceLists,
					                                     services.ReverseInterlinearManager,
					                                     services.TransliterationManager ),

					new UsageSummarySection( services.ResourceManager,
					                         services.LibraryCatalog,
					                         services.ResourceLists,
					                         services.ReverseInterlinearManager ),

					new TextualSearchesSection( services.ResourceManager,
					                            services.ResourceLists,
					                            services.LibraryIndex,
					                            services.KeyLinkManager,
					                            services.LibraryCatalog ),

					new ParallelPassagesSection( services ),

					new PrepositionUsageSection( services.ResourceManager,
					                             services.LibraryCatalog,
					                             services.ResourceLists,
					                             services.ReverseInterlinearManager,
					                             services.TransliterationManager,
					                             services.UserPreferences ),

					new RootSection( services ),

					new WordSenseSection( services ),

					new ThemeSection( services.ResourceLists ),

					new PreachingResourcesSection( services.ResourceManager,
					                               services.LibraryCatalog,
					                               services.ResourceLists ),

					new PreachingThemePassagesSection( services ),

					new ThematicOutlinesSection( services ),

					new OutlinesSection( services.LibraryCatalog,
					                     services.LibraryIndex,
					                     services.ResourceManager ),

					new RelatedVersesSection( services ),

					new TopicIllustrationsSection( services.ResourceManager,
					                               services.LibraryCatalog,
					                               services.LibraryIndex,
					                               services.ResourceLists ),

					new BiblicalEventsSection( services.ResourceLists,
					                           services.GetPriorityOrderedBibleDataTypes() ),

					new PhrasesSection( services.ResourceLists ),

					new PassageGuideBiblicalEventsSection( services.ResourceLists,
					                                       services.GetPriorityOrderedBibleDataTypes() ),

					new CatholicTopicalIndexSection( services ),

					new SermonArchivesSection( services.LibraryCatalog,
					                           services.LibraryIndex,
					                           services.ResourceManager,
					                           services.ResourceLists ),

					new BookstoreSection( services )
				};

				// The catalog's available resource types are collected into a set once, and that
				// one set is handed to every section's HasRequiredResources check.
				var availableResourceTypes = services.LibraryCatalog.GetAvailableResourceTypes().ToSet();
				// A section is kept only if it supports the current application family and reports
				// that its required resources are present. Because of the short-circuit &&,
				// HasRequiredResources is not called for a section whose family check fails.
				// WorkState.None is passed, so the caller supplies no work state to these checks.
				// ToList runs every check before any registration starts.
				var sectionsToRegister = builtinSections
					.Where( s => s.SupportsApplicationFamily( services.ApplicationFamilyProvider.ApplicationFamily )
					             && s.HasRequiredResources( services.ResourceManager,
					                                        services.LibraryCatalog,
					                                        services.ResourceLists,
					                                        availableResourceTypes,
					                                        Sytato.Utility.Threading.WorkState.None ) )
					.ToList();
				// Registers the kept sections in array order; if none pass the filter, nothing is
				// registered.
				sectionsToRegister.ForEach( guideLibrary.RegisterSection );
			}
		}

		/// <summary>
		/// Creates one WebResourceSection per web resource and routes it by query type to the
		/// library and to one or two guide templates.
		/// </summary>
		public static void CreateWebSections( GuideLibrary guideLibrary,
		                                      ImageLoader imageLoader,
		                                      IGuideServices services,
		                                      IEnumerable<WebResource> seqWebResources,
		                                      Sytato.Utility.Net.IHttpWebRequestFactory webRequestFactory )
		{
			// The three templates are read from the library once and reused for every web resource
			// in the loop.
			GuideTemplate passageGuideTemplate = guideLibrary.PassageGuideTemplate;
			GuideTemplate sermonStarterGuideTemplate = guideLibrary.SermonStarterGuideTemplate;
			GuideTemplate topicGuideTemplate = guideLibrary.TopicGuideTemplate;

			// Each web resource yields a new section; an empty sequence registers nothing and
			// leaves the templates unchanged.
			foreach( WebResource webResource in seqWebResources )
			{
				// The section is built from the web resource's own fields (query type, name, URL
				// template, XSLT URI, title, description and credentials) plus the shared request
				// factory, image loader and resource lists.
				WebResourceSection section = new WebResourceSection( webRequestFactory, imageLoader, services.ResourceLists, webResource.QueryType,
				                                                     webResource.Name,
				                                                     webResource.UrlTemplate,
				                                                     webResource.XsltUri,
				                                                     webResource.Title,
				                                                     webResource.Description,
				                                                     webResource.UserName,
				                                                     webResource.Password );

				// A query type that matches none of the cases below leaves the section constructed
				// but neither registered nor added to any template.
				switch( webResource.QueryType )
				{
					// Bible reference sections are registered and added to both the sermon starter
					// and the passage guide templates.
					case WebResourceQueryType.BibleReference:
						guideLibrary.RegisterSection( section );
						// Each template gets its own Copy made with ConfigurationOnly, not the
						// registered instance, and a separate copy is made for each template.
						sermonStarterGuideTemplate.AddSection( section.Copy( GuideSectionXmlOptions.ConfigurationOnly ) );
						passageGuideTemplate.AddSection( section.Copy( GuideSectionXmlOptions.ConfigurationOnly ) );
						break;
					// Concept-based sections are added only to the topic guide template.
					case WebResourceQueryType.LcvConcept:
						guideLibrary.RegisterSection( section );
						topicGuideTemplate.AddSection( section.Copy( GuideSectionXmlOptions.ConfigurationOnly ) );
						break;
					// Sermon theme sections are added only to the sermon starter template.
					case WebResourceQueryType.SermonTheme:
						guideLibrary.RegisterSection( section );
						sermonStarterGuideTemplate.AddSection( section.Copy( GuideSectionXmlOptions.ConfigurationOnly ) );
						break;
				}
			}
		}

		/// <summary>
		/// Registers the topic web links section and adds it to the Topic Guide template after the web sections
		/// </summary>
		public static void AddTopicWebLinkSection( GuideLibrary guideLibrary, IGuideServices services, Sytato.Utility.Net.IHttpWebRequestFactory webRequestFactory )
		{
			// The template is read before the family check but used only in the Default family
			// branch.
			GuideTemplate topicGuideTemplate = guideLibrary.TopicGuideTemplate;

			// In the Visualization application family the topic web links section is neither
			// constructed nor registered.
			if( services.ApplicationFamilyProvider.ApplicationFamily != ApplicationFamily.Visualization )
			{
				TopicWebLinksSection section = new TopicWebLinksSection( webRequestFactory, services );
				guideLibrary.RegisterSection( section );

				// Any other family registers the section, but only the Default family adds a
				// configuration-only copy to the topic guide template.
				if( services.ApplicationFamilyProvider.ApplicationFamily == ApplicationFamily.Default )
					topicGuideTemplate.AddSection( section.Copy( GuideSectionXmlOptions.ConfigurationOnly ) );
			}
		}

		/// <summary>
		/// Resolution order: first the reverse interlinear that the manager associates with
		/// sourceResourceId for this language. Next, sourceResourceId itself if it is a known
		/// reverse interlinear that covers the language. Last, whatever resourceLists opens as the
		/// preferred one for the language. A null or empty sourceResourceId skips straight to the
		/// last step.
		/// </summary>
		[CanBeNull]
		public static Sytato.DigitalLibrary.Resources.ReverseInterlinear.ReverseInterlinearResource OpenSectionReverseInterlinear( [CanBeNull] string sourceResourceId,
		                                                                                                                             LanguageName language,
		                                                                                                                             ReverseInterlinearManager reverseInterlinearManager,
		                                                                                                                             ResourceManager resourceManager,
		                                                                                                                             Sytato.DigitalLibrary.Resources.ResourceLists resourceLists,
		                                                                                                                             Sytato.Utility.Threading.IWorkState state )
		{
			// Stays null until a lookup below opens a resource; if it is still null at the final
			// check, the preferred fallback is used.
			Sytato.DigitalLibrary.Resources.ReverseInterlinear.ReverseInterlinearResource riResource = null;
			// A null or empty id skips both source-based lookups.
			if( !string.IsNullOrEmpty( sourceResourceId ) )
			{
				// First try to get the associated RI from the interlinear and with the correct language
				string riResourceId = reverseInterlinearManager.GetAssociatedReverseInterlinearResource( sourceResourceId, language );
				// An empty associated id means there is no association for this language, so
				// nothing is opened and the next step is tried.
				if( !string.IsNullOrEmpty( riResourceId ) )
					riResource = resourceManager.OpenResource<Sytato.DigitalLibrary.Resources.ReverseInterlinear.ReverseInterlinearResource>( riResourceId );

				// If that failed, then see if we can accept the source resource as a RI resource
				if( riResource == null && reverseInterlinearManager.GetAllReverseInterlinears().Contains( sourceResourceId ) )
				{
					// Reached only when the association step produced nothing and the source id
					// appears among all reverse interlinears the manager lists.
					riResource = resourceManager.OpenResource<Sytato.DigitalLibrary.Resources.ReverseInterlinear.ReverseInterlinearResource>( sourceResourceId );
					// The source resource is dropped if its original languages do not include the
					// requested one, which leaves null for the fallback.
					if( !riResource.OriginalLanguages.Contains( language ) )
						riResource = null;
				}
			}

			//Don't accept an RI+ RI resources
			if( riResource == null || !( riResource.DataType is Sytato.DataTypes.Bible.BibleDataType ) )
				riResource = resourceLists.OpenPreferredReverseInterlinear( language, state );

			// A resource found by the earlier steps whose data type is not a BibleDataType is also
			// replaced by the preferred one. The result is therefore either a Bible-typed match or
			// whatever OpenPreferredReverseInterlinear returned.
			return riResource;
		}

		/// <summary>
		/// Text Resources are tagged with their part of speech.
		/// For example: “Grammar_PrepositionProper”
		/// If text for a key like that is requested, use UI library to display something user should see
		/// If something isn't localized, a warning is written into the log
		/// </summary>
		public static string ConvertHeadTokenToDisplayText( string value )
		{
			// Null input returns null before any lookup or logging.
			if( value == null )
				return null;

			// The resource manager can be null; then the result stays null, a warning is logged
			// and the raw token is returned.
			var resourceManager = OurResources.ResourceManager;
			// For example, the value "PrepositionProper" is looked up under the key
			// "Grammar_PrepositionProper".
			var result = resourceManager != null ? resourceManager.GetString( c_resourcePrefix + "_" + value ) : null;
			// A missing string and an empty string both trigger the warning.
			if( String.IsNullOrEmpty( result ) )
				Log.Warn( "string \"{0}\" has not been localized. It should be added to the resource under the key \"{1}\".", value, c_resourcePrefix + "_" + value );

			// Only a null result falls back to the raw token. An empty localized string is
			// returned empty even though a warning was logged.
			return result ?? value;
		}
	}
}
