/*
 * A guide section for sermon-theme keys that are preaching themes. Its async work switches to the
 * thread pool, finds the theme for the key's reference and collects the available, non-hidden
 * resources that hold articles for it, together with their display articles. It then sorts the
 * resources and switches back to the sync context to set Resources and HasContent. Export turns
 * that list into rich text: a section heading, then each resource title followed by its article
 * titles.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.PreachingThemes;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.MetadataModels.PropertyModels;
using Sytato.Utility.Resources;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// Represents the set of resources that are available for a theme
    /// </summary>
    [ObjectiveCVisible]
    public sealed class PreachingResourcesSection : GuideSection
    {
        /// <summary>
        /// The name of the <see cref="Resources"/> property
        /// </summary>
        public static string ResourcesProperty
            = ExpressionUtility.GetPropertyName((PreachingResourcesSection x) => x.Resources);

        private static readonly Logger Log = Sytato.Utility.Logging.LogManager.GetLogger("ThemeSection");

        /// <summary>
        /// Injected services that the private copy constructor hands on, so a copy reads from the
        /// same manager, catalog and lists.
        /// </summary>
        private readonly ResourceManager m_resourceManager;
        private readonly LibraryCatalog m_libraryCatalog;
        private readonly ResourceLists m_resourceLists;

        /// <summary>
        /// Stays null until the work sets it. The work also sets it back to null when no theme is
        /// found.
        /// </summary>
        private ReadOnlyCollection<PreachingResource> m_resources;

        /// <summary>
        /// Creates the section
        /// </summary>
        public PreachingResourcesSection(
            ResourceManager resourceManager,
            LibraryCatalog libraryCatalog,
            ResourceLists resourceLists)
        {
            // Each dependency is checked here because DoWork later uses all three without checking
            // for null.
            if (resourceManager == null)
            {
                throw new ArgumentNullException("resourceManager");
            }
            if (libraryCatalog == null)
            {
                throw new ArgumentNullException("libraryCatalog");
            }
            if (resourceLists == null)
            {
                throw new ArgumentNullException("resourceLists");
            }

            m_resourceManager = resourceManager;
            m_libraryCatalog = libraryCatalog;
            m_resourceLists = resourceLists;
        }

        public override string Name
        {
            get { return "PreachingResources"; }
        }

        public override string Title
        {
            get { return OurResources.GuidePanelPreachingResourcesSectionTitle; }
        }

        public override string SortTitle
        {
            get { return OurResources.GuidePanelPreachingResourcesSectionTitle; }
        }

        public override string Description
        {
            get { return OurResources.GuidePanelPreachingResourcesSectionDescription; }
        }

        public override int Version
        {
            get { return 1; }
        }

        /// <summary>
        /// The list of available resources for this theme
        /// </summary>
        public ReadOnlyCollection<PreachingResource> Resources
        {
            get
            {
                VerifyAccess();
                return m_resources;
            }
            // The property name comes from the static expression over Resources, so the name
            // passed to SetPropertyField matches this property.
            set { SetPropertyField(ResourcesProperty, value, ref m_resources); }
        }

        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            // Only sermon-theme keys are handled; OnSupportsKey then narrows these further.
            return (kind == GuideKeyKind.SermonTheme);
        }

        protected override bool OnSupportsKey(SermonThemeGuideKey key)
        {
            // Sermon themes not flagged as preaching themes get no section of this kind.
            return key.IsPreachingTheme;
        }

        protected override GuideSection OnCopy()
        {
            // The copy shares the services but not m_resources, so it has no list until its own
            // work runs.
            return new PreachingResourcesSection(this);
        }

        private PreachingResourcesSection(PreachingResourcesSection section)
        {
            m_resourceManager = section.m_resourceManager;
            m_libraryCatalog = section.m_libraryCatalog;
            m_resourceLists = section.m_resourceLists;
        }

        /// <summary>
        /// Nothing is reset here, so Resources and HasContent keep their last values.
        /// </summary>
        protected override void Clear()
        {
        }

        protected override IEnumerable<AsyncAction> OnStartWork()
        {
            return DoWork(this);
        }

        private static IEnumerable<AsyncAction> DoWork(PreachingResourcesSection section)
        {
            // Because the scope sits inside an iterator, it is disposed when iteration ends,
            // including through the early yield break.
            using (section.StartWorking())
            {
                var comparer = default(ResourceIdTitleComparer);
                var libraryCatalog = section.m_libraryCatalog;
                var resourceManager = section.m_resourceManager;
                var resourceLists = section.m_resourceLists;
                // The direct cast throws InvalidCastException if the key's reference is any other
                // reference type.
                var reference = (BibleKnowledgebaseReference)section.Key.Reference;
                PreachingThemesResource resources;
                PreachingTheme theme;

                // Open the resources on the thread pool
                yield return AsyncActions.SwitchToThreadPool;
                // This and the catalog and resource lookups below run after the switch, off the
                // sync context.
                resources = resourceLists.OpenPreachingThemes();
                // If the preaching-themes resource cannot be opened, it is treated the same as
                // having no theme.
                theme = resources == null ? null : resources.GetThemeByReference(reference);

                if (theme == null)
                {
                    // Properties are set only after switching back to the sync context, both here
                    // and at the end.
                    yield return AsyncActions.SwitchToSyncContext;
                    section.Resources = null;
                    section.HasContent = false;
                    yield break;
                }

                var results = new List<PreachingResource>();
                var infos = resources.GetResourcesForTheme(theme);
                // Grouping by resource id opens each resource once. For example, infos with ids A,
                // A, B give two groups, and A carries two article ids.
                foreach (var resourceId in infos.GroupBy(x => x.ResourceId))
                {
                    // Only title, availability and hidden flags are requested, and the title is
                    // the one stored in the result.
                    ResourceInfo? resourceInfo = libraryCatalog.GetResourceInfo(resourceId.Key, new ResourceFieldSet(ResourceField.Title, ResourceField.IsAvailable, ResourceField.IsHidden));

                    // Resources missing from the catalog, unavailable or hidden are dropped.
                    if (resourceInfo.HasValue && resourceInfo.Value.IsAvailable && !resourceInfo.Value.IsHidden)
                    {
                        Resource resource = resourceManager.OpenResource(resourceId.Key);

                        // A resource that fails to open is skipped with no entry.
                        if (resource != null)
                        {
                            // Articles whose display article is null are dropped, and order
                            // follows the infos within the group. A resource whose articles are
                            // all dropped is still added, with an empty collection.
                            ReadOnlyCollection<PreachingResourceArticle> articles =  resourceId.Select(
                                                                                                 x =>
                                                                                                 resource.GetDisplayArticle(x.ArticleId).IfNotNull(
                                                                                                                                                   article => new PreachingResourceArticle(article.Position, article.Title)))
                                                                                                                                            .WhereNotNull()
                                                                                                                                            .ToReadOnlyCollection();

                            results.Add(new PreachingResource(resourceId.Key, resourceInfo.Value.Title, articles));
                        }
                    }
                }

                // The comparer is built from the ids actually collected plus the catalog, and the
                // sort compares results only by their ids.
                comparer = new ResourceIdTitleComparer(results.Select(x => x.ResourceId), libraryCatalog);
                results.Sort((left, right) => comparer.Compare(left.ResourceId, right.ResourceId));

                yield return AsyncActions.SwitchToSyncContext;
                section.Resources = results.ToReadOnlyCollection();
                // HasContent is true only when at least one resource survived the filters.
                section.HasContent = (results.Count > 0);
            }
        }

        protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
        {
            // The output list starts with the heading elements made from Title and Subtitle, and
            // every later element is appended to it.
            var savedSizes = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

            // Resources is read through its getter, so VerifyAccess runs before export walks the
            // list.
            foreach (var resource in Resources.UntilCanceled(workState))
            {
                {
                    // Each resource title gets its own paragraph with margins (0, 4, 0, 4).
                    using (RichTextUtility.AddScopedElement(savedSizes, new RichTextParagraph {Margin = new RichTextFrameThickness(0, 4, 0, 4)}))
                    {
                        savedSizes.Add(
                            new RichTextRun
                                {
                                    Text = resource.Title
                                });
                    }
                }
                foreach (var article in resource.Articles.UntilCanceled(workState))
                {
                    // Article paragraphs use margins (8, 4, 8, 4), which sets them apart from the
                    // resource title paragraph above them.
                    using (RichTextUtility.AddScopedElement(savedSizes, new RichTextParagraph { Margin = new RichTextFrameThickness(8, 4, 8, 4) }))
                    {
                        savedSizes.Add(
                            new RichTextRun
                                {
                                    Text = article.Title
                                });
                    }
                }
            }

            // The result is one flat list of elements in the order they were appended.
            return savedSizes;
        }
    }
}
