/*
 * Immutable arrow geometry: stroke thickness, height, width, inset and flags for filled and
 * connected. The shorter constructors chain to the full one and default inset to 0 and both flags
 * to true. The full constructor rejects negative thickness, height or width. The properties only
 * read the fields back.
 */
using System;

namespace Sytato.Utility.Windows
{
    public struct ArrowData
    {
        private readonly bool m_bFilled;
        private readonly double m_fThickness;
        private readonly double m_fInset;
        private readonly double m_fWidth;
        private readonly double m_fHeight;
        private readonly bool m_bConnected;

        #region Constructors
        public ArrowData(double fThickness, double fHeight, double fWidth) :
            this(fThickness, fHeight, fWidth, 0)
        { }
        public ArrowData(double fThickness, double fHeight, double fWidth, double fInset) :
            this(fThickness, fHeight, fWidth, fInset, true, true)
        { }
        /// <summary>
        /// Inset is stored without a range check, so a negative inset passes, while thickness,
        /// height and width must be zero or more. A default(ArrowData) skips every constructor and
        /// holds all zeros with both flags false.
        /// </summary>
        public ArrowData(double fThickness, double fHeight, double fWidth, double fInset, bool bFilled, bool bConnected)
        {
            if (fThickness < 0)
                throw new ArgumentOutOfRangeException("fThickness");
            if (fHeight < 0)
                throw new ArgumentOutOfRangeException("fHeight");
            if (fWidth < 0)
                throw new ArgumentOutOfRangeException("fWidth");

            m_fThickness = fThickness;
            m_bConnected = bConnected;
            m_fHeight = fHeight;
            m_fWidth = fWidth;
            m_fInset = fInset;
            m_bFilled = bFilled;
        }
        #endregion


        #region Properties

        public double Thickness { get { return m_fThickness; } }
        public double Height { get { return m_fHeight; } }
        public double Width { get { return m_fWidth; } }
        public double Inset { get { return m_fInset; } }
        public bool Filled { get { return m_bFilled; } }
        public bool Connected { get { return m_bConnected; } }

        #endregion
    }
}
