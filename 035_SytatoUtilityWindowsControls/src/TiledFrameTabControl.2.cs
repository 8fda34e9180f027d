/*
 * Tab control that shows the panels of one layout tile, recorded in LayoutTile, with its own
 * default style. It binds commands to step to the previous or next panel within the tile and key
 * gestures to move between tiles. A class handler gives parameterless close commands this control
 * as parameter and target. FocusSelectedContent moves keyboard focus into the selected panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sytato.Utility.Windows.Controls {

    public class TiledFrameTabControl : TabControl {

        static TiledFrameTabControl() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TiledFrameTabControl),
                new FrameworkPropertyMetadata(typeof(TiledFrameTabControl)));
            // A class handler runs for every instance, for each Executed routed event that reaches
            // the control.
            EventManager.RegisterClassHandler(typeof(TiledFrameTabControl),
                CommandManager.ExecutedEvent, new ExecutedRoutedEventHandler(TiledFrameTabControl_Executed));
        }

        public TiledFrameTabControl() {
            CommandBindings.Add(new CommandBinding(TiledFrame.PreviousPanelInTileCommand, PreviousPanelInTileCommand_Executed));
            CommandBindings.Add(new CommandBinding(TiledFrame.NextPanelInTileCommand, NextPanelInTileCommand_Executed));
            // Ctrl+Shift+F6 and Ctrl+F6 issue the previous and next tile commands from anywhere
            // inside this control.
            InputBindings.Add(new KeyBinding(TiledFrame.PreviousTileCommand, new KeyGesture(Key.F6, ModifierKeys.Control | ModifierKeys.Shift)));
            InputBindings.Add(new KeyBinding(TiledFrame.NextTileCommand, new KeyGesture(Key.F6, ModifierKeys.Control)));
        }

        public TiledFrameLayoutTile LayoutTile {
            get {
                return m_tile;
            }
            set {
                m_tile = value;
            }
        }

        public void FocusSelectedContent() {
            // Forces layout first, so that newly selected content exists and is laid out before
            // focus is set. Focus returns false on an element that is not yet visible.
            UpdateLayout();
            bool bHasFocus = false;
            TiledFrameTabItem itemFocused = SelectedItem as TiledFrameTabItem;
            // Tries, in order: the element the selected item last had focused, the panel's default
            // focus element, and the first focusable element inside the panel.
            if (itemFocused != null && itemFocused.FocusedElement != null) {
                bHasFocus = itemFocused.FocusedElement.Focus();
            }
            if (!bHasFocus) {
                TiledFramePanelContent panelFocused = SelectedContent as TiledFramePanelContent;
                if (panelFocused != null && !ElementUtility.FocusDefault(panelFocused)) {
                    panelFocused.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                }
            }
        }

        private void PreviousPanelInTileCommand_Executed(object sender, ExecutedRoutedEventArgs e) {
            SelectNextPanel(-1);
        }

        private void NextPanelInTileCommand_Executed(object sender, ExecutedRoutedEventArgs e) {
            SelectNextPanel(1);
        }

        private static void TiledFrameTabControl_Executed(object sender, ExecutedRoutedEventArgs e) {
            // The command is run again with the sender as both parameter and target. The parameter
            // is now non-null, so the second pass skips this branch and does not recurse.
            if (e.Command == TiledFrame.ClosePanelCommand && e.Parameter == null) {
                e.Handled = true;
                TiledFrame.ClosePanelCommand.Execute(sender, sender as IInputElement);
            } else if (e.Command == TiledFrame.CloseTileCommand && e.Parameter == null) {
                e.Handled = true;
                TiledFrame.CloseTileCommand.Execute(sender, sender as IInputElement);
            }
        }

        private void SelectNextPanel(int nDirection) {
            int nCurrentIndex = SelectedIndex;
            int nItemCount = Items.Count;
            for (int nOffset = 1; nOffset < nItemCount; nOffset++) {
                // Adding nItemCount keeps the dividend non-negative when moving backward. Example:
                // 4 items, current index 1, direction -1 tries indexes 0, 3, 2 and skips the
                // current item. With one item or none the loop does nothing.
                int nNewIndex = (nCurrentIndex + nItemCount + nDirection * nOffset) % nItemCount;
                TiledFrameTabItem item = Items[nNewIndex] as TiledFrameTabItem;
                if (item != null && item.IsVisible) {
                    item.Focus();
                    break;
                }
            }
        }

        private TiledFrameLayoutTile m_tile;

    }

}
