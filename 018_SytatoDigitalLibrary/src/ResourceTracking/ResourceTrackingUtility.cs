/*
 * Computes a resource's tracking range and picks the offset mapper, splitting on whether the
 * resource is media.
 */
using System;
using Sytato.DigitalLibrary.ResourceTracking.OffsetMapping;

namespace Sytato.DigitalLibrary.ResourceTracking {
	public static class ResourceTrackingUtility {
		public const int MediaArticleLength = 10000;
		public static Tuple<int, int> GetEffectiveTrackingRange(Resource resource) {
			int start;
			int count;
			// For text resources, the range runs from the first display article's start to the
			// last display article's end, returned as (start, count).
			if (!resource.GetIsMediaResource()) {
				start = resource.FirstDisplayArticle.TextRange.Start.IndexedOffset;
				count = resource.LastDisplayArticle.TextRange.End.IndexedOffset - start;
			} else {
				// This counts the articles after the first, then adds one for the first: three
				// following articles give start 0 and count 40000.
				var countArticles = 0;
				var nextArticle = resource.FirstDisplayArticle.NextArticle;

				while(nextArticle!=null) {
					nextArticle = nextArticle.NextArticle;
					countArticles++;
				}

				start = 0;
				count = (countArticles+1) * MediaArticleLength;
			}
			return Tuple.Create(start, count);
		}

		public static IOffsetMapper CreateOffsetMapper(Resource resource) {
			if (!resource.GetIsMediaResource()) {
				return new StandardResourceOffsetMapper(resource);
			} else {
				return new MediaResourceOffsetMapper(resource);
			}
		}
	}
}
