/*
 * Gives MenuButton a UI Automation peer that reports the class name "Menu" and the Menu control
 * type, so accessibility clients see the button as a menu.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Sytato.Utility.Windows.Controls
{
    class MenuButtonAutomationPeer : FrameworkElementAutomationPeer
    {
        public MenuButtonAutomationPeer(MenuButton menu)
            : base(menu)
        {
        }

        protected override string GetClassNameCore()
        {
            return "Menu";
        }
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Menu;
        }
    }
}
