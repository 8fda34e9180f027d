/*
 * Finds the word senses of the lemma in a word guide key and shows them as entries, each with a
 * part-of-speech string, a density graph over Bible references and trees of related senses.
 * OnStartWork hands the guide runner the DoWork iterator. That iterator reads the key, services
 * and selected range on the starting context, then does all resource queries on the thread pool.
 * It switches back to the sync context before it sets HasContent, ShowMoreLink and WordSenses.
 * WordSenses is trimmed to c_minSensesToShow items while ShowMoreLink is true, and ShowAllEntries
 * clears that flag to reveal every entry. ExportToRichTextCore renders whatever WordSenses returns
 * at that moment, so an unexpanded section exports only the trimmed list.
 */
namespace Sytato.DigitalLibrary.Guides.Sections
{
    [Sytato.Utility.ObjectiveCVisible]
    public class WordSenseSection : Sytato.DigitalLibrary.Guides.GuideSection
    {
        /// <summary>
        /// Supplies the ResourceLists that DoWork reads, and is handed unchanged to every copy made
        /// by OnCopy.
        /// </summary>
        private readonly Sytato.DigitalLibrary.Guides.IGuideServices m_guideServices;
        /// <summary>
        /// The complete entry list as last assigned by DoWork; the public getter may return only a
        /// prefix of it.
        /// </summary>
        private System.Collections.ObjectModel.ReadOnlyCollection<Sytato.DigitalLibrary.Guides.Sections.WordSenseEntryModel> m_wordSenses;
        /// <summary>
        /// Set by DoWork when there are more entries than c_minSensesToShow, and cleared only by
        /// ShowAllEntries; while it is true, the WordSenses getter trims its result.
        /// </summary>
        private bool m_showMoreLink;
        /// <summary>
        /// Doubles as the trim size and the threshold: the link appears only for six or more
        /// entries, so exactly five are shown in full with no link.
        /// </summary>
        private const int c_minSensesToShow = 5;
        /// <summary>
        /// Property names come from expressions over the properties themselves, so a rename keeps
        /// these strings in step; they are used by the setters and by the change scope in
        /// ShowAllEntries.
        /// </summary>
        public static string WordSensesProperty = Sytato.Utility.ExpressionUtility.GetPropertyName((WordSenseSection x) => x.WordSenses);
        public static readonly string ShowMoreLinkProperty = Sytato.Utility.ExpressionUtility.GetPropertyName((WordSenseSection x) => x.ShowMoreLink);

        public WordSenseSection(Sytato.DigitalLibrary.Guides.IGuideServices guideServices)
        {
            this.m_guideServices = guideServices;
        }

        /// <summary>
        /// Example: with eight stored entries and the flag set, readers get the first five; after
        /// ShowAllEntries they get all eight. Before DoWork has run, the getter returns the null
        /// field.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<Sytato.DigitalLibrary.Guides.Sections.WordSenseEntryModel> WordSenses
        {
            get
            {
                if (!this.m_showMoreLink)
                {
                    return this.m_wordSenses;
                }

                // Builds a new collection on every read while trimmed, so callers should not rely
                // on getting the same instance twice.
                return Sytato.Utility.EnumerableUtility.ToReadOnlyCollection(System.Linq.Enumerable.Take(this.m_wordSenses, c_minSensesToShow));
            }
            private set
            {
                // Private, so only DoWork replaces the list, and it does so after switching back
                // to the sync context.
                base.SetPropertyField(WordSensesProperty, value, ref this.m_wordSenses);
            }
        }

        public override string Name
        {
            get { return "WordSense"; }
        }

        public override string Title
        {
            get { return OurResources.GuidePanelWordSenseSectionTitle; }
        }

        public override string Description
        {
            get { return OurResources.GuidePanelWordSenseSectionDescription; }
        }

        public override string SortTitle
        {
            get { return OurResources.GuidePanelWordSenseSectionTitle; }
        }

        public override int Version
        {
            get { return 1; }
        }

