/*
 * Runs a guide section for word keys that shows grammatical relationships, keeping one resource
 * selector per language that appears in any grammatical relationships resource. Choices reach
 * those selectors from another section's selectors at construction, from saved XML, or from the
 * user, and each path ends by refreshing the subtitle. OnSave writes each explicit single-resource
 * choice as an element that InitializeFromXml reads back, and SettingsName folds the same choices
 * into one string ordered by language. GetGrammaticalRelationshipsResource turns a chosen id, or a
 * lemma-based or preferred fallback, into an opened resource.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.GrammaticalRelationships;
using Sytato.DigitalLibrary.ViewModels.ResourceList;
using Sytato.DataTypes.Specific;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// Derived sections reach the shared services through the protected properties and can read
    /// extra saved settings by overriding InitializeFromXml(XElement).
    /// </summary>
    public abstract class GrammaticalRelationshipsSectionBase : GuideSection
    {
        /// <summary>
        /// These element and attribute names are used by both OnSave and InitializeFromXml, so
        /// changing one changes the saved format in both directions.
        /// </summary>
        private const string c_grammaticalRelationshipResourceOption = "grammatical-relationship-resource";
        private const string c_languageAttribute = "language";
        private const string c_resourceIdAttribute = "resource-id";

        /// <summary>
        /// The property name is taken from an expression rather than a literal, so it follows a
        /// rename of the property.
        /// </summary>
        public static readonly string GrammaticalRelationshipResourceSelectorsProperty = ExpressionUtility.GetPropertyName((GrammaticalRelationshipsSection x) => x.GrammaticalRelationshipResourceSelectors);

        private readonly ResourceManager m_resourceManager;
        private readonly LibraryCatalog m_libraryCatalog;
        private readonly ResourceLists m_resourceLists;
        private readonly ReverseInterlinearManager m_reverseInterlinearManager;
        /// <summary>
        /// Built once, with one selector per distinct language, sorted by language; the list is
        /// never replaced, and only the selection inside each selector changes.
        /// </summary>
        private readonly ReadOnlyCollection<GrammaticalRelationshipResourceListProviderSelectorViewModel> m_grammaticalRelationshipResourceSelectors;

        protected GrammaticalRelationshipsSectionBase(ResourceManager resourceManager, LibraryCatalog libraryCatalog, ResourceLists resourceLists, ReverseInterlinearManager reverseInterlinearManager, ReadOnlyCollection<GrammaticalRelationshipResourceListProviderSelectorViewModel> grammaticalRelationshipResourceSelectors = null)
        {
            m_resourceManager = resourceManager;
            m_libraryCatalog = libraryCatalog;
            m_resourceLists = resourceLists;
            m_reverseInterlinearManager = reverseInterlinearManager;

            // The selectors must exist before the copy loop below, because
            // SelectResourceForLanguage finds them by language.
            m_grammaticalRelationshipResourceSelectors = CreateGrammaticalRelationshipSelectors(resourceLists);

            // Choices are copied by language and resource id rather than by sharing view models;
            // only single-resource choices carry over, so a selector left on its default stays on
            // the default here.
            if (grammaticalRelationshipResourceSelectors != null)
            {
                foreach (var grammaticalRelationshipResourceSelector in grammaticalRelationshipResourceSelectors)
                {
                    var singleProvider = grammaticalRelationshipResourceSelector.CurrentSelectedItem as ResourceListSingleProvider;
                    if (singleProvider != null)
                    {
                        SelectResourceForLanguage(grammaticalRelationshipResourceSelector.Language, singleProvider.ResourceId);
                    }
                }

                // The subtitle is refreshed here only when choices were copied; otherwise
                // OnAttachedCore or an XML load refreshes it.
                UpdateSubtitle();
            }
        }

        public ReadOnlyCollection<GrammaticalRelationshipResourceListProviderSelectorViewModel> GrammaticalRelationshipResourceSelectors
        {
            get
            {
                // A null key returns every selector unfiltered, and a key of another type makes
                // this cast throw.
                var wordKey = (WordGuideKey) Key;
                if (wordKey != null)
                    return m_grammaticalRelationshipResourceSelectors.Where(x => x.Language == wordKey.Lemma.Language).ToReadOnlyCollection();

                return m_grammaticalRelationshipResourceSelectors;
            }
        }

        public override string SettingsName
        {
            get
            {
                // With one explicit choice for a language whose FullName is X and whose resource
                // id is R, the result is Name followed by ":X:R". Languages without a
                // single-provider choice add nothing, so sections with the same choices get the
                // same settings name.
                string settingsName = Name;
                foreach (var grammaticalRelationshipResourceSelector in m_grammaticalRelationshipResourceSelectors.OrderBy(x => x.Language))
                {
                    var singleProvider = grammaticalRelationshipResourceSelector.CurrentSelectedItem as ResourceListSingleProvider;
                    if (singleProvider != null)
                    {
                        settingsName += StringUtility.FormatInvariant(":{0}:{1}", grammaticalRelationshipResourceSelector.Language.FullName, singleProvider.ResourceId);
                    }
                }
                return settingsName;
            }
        }

        public sealed override bool HasSettings
        {
            get { return true; }
        }

        public sealed override bool SupportsManyPerTemplate
        {
            get { return true; }
        }

        /// <summary>
        /// Only the two resource types are checked; the other arguments are not consulted.
        /// </summary>
        public override bool HasRequiredResources(ResourceManager resourceManager, LibraryCatalog libraryCatalog, ResourceLists resourceLists, HashSet<string> availableResourceTypes, IWorkState workState)
        {
            return availableResourceTypes.Contains("zenmevio.reverse-interlinear")
                && availableResourceTypes.Contains("zenmevio.grammar");
        }

        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            return kind == GuideKeyKind.Word;
        }

        protected override bool OnSupportsKey(WordGuideKey key)
        {
            // Rejecting keys without a lemma matters because UpdateSubtitle and the selectors
            // property read Key.Lemma.Language directly.
            return key.Lemma != null;
        }

        protected override void Clear()
        {
        }

        protected sealed override void InitializeFromXml(System.Xml.XmlReader reader)
        {
            // Read moves to the section's element, and XElement.ReadFrom consumes it. Options
            // missing either attribute, or with a language that cannot be parsed, are skipped.
            // Unknown ids, and languages with no selector, are ignored by
            // SelectResourceForLanguage.
            if (reader.Read())
            {
                var element = (System.Xml.Linq.XElement)System.Xml.Linq.XElement.ReadFrom(reader);
                foreach (var option in element.Elements(c_grammaticalRelationshipResourceOption))
                {
                    var languageAttribute = option.Attribute(c_languageAttribute);
                    var resourceIdAttribute = option.Attribute(c_resourceIdAttribute);
                    if (languageAttribute != null && resourceIdAttribute != null)
                    {
                        var language = LanguageName.TryCreate(languageAttribute.Value);
                        if (language != null)
                        {
                            SelectResourceForLanguage(language.Value, resourceIdAttribute.Value);
                        }
                    }
                }

                // Derived classes read their own settings after the resource choices are applied,
                // and the subtitle is refreshed last.
                InitializeFromXml(element);

                UpdateSubtitle();
            }
        }

        protected virtual void InitializeFromXml(System.Xml.Linq.XElement element)
        {
        }

        protected override void OnSave(System.Xml.XmlWriter writer, GuideSectionXmlOptions options)
        {
            // Selectors on the default provider write nothing, so after a reload they stay on the
            // default.
            foreach (var grammaticalRelationshipResourceSelector in m_grammaticalRelationshipResourceSelectors)
            {
                var singleProvider = grammaticalRelationshipResourceSelector.CurrentSelectedItem as ResourceListSingleProvider;
                if (singleProvider != null)
                {
                    XmlWriterUtility.WriteElement(writer, c_grammaticalRelationshipResourceOption,
                        c_languageAttribute, grammaticalRelationshipResourceSelector.Language.FullName,
                        c_resourceIdAttribute, singleProvider.ResourceId);
                }
            }
        }

        protected override void OnAttachedCore()
        {
            // The subtitle depends on the current Key, so it is recomputed once the section is
            // attached.
            UpdateSubtitle();
        }

        protected ResourceManager ResourceManager
        {
            get { return m_resourceManager; }
        }

        protected LibraryCatalog LibraryCatalog
        {
            get { return m_libraryCatalog; }
        }

        protected ResourceLists ResourceLists
        {
            get { return m_resourceLists; }
        }

        protected ReverseInterlinearManager ReverseInterlinearManager
        {
            get { return m_reverseInterlinearManager; }
        }

        /// <summary>
        /// The resolution order is the explicit id first, then a resource matched to the lemma's
        /// analysis and language, then the preferred resource for the language; if none is found,
        /// the result is null. Both lookups are passed AsyncWorkItem.Current.
        /// </summary>
        protected static GrammaticalRelationshipsResource GetGrammaticalRelationshipsResource(ResourceLists resourceLists, ResourceManager resourceManager, LemmaReference lemma, string selectedResourceId)
        {
            if (selectedResourceId == null)
            {
                ResourceInfo? resource = resourceLists.GetGrammaticalRelationships(lemma.Analysis, lemma.Language, ResourceFieldSet.ResourceId, AsyncWorkItem.Current);

                if (resource == null)
                    resource = resourceLists.GetPreferredGrammaticalRelationships(lemma.Language, ResourceFieldSet.ResourceId, AsyncWorkItem.Current);

                if (resource != null)
                {
                    selectedResourceId = resource.Value.ResourceId;
                }
            }

            if (selectedResourceId != null)
            {
                return ResourceManagerUtility.OpenResource<GrammaticalRelationshipsResource>(resourceManager, selectedResourceId);
            }
            return null;
        }

        protected static string GetSelectedGrammaticalResource(ReadOnlyCollection<GrammaticalRelationshipResourceListProviderSelectorViewModel> grammaticalRelationshipResourceSelectors, LanguageName language)
        {
            // The result is null when no selector has this language or the selection is not a
            // single provider, such as the default. A null result makes
            // GetGrammaticalRelationshipsResource fall back to its automatic lookup.
            var selector = grammaticalRelationshipResourceSelectors.FirstOrDefault(x => x.Language == language);
            string resourceId = null;
            if (selector != null && selector.CurrentSelectedItem != null)
            {
                var singleProvider = selector.CurrentSelectedItem as ResourceListSingleProvider;
                if (singleProvider != null)
                {
                    resourceId = singleProvider.ResourceId;
                }
            }
            return resourceId;
        }

        private ReadOnlyCollection<GrammaticalRelationshipResourceListProviderSelectorViewModel> CreateGrammaticalRelationshipSelectors(ResourceLists resourceLists)
        {
            // Resources covering languages {A, B} and {B} produce two selectors, one for A and one
            // for B, because Distinct removes the repeated B.
            return resourceLists.GetGrammaticalRelationships(new ResourceFieldSet(new[] { ResourceField.ResourceId, ResourceField.Title, ResourceField.Languages }))
                .SelectMany(x => x.Languages)
                .Distinct()
                .Select(x => new GrammaticalRelationshipResourceListProviderSelectorViewModel(resourceLists, x, GrammaticalRelationshipResourceSelectionChanged))
                .OrderBy(x => x.Language)
                .ToReadOnlyCollection();
        }

        /// <summary>
        /// Changes made before the section has a Parent are ignored here, which is why construction
        /// and XML loading call UpdateSubtitle themselves.
        /// </summary>
        private void GrammaticalRelationshipResourceSelectionChanged()
        {
            if (Parent != null)
            {
                SettingsOpen = false;
                SetNeedsSavingWithMinorChanges();
                // Restarting work in the parent's work group reloads the content with the new
                // selection, after the change has been marked for saving.
                StartWork(Parent.WorkGroup);
                UpdateSubtitle();
            }
        }

        private void UpdateSubtitle()
        {
            var keyWord = (WordGuideKey) Key;
            string subtitle = null;

            if (keyWord != null)
            {
                var selector = m_grammaticalRelationshipResourceSelectors.FirstOrDefault(x => x.Language == keyWord.Lemma.Language);
                if (selector != null)
                {
                    var resource = selector.CurrentSelectedItem;
                    // The default provider gives no subtitle, so a subtitle appears only when a
                    // resource was chosen explicitly for the key's language.
                    if (resource != null && !(resource is ResourceListDefaultProvider))
                    {
                        subtitle = resource.AbbreviatedTitle;
                    }
                }
            }

            Subtitle = subtitle;
        }

        private void SelectResourceForLanguage(LanguageName language, string resourceId)
        {
            var selector = m_grammaticalRelationshipResourceSelectors.FirstOrDefault(x => x.Language == language);
            if (selector != null)
            {
                // An id the catalog does not know leaves the selector's current choice unchanged.
                ResourceInfo? info = m_libraryCatalog.GetResourceInfo(resourceId, GrammaticalRelationshipResourceListProviderSelectorViewModel.RequiredResourceFields);
                if (info != null)
                {
                    selector.CurrentSelectedItem = new ResourceListSingleProvider(info.Value);
                }
            }
        }
    }
}
