/*
 * Holds a label's title and, optionally, three callbacks for hover, end of hover and navigation.
 * Each public action method runs its callback only when the matching Can check finds it set.
 */
using System;

namespace Sytato.DigitalLibrary.ViewModels
{
    [Sytato.Utility.ObjectiveCVisible]
    public sealed class RiverGraphLabel
    {
        private readonly string m_strTitle;
        private readonly Action m_fnHover;
        private readonly Action m_fnStopHover;
        private readonly Action m_fnNavigate;

        /// <summary>
        /// Chains to the title-only constructor first, so a null title is reported before any
        /// callback. Here all three callbacks are required, so a label has either all of them or
        /// none.
        /// </summary>
        public RiverGraphLabel(string strTitle, Action fnHover, Action fnStopHover, Action fnNavigate)
            : this(strTitle)
        {
            if (fnHover == null)
            {
                throw new ArgumentNullException("fnHover");
            }
            if (fnStopHover == null)
            {
                throw new ArgumentNullException("fnStopHover");
            }
            if (fnNavigate == null)
            {
                throw new ArgumentNullException("fnNavigate");
            }

            m_fnHover = fnHover;
            m_fnStopHover = fnStopHover;
            m_fnNavigate = fnNavigate;
        }

        public RiverGraphLabel(string strTitle)
        {
            if (strTitle == null)
            {
                throw new ArgumentNullException("strTitle");
            }
            m_strTitle = strTitle;
        }

        public string Title
        {
            get
            {
                return m_strTitle;
            }
        }

        public void Hover()
        {
            // A label built with only a title has no callbacks, so Hover does nothing instead of
            // throwing; StopHover and Navigate behave the same way.
            if (CanHover())
            {
                m_fnHover();
            }
        }

        public bool CanHover()
        {
            // True only for labels built with the four-argument constructor.
            return m_fnHover != null;
        }

        public void StopHover()
        {
            if (CanStopHover())
            {
                m_fnStopHover();
            }
        }

        public bool CanStopHover()
        {
            return m_fnStopHover != null;
        }

        public void Navigate()
        {
            if (CanNavigate())
            {
                m_fnNavigate();
            }
        }

        public bool CanNavigate()
        {
            return m_fnNavigate != null;
        }
    }
}