        /// <summary>
        /// Only the set of available resource types is consulted; the manager, catalog, lists and
        /// work state parameters are ignored.
        /// </summary>
        public override bool HasRequiredResources(ResourceManager resourceManager, LibraryCatalog libraryCatalog, Sytato.DigitalLibrary.Resources.ResourceLists resourceLists, System.Collections.Generic.HashSet<string> availableResourceTypes, Sytato.Utility.Threading.IWorkState workState)
        {
            // The section is offered only when this exact resource-type string is in the set; the
            // comparison follows the HashSet's own comparer.
            return availableResourceTypes.Contains("zenmevio.wordsenses");
        }

        /// <summary>
        /// Exposes the trim size so the view can state how many entries are shown before expansion.
        /// </summary>
        public int MinSensesToShow
        {
            get { return c_minSensesToShow; }
        }

        public bool ShowMoreLink
        {
            get
            {
                return this.m_showMoreLink;
            }
            private set
            {
                base.SetPropertyField(ShowMoreLinkProperty, value, ref this.m_showMoreLink);
            }
        }

        /// <summary>
        /// Expands the section to all entries. This is a no-op on the list itself, because
        /// WordSenses already holds everything and only the getter trims it.
        /// </summary>
        public void ShowAllEntries()
        {
            // Both property names are listed because clearing the flag also changes what the
            // WordSenses getter returns, even though m_wordSenses is untouched.
            System.IDisposable d = base.ScopedPropertyChange(new string[]
                                                             {
                                                                 WordSensesProperty,
                                                                 ShowMoreLinkProperty
                                                             });

            try
            {
                // Written through the private setter so the change is reported under
                // ShowMoreLinkProperty inside the scope opened above.
                this.ShowMoreLink = false;
            }
            finally
            {
                // The null check guards the case where ScopedPropertyChange returns nothing;
                // disposal in finally closes the scope even if the setter throws.
                if (d != null)
                {
                    d.Dispose();
                }
            }
        }

        /// <summary>
        /// The copy gets only the shared services, not the loaded senses or the flag, so it must
        /// run its own work before it has content.
        /// </summary>
        protected override Sytato.DigitalLibrary.Guides.GuideSection OnCopy()
        {
            return new Sytato.DigitalLibrary.Guides.Sections.WordSenseSection(this.m_guideServices);
        }

        protected override void Clear()
        {
        }

