// Built in Sytato.Utility.ViewModels (033), beside the layout engine that uses it.
namespace Sytato.Utility.ViewModels {

    /// <summary>
    /// Immutable after construction: the constructor stores its arguments as given, without range
    /// checks, and no member changes them later.
    /// </summary>
    public sealed class TiledFrameLayoutSettings {

        public TiledFrameLayoutSettings(int nColumns, int nRows, int nMinColumnSpan,
            int nMinRowSpan, TiledFrameLayoutSettingsOptions options) {
            m_nColumns = nColumns;
            m_nRows = nRows;
            m_nMinColumnSpan = nMinColumnSpan;
            m_nMinRowSpan = nMinRowSpan;
            m_options = options;
        }

        public int Columns {
            get {
                return m_nColumns;
            }
        }

        public int Rows {
            get {
                return m_nRows;
            }
        }

        public int MinColumnSpan {
            get {
                return m_nMinColumnSpan;
            }
        }

        public int MinRowSpan {
            get {
                return m_nMinRowSpan;
            }
        }

        /// <summary>
        /// Whether holes that span the frame's full height are closed (TiledFrameLayoutSettingsOptions.CloseFullHeightHoles).
        /// </summary>
        public bool CloseFullHeightHoles {
            get {
                // Masks the option bits with the single flag, so this stays true when other flags
                // are set alongside CloseFullHeightHoles.
                return (m_options & TiledFrameLayoutSettingsOptions.CloseFullHeightHoles) != 0;
            }
        }

        /// <summary>
        /// Exposes every flag exactly as passed in, including any flag without a bool property of
        /// its own.
        /// </summary>
        public TiledFrameLayoutSettingsOptions Options {
            get {
                return m_options;
            }
        }

        private int m_nColumns;

        private int m_nRows;

        private int m_nMinColumnSpan;

        private int m_nMinRowSpan;

        private TiledFrameLayoutSettingsOptions m_options;

    }

}
