/*
 * Supplies a guide section that, for a Bible reference key, gathers the user's stored handout
 * documents for that reference and prepares a new handout prefilled with suggested items.
 * OnStartWork hands the iterator DoWork to the section's async machinery. DoWork reads the
 * injected services and the key on the calling thread, then switches to the thread pool to build
 * items and open documents. It switches back to the synchronization context to publish Handouts,
 * NewHandout and HasContent. The Handouts and NewHandout getters call VerifyAccess, and their
 * setters pass the names held in HandoutsProperty and NewHandoutProperty to SetPropertyField.
 */
namespace Sytato.DigitalLibrary.Guides.Sections
{
    using Sytato.DataTypes;
    using Sytato.DataTypes.Bible;
    using Sytato.DigitalLibrary;
    using Sytato.DigitalLibrary.Catalog;
    using Sytato.DigitalLibrary.Documents;
    using Sytato.DigitalLibrary.Documents.Handout;
    using Sytato.DigitalLibrary.Guides.ViewModels;
    using Sytato.DigitalLibrary.Resources;
    using Sytato.RichText;
    using Sytato.Utility;
    using Sytato.Utility.Threading;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public sealed class HandoutSection : GuideSection
    {
        public HandoutSection(
            DocumentManager dm,
            LicenseManager licenseManager,
            ResourceManager resourceManager,
            LibraryIndex libraryIndex,
            LibraryCatalog libraryCatalog,
            ResourceLists resourceLists,
            IApplicationFamilyProvider applicationFamilyProvider)
        {
            m_dm = dm;
            m_licenseManager = licenseManager;
            m_resourceManager = resourceManager;
            m_libraryIndex = libraryIndex;
            m_libraryCatalog = libraryCatalog;
            m_resourceLists = resourceLists;
            m_applicationFamilyProvider = applicationFamilyProvider;
        }

        /// <summary>
        /// The names come from lambdas over the properties rather than string literals, so they
        /// stay in step with Handouts and NewHandout if those are renamed.
        /// </summary>
        public static readonly string HandoutsProperty = ExpressionUtility.GetPropertyName<HandoutSection, ReadOnlyCollection<HandoutData>>(x => x.Handouts);
        public static readonly string NewHandoutProperty = ExpressionUtility.GetPropertyName<HandoutSection, HandoutData>(x => x.NewHandout);

        public ReadOnlyCollection<HandoutData> Handouts
        {
            get
            {
                VerifyAccess();
                return m_collHandouts;
            }
            set
            {
                SetPropertyField(HandoutsProperty, value, ref m_collHandouts);
            }
        }

        public HandoutData NewHandout
        {
            get
            {
                VerifyAccess();
                return m_handoutNew;
            }
            set
            {
                SetPropertyField(NewHandoutProperty, value, ref m_handoutNew);
            }
        }

        public override string Name
        {
            get
            {
                return "Handout";
            }
        }

        public override string Title
        {
            get
            {
                return OurResources.GuidePanelHandoutSectionTitle;
            }
        }

        public override string Description
        {
            get
            {
                return OurResources.GuidePanelHandoutSectionDescription;
            }
        }

        public override string SortTitle
        {
            get
            {
                return OurResources.GuidePanelHandoutSectionTitle;
            }
        }

        public override int Version
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Only Bible reference and sermon theme keys are accepted, and OnSupportsKey narrows
        /// sermon themes to Bible reference themes; DoWork depends on this because it casts
        /// key.Reference to BibleReference.
        /// </summary>
        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            return kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme;
        }

        protected override bool OnSupportsKey(SermonThemeGuideKey key)
        {
            return key.IsBibleReferenceTheme;
        }

        /// <summary>
        /// The copy gets the same injected services but none of the handout results; its Handouts
        /// and NewHandout stay null until its own work runs.
        /// </summary>
        protected override GuideSection OnCopy()
        {
            return new HandoutSection(m_dm, m_licenseManager, m_resourceManager, m_libraryIndex, m_libraryCatalog, m_resourceLists, m_applicationFamilyProvider);
        }

