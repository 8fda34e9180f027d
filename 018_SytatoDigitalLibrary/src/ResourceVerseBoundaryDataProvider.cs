/*
 * Turns the Bible milestones inside one display article of a resource into verse spans whose Start
 * and End offsets count from the article's start. GetVerseBoundaryData needs three things: the
 * resource must enumerate articles, the article must have an indexed offset, and the resource must
 * have a milestone index of Bible data type. If any of these is missing, it returns an empty
 * collection.
 */
using Sytato.DataTypes.Bible;
using Sytato.Utility;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary
{
	[ObjectiveCVisible]
    public class ResourceVerseBoundaryDataProvider : IResourceVerseBoundaryDataProvider
	{
		public ResourceVerseBoundaryDataProvider(Resource resource)
		{
			m_resource = resource;
		}

		public ReadOnlyCollection<ResourceVerseBoundaryData> GetVerseBoundaryData(int nArticle)
		{
			var canEnumerateAllArticles = m_resource as ICanEnumerateAllArticles;
			if(canEnumerateAllArticles != null)
			{
				var displayArticle = canEnumerateAllArticles.GetArticle(nArticle);
				if(displayArticle != null)
				{
					if(displayArticle.Position.IndexedOffset.HasValue)
					{
						var bibleIndex = m_resource.MilestoneIndexes.FirstOrDefault(x => x.DataType is BibleDataType);

						if(bibleIndex != null)
						{
							var milestones = bibleIndex.GetMilestonesInDisplayArticle(displayArticle);
							if(milestones != null)
							{
								int articleStartOffset = displayArticle.Position.IndexedOffset.Value;
								// Offsets are rebased to the article. For example, a milestone at
								// 120 with length 30, in an article starting at 100, gives Start
								// 20 and End 49 (inclusive). Start is clamped at 0 and End at the
								// article's indexed length.
								return
									milestones.Where(MilestoneHasVerseReference).Select(milestone => new ResourceVerseBoundaryData
										{
											Start = Math.Max(0, milestone.IndexedOffset - articleStartOffset),
											End =
												Math.Min(milestone.IndexedOffset - articleStartOffset + milestone.IndexedLength - 1, displayArticle.TextRange.IndexedLength)
										}).ToReadOnlyCollection();
							}
						}
					}
				}
			}
			return ListUtility.CreateReadOnlyCollection<ResourceVerseBoundaryData>();
		}

		private static bool MilestoneHasVerseReference(ResourceMilestone milestone)
		{
			// Keeps a milestone only if at least one of its Bible references has a verse at its
			// start or end point.
			return milestone.References.OfType<BibleReference>().Any(reference => reference.StartPoint.HasVerse || reference.EndPoint.HasVerse);
		}


		private readonly Resource m_resource;
	}
}
