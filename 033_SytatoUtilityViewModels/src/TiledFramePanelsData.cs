/*
 * Serializable record of a panel source id, a source panel id and a list of panel ids. It keeps
 * only the source's Id, not the source object, and copies the ids into a new list. Later changes
 * to the source or the input sequence therefore do not reach the stored data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sytato.Utility.ViewModels
{
    [Serializable]
    [ObjectiveCVisible]
    public sealed class TiledFramePanelsData
    {
        public TiledFramePanelsData(TiledFramePanelSource panels, Guid sourceId, IEnumerable<Guid> collPanelIds)
        {
            m_guidPanelSourceId = panels.Id;
            m_guidSourcePanelId = sourceId;
            m_listPanelIds = new ReadOnlyCollection<Guid>(new List<Guid>(collPanelIds));
        }

        public Guid PanelSourceId
        {
            get { return m_guidPanelSourceId; }
        }

        public Guid SourceId
        {
            get { return m_guidSourcePanelId; }
        }

        public ReadOnlyCollection<Guid> PanelIds
        {
            get { return m_listPanelIds; }
        }

        private readonly Guid m_guidPanelSourceId;
        private readonly Guid m_guidSourcePanelId;
        private readonly ReadOnlyCollection<Guid> m_listPanelIds;
    }
}
