/*
 * A WPF ListView that reports no UI Automation peer for itself.
 */
namespace Sytato.DigitalLibrary.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    internal class UIAutomationDisabledListView : System.Windows.Controls.ListView
    {

        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            // Returning null gives automation clients no peer for this list.
            return null;
        }

    }
}