        /// <summary>
        /// Each entry becomes a one-row, two-cell table followed by the definition, blank
        /// paragraphs, lemma links, the type-of tree and a spacer. The output is flat, with the
        /// using scopes delimiting the containers.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<Sytato.RichText.RichTextElement> ExportToRichTextCore(Sytato.Utility.Threading.IWorkState workState)
        {
            // Light gray, used only for the part-of-speech run.
            Sytato.Utility.Color32 partOfSpeechColor = Sytato.Utility.Color32.FromRgb(180, 180, 180);
            System.Collections.Generic.List<Sytato.RichText.RichTextElement> elements = new System.Collections.Generic.List<Sytato.RichText.RichTextElement>();

            // Reads the property, not the field, so the export honours the current trim.
            foreach (Sytato.DigitalLibrary.Guides.Sections.WordSenseEntryModel entry in this.WordSenses)
            {
                // The table, row, cell and paragraph scopes are opened in nesting order, and the
                // using statements dispose them innermost first.
                using (Sytato.RichText.RichTextUtility.AddScopedElement(elements, new Sytato.RichText.RichTextTable()))
                using (Sytato.RichText.RichTextUtility.AddScopedElement(elements, new Sytato.RichText.RichTextTableRow()))
                {
                    using (Sytato.RichText.RichTextUtility.AddScopedElement(elements, new Sytato.RichText.RichTextTableCell()))
                    using (Sytato.RichText.RichTextUtility.AddScopedElement(elements, new Sytato.RichText.RichTextParagraph()))
                    {
                        // Left cell: bold 14-point label, then a tab, then the italic gray part of
                        // speech.
                        elements.Add(new Sytato.RichText.RichTextRun() { Text = entry.Label, FontBold = true, FontSize = 14.0 });
                        elements.Add(new Sytato.RichText.RichTextTab());
                        elements.Add(new Sytato.RichText.RichTextRun() { Text = entry.PartOfSpeech, FontColor = partOfSpeechColor, FontItalic = true });
                    }

                    // Right-aligned cell that holds the density bitmap when one exists; otherwise
                    // it holds an empty paragraph so the row still has two cells.
                    using (Sytato.RichText.RichTextUtility.AddScopedElement(elements, new Sytato.RichText.RichTextTableCell() { TextAlignment = Sytato.RichText.RichTextAlignment.Right }))
                    using (Sytato.RichText.RichTextUtility.AddScopedElement(elements, new Sytato.RichText.RichTextParagraph()))
                    {
                        if (entry.DensityGraph != null)
                        {
                            elements.Add(new Sytato.DigitalLibrary.RichText.RichTextBitmap() { Bitmap = entry.DensityGraph.GetBitmap() });
                        }
                    }
                }

                using (Sytato.RichText.RichTextUtility.AddScopedElement(elements, new Sytato.RichText.RichTextParagraph()))
                {
                    elements.Add(new Sytato.RichText.RichTextRun() { Text = entry.Definition });
                }

                // An empty paragraph used as a blank line between the definition and the lemma
                // links; the one after the links works the same way.
                using (Sytato.RichText.RichTextUtility.AddScopedElement(elements, new Sytato.RichText.RichTextParagraph()))
                {
                }

                // Lemma links are already rich text elements and are appended as is, so they are
                // skipped when null or empty.
                if (!Sytato.Utility.EnumerableUtility.IsNullOrEmpty<Sytato.RichText.RichTextElement>(entry.LemmaLinks))
                {
                    elements.AddRange(entry.LemmaLinks);
                }

                using (Sytato.RichText.RichTextUtility.AddScopedElement(elements, new Sytato.RichText.RichTextParagraph()))
                {
                }

                // Only the type-of tree is exported; it starts with an empty indent, so its root
                // terms sit at the left margin.
                elements.AddRange(this.ExportTreeToRichText(entry.TypeOfTree, new System.Collections.Generic.List<Sytato.RichText.RichTextElement>()));
                // A trailing empty paragraph whose margin spaces this entry apart from the next.
                Sytato.RichText.RichTextParagraph spacer = new Sytato.RichText.RichTextParagraph() { Margin = new Sytato.RichText.RichTextFrameThickness(0.0, 0.0, 0.0, 30.0) };

                using (Sytato.RichText.RichTextUtility.AddScopedElement(elements, spacer))
                {
                }
            }

            return elements;
        }

        /// <summary>
        /// Returns the iterator without running it; the caller steps through it and carries out
        /// each yielded thread switch.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<Sytato.Utility.Threading.AsyncAction> OnStartWork()
        {
            return Sytato.DigitalLibrary.Guides.Sections.WordSenseSection.DoWork(this);
        }

        /// <summary>
        /// Admits only keys with a lemma, which DoWork needs because it reads lemma.Language
        /// without a null check.
        /// </summary>
        protected override bool OnSupportsKey(Sytato.DigitalLibrary.Guides.WordGuideKey key)
        {
            return key.Lemma != null;
        }

        /// <summary>
        /// DoWork casts Key to WordGuideKey, so only the Word kind is accepted.
        /// </summary>
        protected override bool OnSupportsKind(Sytato.DigitalLibrary.Guides.GuideKeyKind kind)
        {
            return kind == Sytato.DigitalLibrary.Guides.GuideKeyKind.Word;
        }

