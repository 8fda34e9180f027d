/*
 * Tracks how far a rendering pass has got through an article and offset text range of a resource,
 * so callers can tell when the range is fully shown and which part has been displayed so far. The
 * constructor fixes the start and end positions. The rendering side then feeds in display counts
 * with SetDisplayCounts and positions with UpdatePosition, and flags cancellation or a pending
 * footnote remainder. IsCompleted and GetDisplayedRange read this shared state, and GetExtent
 * hands back the fixed bounds through pointers.
 */
namespace Sytato.DigitalLibrary.Lorvinix
{
    using System;
    using Sytato.DigitalLibrary.Controls;
    using System.Runtime.InteropServices;

    internal sealed class LorvinixDisplayRenderProgress:IResourceDisplayRenderProgress, IDisposable
    {
        public LorvinixDisplayRenderProgress(LorvinixResource resource,
            uint startArticle, uint startOffset, uint endArticle, uint endOffset)
        {
            m_bDisplayHasFootnoteRemainder = false;

            m_resource = resource;
            m_bIsCanceled = false;

            m_startArticleOriginal = startArticle;
            m_startOffsetOriginal = startOffset;

            m_currentArticle = startArticle;
            m_currentOffset = startOffset;
            // UInt32.MaxValue marks the current display count as unknown until SetDisplayCounts or
            // UpdatePosition supplies one; IsCompleted's count-only test ignores a count holding
            // that value.
            m_currentDisplayCount = UInt32.MaxValue;

            m_endArticle = endArticle;
            m_endOffset = endOffset;
            m_endDisplayCount = UInt32.MaxValue;

            // Stays -1 until a caller sets LastY.
            m_nLastY = -1;
        }   //END LorvinixDisplayRenderProgress()

        public bool IsCompleted
        {
            // U1 marshals the result as a one-byte boolean for unmanaged callers.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                if (m_bIsCanceled)
                    return true;

                //--
                //-- If the current display has a footnote bit attached to it, then
                //-- the fact that it is at the end, does not mean that this 
                //-- Range is completed.
                //--
                if (m_bDisplayHasFootnoteRemainder)
                    return false;

                // True when a known current display count has reached the end count, or when the
                // position has passed the end: a later article, or the end article at or past the
                // end offset with the count also reached. Example: end (5, 100, count 3), current
                // (5, 120, count MaxValue): the first test fails on MaxValue, the second passes,
                // so the range is completed.
                bool bIsCompleted = 
                (
                    (
                        (m_currentDisplayCount >= m_endDisplayCount) &&
                        (m_currentDisplayCount != UInt32.MaxValue)
                    )
                    ||
                    (
                        (m_currentArticle > m_endArticle) || 
                        (
                            (m_currentArticle == m_endArticle) &&
                            (m_currentOffset >= m_endOffset) &&
                            (m_currentDisplayCount >= m_endDisplayCount)
                        )
                    )
                );

                return bIsCompleted;
            }
        }

        public ResourceTextRange GetDisplayedRange()
        {
            uint   currentArticle;
            uint   currentOffset;

            // Clamps the current position to the end so the returned range never runs past it.
            // Example: end (4, 50), current (6, 10) gives article 4 and offset 50; current (3,
            // 900) keeps (3, 900).
            if (m_currentArticle == m_endArticle)
            {
                currentArticle = m_currentArticle;
                currentOffset = Math.Min(m_currentOffset, m_endOffset);
            }
            else
            {
                currentArticle = Math.Min(m_currentArticle, m_endArticle);
                if (currentArticle == m_currentArticle)
                {
                    currentOffset = m_currentOffset;
                }
                else
                {
                    currentOffset = m_endOffset;
                }
            }

            // The range always begins at the original start, not the current position.
            return new LorvinixResourceTextRange(m_resource,
                m_startArticleOriginal, m_startOffsetOriginal, currentArticle, currentOffset);
        }   //END GetDisplayedRange()

        internal void SetDisplayHasFootnoteRemainder
        (
            [MarshalAs (UnmanagedType.U1)] bool bHasFootnoteRemainder
        )
        {
            m_bDisplayHasFootnoteRemainder = bHasFootnoteRemainder;
        }   //END SetDisplayHasFootnoteRemainder()

        internal void SetIsCanceled([MarshalAs(UnmanagedType.U1)] bool bIsCanceled)
        {
            m_bIsCanceled = bIsCanceled;
        }

        /// <summary>
        /// Also overwrites the current display count, replacing any count set by an earlier
        /// UpdatePosition.
        /// </summary>
        internal void SetDisplayCounts(uint nStartDisplayCount, uint nEndDisplayCount)
        {
            m_currentDisplayCount = nStartDisplayCount;
            m_endDisplayCount = nEndDisplayCount;
        }

        /// <summary>
        /// Each pointer must reference writable storage. Returns the original start and the end,
        /// not the current position.
        /// </summary>
        internal unsafe void GetExtent(uint* startArticle, uint* startOffset, uint* endArticle, uint* endOffset)
        {
            *startArticle = m_startArticleOriginal;
            *startOffset = m_startOffsetOriginal;
            *endArticle = m_endArticle;
            *endOffset = m_endOffset;
        }   //END GetExtent()

        internal void UpdatePosition(uint nArticle, uint nOffset, uint nDisplayCount)
        {
            m_currentArticle = nArticle;
            m_currentOffset = nOffset;
            m_currentDisplayCount = nDisplayCount;
        }   //END UpdatePosition()

        internal int LastY
        {
            get
            {
                return m_nLastY;
            }
            set
            {
                m_nLastY = value;
            }
        }

        /// <summary>
        /// With disposing false nothing runs; DisposeCore is reached only through the public
        /// Dispose.
        /// </summary>
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeCore();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void DisposeCore()
        {
        }   //END DisposeCore()

        LorvinixResource m_resource;

        bool m_bDisplayHasFootnoteRemainder;

        bool    m_bIsCanceled;

        uint    m_startArticleOriginal;
        uint    m_startOffsetOriginal;
        uint    m_currentArticle;
        uint    m_currentOffset;
        uint    m_currentDisplayCount;
        uint    m_endArticle;
        uint    m_endOffset;
        uint    m_endDisplayCount;
        int     m_nLastY;
    }   //END LorvinixDisplayRenderProgress
}
