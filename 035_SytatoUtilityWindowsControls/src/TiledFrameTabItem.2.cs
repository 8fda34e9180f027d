/*
 * Tab item that shows one TiledFramePanel in a tile. It holds the panel, its panel source and its
 * layout tile, and remembers the last element inside it that got keyboard focus so the tab control
 * can restore focus later. Ctrl+F4 and Ctrl+W close the panel, and Ctrl+PageUp or Ctrl+PageDown
 * step to neighbouring panels. Setting Panel calls the OnPanelChanged hook and points AutoActivate
 * at the new panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sytato.Utility.Windows.Controls {

    public class TiledFrameTabItem : TabItem {

        static TiledFrameTabItem() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TiledFrameTabItem),
                new FrameworkPropertyMetadata(typeof(TiledFrameTabItem)));
            EventManager.RegisterClassHandler(typeof(TiledFrameTabItem),
                CommandManager.ExecutedEvent, new ExecutedRoutedEventHandler(TiledFrameTabItem_Executed));
        }

        public TiledFrameTabItem() {
            InputBindings.Add(new KeyBinding(TiledFrame.ClosePanelCommand, new KeyGesture(Key.F4, ModifierKeys.Control)));
            InputBindings.Add(new KeyBinding(TiledFrame.ClosePanelCommand, new KeyGesture(Key.W, ModifierKeys.Control)));
            InputBindings.Add(new KeyBinding(TiledFrame.PreviousPanelInTileCommand, new KeyGesture(Key.PageUp, ModifierKeys.Control)));
            InputBindings.Add(new KeyBinding(TiledFrame.NextPanelInTileCommand, new KeyGesture(Key.PageDown, ModifierKeys.Control)));
        }

        public TiledFramePanelSource PanelSource {
            get {
                return m_panels;
            }
            set {
                // The source can be set only once; a second assignment fails the Verify check.
                Verify.IsNull(m_panels);
                m_panels = value;
            }
        }

        public TiledFrameLayoutTile LayoutTile {
            get {
                return m_tile;
            }
            set {
                m_tile = value;
            }
        }

        public Guid LayoutPanelId {
            get {
                if (m_panel != null) {
                    return m_panel.PanelId;
                }
                // Guid.Empty stands for "no panel assigned".
                return Guid.Empty;
            }
        }

        public TiledFramePanel Panel {
            get {
                return m_panel;
            }
            set {
                SetPanel(value);
            }
        }

        public IInputElement FocusedElement {
            get {
                return m_elemFocused;
            }
        }

        /// <summary>
        /// Hook for subclasses. It is called after m_panel already holds the new panel and before
        /// AutoActivate is updated.
        /// </summary>
        protected virtual void OnPanelChanged(TiledFramePanel panelOld, TiledFramePanel panelNew) {
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e) {
            // Handled in preview, so these keys are acted on before the content or the base
            // TabControl sees them. Commands run with this item as target and route up to the tab
            // control's bindings. Modifiers must be exactly Ctrl, so Ctrl+Shift+PageUp does not
            // match.
            if (e.Key == Key.PageUp && e.KeyboardDevice.Modifiers == ModifierKeys.Control) {
                TiledFrame.PreviousPanelInTileCommand.Execute(null, this);
                e.Handled = true;
            } else if (e.Key == Key.PageDown && e.KeyboardDevice.Modifiers == ModifierKeys.Control) {
                TiledFrame.NextPanelInTileCommand.Execute(null, this);
                e.Handled = true;
            }
            if (!e.Handled) {
                base.OnPreviewKeyDown(e);
            }
        }

        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e) {
            // Marking the preview handled keeps keyboard focus from landing on the item itself and
            // skips the base TabItem handling. Focus moving to elements inside the item still
            // passes through.
            if (e.NewFocus == this) {
                e.Handled = true;
            } else {
                base.OnPreviewGotKeyboardFocus(e);
            }
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e) {
            // GotKeyboardFocus bubbles up from descendants, so this records each element inside
            // the item that gains focus. FocusSelectedContent uses it to restore focus.
            m_elemFocused = e.NewFocus;
            base.OnGotKeyboardFocus(e);
        }

        private void SetPanel(TiledFramePanel panel) {
            // Assigning the same panel again does nothing, so the hook and AutoActivate run only
            // on real changes.
            if (panel != m_panel) {
                var panelOld = m_panel;
                m_panel = panel;
                OnPanelChanged(panelOld, m_panel);
                AutoActivate.SetTarget(this, m_panel);
            }
        }

        private static void TiledFrameTabItem_Executed(object sender, ExecutedRoutedEventArgs e) {
            // Works as in the tab control: re-executing with this item as parameter and target
            // gives a non-null parameter, so the second pass does not recurse.
            if (e.Command == TiledFrame.ClosePanelCommand && e.Parameter == null) {
                e.Handled = true;
                TiledFrame.ClosePanelCommand.Execute(sender, sender as IInputElement);
            } else if (e.Command == TiledFrame.CloseTileCommand && e.Parameter == null) {
                e.Handled = true;
                TiledFrame.CloseTileCommand.Execute(sender, sender as IInputElement);
            }
        }

        private TiledFrameLayoutTile m_tile;

        private TiledFramePanel m_panel;

        private TiledFramePanelSource m_panels;

        private IInputElement m_elemFocused;

    }

}
