/*
 * Builds a guide section for word keys that counts how often a lemma or word occurs in indexed
 * library resources and shows one row per corpus or Bible that has hits. OnStartWork returns the
 * DoWork iterator, which reads the key, dependencies and selected reference range into a WorkData
 * snapshot, then moves to the thread pool to search. For a lemma, GetCorporaForLemmaOrPhrase picks
 * the corpora for the key's language, and the TryCreateCorpus overloads narrow each one to indexed
 * resources with a converted lemma. For a plain word, up to five prioritized indexed Bibles that
 * are not wholly in original languages are searched one at a time. DoWork then switches back to
 * the sync context to publish Results and HasContent, and ExportToRichTextCore renders Results as
 * a two-column table.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Searching;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    using LemmaList = Sytato.DigitalLibrary.Resources.LemmaList;

    /// <summary>
    /// Only word keys are supported, and work is redone by DoWork whenever the guide starts this
    /// section; every search asks the index for a summary only, never for the matching passages.
    /// </summary>
    [ObjectiveCVisible]
	public sealed class TextualSearchesSection : GuideSection
	{
        /// <summary>
        /// Caps the Bible rows in the plain-word search; the count is checked before each Bible is
        /// tried, so at most five results are added. Lemma searches are not limited by it.
        /// </summary>
        private const int c_nMaxBibles = 5;

        /// <summary>
        /// Derived from the lambda so the name passed to SetPropertyField always matches the
        /// Results property.
        /// </summary>
        public static readonly string ResultsProperty =
            ExpressionUtility.GetPropertyName((TextualSearchesSection section) => section.Results);

	    /// <summary>
	    /// Matches a word made only of Unicode punctuation, such as "," or "...", but not "a."
	    /// because the letter breaks the run.
	    /// </summary>
	    private static readonly Regex s_rePunctuation = new Regex(@"^\p{P}+$");

        /// <summary>
        /// These five dependencies are only passed on: DoWork reads them into WorkData or uses them
        /// directly, and OnCopy hands the same instances to the copy.
        /// </summary>
        private readonly ResourceManager m_resourceManager;
        private readonly ResourceLists m_resourceLists;
        private readonly LibraryIndex m_libraryIndex;
        private readonly KeyLinkManager m_keyLinkManager;
        private readonly LibraryCatalog m_libraryCatalog;

        /// <summary>
        /// Null until DoWork finishes for the first time; export checks for null before iterating.
        /// </summary>
        private ReadOnlyCollection<TextualSearchResult> m_collResults;

        public TextualSearchesSection(
            ResourceManager resourceManager,
            ResourceLists resourceLists,
            LibraryIndex libraryIndex,
            KeyLinkManager keyLinkManager,
            LibraryCatalog libraryCatalog)
        {
            m_resourceManager = resourceManager;
            m_resourceLists = resourceLists;
            m_keyLinkManager = keyLinkManager;
            m_libraryIndex = libraryIndex;
            m_libraryCatalog = libraryCatalog;
        }

        /// <summary>
        /// Set by DoWork only after it has switched back to the sync context, and read under
        /// VerifyAccess.
        /// </summary>
        public ReadOnlyCollection<TextualSearchResult> Results
        {
            get
            {
                VerifyAccess();
                return m_collResults;
            }
            set { SetPropertyField(ResultsProperty, value, ref m_collResults); }
        }

	    /// <summary>
	    /// Fixed identifier, independent of the localized Title.
	    /// </summary>
	    public override string Name
	    {
	        get { return "TextualSearches"; }
	    }

	    public override string Title
		{
			get { return OurResources.GuidePanelTextualSearchesSectionTitle; }
		}

		public override string Description
		{
			get { return OurResources.GuidePanelTextualSearchesSectionDescription; }
		}

		public override string SortTitle
		{
			get { return OurResources.GuidePanelTextualSearchesSectionTitle; }
		}

		public override int Version
		{
			get { return 1; }
		}

		/// <summary>
		/// DoWork casts Key to WordGuideKey, which depends on this restriction to the Word kind.
		/// </summary>
		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			return kind == GuideKeyKind.Word;
		}

		/// <summary>
		/// A key needs a non-punctuation word or any lemma: word "." with no lemma is rejected, "."
		/// with a lemma is accepted, and a key with neither is rejected.
		/// </summary>
		protected override bool OnSupportsKey(WordGuideKey key)
		{
			return (key.Word != null && !s_rePunctuation.IsMatch(key.Word)) || key.Lemma != null;
		}

	    /// <summary>
	    /// Emits the section heading, then a table with one row per result whose first cell holds
	    /// the corpus title and whose second holds the formatted hit summary, then any notes. A
	    /// null title or summary leaves an empty paragraph in its cell, and a null Results gives an
	    /// empty table.
	    /// </summary>
	    protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
	    {
	        var seqElements = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));
	        // Each using block scopes the elements added inside it, so the nesting of the blocks
	        // gives the nesting of table, row, cell and paragraph.
	        using (seqElements.AddScopedElement(new RichTextTable()))
	        {
	            if (Results != null)
	            {
	                foreach (var result in Results)
	                {
                        // Asks the layout to keep each result's two cells together on one row.
                        using (seqElements.AddScopedElement(new RichTextTableRow {KeepRowsTogether = true}))
	                    {
	                        using (seqElements.AddScopedElement(new RichTextTableCell()))
	                        using (seqElements.AddScopedElement(new RichTextParagraph()))
	                        {
	                            if (result.CorpusTitle != null)
	                                seqElements.Add(new RichTextRun { Text = result.CorpusTitle });
	                        }

	                        using (seqElements.AddScopedElement(new RichTextTableCell()))
	                        using (seqElements.AddScopedElement(new RichTextParagraph()))
	                        {
	                            if (result.Results != null)
	                                seqElements.Add(new RichTextRun { Text = result.Results });
	                        }
	                    }
	                }
	            }
	        }

	        if (Notes != null)
	            seqElements.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));

	        return seqElements;
	    }

	    /// <summary>
	    /// The copy shares the dependencies but not Results, which stays null until the copy's own
	    /// work runs.
	    /// </summary>
	    protected override GuideSection OnCopy()
		{
			return new TextualSearchesSection(
				m_resourceManager,
				m_resourceLists,
				m_libraryIndex,
				m_keyLinkManager,
				m_libraryCatalog);
		}

		/// <summary>
		/// Nothing to reset here: DoWork replaces Results as a whole when it ends.
		/// </summary>
		protected override void Clear()
		{
		}

		/// <summary>
		/// Returns the iterator unstarted; no work happens until the caller enumerates it.
		/// </summary>
		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		/// <summary>
		/// Code before the first yield runs on the caller's context, so the key, the parent's
		/// reference range and the dependencies are all read there. After that the search runs on
		/// the thread pool, and the section is written only after the switch back.
		/// </summary>
		private static IEnumerable<AsyncAction> DoWork(TextualSearchesSection section)
		{
			var key = (WordGuideKey) section.Key;
			var keyLinkManager = section.m_keyLinkManager;
            var results = new List<TextualSearchResult>();

            // Snapshot of what the thread-pool part needs, so the corpus helpers never read the
            // section itself.
            var data = new WorkData
            {
                Lemma = key.Lemma,
                Language = key.Language,
                LibraryIndex = section.m_libraryIndex,
                LibraryCatalog = section.m_libraryCatalog,
                ResourceLists = section.m_resourceLists,
                SourceResourceId = key.SourceResourceId,
                WordNumber = key.WordNumber
            };

		    // When the parent has selected references, every query is limited to them; an empty
		    // selection gives an unfiltered range instead.
		    var seqReferenceRange = section.Parent.SelectedReferenceRange.References.Any()
		        ? (IQueryReferenceRange)new ReferenceListReferenceRange(
                    data.ResourceLists.LibraryCatalog,
                    section.m_resourceManager,
                    section.Parent.SelectedReferenceRange.References)
		        : new UnfilteredReferenceRange();

			// The using block ends before SwitchToSyncContext, so StartWorking's scope is disposed
			// before Results and HasContent are set.
			using (section.StartWorking())
			{
				yield return AsyncActions.SwitchToThreadPool;

				// Exact, case-insensitive matching: "Love" in the key matches "love" in the text.
				var settings = new SearchMatchSettings
				{
					TextMatch = TextMatch.Exact,
					CaseSensitivity = CaseSensitivity.Insensitive
				};

			    // A lemma takes precedence: if the key also has a word, the word is ignored.
			    if (key.Lemma != null)
			    {
	                // Corpora come lazily in the language's fixed order, so rows keep that order;
	                // WhereNotNull drops corpora for which TryCreateCorpus found no indexed
	                // resource or no convertible lemma.
	                foreach (var corpusWithLemma in GetCorporaForLemmaOrPhrase(data, AsyncWorkItem.Current).WhereNotNull())
	                {
	                    var corpus = corpusWithLemma.Corpus;
	                    var lemma = corpusWithLemma.Lemma;
	                    var range = new ResourceListResourceRange(corpus.ResourceIds);
	                    // Wraps the converted lemma as "<TypeName = reference>": a type named "L"
	                    // with a reference rendered as "x" gives "<L = x>". The same string is
	                    // stored in the result.
	                    var query = "<" + lemma.DataType.Name + " = " + lemma.DataType.CurrentCultureFormatInfo.RenderReference(lemma, DataTypeRenderStyle.NamespacedId) + ">";
	                    if (!String.IsNullOrEmpty(query))
	                    {
	                        // The range pairs the corpus's resource ids with the reference range,
	                        // so hits must lie in both.
	                        var q = MorphQueryBuilder.BuildQuery(
	                            query,
	                            null,
	                            new QueryRange(range, seqReferenceRange),
	                            settings);
	                        // Hits are grouped by the corpus's document section type, such as
	                        // "bible-verse" or "content-verse".
	                        IDocumentSectionsByResourceSearcher searcher = new DocumentSectionsByResourceLibrarySearcher(
	                            data.LibraryIndex,
	                            Comparer<string>.Default,
	                            q,
	                            corpus.DocumentSectionType);
	                        SearchResultSummary result;
	                        // Requests one result from offset 0; the return value is ignored and
	                        // only the summary's HitCount and ResultCount are used.
	                        searcher.GetResults(AsyncWorkItem.Current, 0, 1, out result);
	                        // A corpus with no matching sections adds no row.
	                        if (result.ResultCount > 0)
	                        {
	                            results.Add(new TextualSearchResult(
	                                            corpus.Title,
	                                            query,
	                                            Culture.Current.Format(
	                                                OurResources.GuidePanelTextualSearchesBibleResultsLabel,
	                                                result.HitCount,
	                                                result.ResultCount),
	                                            false,
	                                            corpus.ResourceIds,
	                                            section.Parent.SelectedReferenceRange));
	                        }
	                    }
	                }
			    }
			    else
			    {
			        // Plain-word search: each candidate Bible is queried separately and gets its
			        // own row.
			        var word = key.Word;
			        if (!String.IsNullOrEmpty(word))
			        {
	                    // Only the fields used below are requested: id for matching, languages for
	                    // the filter, and both titles for the result.
	                    var currentResources = data.ResourceLists.GetBibles(
	                        new ResourceFieldSet(
	                            ResourceField.ResourceId,
	                            ResourceField.Languages,
	                            ResourceField.Title,
	                            ResourceField.AbbreviatedTitle),
	                        AsyncWorkItem.Current);

			            // The key's source resource, if it is among the preferred Bibles, comes
			            // first, so it is searched before the others.
			            var resourceIds = GetPrioritizedResourceIds(
			                keyLinkManager,
			                currentResources,
	                        CommonDataTypes.Bible,
	                        data.SourceResourceId,
	                        AsyncWorkItem.Current);

			            foreach (var resourceId in resourceIds)
			            {
			                // Counts rows added, not Bibles tried: if the first three Bibles have
			                // no hits, the loop keeps going until five rows exist or the list
			                // ends.
			                if (results.Count >= c_nMaxBibles)
			                    break;

			                // Bibles without an indexed version cannot be searched and are skipped
			                // without counting.
			                if (data.LibraryIndex.GetResourceIndexedVersion(resourceId) != null)
			                {
			                    // Looks up the info fetched above for its languages and titles.
			                    var info = currentResources.First(i => i.ResourceId == resourceId);
			                    // Skips Bibles whose every language is an original language: {he}
			                    // is skipped and {en} is searched. All is true for an empty list,
			                    // so a Bible with no listed languages is also skipped.
			                    if (!info.Languages.All(LanguageUtility.IsOriginalLanguage))
			                    {
			                        var range = new SingleResourceRange(resourceId);
			                        // The plain word is searched in this one Bible, intersected
			                        // with the reference range.
			                        var q = BibleQueryBuilder.BuildQuery(
			                            word,
	                                     new QueryRange(range, seqReferenceRange),
			                            settings);
			                        // Bible hits are grouped by verse.
			                        IDocumentSectionsByResourceSearcher searcher = new DocumentSectionsByResourceLibrarySearcher(
			                            data.LibraryIndex,
			                            Comparer<string>.Default,
			                            q,
			                            "bible-verse");
			                        SearchResultSummary result;
			                        searcher.GetResults(AsyncWorkItem.Current, 0, 1, out result);
			                        if (result.ResultCount > 0)
			                            results.Add(
			                                new TextualSearchResult(
			                                    info.Title,
			                                    info.AbbreviatedTitle,
			                                    word,
			                                    Culture.Current.Format(
			                                        OurResources.GuidePanelTextualSearchesBibleResultsLabel,
			                                        result.HitCount,
			                                        result.ResultCount),
			                                    true,
			                                    new[] {resourceId},
			                                    section.Parent.SelectedReferenceRange));
			                    }
			                }
			            }
			        }
			    }
			}

		    // Back on the sync context before the section is written, matching the access check on
		    // the Results getter.
		    yield return AsyncActions.SwitchToSyncContext;

			// An empty list is still stored, so Results is non-null after a run and HasContent is
			// false.
			section.Results = results.AsReadOnly();
			section.HasContent = results.Any();
	    }

        /// <summary>
        /// Chooses corpora by the key's language code and yields them lazily in display order; a
        /// corpus that cannot be built is yielded as null. Any other language code yields nothing,
        /// so the lemma search adds no rows.
        /// </summary>
        private static IEnumerable<CorpusWithData> GetCorporaForLemmaOrPhrase(WorkData data, IWorkState state)
        {
            switch (data.Language.Language)
            {
                // Hebrew
                case "he":
                    // Hebrew Bibles
                    yield return TryCreateCorpus(
                        state,
                        data,
                        CommonDataTypes.BibleSubtype("bhs"),
                        data.ResourceLists.GetHebrewBibles,
                        OurResources.GuidePanelTextualSearchesHebrewBibleTitle,
                        "bible-verse");

                    // Dead Sea Scrolls
                    yield return TryCreateCorpus(
                        state,
                        data,
                        data.ResourceLists.GetHebrewDeadSeaScrolls,
                        OurResources.GuidePanelTextualSearchesDeadSeaScrollsTitle);

                    // Biblical Dead Sea Scrolls
                    yield return TryCreateCorpus(
                        state,
                        data,
                        data.ResourceLists.GetHebrewBiblicalDeadSeaScrolls,
                        OurResources.GuidePanelTextualSearchesBiblicalDeadSeaScrollsTitle);

                    break;

                // Aramaic
                case "arc":
                    // Hebrew Bibles
                    yield return TryCreateCorpus(
                        state,
                        data,
                        CommonDataTypes.BibleSubtype("bhs"),
                        data.ResourceLists.GetHebrewBibles,
                        OurResources.GuidePanelTextualSearchesHebrewBibleTitle,
                        "bible-verse");

                    // Targums
                    yield return TryCreateCorpus(
                        state,
                        data,
                        data.ResourceLists.GetAramaicTargums,
                        OurResources.GuidePanelTextualSearchesTargumsTitle);

                    // Dead Sea Scrolls
                    yield return TryCreateCorpus(
                        state,
                        data,
                        data.ResourceLists.GetHebrewDeadSeaScrolls,
                        OurResources.GuidePanelTextualSearchesDeadSeaScrollsTitle);

                    // Biblical Dead Sea Scrolls
                    yield return TryCreateCorpus(
                        state,
                        data,
                        data.ResourceLists.GetAramaicBiblicalDeadSeaScrolls,
                        OurResources.GuidePanelTextualSearchesBiblicalDeadSeaScrollsTitle);

                    break;

                // Syriac
                case "syr":
                    // Peshitta
                    yield return TryCreateCorpus(
                        state,
                        data,
                        CommonDataTypes.Bible,
                        data.ResourceLists.GetSyriacPeshittas,
                        OurResources.GuidePanelTextualSearchesPeshittaTitle,
                        "bible-verse");

                    break;

                // Koine
                case "el":
                    // Greek New Testaments
                    yield return TryCreateCorpus(
                        state,
                        data,
                        CommonDataTypes.Bible,
                        data.ResourceLists.GetGreekNewTestaments,
                        OurResources.GuidePanelTextualSearchesGreekNewTestamentTitle,
                        "bible-verse");

                    // Greek Septuagints
                    yield return TryCreateCorpus(
                        state,
                        data,
                        CommonDataTypes.Bible,
                        data.ResourceLists.GetGreekSeptuagints,
                        OurResources.GuidePanelTextualSearchesLxxTitle,
                        "bible-verse");

                    // Greek Biblical Dead Sea Scrolls
                    yield return TryCreateCorpus(
                        state,
                        data,
                        data.ResourceLists.GetGreekBiblicalDeadSeaScrolls,
                        OurResources.GuidePanelTextualSearchesBiblicalDeadSeaScrollsTitle);

                    // Greek Apostolic Fathers
                    yield return TryCreateCorpus(
                        state,
                        data,
                        CommonDataTypes.ApostolicFathers,
                        data.ResourceLists.GetGreekApostolicFathers,
                        OurResources.GuidePanelTextualSearchesAposolicFathersTitle,
                        "content-verse");

                    // Greek New Testament Apocrypha
                    yield return TryCreateCorpus(
                        state,
                        data,
                        data.ResourceLists.GetGreekNewTestamentApocryphas,
                        OurResources.GuidePanelTextualSearchesNewTestamentApocryphaTitle);

                    // Greek Pseudepigrapha
                    yield return TryCreateCorpus(
                        state,
                        data,
                        CommonDataTypes.Pseudepigrapha,
                        data.ResourceLists.GetGreekPseudepigraphas,
                        OurResources.GuidePanelTextualSearchesPseudepigraphaTitle,
                        "content-verse");

                    // Josephus
                    yield return TryCreateCorpus(
                        state,
                        data,
                        CommonDataTypes.JosephusLoeb,
                        data.ResourceLists.GetGreekJosephus,
                        OurResources.GuidePanelTextualSearchesJosephusTitle,
                        "content-verse");

                    // Philo
                    yield return TryCreateCorpus(
                        state,
                        data,
                        CommonDataTypes.Philo,
                        data.ResourceLists.GetGreekPhilo,
                        OurResources.GuidePanelTextualSearchesPhiloTitle,
                        "content-verse");

                    // Greek Classics
                    yield return TryCreateCorpus(
                        state,
                        data,
                        data.ResourceLists.GetGreekClassics,
                        OurResources.GuidePanelTextualSearchesGreekClassicsTitle);

                    break;
            }
        }

        /// <summary>
        /// With a lemma, keeps the primary resources from GetPrimaryResourceIdsForDataTypeAndLemma
        /// that are indexed and pairs them with the converted lemma. Without a lemma, the corpus
        /// holds only the first indexed resource in priority order. Returns null when nothing
        /// qualifies.
        /// </summary>
        private static CorpusWithData TryCreateCorpus(
            IWorkState state,
            WorkData data,
            DataType dt,
            Func<ResourceFieldSet, ReadOnlyCollection<ResourceInfo>> getResourceList,
            string title,
            string documentSection)
        {
            // Resource info is requested with no fields because only identifiers are needed.
            if (data.Lemma != null)
            {
                var seqResourceIds = GetPrimaryResourceIdsForDataTypeAndLemma(
                    data.LibraryCatalog,
                    data.ResourceLists,
                    dt,
                    data.Lemma,
                    data.WordNumber,
                    getResourceList(ResourceFieldSet.None),
                    data.SourceResourceId,
                    state);

                // Null means no resource in the list could convert the lemma.
                if (seqResourceIds != null)
                {
                    // Conversion is checked before indexing, so a resource can be primary yet
                    // still be dropped here if it has no indexed version.
                    var collResourceIds = seqResourceIds.ResourceIds
                        .Where(
                            resourceId => data.LibraryIndex.GetResourceIndexedVersion(resourceId) != null)
                        .ToReadOnlyCollection();

                    // If every primary resource is unindexed, the corpus is skipped.
                    if (collResourceIds.Count != 0)
                    {
                        return new CorpusWithData
                               {
                                   Corpus = new TextualCorpus
                                            {
                                                Title = title,
                                                ResourceIds = collResourceIds,
                                                DocumentSectionType = documentSection,
                                            },
                                   Lemma = seqResourceIds.Lemma
                               };
                    }
                }
            }
            else
            {
                // Same priority order as the lemma path, but only the first indexed resource is
                // used.
                var seqResourceIds = GetPrioritizedResourceIds(
                    data.ResourceLists.KeyLinkManager,
                    getResourceList(ResourceFieldSet.None),
                    dt,
                    data.SourceResourceId,
                    state);
                var strResourceId = seqResourceIds.FirstOrDefault(x => data.LibraryIndex.GetResourceIndexedVersion(x) != null);
                if (strResourceId != null)
                {
                    return new CorpusWithData
                    {
                        Corpus = new TextualCorpus
                                {
                                    Title = title,
                                    ResourceIds = new [] {strResourceId}.AsReadOnly(),
                                    DocumentSectionType = documentSection,
                                }
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Adapts resource-list getters that also take the work state by binding the state into a
        /// lambda, then defers to the overload above.
        /// </summary>
        private static CorpusWithData TryCreateCorpus(
            IWorkState state,
            WorkData data,
            DataType dt,
            Func<ResourceFieldSet, IWorkState, ReadOnlyCollection<ResourceInfo>> getResourceList,
            string title,
            string documentSection)
        {
            return TryCreateCorpus(
                state,
                data,
                dt,
                rfs => getResourceList(rfs, state),
                title,
                documentSection);
        }

        /// <summary>
        /// Used for corpora with no data type: resources keep the list's own order with no
        /// prioritization, only indexed ones are kept, and sections are always "content-verse".
        /// </summary>
        private static CorpusWithData TryCreateCorpus(
            IWorkState state,
            WorkData data,
            Func<ResourceFieldSet, ReadOnlyCollection<ResourceInfo>> getResourceList,
            string title)
        {
            var collResourceIds = getResourceList(ResourceFieldSet.None)
                .Select(info => info.ResourceId)
                .Where(strId => data.LibraryIndex.GetResourceIndexedVersion(strId) != null)
                .ToList()
                .AsReadOnly();

            if (collResourceIds.Count != 0)
            {
                if (data.Lemma != null)
                {
                    // The first resource that can convert the lemma supplies it, and Select being
                    // lazy means conversion stops there. The corpus still keeps every indexed
                    // resource: with A, B and C where only B converts, the lemma comes from B and
                    // the corpus is A, B and C.
                    var lemma =
                        collResourceIds.Select(
                            resource => LemmaList.LemmaUtility.ConvertIfNecessary(data.Lemma, data.WordNumber, resource, data.ResourceLists, state, false))
                            .FirstOrDefault(x => x != null);

                    // If no resource converts the lemma, the corpus is dropped even though
                    // resources exist.
                    if (lemma != null)
                    {
                        return new CorpusWithData
                               {
                                   Corpus = new TextualCorpus
                                            {
                                                Title = title,
                                                ResourceIds = collResourceIds,
                                                DocumentSectionType = "content-verse",
                                            },
                                   Lemma = lemma,
                               };
                    }
                }
                else
                {
                    return new CorpusWithData
                           {
                               Corpus = new TextualCorpus
                                        {
                                            Title = title,
                                            ResourceIds = collResourceIds,
                                            DocumentSectionType = "content-verse",
                                        }
                           };
                }
            }

            return null;
        }

        /// <summary>
        /// A value type, so each CorpusWithData holds its own copy.
        /// </summary>
        private struct TextualCorpus
        {
            public ReadOnlyCollection<string> ResourceIds;
            public string Title;
            public string DocumentSectionType;
        }

        /// <summary>
        /// Lemma stays null when the corpus was built without a lemma.
        /// </summary>
        private class CorpusWithData
        {
            public TextualCorpus Corpus;
            public LemmaReference Lemma;
        }

        /// <summary>
        /// The first prioritized resource that can convert the lemma becomes primary, and its
        /// converted lemma is used for the whole group. Other convertible resources in the same
        /// series are added in priority order: with P1 not convertible, P2 and P3 convertible in
        /// series S, and P4 convertible outside it, the result is P2, P3. Returns null if none
        /// convert.
        /// </summary>
        private static ResourceIdsWithLemma GetPrimaryResourceIdsForDataTypeAndLemma(
            LibraryCatalog libraryCatalog,
            ResourceLists resourceLists,
            DataType dt,
            LemmaReference lemma,
            DataTypeReference wordNumber,
            IEnumerable<ResourceInfo> seqResources,
            string strSourceResourceId,
            IWorkState state)
        {
            var collResources = GetPrioritizedResourceIds(resourceLists.KeyLinkManager, seqResources, dt, strSourceResourceId, state);
            // Lazy: conversion runs once for FirstOrDefault and again when series members are
            // gathered, each pass going only as far as it needs.
            var seqLemmaResourceIds = collResources
                .Select(
                    resourceId =>
                    new
                    {
                        ResourceId = resourceId,
                        Lemma =
                            LemmaList.LemmaUtility.ConvertIfNecessary(lemma, wordNumber, resourceId, resourceLists, state, false)
                    }).Where(x => x.Lemma != null);

            var objLemmaResourceId = seqLemmaResourceIds.FirstOrDefault();

            ResourceIdsWithLemma resourceIds = null;
            if (objLemmaResourceId != null)
            {
                var seqPrimaryResourceIds = new List<string> { objLemmaResourceId.ResourceId };
                // A missing series, or one with an empty name, leaves the primary resource alone
                // in the list.
                var seriesNullable = libraryCatalog.GetResourceInfo(objLemmaResourceId.ResourceId, ResourceField.Series);
                if (seriesNullable != null)
                {
                    var series = seriesNullable.Value;
                    if (!StringUtility.IsNullOrEmpty(series.Series))
                    {
                        // Put into a set so the membership check for each candidate is a lookup.
                        var seqSeriesResourceIds = libraryCatalog.GetResourcesBySeries(series.Series, ResourceFieldSet.ResourceId).Select(x => x.ResourceId).ToSet();
                        // Skip(1) drops the primary resource, which is already first in the list.
                        seqPrimaryResourceIds.AddRange(seqLemmaResourceIds.Skip(1).Select(x=>x.ResourceId).Where(seqSeriesResourceIds.Contains));
                    }
                }

                resourceIds = new ResourceIdsWithLemma
                              {
                                  Lemma = objLemmaResourceId.Lemma,
                                  ResourceIds = seqPrimaryResourceIds.AsReadOnly()
                              };
            }

            return resourceIds;
        }

        private class ResourceIdsWithLemma
        {
            public ReadOnlyCollection<string> ResourceIds;
            public LemmaReference Lemma;
        }

        /// <summary>
        /// Returns the preferred resources for the data type, limited to the given ones, with the
        /// source resource moved to the front if it is among them. Preferred [A, B, C] with source
        /// B gives [B, A, C]; source D gives [A, B, C] unchanged.
        /// </summary>
        private static ReadOnlyCollection<string> GetPrioritizedResourceIds(
            KeyLinkManager keyLinkManager,
            IEnumerable<ResourceInfo> seqResources,
            DataType dt,
            string strSourceResourceId,
            IWorkState state)
        {
            var collResourceIds =
                seqResources.Select(info => info.RecordId).ToArray().AsReadOnly();
            // An empty input returns an empty list without querying the key link manager.
            if (!collResourceIds.Any())
            {
                return new List<string>().AsReadOnly();
            }

            var collResources = keyLinkManager.GetPreferredResourcesForDataType(
                state,
                new KeyLinkPriorityQuery(dt)
                {
                    ResourceLimit = new ResourceFilter
                    {
                        IncludeRules = new ResourceFilterRules
                        {
                            RecordIds = collResourceIds
                        }
                    }
                });

            var resourceIds = new List<string>();
            // The source resource is added only if it is among the preferred ones, so it is not
            // added twice and is not forced in.
            if (collResources.Any(r => r.ResourceId == strSourceResourceId))
                resourceIds.Add(strSourceResourceId);
            resourceIds.AddRange(collResources.Where(r => r.ResourceId != strSourceResourceId).Select(r => r.ResourceId));
            return resourceIds.AsReadOnly();
        }

        /// <summary>
        /// Holds the values DoWork reads on the caller's context so the thread-pool code and the
        /// corpus helpers use them without touching the section.
        /// </summary>
        private sealed class WorkData
        {
            public LemmaReference Lemma { get; set; }

            public LanguageName Language { get; set; }

            public LibraryIndex LibraryIndex { get; set; }

            public LibraryCatalog LibraryCatalog { get; set; }

            public ResourceLists ResourceLists { get; set; }

            public string SourceResourceId { get; set; }

            public DataTypeReference WordNumber { get; set; }
        }
	}
}
