using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.LemmaList;
using Sytato.Globalization;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.LemmaList
{
    /// <summary>
    /// Lemma lists are always located by language and then filtered by analysis, so a lemma only
    /// resolves through lists that declare its language.
    /// </summary>
    public static class LemmaUtility
    {
        /// <summary>
        /// Converts the given LemmaReference to a new LemmaReference in a different Analysis.
        /// </summary>
        public static LemmaReference ConvertTo(LemmaReference lemma, DataTypeReference refWordNumber, string strAnalysis, ResourceLists resourceLists, IWorkState state)
        {
            if (lemma == null)
                throw new ArgumentNullException("lemma");

            if (strAnalysis == null)
                throw new ArgumentNullException("strAnalysis");

            // Same analysis means nothing to convert, and the caller gets the same instance back.
            if (lemma.Analysis == strAnalysis)
                return lemma;

            LanguageName language = lemma.Language;

            var seqLemmaLists = resourceLists.GetLemmaLists(s_setIdLanguages).Where(ri => ri.Languages.Contains(language)).UntilCanceled(state).ToList().AsReadOnly();


            // First pass finds a word number through any list in the source analysis; the first
            // list that knows the lemma wins, in resource-list order.
            var refUsedWordNumber = (from resLemmaList in seqLemmaLists.Select(ri => ResourceManagerUtility.OpenResource<LemmaListResource>(resourceLists.ResourceManager, ri)).Where(resLemmaList => resLemmaList != null && resLemmaList.Analysis == lemma.Analysis)
                                     from wn in resLemmaList.GetWordNumberForLemma(lemma).Yield()
                                     select wn).UntilCanceled(state).FirstOrDefault();

            // Second pass maps that word number back to a lemma in the target analysis, and is
            // skipped when no word number was found.
            var refLemma = refUsedWordNumber != null ? (from resLemmaList in seqLemmaLists.Select(ri => ResourceManagerUtility.OpenResource<LemmaListResource>(resourceLists.ResourceManager, ri)).Where(resLemmaList => resLemmaList != null && resLemmaList.Analysis == strAnalysis)
                                                        from lemmaNew in resLemmaList.GetLemmaForWordNumber(refUsedWordNumber).Yield()
                                                        select lemmaNew).UntilCanceled(state).FirstOrDefault() : null;

            // When no mapping exists, a bare reference in the target analysis is made from the
            // original text and language, so the result is never null.
            return refLemma ?? CommonDataTypes.Lemma.CreateReference(strAnalysis, language, lemma.Text, null);
        }

        /// <summary>
        /// Converts the lemma into the analysis of the lemma list (the same lemma when it is already in it).
        /// </summary>
        public static LemmaReference ConvertIfNecessary(this LemmaReference lemma, DataTypeReference refWordNumber, LemmaListResource lemmaList, ResourceLists resourceLists, IWorkState state)
        {
            if (lemmaList == null)
                throw new ArgumentNullException("lemmaList");

            return ConvertTo(lemma, refWordNumber, lemmaList.Analysis, resourceLists, state);
        }

        /// <summary>
        /// Converts the lemma into the analysis the resource's "analysis-group:" traits give for the lemma's language.
        /// When the resource names no analysis for that language, the lemma itself is returned if
        /// <paramref name="bKeepIfNotConvertible" /> is set, and null otherwise.
        /// </summary>
        public static LemmaReference ConvertIfNecessary(LemmaReference lemma, DataTypeReference refWordNumber, string strResourceId, ResourceLists resourceLists, IWorkState state, bool bKeepIfNotConvertible)
        {
            if (lemma == null)
                throw new ArgumentNullException("lemma");

            ResourceInfo? info = strResourceId == null ? null : resourceLists.LibraryCatalog.GetResourceInfo(strResourceId, ResourceField.Traits);
            var analyses = (info?.Traits).EmptyIfNull().Where(AnalysisGroup.IsAnalysisGroupTrait).Select(trait => new AnalysisGroup(trait))
                .Where(group => group.Language == lemma.Language.Language).Select(group => group.Analysis).ToList();

            if (analyses.Count == 0)
                return bKeepIfNotConvertible ? lemma : null;

            return analyses.Contains(lemma.Analysis) ? lemma : ConvertTo(lemma, refWordNumber, analyses[0], resourceLists, state);
        }

        /// <summary>
        /// The lemma list of the language that the resource's "analysis-group:" traits name (the language's first lemma list
        /// when they name none, or none of the lists has that analysis); null when no lemma list has the language.
        /// </summary>
        public static LemmaListResource GetLemmaList(string strResourceId, LanguageName language, ResourceLists resourceLists, IWorkState state)
        {
            ResourceInfo? info = strResourceId == null ? null : resourceLists.LibraryCatalog.GetResourceInfo(strResourceId, ResourceField.Traits);
            var analyses = (info?.Traits).EmptyIfNull().Where(AnalysisGroup.IsAnalysisGroupTrait).Select(trait => new AnalysisGroup(trait))
                .Where(group => group.Language == language.Language).Select(group => group.Analysis).ToList();

            var lemmaLists = resourceLists.GetLemmaLists(s_setIdLanguages).Where(ri => ri.Languages.Contains(language)).UntilCanceled(state)
                .Select(ri => ResourceManagerUtility.OpenResource<LemmaListResource>(resourceLists.ResourceManager, ri)).WhereNotNull().ToList();
            return lemmaLists.FirstOrDefault(ll => analyses.Contains(ll.Analysis)) ?? lemmaLists.FirstOrDefault();
        }

        /// <summary>
        /// Gets a representative word number for a full set of word numbers that make up a lemma.
        /// </summary>
        public static DataTypeReference GetRepresentativeWordNumberForLemma(LemmaReference lemma, ResourceLists resourceLists, IWorkState state)
        {
            LanguageName language = lemma.Language;

            var seqLemmaLists = resourceLists.GetLemmaLists(s_setIdLanguages).Where(ri => ri.Languages.Contains(language)).UntilCanceled(state).ToList().AsReadOnly();

            // Returns null when no list in the lemma's analysis maps it to a word number.
            var refUsedWordNumber = (from resLemmaList in seqLemmaLists.Select(ri => ResourceManagerUtility.OpenResource<LemmaListResource>(resourceLists.ResourceManager, ri)).Where(resLemmaList => resLemmaList != null && resLemmaList.Analysis == lemma.Analysis)
                                     from wn in resLemmaList.GetWordNumberForLemma(lemma).Yield()
                                     select wn).UntilCanceled(state).FirstOrDefault();

            return refUsedWordNumber;
        }

        /// <summary>
        /// Gets a full set of all lemmas that correspond to the given word number.
        /// </summary>
        public static IEnumerable<LemmaReference> GetLemmasForRepresentativeWordNumber(LanguageName language, DataTypeReference dtrWordNumber, ResourceLists resourceLists, IWorkState state)
        {
            // The lemma lists are read, and cancellation checked, before the null test below.
            var seqLemmaLists = resourceLists.GetLemmaLists(s_setIdLanguages).Where(ri => ri.Languages.Contains(language)).UntilCanceled(state).ToList().AsReadOnly();

            if (dtrWordNumber == null)
                return ListUtility.CreateReadOnlyCollection<LemmaReference>();

            // One lemma per matching list, so the result can hold several analyses for the same
            // word number; lists without a match drop out.
            return seqLemmaLists.Select(ri => ResourceManagerUtility.OpenResource<LemmaListResource>(resourceLists.ResourceManager, ri))
                                .Select(ll => ll.GetLemmaForWordNumber((WordNumberReference) dtrWordNumber)).WhereNotNull().UntilCanceled(state).ToList().AsReadOnly();
        }

        /// <summary>
        /// Requests only the ID and language fields, which is all the language filter needs.
        /// </summary>
        static readonly ResourceFieldSet s_setIdLanguages = new ResourceFieldSet(new[] {ResourceField.ResourceId, ResourceField.Languages});

        /// <summary>
        /// Gets lemma data from a list of resources.
        /// </summary>
        public static Lemma GetLemmaData(LemmaReference reference, IEnumerable<LemmaListResource> listResources, IWorkState workState)
        {
            // Lists are tried in the order given and the first non-null lemma wins; cancellation
            // returns null, the same as no match.
            foreach (var res in listResources)
            {
                if (workState.Canceled)
                    return null;

                var lemma = res.GetLemmaData(reference, workState);

                if (lemma != null)
                    return lemma;
            }
            return null;
        }

        /// <summary>
        /// Gets the glosses for a lemma
        /// </summary>
        public static ReadOnlyCollection<string> GetGlosses(LemmaReference reference, ResourceLists resourceLists, IWorkState workState)
        {
            // Glosses are never looked up when the current culture's language is "es"; the result
            // is empty.
            if ( Culture.Current.LanguageName.Language == "es" )
                return ListUtility.CreateReadOnlyCollection<string>();

            var listGlosses = new List<string>();

            var arrResourceInfo = resourceLists.GetLemmaLists(ResourceFieldSet.ResourceId);
            foreach (var ri in arrResourceInfo)
            {
                if (workState.Canceled)
                    break;

                var res = ResourceManagerUtility.OpenResource<LemmaListResource>(resourceLists.ResourceManager, ri);
                if (res != null)
                {
                    listGlosses.AddRange(res.GetGlosses(reference, workState));
                    // Glosses are taken from the first list that has any, never merged across
                    // lists.
                    if (listGlosses.Count > 0)
                        break;
                }
            }

            return listGlosses.AsReadOnly();
        }

        /// <summary>
        /// Gets a lemma's root forms if they are available in the resources.  Returns an empty collection if no roots are found.
        /// </summary>
        public static ReadOnlyCollection<string> GetRoots(LemmaReference reference, ResourceLists resourceLists, IWorkState workState)
        {
            var listRoots = new List<string>();

            var arrResourceInfo = resourceLists.GetLemmaLists(ResourceFieldSet.ResourceId);
            foreach (var ri in arrResourceInfo)
            {
                if (workState.Canceled)
                    break;

                var res = ResourceManagerUtility.OpenResource<LemmaListResource>(resourceLists.ResourceManager, ri);
                if (res != null)
                {
                    // As with glosses, only the first list that yields roots contributes.
                    listRoots.AddRange(res.GetRoots(reference, workState).Select(x => x.RootText));
                    if (listRoots.Count > 0)
                        break;
                }
            }

            return listRoots.AsReadOnly();
        }

        /// <summary>
        /// Gets lemmas matching the given set of candidate spellings.
        /// Candidates must be in order of decreasing preference.
        /// </summary>
        public static ReadOnlyCollection<Lemma> GetLemmas(IEnumerable<string> seqLemmaCandidates, IEnumerable<LanguageName> seqLanguages, ResourceLists resourceLists, IWorkState state)
        {
            // One preferred list per language; a lemma found under several languages appears once,
            // keeping its first occurrence.
            return (from resLemmaList in seqLanguages.Select(language => ResourceManagerUtility.OpenResource<LemmaListResource>(resourceLists.ResourceManager, resourceLists.GetPreferredLemmaList(language, ResourceFieldSet.ResourceId)))
                    where resLemmaList != null
                    from lemma in resLemmaList.GetLemmas(seqLemmaCandidates, state)
                    select lemma).DistinctBy(x => x.Reference).ToList().AsReadOnly();
        }

        /// <summary>
        /// Gets lemmas with the given language code and text.
        /// </summary>
        public static ReadOnlyCollection<Lemma> GetLemmas(IEnumerable<string> seqLemmaCandidates, MorphDataType dtMorph, ResourceLists resourceLists, IWorkState state)
        {
            // Unlike the overload above, this searches every list for the language but keeps only
            // those in the morph's analysis.
            var seqLemmaLists = resourceLists.GetLemmaLists(s_setIdLanguages).Where(ri => ri.Languages.Contains(dtMorph.Language));

            return (from resLemmaList in seqLemmaLists.Select(ri => ResourceManagerUtility.OpenResource<LemmaListResource>(resourceLists.ResourceManager, ri))
                    where resLemmaList != null && resLemmaList.Analysis == dtMorph.AnalysisName
                    from lemma in resLemmaList.GetLemmas(seqLemmaCandidates, state)
                    select lemma).DistinctBy(l => l.Reference).ToList().AsReadOnly();
        }

        /// <summary>
        /// Gets lemmas matching the given text.
        /// </summary>
        public static IEnumerable<Lemma> GetMatchingLemmas(string text, ResourceLists resourceLists, IWorkState state)
        {
            LanguageName language;
            // Untransliteration reports the language it recognised; Neutral means the text could
            // not be tied to one language.
            ReadOnlyCollection<string> lemmaCandidates = UntransliterationUtility.Untransliterate(AsyncWorkItem.Current, text, out language);
            if (language == LanguageName.Neutral)
            {
                // Neutral text is searched as typed, in every language its script code maps to.
                var seqLanguages = UnicodeUtility.GetLanguages(UnicodeUtility.GetTextScriptCode(text));
                // The state parameter is not passed on; both branches run under the current async
                // work item.
                return GetLemmas(EnumerableUtility.Enumerate(text), seqLanguages, resourceLists, AsyncWorkItem.Current);
            }
            else
            {
                return GetLemmas(lemmaCandidates, EnumerableUtility.Enumerate(language), resourceLists, AsyncWorkItem.Current);
            }
        }          

        /// <summary>
        /// Compares two lemmas alphabetically by their text (see <see cref="CompareAlphabetically(string, string)"/>).
        /// </summary>
        public static int CompareAlphabetically(LemmaReference lemma1, LemmaReference lemma2)
        {
            return CompareAlphabetically(lemma1 == null ? null : lemma1.Text, lemma2 == null ? null : lemma2.Text);
        }

        /// <summary>
        /// Compares lemma texts by their letters (case and diacritics ignored), then ordinally, so "ἐν" sorts
        /// between "εἰς" and "ἐπί".
        /// </summary>
        public static int CompareAlphabetically(string strLemmaX, string strLemmaY)
        {
            int nCompare = System.Globalization.CultureInfo.InvariantCulture.CompareInfo.Compare(strLemmaX, strLemmaY, System.Globalization.CompareOptions.IgnoreCase | System.Globalization.CompareOptions.IgnoreNonSpace);
            return nCompare != 0 ? nCompare : string.CompareOrdinal(strLemmaX, strLemmaY);
        }

        /// <summary>
        /// The lemma list of each language the catalog's lemma lists have (as <see cref="GetLemmaList"/> picks it for
        /// the resource), by the language's tag; languages whose list does not open are left out.
        /// </summary>
        public static Dictionary<string, LemmaListResource> GetLemmaListsByLanguage(this string strResourceId, ResourceLists resourceLists, IWorkState state)
        {
            var dictLemmaLists = new Dictionary<string, LemmaListResource>();
            foreach (LanguageName language in resourceLists.GetLemmaLists(s_setIdLanguages).SelectMany(ri => ri.Languages).Distinct().UntilCanceled(state))
            {
                LemmaListResource lemmaList = GetLemmaList(strResourceId, language, resourceLists, state);
                if (lemmaList != null && !dictLemmaLists.ContainsKey(language.Language))
                    dictLemmaLists.Add(language.Language, lemmaList);
            }
            return dictLemmaLists;
        }
    }
}
