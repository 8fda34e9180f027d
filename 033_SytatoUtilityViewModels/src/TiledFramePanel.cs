/*
 * Base class for panels shown in a tiled frame. It tracks open, visible and maximized state and
 * reports changes through DataModel's SetPropertyField and RaisePropertyChanged. Each panel
 * registers itself with its source during construction, under the id passed in. Open and visible
 * state change only through the internal setters. These reject disposed panels, ignore unchanged
 * values, call the matching virtual hook before raising the change, and return whether anything
 * changed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Sytato.Utility.Windows;

namespace Sytato.Utility.ViewModels
{
    [ObjectiveCVisible]
    public abstract class TiledFramePanel : DataModel, IDisposable
    {
        public Guid PanelId
        {
            get { return m_guidPanel; }
        }

        public static readonly string IsOpenProperty = "IsOpen";
        public bool IsOpen
        {
            get { return m_bIsOpen; }
        }

        public static readonly string IsVisibleProperty = "IsVisible";
        public bool IsVisible
        {
            get { return m_bIsVisible; }
        }

        public static readonly string IsMaximizedProperty = "IsMaximized";
        public bool IsMaximized
        {
            get { VerifyAccess(); return m_bIsMaximized; }
            set { base.SetPropertyField(IsMaximizedProperty, value, ref m_bIsMaximized); }
        }

        /// <summary>
        /// The name is taken from the property expression rather than written as a literal.
        /// </summary>
        public static readonly string IsMenuHiddenWhenMaximizedProperty = ExpressionUtility.GetPropertyName<TiledFramePanel, bool>(x => x.IsMenuHiddenWhenMaximized);

        public bool IsMenuHiddenWhenMaximized
        {
            get { VerifyAccess(); return m_isMenuHiddenWhenMaximized; }
        }

        public void Maximize(bool isMenuHidden)
        {
            // The hide-menu flag is set first, so it already holds its new value when IsMaximized
            // changes.
            base.SetPropertyField(IsMenuHiddenWhenMaximizedProperty, isMenuHidden, ref m_isMenuHiddenWhenMaximized);
            base.SetPropertyField(IsMaximizedProperty, true, ref m_bIsMaximized);
        }

        public void EndMaximize()
        {
            // IsMenuHiddenWhenMaximized keeps its last value after the panel is restored.
            base.SetPropertyField(IsMaximizedProperty, false, ref m_bIsMaximized);
        }

        /// <summary>
        /// Containing Control for this Panel in the TiledFrame.
        /// </summary>
        public object ContentControl { get; set; }

        public void Dispose()
        {
            // The flag is set before Dispose(bool) runs, so overrides already see IsDisposed as
            // true. After this, SetIsOpen and SetIsVisible throw ObjectDisposedException.
            m_bIsDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected TiledFramePanel(TiledFramePanelSource panels, Guid guidPanel)
        {
            m_guidPanel = guidPanel;
            // This runs before any derived constructor body, so the source receives the panel
            // before subclass fields are assigned.
            panels.RegisterPanel(this);
        }

        protected virtual void OnOpened() { }
        protected virtual void OnClosed() { }

        protected virtual void OnVisible() { }
        protected virtual void OnInvisible() { }

        protected virtual void Dispose(bool disposing) { }

        protected void VerifyNotDisposed()
        {
            if (m_bIsDisposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }
        }

        protected bool IsDisposed
        {
            get { return m_bIsDisposed; }
        }

        internal bool SetIsOpen(bool bIsOpen)
        {
            VerifyNotDisposed();

            // An unchanged value returns false and neither calls a hook nor raises a notification.
            if (bIsOpen == m_bIsOpen) return false;
            m_bIsOpen = bIsOpen;

            if (bIsOpen) OnOpened(); else OnClosed();

            RaisePropertyChanged(IsOpenProperty);

            return true;
        }

        internal bool SetIsVisible(bool bIsVisible)
        {
            VerifyNotDisposed();

            if (bIsVisible == m_bIsVisible) return false;
            m_bIsVisible = bIsVisible;

            if (bIsVisible) OnVisible(); else OnInvisible();

            RaisePropertyChanged(IsVisibleProperty);

            return true;
        }

        private readonly Guid m_guidPanel;

        private bool m_bIsOpen;
        private bool m_bIsVisible;
        private bool m_bIsMaximized;
        private bool m_bIsDisposed;
        private bool m_isMenuHiddenWhenMaximized;
    }
}
