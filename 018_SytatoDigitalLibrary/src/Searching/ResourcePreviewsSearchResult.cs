/*
 * Holds one resource's preview results: the article and hit counts, the previewed articles and two
 * view flags. The counts and articles are fixed, and IncreaseCounts returns a new object.
 * IsCollapsed and IsVisible can change, and they call the UpdateStatus callback only when their
 * value really changes.
 */
using System;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Searching {
    public sealed class ResourcePreviewsSearchResult {
        readonly string m_strResourceId;
        readonly int m_nArticleCount;
        readonly int m_nHitCount;
        readonly ReadOnlyCollection<ResourceArticlePreviewSearchResult> m_collArticles;
        bool m_bIsVisible;
        bool m_bIsCollapsed;

        public ResourcePreviewsSearchResult(string strResourceId, int nArticleCount, int nHitCount, ReadOnlyCollection<ResourceArticlePreviewSearchResult> collArticles) {
            m_strResourceId = strResourceId;
            m_nArticleCount = nArticleCount;
            m_nHitCount     = nHitCount;
            m_collArticles  = collArticles;
            
            // Starts collapsed when the resource has articles but none were previewed, for example
            // a count of 3 with an empty list; a null collArticles throws here.
            m_bIsCollapsed  = ((nArticleCount != 0) && (collArticles.Count == 0));
            m_bIsVisible    = true;
        }

        public string ResourceId   { get { return m_strResourceId; } }
        public int    ArticleCount { get { return m_nArticleCount; } }
        public int    HitCount     { get { return m_nHitCount; } }
        public ReadOnlyCollection<ResourceArticlePreviewSearchResult> Articles {
            get {
                // This does not need to copy the collection, because it is already readonly
                return m_collArticles;
            }
        }

        public ResourcePreviewsSearchResult IncreaseCounts(int nArticleCountDifference, int nHitCountDifference) {
            // The new object recomputes IsCollapsed from the new counts, resets IsVisible to true
            // and has no UpdateStatus, so the current flags and callback are not carried over.
            return new ResourcePreviewsSearchResult(m_strResourceId, m_nArticleCount + nArticleCountDifference, m_nHitCount + nHitCountDifference, m_collArticles);
        }

        public Action UpdateStatus { get; set; }

        public bool IsCollapsed {
            get { return m_bIsCollapsed; }
            set {
                if (value != m_bIsCollapsed) {
                    m_bIsCollapsed = value;
                    if (UpdateStatus != null) UpdateStatus();
                }
            }
        }
        public bool IsVisible {
            get { return m_bIsVisible; }
            internal set {
                if (value != m_bIsVisible) {
                    m_bIsVisible = value;
                    if (UpdateStatus != null) UpdateStatus();
                }
            }
        }
    }
}
