using System.Collections.Generic;
using System.Windows.Media;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
    /// <summary>
    /// This service provides frozen singleton instances of solid color brushes, maintaining
    /// an internal cache.
    /// </summary>
    internal sealed class SolidColorBrushSource
    {
        public static SolidColorBrushSource Instance
        {
            get
            {
                return s_instance;
            }
        }

        /// <summary>
        /// Equal colours always get the same frozen instance, and a frozen brush can be used from
        /// any thread.
        /// </summary>
        public SolidColorBrush GetSolidColorBrush(Color32 color)
        {
            // The lock guards the dictionary, which is not thread-safe, because any thread may ask
            // for a brush.
            lock (m_objLock)
            {
                return DictionaryUtility.GetOrAddValue(m_dictFontFamilies, color, c => FreezableUtility.Frozen(new SolidColorBrush(ColorUtility.ToColor(c))));
            }
        }

        private SolidColorBrushSource()
        {
            m_dictFontFamilies = new Dictionary<Color32, SolidColorBrush>();
            m_objLock = new object();
        }

        /// <summary>
        /// Created eagerly with the type, so no lock is needed to hand it out.
        /// </summary>
        private static readonly SolidColorBrushSource s_instance = new SolidColorBrushSource();

        /// <summary>The internal cache of brushes we currently hold references to.</summary>
        private readonly Dictionary<Color32, SolidColorBrush> m_dictFontFamilies;

        private readonly object m_objLock;
    }
}
