/*
 * Serializable record, captured at construction, of a list of panel ids together with the Id of
 * the TiledFramePanelSource they belong to and a further source id. Only ids are kept, so the
 * record holds no reference to the panel source itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Sytato.Utility.Windows.Controls {

    [Serializable]
    public sealed class TiledFramePanelsData {

        public TiledFramePanelsData(TiledFramePanelSource panels, Guid sourceId, IEnumerable<Guid> collPanelIds) {
            // Stores just the source's Id. A null panels argument throws NullReferenceException at
            // this line.
            m_guidPanelSourceId = panels.Id;
            m_guidSourcePanelId = sourceId;
            // Copies the ids, so later changes to the caller's sequence do not show here.
            m_listPanelIds = new ReadOnlyCollection<Guid>(new List<Guid>(collPanelIds));
        }

        public Guid PanelSourceId {
            get {
                return m_guidPanelSourceId;
            }
        }

        public Guid SourceId {
            get {
                return m_guidSourcePanelId;
            }
        }

        public ReadOnlyCollection<Guid> PanelIds {
            get {
                return m_listPanelIds;
            }
        }

        private Guid m_guidPanelSourceId;

        private Guid m_guidSourcePanelId;

        private ReadOnlyCollection<Guid> m_listPanelIds;

    }

}