        protected override void Clear()
        {
            // Nothing to clear.
        }

        /// <summary>
        /// Only the user's notes are exported, under the section heading; when Notes is null or
        /// empty the result is an empty list, and the handouts themselves are never exported.
        /// </summary>
        protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
        {
            List<RichTextElement> elems = new List<RichTextElement>();

            if (!Notes.IsNullOrEmpty())
            {
                elems.AddRange(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));
                elems.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));
            }

            return elems;
        }

        protected override IEnumerable<AsyncAction> OnStartWork()
        {
            return DoWork(this);
        }

        /// <summary>
        /// Static, with the section passed in, so each field read is explicit; the scope from
        /// StartWorking is disposed when the iterator finishes or is disposed early, since the
        /// using block wraps every yield.
        /// </summary>
        private static IEnumerable<AsyncAction> DoWork(HandoutSection section)
        {
            using (Scope s = section.StartWorking())
            {
                // These reads happen before the thread-pool switch, so the background part uses
                // these locals, including the key and dispatcher as they were at the start.
                DocumentManager dm = section.m_dm;
                GuideKey key = section.Key;
                LicenseManager licenseManager = section.m_licenseManager;
                ResourceManager resourceManager = section.m_resourceManager;
                LibraryCatalog libraryCatalog = section.m_libraryCatalog;
                LibraryIndex libraryIndex = section.m_libraryIndex;
                ResourceLists resourceLists = section.m_resourceLists;
                var dispatcher = section.Dispatcher;
                var applicationFamily = section.m_applicationFamilyProvider.ApplicationFamily;

                // Generate handout items on a background thread.
                yield return AsyncActions.SwitchToThreadPool;

                // Get the new handout items.
                var newItems = HandoutItemUtility.GetHandoutItems((BibleReference) key.Reference, licenseManager, resourceManager, libraryCatalog, libraryIndex, dm, resourceLists, applicationFamily, dispatcher, AsyncWorkItem.Current);

                // Create an empty handout out of it, for use in the "new handout" field.
                var newHandout = new HandoutData(null, DataTypeUtility.RenderCurrentCulture(key.Reference, DataTypeRenderStyle.PlainText), null, null, DateTime.Today, newItems, HandoutPrintSettings.Default, new DataTypeReference[] { key.Reference });

                // Every handout document stored against the reference is opened in turn; a null
                // result from Open is skipped, and each opened document is disposed after GetData
                // is called.
                var handouts = new List<HandoutData>();
                var documents = dm.GetDocuments(HandoutDocument.DocumentKind, key.Reference);
                foreach (DocumentInfo documentInfo in documents)
                {
                    using (var handoutDoc = (HandoutDocument)documentInfo.Open())
                    {
                        if (handoutDoc != null)
                            handouts.Add(handoutDoc.GetData());
                    }
                }

                // Back to the UI thread for updating the UI.
                yield return AsyncActions.SwitchToSyncContext;
                // Assigned only after switching back, so the values land on the context where the
                // getters' VerifyAccess checks run; HasContent is set last, after both Handouts
                // and NewHandout are in place.
                section.Handouts = handouts.AsReadOnly();
                section.NewHandout = newHandout;
                section.HasContent = true;
            }
        }

        /// <summary>
        /// Services passed in by the constructor and handed unchanged to every copy made by OnCopy.
        /// </summary>
        private readonly DocumentManager m_dm;
        private readonly LicenseManager m_licenseManager;
        private readonly ResourceManager m_resourceManager;
        private readonly LibraryIndex m_libraryIndex;
        private readonly LibraryCatalog m_libraryCatalog;
        private readonly ResourceLists m_resourceLists;
        private readonly IApplicationFamilyProvider m_applicationFamilyProvider;
        /// <summary>
        /// Backing fields for Handouts and NewHandout, null until DoWork completes.
        /// </summary>
        private ReadOnlyCollection<HandoutData> m_collHandouts;
        private HandoutData m_handoutNew;
    }
}
