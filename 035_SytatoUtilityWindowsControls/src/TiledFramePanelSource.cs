/*
 * Keeps the registered panels in an ordered list plus a dictionary keyed by PanelId, and raises
 * property notifications when the set, order or open state changes. List order works as a
 * priority: promotion moves a panel toward the front, and RefreshActivePanel makes the first open
 * panel active; UpdateOpenPanels and the reordering methods call it. Layout changes are batched by
 * a depth counter: StartLayoutTransaction returns a scope, RaiseLayoutManipulated must be called
 * while one is open, and LayoutManipulated fires once when the outermost scope ends. The internal
 * drag, copy and drop flags hold drag-and-drop state and notify when they change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

// Built in Sytato.Utility.ViewModels (033), beside the layout engine that uses it.
namespace Sytato.Utility.ViewModels {
    public sealed class TiledFramePanelSource : NotifyPropertyChangedBase, IDisposable {

        public TiledFramePanelSource() {
            m_guidId = Guid.NewGuid();
            m_dictPanels = new Dictionary<Guid, TiledFramePanel>();
            m_listPanels = new List<TiledFramePanel>();
        }

        public Guid Id {
            get {
                return m_guidId;
            }
        }

        public TiledFramePanel ActivePanel {
            get {
                // Yields null while the last refresh found no open panel, because
                // m_guidActivePanel then holds Guid.Empty.
                return m_dictPanels.GetValueOrDefault(m_guidActivePanel);
            }
        }

        public ReadOnlyCollection<TiledFramePanel> Panels {
            get {
                return m_listPanels.AsReadOnly();
            }
        }

        public ReadOnlyCollection<TiledFramePanel> OpenPanels {
            get {
                // Builds a new array in list order on each get, so the result is a snapshot and
                // does not track later changes.
                return Array.AsReadOnly(Enumerable.ToArray(Enumerable.Where(m_listPanels, panel => panel.IsOpen)));
            }
        }

        /// <summary>
        /// The name of the OpenPanels property in change notifications.
        /// </summary>
        public static readonly string OpenPanelsProperty = "OpenPanels";

        /// <summary>
        /// Whether a layout transaction (StartLayoutTransaction) is open.
        /// </summary>
        public bool IsInLayoutTransaction {
            get {
                return m_nLayoutTransactionDepth > 0;
            }
        }

        public bool HasPanel(Guid guidPanelId) {
            return m_dictPanels.ContainsKey(guidPanelId);
        }

        public TiledFramePanel GetPanel(Guid guidPanelId) {
            // An unknown id throws from the dictionary indexer; call HasPanel first when the id
            // may be absent.
            return m_dictPanels[guidPanelId];
        }

        /// <summary>
        /// Transactions nest. The action given to Scope.Create undoes this increment, and only the
        /// end that brings the depth back to 0 raises the event, and then only if it was requested.
        /// Example: start, start, RaiseLayoutManipulated, end (depth 1, nothing happens), end
        /// (depth 0, the event fires once).
        /// </summary>
        public Scope StartLayoutTransaction() {
            m_nLayoutTransactionDepth++;
            Log.Trace("StartLayoutTransaction (depth: {0})", m_nLayoutTransactionDepth);
            return Scope.Create(() => {
                m_nLayoutTransactionDepth--;
                Log.Trace("EndLayoutTransaction (depth: {0})", m_nLayoutTransactionDepth);
                if (m_nLayoutTransactionDepth == 0 && m_bRaiseLayoutManipulated) {
                    Log.Trace("Raising LayoutManipulated");
                    var d = LayoutManipulated;
                    if (d != null) {
                        d(this, EventArgs.Empty);
                    }
                    Log.Trace("Raised LayoutManipulated");
                    // Cleared after the handlers run, so the next outermost end fires only if the
                    // event is requested again.
                    m_bRaiseLayoutManipulated = false;
                }
            });
        }

        public void RaiseLayoutManipulated() {
            // Only sets a flag, and only inside a transaction. The event is deferred to the end of
            // the outermost scope.
            Verify.IsTrue(m_nLayoutTransactionDepth > 0);
            Log.Trace("Will raise LayoutManipulated");
            m_bRaiseLayoutManipulated = true;
        }

        public void UpdateOpenPanels(IEnumerable<Guid> collPanels) {
            // Listed registered panels become open and every other registered panel becomes
            // closed. Ids that match no panel are ignored. The active panel is then recomputed
            // from the new open state.
            HashSet<Guid> setPanels = new HashSet<Guid>(collPanels);
            foreach (TiledFramePanel panel in m_listPanels) {
                panel.SetIsOpen(setPanels.Contains(panel.PanelId));
            }
            RefreshActivePanel();
            RaisePropertyChanged("OpenPanels");
        }

        public void RemoveAbsentPanels(IEnumerable<Guid> collPanels) {
            // Keeps only the panels whose ids are passed in and ignores unregistered ids. Each
            // panel removed must already be closed, is dropped from both collections and is
            // disposed.
            HashSet<Guid> setPanels = new HashSet<Guid>(m_dictPanels.Keys);
            foreach (Guid panel in collPanels) {
                setPanels.Remove(panel);
            }
            foreach (Guid panelId in setPanels) {
                TiledFramePanel panel = m_dictPanels[panelId];
                Verify.IsFalse(panel.IsOpen);
                m_dictPanels.Remove(panelId);
                m_listPanels.Remove(panel);
                panel.Dispose();
            }
        }

        public void PromotePanel(Guid guidPanelId) {
            Log.Trace("Activating panel (id: {0})", guidPanelId);
            // Insert index 0 moves the panel to the front. Nothing changes if it is already first
            // or its id is not registered, since FindIndex then gives -1.
            if (TryPromotePanel(guidPanelId, 0)) {
                PanelOrderChanged();
            }
        }

        public void PromotePanel(Guid guidPanelId, Guid guidInsertBeforePanelId) {
            Log.Trace("Promoting panel (id: {0}, before: {1})", guidPanelId, guidInsertBeforePanelId);
            // Moves the panel only if it currently sits after guidInsertBeforePanelId. That target
            // id must be registered.
            if (TryPromotePanel(guidPanelId, guidInsertBeforePanelId)) {
                PanelOrderChanged();
            }
        }

        public void ReorderPanels(IEnumerable<Guid> collPanelIds) {
            Log.Trace("Reordering panels");
            bool bReordered = false;
            List<Guid> collIds = new List<Guid>(collPanelIds);
            int nPanelCount = collIds.Count;
            // Walks adjacent pairs from the back and makes each id come before its successor.
            // Example: list [C,B,A] and request [A,B,C]. At n=2, B moves before C, giving [B,C,A].
            // At n=1, A moves before B, giving [A,B,C]. Fewer than two ids do nothing, and every
            // id after the first must be registered.
            for (int n = nPanelCount - 1; n > 0; n--) {
                if (TryPromotePanel(collIds[n - 1], collIds[n])) {
                    bReordered = true;
                }
            }
            if (bReordered) {
                PanelOrderChanged();
            }
        }

        public event EventHandler LayoutManipulated;

        public void Dispose() {
            // Disposes each panel but leaves them in the list and dictionary.
            foreach (TiledFramePanel panel in m_listPanels) {
                panel.Dispose();
            }
        }

        public bool IsInternalDrop {
            get {
                return m_bIsInternalDrop;
            }
            set {
                if (m_bIsInternalDrop != value) {
                    m_bIsInternalDrop = value;
                    RaisePropertyChanged("IsInternalDrop");
                }
            }
        }

        internal bool IsInternalDrag {
            get {
                return m_bIsInternalDrag;
            }
            set {
                if (m_bIsInternalDrag != value) {
                    m_bIsInternalDrag = value;
                    RaisePropertyChanged("IsInternalDrag");
                }
            }
        }

        /// <summary>
        /// Whether the internal drag in progress copies its panels rather than moving them.
        /// </summary>
        internal bool IsInternalCopy {
            get {
                return m_bIsInternalCopy;
            }
            set {
                if (m_bIsInternalCopy != value) {
                    m_bIsInternalCopy = value;
                    RaisePropertyChanged("IsInternalCopy");
                }
            }
        }

        internal void RegisterPanel(TiledFramePanel panel) {
            // A panel may be registered only once, and Dictionary.Add also throws for a second
            // panel with the same PanelId. New panels go to the end, the lowest priority. The
            // active panel is not recomputed here.
            Verify.IsFalse(m_dictPanels.ContainsValue(panel));
            m_dictPanels.Add(panel.PanelId, panel);
            m_listPanels.Add(panel);
            RaisePropertyChanged("Panels");
        }

        private void RefreshActivePanel() {
            // The first open panel in list order becomes active. ActivePanel is notified only when
            // the id actually changes.
            var panel = Enumerable.FirstOrDefault(m_listPanels, d => d.IsOpen);
            Guid guidActivePanel = panel != null ? panel.PanelId : Guid.Empty;
            if (guidActivePanel != m_guidActivePanel) {
                m_guidActivePanel = guidActivePanel;
                RaisePropertyChanged("ActivePanel");
            }
        }

        private bool TryPromotePanel(Guid guidPanelId, Guid guidInsertBeforePanelId) {
            // The insert-before panel must exist, or the Verify check fails before any move.
            int nInsertBeforeIndex = m_listPanels.FindIndex(d => d.PanelId == guidInsertBeforePanelId);
            Verify.IsTrue(nInsertBeforeIndex >= 0);
            return TryPromotePanel(guidPanelId, nInsertBeforeIndex);
        }

        private bool TryPromotePanel(Guid guidPanelId, int nInsertBeforeIndex) {
            int nIndex = m_listPanels.FindIndex(d => d.PanelId == guidPanelId);
            // Moves only toward the front. An index of -1 (unknown id), or a panel already at or
            // before the target, leaves the list unchanged. Example: [A,B,C] with C before A gives
            // nIndex 2 > 0, so C is removed and inserted at 0, giving [C,A,B]. The removal is
            // after the insert point, so the target index stays valid.
            if (nIndex > nInsertBeforeIndex) {
                TiledFramePanel panel = m_listPanels[nIndex];
                m_listPanels.RemoveAt(nIndex);
                m_listPanels.Insert(nInsertBeforeIndex, panel);
                return true;
            }
            return false;
        }

        private void PanelOrderChanged() {
            RefreshActivePanel();
            // A reorder can change the active panel and the order of both Panels and OpenPanels,
            // so all three are refreshed.
            RaisePropertyChanged("Panels", "OpenPanels");
        }

        private static readonly NLog.Logger Log = NLog.LogManager.GetLogger("TiledFramePanelSource");

        private Guid m_guidId;

        private Guid m_guidActivePanel;

        private Dictionary<Guid, TiledFramePanel> m_dictPanels;

        private List<TiledFramePanel> m_listPanels;

        private int m_nLayoutTransactionDepth;

        private bool m_bRaiseLayoutManipulated;

        private bool m_bIsInternalDrag;
        private bool m_bIsInternalCopy;

        private bool m_bIsInternalDrop;

    }

}