        /// <summary>
        /// Stepwise async body: each yielded AsyncAction moves execution between the thread pool
        /// and the sync context.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Sytato.Utility.Threading.AsyncAction> DoWork(Sytato.DigitalLibrary.Guides.Sections.WordSenseSection section)
        {
            // Cleared first, so a run that stops early at either yield break leaves the section
            // without content while keeping the previous WordSenses.
            section.HasContent = false;

            using (section.StartWorking())
            {
                // Key, services and the parent's selected range are all read before the switch
                // below, so section state is read on the context that started the work.
                WordGuideKey key = (WordGuideKey)section.Key;
                Sytato.DataTypes.Specific.LemmaReference lemma = key.Lemma;
                Sytato.DataTypes.DataTypeReference wordNumber = key.WordNumber;
                Sytato.DigitalLibrary.Resources.ResourceLists resourceLists = section.m_guideServices.ResourceLists;
                ReferenceRange referenceRange = section.Parent.SelectedReferenceRange;

                // From here until SwitchToSyncContext, the code runs on the thread pool and
                // touches only local values.
                yield return Sytato.Utility.Threading.AsyncActions.SwitchToThreadPool;

                // No word-sense resource means no content; the iterator ends with HasContent still
                // false.
                Sytato.DigitalLibrary.Resources.WordSenses.WordSensesResource resource = resourceLists.OpenWordSense();
                if (resource == null)
                {
                    yield break;
                }

                // The lemma list is looked up for the sense resource and the lemma's language;
                // without it the lemma cannot be converted, so work ends here.
                Sytato.DigitalLibrary.Resources.LemmaList.LemmaListResource lemmaList = Sytato.DigitalLibrary.Resources.LemmaList.LemmaUtility.GetLemmaList(resource.ResourceId, lemma.Language, resourceLists, Sytato.Utility.Threading.AsyncWorkItem.Current);
                if (lemmaList == null)
                {
                    yield break;
                }

                // The key's lemma may be in a different form from the one the resource indexes;
                // the word number is passed to help choose the converted lemma.
                lemma = Sytato.DigitalLibrary.Resources.LemmaList.LemmaUtility.ConvertIfNecessary(lemma, wordNumber, lemmaList, resourceLists, Sytato.Utility.Threading.AsyncWorkItem.Current);
                System.Collections.ObjectModel.ReadOnlyCollection<Sytato.DataTypes.Specific.WordSenseReference> senseReferences = resource.FindSensesByLemma(lemma, Sytato.Utility.Threading.AsyncWorkItem.Current, null);
                System.Collections.Generic.List<Sytato.DigitalLibrary.Guides.Sections.WordSenseEntryModel> entries = new System.Collections.Generic.List<Sytato.DigitalLibrary.Guides.Sections.WordSenseEntryModel>();

                // Senses are processed in the order the resource returns them, and that order
                // becomes the entry order and the trim order.
                foreach (Sytato.DataTypes.Specific.WordSenseReference senseReference in Sytato.Utility.Threading.AsyncEnumerableUtility.UntilCanceled(senseReferences))
                {
                    Sytato.DigitalLibrary.Resources.WordSenses.WordSense sense = resource.GetWordSense(senseReference);
                    System.Collections.ObjectModel.ReadOnlyCollection<Sytato.DigitalLibrary.Resources.WordSenses.WordSenseLemmaOccurrence> occurrences = resource.GetSenseOccurrencesGroupedByLemma(senseReference, Sytato.Utility.Threading.AsyncWorkItem.Current);
                    // Flattens the occurrences into one list of Bible references: for each lemma
                    // occurrence, its StemOccurrences, then each item's Value collection, then
                    // each item's Reference.
                    System.Collections.Generic.List<Sytato.DataTypes.Bible.BibleReference> references = System.Linq.Enumerable.ToList(
                        System.Linq.Enumerable.Select(
                            System.Linq.Enumerable.SelectMany(
                                System.Linq.Enumerable.Select(occurrences, x => x.StemOccurrences),
                                x => System.Linq.Enumerable.SelectMany(x, y => y.Value)),
                            z => z.Reference));

                    // A sense with no occurrence references produces no entry at all, so it also
                    // does not count toward the six-entry link threshold.
                    if (Sytato.Utility.EnumerableUtility.IsNullOrEmpty(references))
                    {
                        continue;
                    }

                    // Child type senses become the children of senseTreeTerm, ordered by label;
                    // senseTerm is the same sense with no children.
                    System.Collections.ObjectModel.ReadOnlyCollection<Sytato.DataTypes.Specific.WordSenseReference> relatedSenses = resource.GetChildTypeSenses(senseReference, Sytato.Utility.Threading.AsyncWorkItem.Current);
                    Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm senseTerm = new Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm(sense, true, null);
                    Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm senseTreeTerm = new Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm(sense, true,
                        Sytato.Utility.EnumerableUtility.ToReadOnlyCollection(System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(
                            System.Linq.Enumerable.Select(relatedSenses, x => new Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm(resource.GetWordSense(x), false, null)),
                            x => x.Label))));

                    System.Collections.Generic.List<Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm> typeOfTree = new System.Collections.Generic.List<Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm>();
                    System.Collections.Generic.List<Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm> lineage = null;
                    Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm lineageTerm = null;
                    // Records the first element of each chain already used, so two chains starting
                    // with the same sense produce only one tree root.
                    System.Collections.Generic.List<Sytato.DataTypes.Specific.WordSenseReference> addedParents = new System.Collections.Generic.List<Sytato.DataTypes.Specific.WordSenseReference>();
                    // Fetches parent-type chains with the depth argument 2. Each chain is walked
                    // from its first element outward, and the last element ends up as the root.
                    System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<Sytato.DataTypes.Specific.WordSenseReference>> senseChains = resource.GetParentTypeSenses(senseReference, Sytato.Utility.Threading.AsyncWorkItem.Current, 2);

                    foreach (System.Collections.ObjectModel.ReadOnlyCollection<Sytato.DataTypes.Specific.WordSenseReference> chain in Sytato.Utility.Threading.AsyncEnumerableUtility.UntilCanceled(senseChains))
                    {
                        // The chain's first element is the dedup key; for an empty chain,
                        // FirstOrDefault gives the type's default value.
                        Sytato.DataTypes.Specific.WordSenseReference parent = System.Linq.Enumerable.FirstOrDefault(chain);
                        if (!addedParents.Exists(x => x.Equals(parent)))
                        {
                            addedParents.Add(parent);
                            // The innermost node is the plain senseTerm only for the last chain
                            // (compared by reference, since ReadOnlyCollection does not overload
                            // ==); every other chain ends in senseTreeTerm with its sorted
                            // children.
                            lineage = new System.Collections.Generic.List<Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm>() { System.Linq.Enumerable.Last(senseChains) == chain ? senseTerm : senseTreeTerm };

                            // Wraps the current lineage in a node for each chain element. Example:
                            // chain [A, B] gives A → sense, then B → A → sense, so B becomes the
                            // root.
                            foreach (Sytato.DataTypes.Specific.WordSenseReference chainReference in chain)
                            {
                                lineageTerm = new Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm(resource.GetWordSense(chainReference), false, Sytato.Utility.EnumerableUtility.ToReadOnlyCollection(lineage));
                                lineage = new System.Collections.Generic.List<Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm>() { lineageTerm };
                            }

                            // Only the outermost node of each chain is flagged for the lineage
                            // margin.
                            if (lineageTerm != null)
                            {
                                lineageTerm.ShowLineageMargin = true;
                            }

                            // Adds the root of this chain. Because lineageTerm is not reset per
                            // chain, it can be null when no chain element has been seen yet.
                            typeOfTree.Add(lineageTerm);
                        }
                    }

                    // The same construction is repeated for containment: contained senses become
                    // children of a fresh senseTreeTerm, here in resource order with no sorting.
                    relatedSenses = resource.GetContainedSenses(senseReference, Sytato.Utility.Threading.AsyncWorkItem.Current);
                    senseTreeTerm = new Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm(sense, true,
                        Sytato.Utility.EnumerableUtility.ToReadOnlyCollection(System.Linq.Enumerable.ToList(
                            System.Linq.Enumerable.Select(relatedSenses, x => new Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm(resource.GetWordSense(x), false, null)))));

                    System.Collections.Generic.List<Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm> containingTree = new System.Collections.Generic.List<Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm>();
                    // A fresh dedup list, so a parent used in the type-of tree can still be a root
                    // in the containing tree.
                    addedParents = new System.Collections.Generic.List<Sytato.DataTypes.Specific.WordSenseReference>();
                    senseChains = resource.GetContainingSenses(senseReference, Sytato.Utility.Threading.AsyncWorkItem.Current, 2);

                    foreach (System.Collections.ObjectModel.ReadOnlyCollection<Sytato.DataTypes.Specific.WordSenseReference> chain in Sytato.Utility.Threading.AsyncEnumerableUtility.UntilCanceled(senseChains))
                    {
                        Sytato.DataTypes.Specific.WordSenseReference parent = System.Linq.Enumerable.FirstOrDefault(chain);
                        if (!addedParents.Exists(x => x.Equals(parent)))
                        {
                            addedParents.Add(parent);
                            lineage = new System.Collections.Generic.List<Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm>() { System.Linq.Enumerable.Last(senseChains) == chain ? senseTerm : senseTreeTerm };

                            foreach (Sytato.DataTypes.Specific.WordSenseReference chainReference in chain)
                            {
                                lineageTerm = new Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm(resource.GetWordSense(chainReference), false, Sytato.Utility.EnumerableUtility.ToReadOnlyCollection(lineage));
                                lineage = new System.Collections.Generic.List<Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm>() { lineageTerm };
                            }

                            if (lineageTerm != null)
                            {
                                lineageTerm.ShowLineageMargin = true;
                            }

                            containingTree.Add(lineageTerm);
                        }
                    }

                    // Stays null unless at least one interlinear below overlaps the selected
                    // range; that null is what leaves the entry without a density graph.
                    System.Collections.Generic.List<Sytato.DigitalLibrary.Guides.Sections.BibleDensityData> densityData = null;
                    // Starts from the preferred reverse interlinear set, opened with only the
                    // fields needed to read the supersets.
                    System.Collections.ObjectModel.ReadOnlyCollection<ResourceInfo> interlinearInfos = resourceLists.GetPreferredReverseInterlinearSet(
                        new ResourceFieldSet(new ResourceField[] { ResourceField.ResourceId, ResourceField.Title, ResourceField.ReferenceSupersets, ResourceField.Language }),
                        Sytato.Utility.Threading.AsyncWorkItem.Current);
                    System.Collections.Generic.List<Sytato.DigitalLibrary.Resources.ReverseInterlinear.ReverseInterlinearResource> interlinears = System.Linq.Enumerable.ToList(
                        System.Linq.Enumerable.Select(interlinearInfos, x => ResourceManagerUtility.OpenResource<Sytato.DigitalLibrary.Resources.ReverseInterlinear.ReverseInterlinearResource>(resourceLists.ResourceManager, x)));
                    // Pools every reference superset of those interlinears so coverage of the two
                    // fixed references can be checked below.
                    System.Collections.Generic.List<Sytato.DataTypes.Bible.BibleReference> supersets = System.Linq.Enumerable.ToList(
                        System.Linq.Enumerable.SelectMany(interlinears, x => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<Sytato.DataTypes.Bible.BibleReference>(x.GetReferenceSupersets()))));
                    Sytato.DataTypes.Bible.BibleReference firstBookReference = (Sytato.DataTypes.Bible.BibleReference)Sytato.DataTypes.DataTypeUtility.TryLoadReference("bible.1.1.1");
                    Sytato.DataTypes.Bible.BibleReference lastBookReference = (Sytato.DataTypes.Bible.BibleReference)Sytato.DataTypes.DataTypeUtility.TryLoadReference("bible.66.1.1");

                    // If no preferred interlinear covers the first loaded reference, the first
                    // interlinear found for that reference is added; the last reference gets the
                    // same treatment below.
                    if (!Sytato.DigitalLibrary.Guides.Sections.WordSenseSection.SuperSetContainsReference(firstBookReference, supersets))
                    {
                        System.Collections.ObjectModel.ReadOnlyCollection<ResourceInfo> infos = resourceLists.GetReverseInterlinearsForReference(firstBookReference, ResourceFieldSet.ResourceId, Sytato.Utility.Threading.AsyncWorkItem.Current);
                        // Only infos[0] is used, so at most one interlinear is added for each
                        // missing reference.
                        if (infos.Count > 0)
                        {
                            interlinears.Add(ResourceManagerUtility.OpenResource<Sytato.DigitalLibrary.Resources.ReverseInterlinear.ReverseInterlinearResource>(resourceLists.ResourceManager, infos[0]));
                        }
                    }

                    if (!Sytato.DigitalLibrary.Guides.Sections.WordSenseSection.SuperSetContainsReference(lastBookReference, supersets))
                    {
                        System.Collections.ObjectModel.ReadOnlyCollection<ResourceInfo> infos = resourceLists.GetReverseInterlinearsForReference(lastBookReference, ResourceFieldSet.ResourceId, Sytato.Utility.Threading.AsyncWorkItem.Current);
                        if (infos.Count > 0)
                        {
                            interlinears.Add(ResourceManagerUtility.OpenResource<Sytato.DigitalLibrary.Resources.ReverseInterlinear.ReverseInterlinearResource>(resourceLists.ResourceManager, infos[0]));
                        }
                    }

                    foreach (Sytato.DigitalLibrary.Resources.ReverseInterlinear.ReverseInterlinearResource interlinear in interlinears)
                    {
                        // Density is gathered only from interlinears whose supersets intersect the
                        // range selected in the parent guide.
                        if (!Sytato.Utility.EnumerableUtility.IsNullOrEmpty(referenceRange.GetIntersectingReferences(interlinear.GetReferenceSupersets())))
                        {
                            System.Collections.Generic.List<Sytato.DigitalLibrary.Guides.Sections.BibleDensityData> newDensityData = System.Linq.Enumerable.ToList(TranslationSectionUtility.GetDensityData(interlinear, references, Sytato.Utility.Threading.AsyncWorkItem.Current));
                            // Merges the new data into the running list, so a reference counted by
                            // an earlier interlinear keeps that earlier value.
                            densityData = System.Linq.Enumerable.ToList(Sytato.DigitalLibrary.Guides.Sections.WordSenseSection.FilterDensityDatas(densityData, newDensityData));
                        }
                    }

                    // The graph is titled with the sense label, and its points are ordered by
                    // canonical book number whatever order the interlinears produced.
                    Sytato.Utility.ViewModels.DensityGraphModel densityGraph = densityData == null ? null :
                        new Sytato.Utility.ViewModels.DensityGraphModel(sense.Label, System.Linq.Enumerable.OrderBy(densityData, x => BibleDataUtility.GetCanonicalBookNumber(x.Reference)));

                    // Trees with no roots are passed as null rather than empty, which is what the
                    // entry model receives for a sense with no relations.
                    entries.Add(new Sytato.DigitalLibrary.Guides.Sections.WordSenseEntryModel(sense, densityGraph, resource.GetPartOfSpeechString(sense.PartOfSpeech, false), sense.Lemmas,
                        containingTree.Count > 0 ? Sytato.Utility.EnumerableUtility.ToReadOnlyCollection(containingTree) : null,
                        typeOfTree.Count > 0 ? Sytato.Utility.EnumerableUtility.ToReadOnlyCollection(typeOfTree) : null));
                }

