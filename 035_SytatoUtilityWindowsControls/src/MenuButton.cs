using System.Collections;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Sytato.Utility;
using System.Collections.Generic;

namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// A content control whose template holds a MenuItem. It opens the menu from the keyboard and
    /// puts focus back when the menu closes.
    /// </summary>
    public class MenuButton : ContentControl
    {
        #region Dependency property
        public static readonly DependencyProperty MenuItemsProperty = DependencyPropertyUtility.Register<IList, MenuButton>(
            "MenuItems", null);
        public static readonly DependencyProperty MenuItemStyleProperty = DependencyPropertyUtility.Register<Style, MenuButton>(
            "MenuItemStyle", null);
        public static readonly DependencyProperty SeparatorStyleProperty = DependencyPropertyUtility.Register<Style, MenuButton>(
            "SeparatorStyle", null);
        public static readonly DependencyProperty MenuClosedBehaviorProperty = DependencyPropertyUtility.Register<Behavior, MenuButton>(
            "MenuClosedBehavior", null);

        #endregion
        #region Constructor
        static MenuButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MenuButton), new FrameworkPropertyMetadata(typeof(MenuButton)));
        }

        #endregion
        #region AutomationPeer
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new MenuButtonAutomationPeer(this);
        }
        #endregion
        #region Properties
        public IList MenuItems
        {
            get { return (IList)GetValue(MenuItemsProperty); }
            set { SetValue(MenuItemsProperty, value); }
        }

        public Style MenuItemStyle
        {
            get { return (Style)GetValue(MenuItemStyleProperty); }
            set { SetValue(MenuItemStyleProperty, value); }
        }

        public Style SeparatorStyle
        {
            get { return (Style)GetValue(SeparatorStyleProperty); }
            set { SetValue(SeparatorStyleProperty, value); }
        }

        public Behavior MenuClosedBehavior
        {
            get { return (Behavior)GetValue(MenuClosedBehaviorProperty); }
            set { SetValue(MenuClosedBehaviorProperty, value); }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Gets the template portion of the control
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Unhook from the previous template's MenuItem so that reapplying the template does
            // not leave a handler on a discarded element.
            if (m_menuitem != null)
            {
                m_menuitem.SubmenuClosed -= MenuItem_SubmenuClosed;
            }
            // A template without PART_MenuItem leaves this null, and Open then does nothing.
            m_menuitem = GetTemplateChild("PART_MenuItem") as MenuItem;
            if (m_menuitem != null)
            {
                m_menuitem.SubmenuClosed += MenuItem_SubmenuClosed;
            }

        }

        /// <summary>
        /// Method to Open the Menu Items
        /// </summary>
        public void Open()
        {
            if (m_menuitem != null)
            {
                // Tells MenuItem_SubmenuClosed that the menu was opened through Open, so focus
                // stays on the MenuItem.
                m_bFocusWhenMenuClosed = true;
                // Open the menu
                m_menuitem.IsSubmenuOpen = true;
                // Focus the MenuItem. This shoud implicitly cause the menu
                // item opened to get keyboard focus.
                m_menuitem.Focus();
                // Set focus to the first item in the menu that accepts it, since the first item can be disabled
                DispatcherUtility.BeginInvoke(Dispatcher, DispatcherPriority.Background, () =>
                {
                    if (m_menuitem.IsFocused)
                    {
                        foreach (object obj in m_menuitem.Items)
                        {
                            UIElement item = obj as UIElement;
                            // Non-UIElement items are skipped, and a disabled item's Focus returns
                            // false, so the first item that accepts focus wins.
                            if (item != null && item.Focus()) return;
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Event Handler invoked when key down.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Open the menu if enter,space, arrow up and down keys are pressed
            if (e.Key == Key.Enter || e.Key == Key.Space
                || e.Key == Key.Up || e.Key == Key.Down)
            {
                Open();
                // Marked handled so the key does not bubble further; the base handler still runs.
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        #endregion
        #region Event Handlers
        private void MenuItem_SubmenuClosed(object sender, RoutedEventArgs e)
        {
            // Ensure the event comes from expected element.
            if (e.Source == m_menuitem)
            {
                if (m_menuitem.IsKeyboardFocusWithin)
                {
                    // keep keyboard focus for internal objects when menu is opened using arrow keys
                    if (m_bFocusWhenMenuClosed)
                    {
                        m_menuitem.Focus();
                    }
                    else
                    // restore focus back to the main UI when menu closed from using ESC key.
                    {
                        // Focus moves to the nearest focusable ancestor of this button.
                        VisualTreeUtility.FindAncestor<UIElement>(this, x => x.Focusable).Focus();
                    }
                    m_bFocusWhenMenuClosed = false;
                }
            }
            // This is outside the source check, so the behavior runs for nested submenu closes
            // too.
            if( MenuClosedBehavior != null && MenuClosedBehavior.CanExecute() )
                MenuClosedBehavior.Execute();
        }
        #endregion
        #region Member Variables
        private MenuItem m_menuitem;
        private bool m_bFocusWhenMenuClosed = false;
        #endregion
    }
}
