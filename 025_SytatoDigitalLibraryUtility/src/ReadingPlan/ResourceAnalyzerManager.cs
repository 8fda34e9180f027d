/*
 * Keeps one process-wide registry of resource analyzers, filled in a fixed order by the static
 * constructor. An analyzer is chosen for a resource by asking each registered analyzer, in turn,
 * whether it supports that resource. Only the first match does the analysis, so earlier
 * registrations take precedence over later ones. If no analyzer matches, the result is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sytato.DigitalLibrary.Resources;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
	public class ResourceAnalyzerManager
	{
		private static readonly ResourceAnalyzerManager s_pcmInstance;
		static ResourceAnalyzerManager()
		{
			// Registration order is priority order: a resource that BibleResourceAnalyzer supports
			// is never handed to a later analyzer by AnalyzeResourceWithFirstAnalyzer.
			s_pcmInstance = new ResourceAnalyzerManager();
			s_pcmInstance.Register(new BibleResourceAnalyzer());
			s_pcmInstance.Register(new VersifiedResourceAnalyzer());
			s_pcmInstance.Register(new PageNumberResourceAnalyzer());
			s_pcmInstance.Register(new ContentsEntryResourceAnalyzer());
			s_pcmInstance.Register(new DisplayArticleResourceAnalyzer());
		}

		private readonly List<ResourceAnalyzer> m_listCreators;

		public static ResourceAnalyzerManager Instance
		{
			get { return s_pcmInstance; }
		}

		public void Register(ResourceAnalyzer resourceAnalyzer)
		{
			if (resourceAnalyzer == null)
			{
				throw new ArgumentNullException("resourceAnalyzer");
			}
			m_listCreators.Add(resourceAnalyzer);
		}

		public AnalyzedResource AnalyzeResourceWithFirstAnalyzer(Resource resource, ParallelRange range, ResourceManager resourceManager, Resources.ResourceLists resourceLists, IWorkState workState, VersifiedResourceManager versifiedResourceManager)
		{
			// The query is lazy, so FirstOrDefault stops calling Supports after the first analyzer
			// that returns true.
			ResourceAnalyzer resourceAnalyzer = GetAllMatchingAnalyzers(resource, versifiedResourceManager).FirstOrDefault();
			if (resourceAnalyzer != null)
			{
				return resourceAnalyzer.AnalyzeResource(resource, range, resourceManager, resourceLists, versifiedResourceManager, workState);
			}

			// didn't find any analyzers
			return null;
		}

		public IEnumerable<ResourceAnalyzer> GetAllMatchingAnalyzers(Resource resource, VersifiedResourceManager versifiedResourceManager)
		{
			return from x in m_listCreators where x.Supports(resource, versifiedResourceManager) select x;
		}

		private ResourceAnalyzerManager()
		{
			m_listCreators = new List<ResourceAnalyzer>();
		}
	}
}
