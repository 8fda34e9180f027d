/*
 * Splits a resource into one unit per display article and turns sections of those units into
 * reading-session references. The constructor walks the article chain once, so each unit's index
 * equals its position in the list. Session generation reads each section's span of units and emits
 * one reference per nonempty span, stopping early when the work state is canceled.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DigitalLibrary.Documents.ReadingPlan;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
	public class OrganizedDisplayArticleBlock : OrganizedBlock
	{
		public OrganizedDisplayArticleBlock(Resource resource, IWorkState workState)
		{
			m_listUnits = new List<DisplayArticleUnit>();

			for (ResourceDisplayArticle article = resource.FirstDisplayArticle; article != null; article = article.NextArticle)
			{
				m_listUnits.Add(new DisplayArticleUnit(m_listUnits.Count, article));
			}

			m_listUnitsReadOnly = m_listUnits.Cast<Unit>().ToList().AsReadOnly();
		}

		public override ReadOnlyCollection<Unit> Units { get { return m_listUnitsReadOnly; } }

		protected override ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> GenerateUniqueSessionReferenceRanges(IList<Section> sections, IWorkState workState)
		{
			List<ReadOnlyCollection<ResourceReference>> result = new List<ReadOnlyCollection<ResourceReference>>();

			if (m_listUnits == null || m_listUnits.Count == 0)
				return result.AsReadOnly();

			for (int s = 0; !workState.Canceled && s < sections.Count; s++)
			{
				int startIndex = sections[s].FirstUnit.Index;
				// A span ends before the next section's first unit, or at the last unit for the
				// final section; e.g. first units 0 and 4 of 6 units give spans 0–3 and 4–5.
				int endIndex = (s + 1 < sections.Count) ? sections[s + 1].FirstUnit.Index : m_listUnits.Count;

				List<ResourceDisplayArticle> displayArticles = new List<ResourceDisplayArticle>();
				for (int i = startIndex; i < endIndex; ++i)
				{
					displayArticles.Add(m_listUnits[i].DisplayArticle);
				}

				ResourceReference reference = null;
				// One article gives a single reference, several give a first-to-last range, and an
				// empty span gives nothing.
				if (displayArticles.Count == 1)
					reference = new DisplayArticleResourceReference(displayArticles.Single());
				else if (displayArticles.Count > 1)
					reference = new DisplayArticleResourceReferenceRange(displayArticles.First(), displayArticles.Last());

				if (reference != null)
				{
					result.Add(ListUtility.CreateReadOnlyCollection(new[] { reference }));
				}
			}

			return result.AsReadOnly();
		}

		readonly List<DisplayArticleUnit> m_listUnits;
		readonly ReadOnlyCollection<Unit> m_listUnitsReadOnly;
	}
}
