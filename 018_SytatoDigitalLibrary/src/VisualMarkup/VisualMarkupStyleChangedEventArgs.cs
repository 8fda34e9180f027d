/*
 * Carries the style paths touched by a visual markup style change to event handlers; the
 * parameterless form leaves AffectedStylePaths null.
 */
using System;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.VisualMarkup
{
    public sealed class VisualMarkupStyleChangedEventArgs : EventArgs
    {
        readonly IEnumerable<String> m_affectedStylePaths;

        public VisualMarkupStyleChangedEventArgs(IEnumerable<String> affectedStylePaths)
        {
            // The sequence reference is kept as given, so a lazy sequence is enumerated only when
            // a handler reads it.
            m_affectedStylePaths = affectedStylePaths;
        }

        public VisualMarkupStyleChangedEventArgs()
            : this(null)
        {
        }

        public IEnumerable<String> AffectedStylePaths
        {
            get { return m_affectedStylePaths; }
        }
    }
}
