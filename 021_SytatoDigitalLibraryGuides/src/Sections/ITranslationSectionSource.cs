/*
 * Contract for a source of translation-section data for a word key. GenerateData receives the key,
 * a resource id override, an abbreviated title, the resource, versification, reverse-interlinear
 * and catalog services, and a reference range, and reports through an IWorkState. Other members
 * yield a density graph, a ring graph and a concordance result for one ring data point. Properties
 * give a subtitle, the reverse interlinear, content and indexing flags and a total hit count.
 */
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.ViewModels;
using System;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    public interface ITranslationSectionSource
    {
        void GenerateData(
            WordGuideKey keyWord,
            string resourceIdOverride,
            string strResourceAbbreviatedTitle,
            ResourceManager resourceManager,
            VersifiedResourceManager versifiedResourceManager,
            ReverseInterlinearManager reverseInterlinearManager,
            Sytato.DigitalLibrary.Resources.ResourceLists resourceLists,
            LibraryCatalog libraryCatalog,
            ReferenceRange referenceRange,
            IWorkState state);

        DensityGraphModel GetDensityGraphModel();
        /// <summary>
        /// fnCreateTooltip takes an object, a RingGraphDataPoint and an Action&lt;object&gt;, and
        /// returns a sequence of AsyncAction.
        /// </summary>
        RingGraphModel GetRingGraphModel(AsyncWorkGroup workGroup, Func<object, RingGraphDataPoint, Action<object>, IEnumerable<AsyncAction>> fnCreateTooltip, object context);

        TranslationSectionConcordanceResultBase GetConcordanceFromData(WordGuideKey key, RingGraphDataPoint dataPoint, TransliterationManager transliterationManager, Sytato.DigitalLibrary.Resources.ResourceLists resourceLists, IWorkState state);

        string Subtitle { get; }

        ReverseInterlinearResource ReverseInterlinear { get; }

        bool HasContent { get; }

        bool IsIndexing { get; }

        int TotalHitCount { get; }
    }
}
