using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Xml;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.RichText;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Resources;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.RichText.Filters;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Bible = Sytato.DataTypes.Bible;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// The cross references section.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class CrossReferencesSection : GuideSection
    {
        private const int c_nMaxItems = 5;
        private const string c_strLinks = "links";
        #region Data Properties
        /// <summary>
        /// The article link collection property
        /// </summary>
        public static readonly string ResourceLinkCollectionProperty =
            ExpressionUtility.GetPropertyName((CrossReferencesSection s) => s.ResourceLinkCollection);

        /// <summary>
        /// The list of cross references
        /// </summary>
        public static readonly string CrossReferencedVersesProperty =
            ExpressionUtility.GetPropertyName((CrossReferencesSection s) => s.CrossReferencedVerses);

        #endregion

        #region Private Fields

        private static readonly RichTextToPlainTextSettings s_richTextToPlainTextSettings = new RichTextToPlainTextSettings
                                                                                         {NewLinesAsSpaces = true};

        private static readonly ResourceRichTextSettings s_richTextSettings = new ResourceRichTextSettings
        {
            ExcludeAlternateText = true,
            ExcludeLinks = true,
            ExcludeMilestones = true,
            LineBreak = new List<RichTextElement>(new[] { new RichTextRun { Text = string.Empty } }).AsReadOnly()
        };

        private readonly IGuideServices m_guideServices;
        ResourceLinkCollection m_articleLinkCollection;
        ReadOnlyCollection<RichTextElement> m_verses;
        ReadOnlyCollection<RatedRange> m_savedRanges;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CrossReferencesSection"/> class.
        /// </summary>
        /// <param name="guideServices">The factory.</param>
        public CrossReferencesSection(IGuideServices guideServices)
        {
            if (guideServices == null) throw new ArgumentNullException(nameof(guideServices));

            m_guideServices = guideServices;
            // Clear sets CrossReferencedVerses to an empty list, so the property is never null
            // after construction.
            Clear();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the internal name of the section.
        /// </summary>
        /// <value>The name.</value>
        public override string Name
        {
            get { return "CrossReferences"; }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public override string Title
        {
            get { return OurResources.CrossReferencesSectionTitle; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public override string Description
        {
            get { return OurResources.CrossReferencesSectionDescription; }
        }

        /// <summary>
        /// Gets the title used for sorting
        /// </summary>
        public override string SortTitle { get { return "Cross References"; } }

        /// <summary>
        /// Gets a value indicating the version of the section.
        /// </summary>
        /// <value>The version.</value>
        public override int Version { get { return 1; } }

        /// <summary>
        /// Gets or sets the article link collection for this section.
        /// </summary>
        /// <value>The article link collection.</value>
        public ResourceLinkCollection ResourceLinkCollection
        {
            get { return m_articleLinkCollection; }
            private set
            {
                // The handler is unhooked from the old collection before it is replaced, so a
                // replaced collection can no longer mark this section as needing to be saved.
                if (m_articleLinkCollection != null)
                    m_articleLinkCollection.PropertyChanged -= ResourceLinkCollection_PropertyChanged;
                SetPropertyField(ResourceLinkCollectionProperty, value, ref m_articleLinkCollection);
                if (m_articleLinkCollection != null)
                    m_articleLinkCollection.PropertyChanged += ResourceLinkCollection_PropertyChanged;
            }
        }

        /// <summary>
        /// A list of cross references (on the current bible version).
        /// This list is sorted on the reference count.
        /// </summary>
        public ReadOnlyCollection<RichTextElement> CrossReferencedVerses
        {
            get { return m_verses; }
            private set
            {
                VerifyAccess();
                SetPropertyField(CrossReferencedVersesProperty, value, ref m_verses);
            }
        }

        /// <summary>
        /// Determines whether the section allows the user to automatically create a guide from the links available
        /// in the section (via cross references).
        /// 
        /// When this is true, the Guide Section provides a context menu item in the user interface so that a user can
        /// automatically create a guide from the resource links provided by the section.
        /// </summary>
        /// <returns>Whether or not the section supports automatically creating a guide from the section.</returns>
        public override bool SupportsSaveAsPassageList { get { return true; } }
        #endregion

        /// <summary>
        /// Gets the references displayed in this section.
        /// </summary>
        /// <returns>A read-only collection of currently displayed references.</returns>
        public override IEnumerable<AsyncAction> GetReferenceGroups()
        {
            using (StartWorking())
            {
                Bible.BibleReference reference = (Bible.BibleReference) Key.Reference;

                // Get the currently preferred data types
                var listPriorityOrderedBibleTypes = m_guideServices.GetPriorityOrderedBibleDataTypes();

                // Use that as the comparer for arranging our references
                var comparer = ReferenceComparisonUtility.CreateComparer(listPriorityOrderedBibleTypes);
                ResourceManager resourceManager = m_guideServices.ResourceManager;

                ResourceLists resourceLists = m_guideServices.ResourceLists;
                yield return AsyncActions.SwitchToThreadPool;

                // This builds the same footnote references as DoWork, but keeps each one as a
                // whole reference rather than splitting it into verses, removes duplicates and
                // sorts them by the preferred Bible types.
                var listReferences = resourceLists.GetBiblesContainingCrossReferenceFootnotes(ResourceFieldSet.ResourceId)
                    .SelectMany(info => GetBibleFootnotes(resourceManager.OpenResource(info.ResourceId), reference, AsyncWorkItem.Current))
                    .Select(x => GetReference(x, reference))
                    .WhereNotNull()
                    .Distinct()
                    .Order<DataTypeReference>(comparer)
                    .ToReadOnlyCollection();

                yield return AsyncActions.SwitchToSyncContext;

                yield return AsyncActions.Return(ListUtility.CreateReadOnlyCollection(new ReferenceGroup(listReferences)));
            }
        }

        /// <summary>
        /// Override this method to determine if this section instance supports the specified guide ky kind.
        /// If this method returns false, then the guide will be removed from the guide list if this section
        /// serves as a kind of placeholder section.
        /// </summary>
        /// <remarks>
        /// The purpose of this method is that it's possible for sections to be placed in a guide as they were in
        /// a prior version of Sytato for a different kind of guide. For example, Year in the Word guides allow
        /// the BibleReferenceSection to be placed into the Day section. This is actually how we would like new
        /// versions to do things as well - have a single section support multiple guide key kinds. But the catch
        /// with this strategy is we'd like to eventually remove support for that style of guide but without
        /// leaving stray instances of that section around. Thus a section can be placed into a guide that it
        /// doesn't actually support. This ensures that kind of support is automagically removed.
        /// </remarks>
        /// <param name="kind">The kind.</param>
        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            // Sermon theme keys pass this check, but only themes based on a Bible reference are
            // accepted by the key check below.
            return kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme;
        }

        /// <summary>
        /// Override this method to determine if this section instance supports the specified guide key.
        /// If it returns false, the guide will be removed via the guide section editor.
        /// </summary>
        /// <param name="key">The key.</param>
        protected override bool OnSupportsKey(SermonThemeGuideKey key)
        {
            return key.IsBibleReferenceTheme;
        }

        /// <summary>
        /// Initializes this instance from its stored XML format and given context.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void InitializeFromXml(XmlReader reader)
        {
            // Returns without changing state when the reader has no more content.
            if (!reader.Read())
                return;

            // Reads the whole section element, then loads the saved ranges from its links child.
            // If there is no links child, the saved ranges are cleared so the default query runs.
            XElement nodeSection = (XElement)XNode.ReadFrom(reader);
            XElement nodeLinks = nodeSection.Element(c_strLinks);
            if (nodeLinks != null)
                m_savedRanges = RatedRange.CreateFromXml(nodeLinks);
            else
                m_savedRanges = null;
        }

        /// <summary>
        /// Override this method to provide instance-specific copy behavior.
        /// </summary>
        protected override GuideSection OnCopy()
        {
            // The copy shares the services but starts with no links, no saved ranges and no
            // verses, because the constructor calls Clear.
            return new CrossReferencesSection(m_guideServices);
        }

        /// <summary>
        /// Saves this instance to the specified XmlWriter in the desired format.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="options">The options.</param>
        protected override void OnSave(XmlWriter writer, GuideSectionXmlOptions options)
        {
            // Links are written only when saving with no options and a collection exists. In all
            // other cases the section saves no links, and on load m_savedRanges is then null.
            if (options == GuideSectionXmlOptions.None && ResourceLinkCollection != null)
            using (writer.WriteScopedElement(c_strLinks))
                ResourceLinkCollection.SaveLinksToXml(writer);
        }

        /// <summary>
        /// Resets the state of the section.
        /// </summary>
        protected override void Clear()
        {
            ResourceLinkCollection = null;
            // This setter calls VerifyAccess, so Clear must run on the thread that owns the
            // section.
            CrossReferencedVerses = new List<RichTextElement>().AsReadOnly();
        }

        /// <summary>
        /// Called when work has started from <see cref="GuideSection.StartWork"/>.
        /// </summary>
        /// <returns>The <see cref="IAsyncEnumerable"/> of <see cref="AsyncAction"/> executed by the work system.</returns>
        protected override IEnumerable<AsyncAction> OnStartWork()
        {
            return DoWork(this);
        }

        /// <summary>
        /// Determines whether this instance supports the specified word key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        /// 	<c>true</c> if this instance supports the specified word key; otherwise, <c>false</c>.
        /// </returns>
        protected override bool OnSupportsKey(WordGuideKey key)
        {
            return false;
        }

        /// <summary>
        /// Determines whether this instance supports the specified bible reference key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        /// 	<c>true</c> if this instance supports the specified bible reference key; otherwise, <c>false</c>.
        /// </returns>
        protected override bool OnSupportsKey(BibleReferenceGuideKey key)
        {
            return key.Kind == GuideKeyKind.BibleReference;
        }

        /// <summary>
        /// When overridden in a derived class, exports the contents as rich text
        /// and returns a value to indicate whether the operation succeeded or was canceled.
        /// </summary>
        /// <param name="workState">State of the work being executed, if any.</param>
        protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
        {
            List<RichTextElement> listElements = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

            // The blank paragraph and the verse list are exported only when a link collection
            // exists. With no links, the export contains just the heading and the notes.
            if (ResourceLinkCollection != null && ResourceLinkCollection.Items != null)
            {
                foreach (ResourceLink resourceLink in ResourceLinkCollection.Items)
                    listElements.AddRange(GuideSectionExportUtility.CreateArticleResourceLinkRichText(resourceLink));

                RichTextUtility.AddEmptyElement(listElements, new RichTextParagraph {Margin = new RichTextFrameThickness(0, 8, 0, 0)});

                if (CrossReferencedVerses != null)
                {
                    listElements.AddRange(CrossReferencedVerses);
                }
            }

            if (Notes != null)
                listElements.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));

            return listElements;
        }

        private void ResourceLinkCollection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to the collection's NeedsSaving state is passed on as a significant
            // change to the section.
            if (e.HasChanged(ResourceLinkCollection.NeedsSavingProperty))
                SetNeedsSavingWithSignificantChanges();
        }

        private static IEnumerable<AsyncAction> DoWork(CrossReferencesSection section)
        {
            using (section.StartWorking())
            {
                GuideKey key = section.Key;
                if (key == null)
                {
                    yield break;
                }

                Bible.BibleReference reference = (Bible.BibleReference) key.Reference;
                var libraryCatalog = section.m_guideServices.LibraryCatalog;
                var linkManager = section.m_guideServices.KeyLinkManager;
                var resourceManager = section.m_guideServices.ResourceManager;
                var resourceLists = section.m_guideServices.ResourceLists;

                if (section.m_savedRanges != null)
                {
                    // If we saved ranges that the user explicitly added, this is how
                    // we reload those. The ResourceLinkCollection replaces the saved ranges
                    // member, implying to anyone viewing it that the user has modified it.
                    var savedRanges = section.m_savedRanges; // grab reference in case it is removed off-thread
                    AsyncWorkItem<ReadOnlyCollection<ResourceLink>> links;
                    yield return AsyncActions.Execute(RatedRange.DoCreateResourceLinksWork(savedRanges, libraryCatalog,
                                                                      resourceManager), out links);
                    links.Verify();

                    yield return AsyncActions.SwitchToSyncContext;

                    // Assigning through the property setter moves the PropertyChanged subscription
                    // from the old collection to the new one.
                    section.ResourceLinkCollection =
                        new ResourceLinkCollection(section.Parent.ExecuteUndoableOperation, links.Result);
                    // Once the saved ranges are cleared, later runs fall back to the default
                    // query.
                    section.m_savedRanges = null;
                }
                else
                {
                    // Otherwise we go out and pull the default set of cross-references.
                    ResourceLinkCollection resourceLinkList = new ResourceLinkCollection(section.Parent.ExecuteUndoableOperation);
                    var listLinks = resourceLinkList.Items;
                    yield return AsyncActions.SwitchToThreadPool;

                    KeyLinkQuery query = new KeyLinkQuery(key.Reference);
                    query.ResourceLimit = resourceLists.GetFilterForResourceType("text.monograph.cross-references.bible");
                    // The query asks for 10 results so that enough usable articles remain if some
                    // are invalid.
                    query.ResultLimit = 10; // only need 5, in case some aren't valid, we want some extra
                    ReadOnlyCollection<ResourceMilestoneRange> setLinks = linkManager.GetKeyLinkDestinations(AsyncWorkItem.Current, query);

                    yield return AsyncActions.AllowCancel;

                    var listMilestones =
                        AsyncEnumerableUtility.UntilCanceled(
                        setLinks.Where(item => !listLinks.Select(link => link.Range.Resource).Contains(item.Resource))
                            .Select(
                                item =>
                                new {
                                        ResourceMilestoneRange = item, 
                                        Title = libraryCatalog.GetResourceInfo(item.Resource.ResourceId, new ResourceFieldSet(ResourceField.Title)).Value.Title
                                    }))
                            .ToList();

                    yield return AsyncActions.SwitchToSyncContext;

                    resourceLinkList.AddRange(listMilestones.Select(item =>
                                               {
                                                   ResourceDisplayArticle start, end;
                                                   item.ResourceMilestoneRange.First.GetDisplayArticles(out start, out end);
                                                   return ResourceLink.Create(item.ResourceMilestoneRange, item.Title, start.Title);
                                               }));

                    section.ResourceLinkCollection = resourceLinkList;
                }

                yield return AsyncActions.SwitchToThreadPool;

                Dictionary<Bible.BibleReference, int> dictReferenceCounts = new Dictionary<Bible.BibleReference, int>();

                // Counting runs on the thread pool. Only the final assignment to
                // CrossReferencedVerses, which calls VerifyAccess, is done after switching back to
                // the sync context.
                resourceLists.GetBiblesContainingCrossReferenceFootnotes(ResourceFieldSet.ResourceId)
                    .SelectMany(info => GetBibleFootnotes(resourceManager.OpenResource(info.ResourceId), reference, AsyncWorkItem.Current))
                    .ForEach(bibleReference => AddReference(dictReferenceCounts, bibleReference, reference));

                List<KeyValuePair<Bible.BibleReference, int>> listReferenceCounts = Sort(dictReferenceCounts);

                List<RichTextElement> listRichText = new List<RichTextElement>();

                yield return AsyncActions.AllowCancel;

                listRichText.AddRange(UpdateReferredVerses(listReferenceCounts.Select(kvp => kvp.Key), linkManager, AsyncWorkItem.Current));

                yield return AsyncActions.AllowCancel;

                // The full list of links is added only when there are more references than the top
                // verses already displayed.
                if (listReferenceCounts.Count > c_nMaxItems)
                {
                    listRichText.AddRange(CreateAllReferenceLinks(listReferenceCounts));
                }

                yield return AsyncActions.SwitchToSyncContext;

                section.CrossReferencedVerses = listRichText.AsReadOnly();
                // The section reports content only when verse text was produced. Article links
                // alone do not set HasContent.
                section.HasContent = section.CrossReferencedVerses.Count > 0;
            }
        }

        private static void AddReference(IDictionary<Bible.BibleReference, int> dictReferenceCounts, Bible.BibleReference reference, Bible.BibleReference bibleReferenceGuideKey)
        {
            // The reference is normalized, and references inside the guide's own passage are
            // dropped before counting.
            reference = GetReference(reference, bibleReferenceGuideKey);
            if (reference == null)
            {
                return;
            }

            // Each occurrence of a verse in any Bible's footnotes adds one. The count therefore
            // equals the number of footnote hits across all the user's Bibles.
            if (dictReferenceCounts.ContainsKey(reference))
                dictReferenceCounts[reference]++;
            else
                dictReferenceCounts.Add(reference, 1);
        }

        private static Bible.BibleReference GetReference(Bible.BibleReference reference, Bible.BibleReference bibleReferenceSection)
        {
            // Make sure we convert the reference to something the intersection stuff handles
            DataType commonBibleType = CommonDataTypes.Bible;
            // Every reference is normalized to the common Bible type first, so the verse bounds
            // comparison below and the dictionary keys in AddReference use a single versification.
            if (reference.DataType != commonBibleType)
            {
                // A reference whose data type cannot be converted to the common Bible type becomes
                // null and is discarded. When a conversion yields several references, only the
                // first is used.
                reference = reference.DataType.CanConvertReferencesTo(commonBibleType) ? (Bible.BibleReference) reference.ConvertTo(commonBibleType).FirstOrDefault() : null;
            }

            // Drops any reference that falls wholly inside the guide's passage, so the section
            // never lists the passage referencing itself. For a guide on John 3:16–18, a footnote
            // pointing to John 3:17 is dropped, while one pointing to John 3:15–17 is kept because
            // it starts before the passage.
            if (reference == null || ((reference.FirstVerse >= bibleReferenceSection.FirstVerse) && (reference.LastVerse <= bibleReferenceSection.LastVerse)))
            {
                return null;
            }

            return reference;
        }

        private static List<KeyValuePair<Bible.BibleReference, int>> Sort(Dictionary<Bible.BibleReference, int> refCount)
        {
            // The dictionary's pairs are copied into a new list and sorted in place.
            var collReferenceCounts = new List<KeyValuePair<Bible.BibleReference, int>>(refCount);
            collReferenceCounts.Sort(delegate(KeyValuePair<Bible.BibleReference, int> first, KeyValuePair<Bible.BibleReference, int> second)
            {
                // The comparison is reversed so that higher counts come first. Ties are broken by
                // canonical reference order, which keeps the result deterministic.
                int nCompare = second.Value.CompareTo(first.Value);
                if (nCompare != 0)
                    return nCompare;
                else
                    return first.Key.CompareTo(second.Key);
            });
            return collReferenceCounts;
        }


        private static IEnumerable<Bible.BibleReference> GetBibleFootnotes(Resource resource, DataTypeReference reference, IWorkState state)
        {
            if (null == reference || resource == null)
                return Enumerable.Empty<Bible.BibleReference>();
            // First find the proper type to extract the content
            ResourceMilestoneIndex milestoneIndex =
                ((reference.DataType).FindBestMatch(resource.MilestoneIndexes,
                                                    idx => idx.DataType));
            DataTypeReference newReference = null;
            if (milestoneIndex != null)
            {
                // When the types differ, the passage is converted to the index's type, and only
                // the first converted reference is used. If neither the types match nor a
                // conversion is possible, the resource contributes nothing.
                if (reference.DataType == milestoneIndex.DataType)
                    newReference = reference;
                else if (reference.CanConvertTo(milestoneIndex.DataType))
                    newReference = reference.ConvertTo(milestoneIndex.DataType).FirstOrDefault();
            }

            if (newReference == null)
                return Enumerable.Empty<Bible.BibleReference>();

            IEnumerable<RichTextElement> richTextElements = ResourceUtility.CreateTextRangesFromReference(resource, newReference).SelectMany(tr => tr.GetRichTextContent(state));
            // Keeps only content in the "crossref" field. Popup links into the same resource are
            // the footnotes, and their targets are loaded to read the references they contain.
            RichTextIncludeFieldsFilter filter = new RichTextIncludeFieldsFilter {Fields = {"crossref"} };
            return
                filter.Execute(richTextElements).OfType
                <RichTextResourcePopupLink>().Where(link => link.ResourceId == resource.ResourceId)
                    .Select(link => resource.LoadPosition(link.Position))
                    .SelectMany(postion => postion.DisplayArticle.TextRange.GetRichTextContent(state).OfType<RichTextReference>().SelectMany(linkReference => ExpandBibleRanges(linkReference.Reference as Bible.BibleReference).ToList()).ToList());
        }

        private static IEnumerable<Bible.BibleReference> ExpandBibleRanges(Bible.BibleReference bibleReference)
        {
            List<Bible.BibleReference> list = new List<Bible.BibleReference>();
            // A null reference yields an empty list. This happens when a footnote reference is not
            // a Bible reference, because the cast at the call site used `as`.
            if (bibleReference == null) return list;

            // Ranges are split into single verses so that each verse is counted separately. A
            // reference to 5:1–3 adds 5:1, 5:2 and 5:3.
            Bible.BibleReferencePoint b = bibleReference.FirstVerse;
            list.Add(b);
            // A single-verse reference adds only its first verse. The loop starts at the next
            // verse so the first verse is not added twice.
            if (bibleReference.FirstVerse != bibleReference.LastVerse)
            {
                b = b.NextVerse;
                while (b <= bibleReference.LastVerse)
                {
                    list.Add(b);
                    b = b.NextVerse;
                }
            }

            return list;
        }

        private static List<RichTextElement> UpdateReferredVerses(IEnumerable<Bible.BibleReference> seqReferences, KeyLinkManager keyLinkManager, IWorkState state)
        {
            // Verse text is fetched for at most c_nMaxItems references, taken in descending-count
            // order. References with no primary destination or no text range are skipped, so fewer
            // than five verses may be shown.
            var verses = seqReferences.Take(c_nMaxItems).Select(dtr => new { Reference = dtr, MilestoneRange = keyLinkManager.GetPrimaryKeyLinkDestination(state, new KeyLinkQuery(dtr)) }).Where(item => item.MilestoneRange != null && item.MilestoneRange.TextRange != null)
                               .SelectMany(item => CreateRichTextElement(item.Reference, item.MilestoneRange.TextRange, state)
                                );
            return verses.ToList();
        }

        private static IEnumerable<RichTextElement> CreateAllReferenceLinks(IList<KeyValuePair<Bible.BibleReference, int>> collReferenceCounts)
        {
            if (collReferenceCounts.Count <= 0)
                return ListUtility.AsReadOnly(new RichTextElement[] { });

            // determine the "Popular" count based on the middle of the set
            int boldThreshhold = collReferenceCounts[collReferenceCounts.Count / 2].Value;

            Bible.BibleReference previousReference = null;
            var listRichText = new List<RichTextElement>
                               {
                                   new RichTextParagraph()
                               };
            listRichText.AddRange(
                collReferenceCounts.OrderBy(item => item.Key)
                .SelectMany(item => 
                {
                    Bible.BibleReference reference = item.Key;
                    var listRichTextElements = new List<RichTextElement>();

                    // The SelectMany lambda captures previousReference and changes it on each
                    // item, so the separators and the abbreviated rendering depend on enumerating
                    // the items once, in order. AddRange does exactly that.
                    if (previousReference != null)
                    {
                        // A comma separates verses within the same book, and a semicolon marks a
                        // change of book.
                        if (previousReference.FirstBook == reference.FirstBook)
                            listRichTextElements.Add(new RichTextRun { Text = ", " });
                        else
                            listRichTextElements.Add(new RichTextRun { Text = "; " });
                    }

                    // Format this differently if it's popular
                    listRichTextElements.Add(new RichTextSpan { FontBold = item.Value > boldThreshhold });
                    // The previous reference is passed in so the rendering can omit parts it
                    // shares with that reference, such as the book name.
                    listRichTextElements.AddRange(item.Key.RenderRichTextCurrentCulture(DataTypeRenderStyle.MostComplete, previousReference));
                    listRichTextElements.Add(new RichTextEndElement());

                    previousReference = item.Key;
                    return listRichTextElements;
                })
           );
            // Closes the paragraph opened as the first element of the list.
            listRichText.Add(new RichTextEndElement());
            return listRichText.AsReadOnly();
        }

        private static List<RichTextElement> CreateRichTextElement(DataTypeReference reference, ResourceTextRange textRange, IWorkState state)
        {
            RichTextIncludeFieldsFilter filter = new RichTextIncludeFieldsFilter {Fields = {"bible"}};
            var richTextElements = filter.Execute(textRange.GetRichTextContent(s_richTextSettings, state));
            string richText = RichTextToPlainText.Convert(richTextElements, state, s_richTextToPlainTextSettings);
            TextScript textScript = richText.GetTextScript();
            RichTextParagraph elementParagraph = new RichTextParagraph();
            // Sets right-to-left flow when the script detected from the plain text calls for it,
            // so Hebrew and Arabic verses display correctly.
            if (textScript.IsRightToLeft())
                elementParagraph.FlowDirection = RichTextFlowDirection.RightToLeft;
            var listWorkingRichText = new List<RichTextElement>();

            using (RichTextUtility.AddScopedElement(listWorkingRichText, elementParagraph))
            {
                listWorkingRichText.AddRange(reference.RenderRichTextCurrentCulture(DataTypeRenderStyle.MostComplete));
                // Line breaks and tabs are turned into spaces so each verse stays on the single
                // line after the separator. The language is taken from the first language of the
                // detected script.
                listWorkingRichText.Add(new RichTextRun {Text = " | " + richText.Replace("\r\n", " ").Replace('\t', ' '), Language = textScript.GetLanguages().FirstOrDefault()});
            }

            return listWorkingRichText;
        }
    }
}
