/*
 * Runs SectionsUtility's web-section setup against a GuideLibrary over a temporary folder and
 * checks which system templates end up listing the section it makes. Each theory case builds its
 * own folder, catalog and library with templates loaded, calls the utility once, queries the
 * library's registry and templates, and deletes the folder in finally. Services is a minimal
 * IGuideServices that supplies ResourceLists and a settable ApplicationFamily and acts as its own
 * family provider. Every other member of it is null or false.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Guides.Sections;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// The web sections SectionsUtility makes for a guide library: each web resource is registered and a copy of its
	/// configuration goes to the system templates of its query type, so a guide opened from such a template lists it; the
	/// topic web links are offered by application family.
	/// </summary>
	public class SectionsUtilityTests
	{
		/// <summary>
		/// Each case pairs a query type with the comma-joined Name of every template expected to
		/// list the section, in the order library.Templates yields them.
		/// </summary>
		[Theory]
		[InlineData(WebResourceQueryType.BibleReference, "PassageGuide,SermonStarterGuide")]
		[InlineData(WebResourceQueryType.LcvConcept, "TopicGuide")]
		[InlineData(WebResourceQueryType.SermonTheme, "SermonStarterGuide")]
		public void WebSectionsJoinTheTemplatesOfTheirQueryType(WebResourceQueryType queryType, string templates)
		{
			string folder = Path.Combine(Path.GetTempPath(), "websections021-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				using (var catalog = new LibraryCatalog(Path.Combine(folder, "catalog")))
				{
					var services = new Services(new ResourceLists(catalog));
					var licenseManager = (LicenseManager) FormatterServices.GetUninitializedObject(typeof(LicenseManager));
					var library = new GuideLibrary(new GuideTransactions.GuideManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder)), licenseManager, services.ResourceLists);
					// The templates are loaded here, before CreateWebSections runs, so they are in
					// place when the utility adds its section.
					library.LoadTemplates();
					// Only QueryType changes between cases. The section is found later by its
					// Name.
					var web = new WebResource { QueryType = queryType, Name = "WebLookup", UrlTemplate = "http://127.0.0.1:5000/lookup?q=%QUERY%", XsltUri = new Uri("http://127.0.0.1:5000/lookup.xslt"), Title = "Web Lookup", Description = "Looks it up" };

					// Only one resource is passed, so exactly one section named WebLookup is
					// expected.
					SectionsUtility.CreateWebSections(library, new ImageLoader(catalog), services, new[] { web }, new DisabledHttpWebRequestFactory());

					Assert.Equal("WebLookup", library.GetSectionByName("WebLookup").Name);
					// The join gives an empty string if no template lists the section. None of the
					// cases expects that.
					Assert.Equal(templates, string.Join(",", library.Templates.Where(t => t.Sections.Any(s => s.Name == "WebLookup")).Select(t => t.Name)));
					// Only the Bible reference case opens a guide, to show that the template's
					// section list carries into a guide opened from it.
					if (queryType == WebResourceQueryType.BibleReference)
					{
						GuideDocument guide = library.PassageGuideTemplate.OpenGuide(BibleReferenceGuideKey.Create((BibleReference) DataTypeManager.Instance.LoadReference("bible.64.3.16")), null);
						Assert.Contains("WebLookup", guide.Sections.Select(s => s.Name));
					}
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		/// <summary>
		/// Default registers the section and adds it to the topic guide. Lorvinix registers it
		/// without adding it. Visualization does neither.
		/// </summary>
		[Theory]
		[InlineData(ApplicationFamily.Default, true, true)]
		[InlineData(ApplicationFamily.Lorvinix, true, false)]
		[InlineData(ApplicationFamily.Visualization, false, false)]
		public void TopicWebLinksAreOfferedByFamily(ApplicationFamily family, bool registered, bool inTopicGuide)
		{
			string folder = Path.Combine(Path.GetTempPath(), "topiclinks021-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				using (var catalog = new LibraryCatalog(Path.Combine(folder, "catalog")))
				{
					// The family is set through the initializer, and the utility reads it back
					// through ApplicationFamilyProvider.
					var services = new Services(new ResourceLists(catalog)) { ApplicationFamily = family };
					var licenseManager = (LicenseManager) FormatterServices.GetUninitializedObject(typeof(LicenseManager));
					var library = new GuideLibrary(new GuideTransactions.GuideManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder)), licenseManager, services.ResourceLists);
					library.LoadTemplates();

					SectionsUtility.AddTopicWebLinkSection(library, services, new DisabledHttpWebRequestFactory());

					// No other section is registered in this library, so any section supporting
					// Topic keys stands for the one the utility added.
					Assert.Equal(registered, library.GetSectionsSupportingKind(GuideKeyKind.Topic).Any());
					// The section is looked up by its name, TopicWebLinks, in the topic template.
					Assert.Equal(inTopicGuide, library.TopicGuideTemplate.Sections.Any(s => s.Name == "TopicWebLinks"));
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		/// <summary>
		/// Only ResourceLists, ApplicationFamily and ApplicationFamilyName carry values. The other
		/// services return null, and WorkingOnline is false.
		/// </summary>
		internal sealed class Services : IGuideServices, IApplicationFamilyProvider
		{
			public Services(ResourceLists resourceLists)
			{
				ResourceLists = resourceLists;
			}

			public ResourceLists ResourceLists { get; }
			/// <summary>
			/// Returns itself, so the family set on this object is the one the provider reports.
			/// </summary>
			public IApplicationFamilyProvider ApplicationFamilyProvider { get { return this; } }
			public ApplicationFamily ApplicationFamily { get; set; }
			public string ApplicationFamilyName { get { return ApplicationFamily.ToString(); } }
			public Sytato.DigitalLibrary.RichText.CopyBibleVersesManager CopyBibleVersesManager { get { return null; } }
			public Documents.DocumentManager DocumentManager { get { return null; } }
			public KeyLinkManager KeyLinkManager { get { return null; } }
			public LibraryCatalog LibraryCatalog { get { return null; } }
			public LibraryIndex LibraryIndex { get { return null; } }
			public LicenseManager LicenseManager { get { return null; } }
			public PersonalBookIndex PersonalBookIndex { get { return null; } }
			public ResourceCollectionManager ResourceCollectionManager { get { return null; } }
			public Sytato.DigitalLibrary.ViewModels.ResourceList.ResourceListProviderManager ResourceListProviderManager { get { return null; } }
			public Resources.RichText.RichTextContentExtractor RichTextContentExtractor { get { return null; } }
			public ResourceManager ResourceManager { get { return null; } }
			public ResourceRichTextFontMappings ResourceRichTextFontMappings { get { return null; } }
			public ReverseInterlinearManager ReverseInterlinearManager { get { return null; } }
			public TransliterationManager TransliterationManager { get { return null; } }
			public Sytato.Utility.Preferences.PreferencesSource UserPreferences { get { return null; } }
			public VersifiedResourceManager VersifiedResourceManager { get { return null; } }
			public ReadOnlyCollection<BibleDataType> GetPriorityOrderedBibleDataTypes() { return null; }
			public bool WorkingOnline { get { return false; } }
			public IBookstoreApplicationServices BookstoreApplicationServices { get { return null; } }
		}
	}
}