                // Back on the sync context; from here the section's properties are assigned.
                yield return Sytato.Utility.Threading.AsyncActions.SwitchToSyncContext;

                // HasContent is set before ShowMoreLink and WordSenses, and a run that reaches
                // here with no qualifying senses still replaces the list with an empty one.
                section.HasContent = entries.Count > 0;
                // CountIsAtLeast with 6 stops counting early. Example: 5 entries gives false and
                // all are shown; 6 entries gives true and the getter trims to 5.
                section.ShowMoreLink = Sytato.Utility.EnumerableUtility.CountIsAtLeast(entries, c_minSensesToShow + 1);
                section.WordSenses = entries.AsReadOnly();
            }
        }

        /// <summary>
        /// Depth-first export: each term gets a paragraph made of the current indent elements
        /// followed by its label, then its children are exported with one more tab.
        /// </summary>
        private System.Collections.Generic.IEnumerable<Sytato.RichText.RichTextElement> ExportTreeToRichText(System.Collections.Generic.IEnumerable<Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm> tree, System.Collections.Generic.List<Sytato.RichText.RichTextElement> tabbedIndent)
        {
            System.Collections.Generic.List<Sytato.RichText.RichTextElement> elements = new System.Collections.Generic.List<Sytato.RichText.RichTextElement>();
            // The child indent is cloned from the current one and extended by one tab, so depth 0
            // has no tab, depth 1 has one, depth 2 has two, and the caller's list is never
            // modified.
            System.Collections.Generic.List<Sytato.RichText.RichTextElement> childIndent = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select<Sytato.RichText.RichTextElement, Sytato.RichText.RichTextElement>(tabbedIndent, x => x.Clone()));
            childIndent.Add(new Sytato.RichText.RichTextTab());

            // A null tree, such as a term with no children, yields an empty list and ends the
            // recursion.
            if (tree != null)
            {
                foreach (Sytato.DigitalLibrary.Guides.Sections.WordSenseRelationShipTerm term in tree)
                {
                    using (Sytato.RichText.RichTextUtility.AddScopedElement(elements, new Sytato.RichText.RichTextParagraph()))
                    {
                        // The indent elements are inserted before the label inside the paragraph
                        // scope; at this level they are the passed-in instances, not clones.
                        elements.AddRange(tabbedIndent);
                        elements.Add(new Sytato.RichText.RichTextRun() { Text = term.Label });
                    }

                    // The same childIndent list is passed for every term at this level, which
                    // works because the callee clones it before adding its own tab.
                    System.Collections.Generic.IEnumerable<Sytato.RichText.RichTextElement> childElements = this.ExportTreeToRichText(term.Children, childIndent);
                    elements.AddRange(childElements);
                }
            }

            return elements;
        }

        /// <summary>
        /// Merges two density lists by reference. When the existing list has items, it is modified
        /// in place and returned; otherwise the new list is returned as is.
        /// </summary>
        private static System.Collections.Generic.List<Sytato.DigitalLibrary.Guides.Sections.BibleDensityData> FilterDensityDatas(System.Collections.Generic.List<Sytato.DigitalLibrary.Guides.Sections.BibleDensityData> existingDensityData, System.Collections.Generic.List<Sytato.DigitalLibrary.Guides.Sections.BibleDensityData> newDensityData)
        {
            // The first contribution is taken whole. Example: existing null and new {X, Y} gives
            // {X, Y}.
            if (existingDensityData == null || existingDensityData.Count < 1)
            {
                return newDensityData;
            }
            else
            {
                if (newDensityData != null && newDensityData.Count > 0)
                {
                    foreach (Sytato.DigitalLibrary.Guides.Sections.BibleDensityData bibleDensityData in newDensityData)
                    {
                        // A reference already present keeps its existing item. Example: existing
                        // {X, Y} merged with new {Y, Z} gives {X, Y, Z}, with Y unchanged. The
                        // check scans the whole list for each new item.
                        if (!existingDensityData.Exists(x => x.Reference == bibleDensityData.Reference))
                        {
                            existingDensityData.Add(bibleDensityData);
                        }
                    }
                }

                return existingDensityData;
            }
        }

        /// <summary>
        /// Linear scan that returns true on the first superset intersecting the reference, allowing
        /// for conversion between reference kinds; an empty superset list returns false.
        /// </summary>
        private static bool SuperSetContainsReference(Sytato.DataTypes.Bible.BibleReference reference, System.Collections.Generic.IEnumerable<Sytato.DataTypes.Bible.BibleReference> superSets)
        {
            bool found = false;

            foreach (Sytato.DataTypes.Bible.BibleReference superSet in superSets)
            {
                if (Sytato.DataTypes.DataTypeUtility.IntersectsWithConversion(superSet, reference))
                {
                    found = true;
                    break;
                }
            }

            return found;
        }
    }
}
