/*
 * Defines an abstract panel whose identity is a new Guid drawn in its constructor, and which
 * registers itself with the given source before any derived constructor body runs. Equality and
 * hash codes rest only on that Guid.
 */
using System;
using Sytato.Utility.Windows;

namespace Sytato.Utility.Windows.Controls
{
    public abstract class TiledFramePanel : DataModel, IDisposable, IEquatable<TiledFramePanel>
    {
        Guid	m_guidPanel;
        bool _IsOpen;
        TiledFramePanelContent m_control;

        public Guid PanelId 
        { 
            get { return m_guidPanel; } 
        }
        public bool IsOpen { get { return _IsOpen; } }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected TiledFramePanel(TiledFramePanelSource panels)
        {
            m_guidPanel = Guid.NewGuid();
            // A null source throws here, after the id has already been set.
            panels.RegisterPanel(this);
        }

        protected virtual void Dispose(bool bDisposing)
        {
        }

        internal TiledFramePanelContent ContentControl
        {
            get { return m_control; }
            set { m_control = value; }
        }

        internal void SetIsOpen(bool bIsOpen)
        {
            this.SetPropertyField("IsOpen", bIsOpen, ref _IsOpen);
        }

        #region IEquatable<TiledFramePanel> Members

        public bool Equals(TiledFramePanel other)
        {
            // Each constructor call draws a new Guid, so two separate instances compare unequal,
            // and null never matches.
            return other != null && this.PanelId == other.PanelId;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as TiledFramePanel);
        }

        public override int GetHashCode()
        {
            return this.PanelId.GetHashCode();
        }
        #endregion
    }
}
