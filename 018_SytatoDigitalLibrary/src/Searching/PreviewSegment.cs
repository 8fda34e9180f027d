/*
 * Describes one piece of a search-result preview: an offset and length plus a kind, which is
 * context, ellipsis or hit. Only the two static factories build values. The private constructor
 * checks that a term id and a hit location are set only on hit segments, so non-hit segments carry
 * term id zero and location None. CreateHit also rejects None, so a hit built here is always
 * Surface or NonSurface.
 */
using System;
using System.Runtime.InteropServices;

using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching {
    /// <summary>
    /// Auto layout lets the runtime order the fields, so the struct has no fixed memory layout to
    /// rely on.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    [ObjectiveCVisibleAttribute]
    public struct PreviewSegment {
        readonly int m_nOffset;
        readonly int m_nLength;

        readonly PreviewSegmentType m_type;

        readonly int m_nTermId;
        readonly PreviewSegmentHitLocation m_hitLocation;

        internal static PreviewSegment CreateNonHit(int nOffset, int nLength, PreviewSegmentType type) {
            switch (type) {
                case PreviewSegmentType.Context:
                case PreviewSegmentType.Ellipsis:
                    return new PreviewSegment(nOffset, nLength, type, nTermId: 0, hitLocation: PreviewSegmentHitLocation.None);

                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        internal static PreviewSegment CreateHit(int nOffset, int nLength, int nTermId, PreviewSegmentHitLocation hitLocation) {
            // Any value other than the two hit locations is rejected, None included, so each hit
            // records whether it lies on the surface text or not.
            if ((hitLocation != PreviewSegmentHitLocation.Surface) && (hitLocation != PreviewSegmentHitLocation.NonSurface)) throw new ArgumentOutOfRangeException("hitLocation");
            return new PreviewSegment(nOffset, nLength, PreviewSegmentType.Hit, nTermId, hitLocation);
        }

        private PreviewSegment(int nOffset, int nLength,
                               PreviewSegmentType type,
                               int nTermId, PreviewSegmentHitLocation hitLocation) {
            // These checks hold the pairing rule for every construction path, even though both
            // factories already pass matching values.
            if ((nTermId != 0) && (type != PreviewSegmentType.Hit)) throw new ArgumentOutOfRangeException("nTermId", "nTermId can only be non-zero if this is a PreviewSegment of type PreviewSegmentType.Hit");
            if ((hitLocation != PreviewSegmentHitLocation.None) && (type != PreviewSegmentType.Hit)) throw new ArgumentOutOfRangeException("hitLocation", "hitLocation can only be a value other than None if this is a PreviewSegment of type PreviewSegmentType.Hit");

            m_nOffset = nOffset;
            m_nLength = nLength;

            m_type = type;

            m_nTermId = nTermId;
            m_hitLocation = hitLocation;
        }

        public int Offset { get { return m_nOffset; } }
        public int Length { get { return m_nLength; } }

        public PreviewSegmentType Type { get { return m_type; } }

        public int TermId { get { return m_nTermId; } }
        public PreviewSegmentHitLocation HitLocation { get { return m_hitLocation; } }
    }
}
