/*
 * Analyzes a resource over a parallel range and then splits every analyzed block into the
 * requested number of sessions. An earlier analysis is reused when the same range object is passed
 * again. If a restricted range gives no analysis, or its first block has no units, the whole
 * resource is analyzed again as all passages. The work runs lazily as the caller steps through the
 * returned AsyncAction sequence, with a cancel point before the blocks and after each one.
 * ResetRangeToAllPassages reports whether that all-passages fallback was used.
 */
using System;
using System.Collections.Generic;

using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
    public class ReadingPlanCalculator
    {
        private static readonly Logger Log = LogManager.GetLogger("ReadingPlanCalculator");
        private readonly ResourceManager m_resourceManager;
        private readonly Sytato.DigitalLibrary.Resources.ResourceLists m_resourceLists;
        private readonly VersifiedResourceManager m_versifiedResourceManager;

        /// <summary>
        /// Cached analysis, kept across calls only while CalculateSessions receives the identical
        /// range instance.
        /// </summary>
        public AnalyzedResource AnalyzedResource { get; set; }
        public bool ResetRangeToAllPassages { get; set; }

        public ReadingPlanCalculator(
            ResourceManager resourceManager,
            Sytato.DigitalLibrary.Resources.ResourceLists resourceLists,
            VersifiedResourceManager versifiedResourceManager)
        {
            m_resourceManager = resourceManager;
            m_resourceLists = resourceLists;
            m_versifiedResourceManager = versifiedResourceManager;
        }

        public IEnumerable<AsyncAction> CalculateSessions(ParallelRange range, Resource resource, int nSessions)
        {
            // Cleared at the start of each run so a previous run's fallback flag does not carry
            // over.
            ResetRangeToAllPassages = false;
            // Reference equality, not value equality: an equal but distinct range object still
            // forces a fresh analysis.
            if (AnalyzedResource != null && (!object.ReferenceEquals(range, AnalyzedResource.Range)))
            {
                AnalyzedResource = null;
            }
            if (AnalyzedResource == null)
            {
                AnalyzedResource = ResourceAnalyzerManager
                    .Instance
                    .AnalyzeResourceWithFirstAnalyzer(resource, range, m_resourceManager, m_resourceLists, AsyncWorkItem.Current, m_versifiedResourceManager);
            }
            if (range.IsAllPassages == false)
            {
                // If there is no analysis or the analysis has no units for a range that is not All Passages...
                if ((AnalyzedResource == null) || (AnalyzedResource.Blocks.Count > 0 && (AnalyzedResource.Blocks[0].Units.Count == 0)))
                {
                    // ...reanalyze using All Passages instead.
                    AnalyzedResource = ResourceAnalyzerManager.Instance.AnalyzeResourceWithFirstAnalyzer(resource, ParallelRange.AllPassages, m_resourceManager, m_resourceLists, AsyncWorkItem.Current, m_versifiedResourceManager);
                    // Mark it as if it were All Passages.
                    ResetRangeToAllPassages = true;
                }
            }

            if (AnalyzedResource == null)
            {
                // We couldn't analyze the resource
                Log.Warn("Unable to analyze resource: " + (resource == null ? "null" : resource.ResourceId));
                // The sequence ends with no steps, so the caller sees an empty enumeration rather
                // than an exception.
                yield break;
            }

            yield return AsyncActions.AllowCancel;
            foreach (OrganizedBlock block in AnalyzedResource.Blocks)
            {
                // Each block splits itself into nSessions, using the current work item.
                block.DivideIntoSessions(nSessions, AsyncWorkItem.Current);
                yield return AsyncActions.AllowCancel;
            }
        }
    }
}
