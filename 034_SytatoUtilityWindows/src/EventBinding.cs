/*
 * A data holder that pairs a routed event with a command, command parameter and command target;
 * nothing in it subscribes to events.
 */
using System.Windows;
using System.Windows.Input;

namespace Sytato.Utility.Windows
{
    public sealed class EventBinding
    {
        public EventBinding()
        {
        }

        public RoutedEvent Event { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
        public IInputElement CommandTarget { get; set; }
    }
}
